// Stand-in for the asset/CDN web server: serves the game's Data/ folder over HTTP on 127.0.0.1 (bundles, patch lists,
// notices), mapping "/<path>" to "Data/Web/<path>".
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class Web
{
	public readonly int port;
	readonly HttpListener listener = new HttpListener();
	readonly string root;

	public Web(string gameDir, int fixedPort)
	{
		root = Path.Combine(gameDir, "Data", "Web");
		port = fixedPort;
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true, Name = "Web" }.Start();
	}

	void Serve()
	{
		try
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx = listener.GetContext();
				string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/')));
				if (file.StartsWith(root) && File.Exists(file))
				{
					byte[] bytes = File.ReadAllBytes(file);
					ctx.Response.ContentLength64 = bytes.Length;
					ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				}
				else ctx.Response.StatusCode = 404;
				ctx.Response.Close();
			}
		}
		catch (HttpListenerException) { }
		catch (ObjectDisposedException) { }
	}

	public void Stop() { listener.Stop(); }
}
