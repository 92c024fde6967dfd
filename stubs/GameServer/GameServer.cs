// Stand-in for the game's servers (the session server, the game server and the asset/CDN web server), on 127.0.0.1
// only. Not the real servers: it speaks the game's own protocol with the game's own packet classes (APISocket framing,
// revPacket.makeClass to read a request, sendPacket.makeSendPacket to write the answer) and keeps one plain world in
// memory. Each request is answered from that world and from the request itself by a handler marked [Packet].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

[AttributeUsage(AttributeTargets.Method)]
public class PacketAttribute : Attribute
{
	public readonly byte ID;
	public readonly int SubID;
	public readonly bool Session;
	public PacketAttribute(byte id, int subID = PacketHandler.NO_SUB, bool session = false) { ID = id; SubID = subID; Session = session; }
}

// One client connection and who is logged in on it.
public class Conn
{
	public readonly APISocket socket;
	public readonly bool session;
	public Account account;
	public bool mainQuestsSent;		// the month's main quests told to this client (at its first room entry)
	public Conn(Socket s, bool session) { socket = new APISocket(s); this.session = session; }
}

public partial class GameServer
{
	// Run alone, it listens where the game's code connects (its session ports, web port 15080); in a player or a test
	// process it takes free ports, which the player writes into the game's server-address setting.
	public static readonly int[] SessionPorts = { 15000, 15001, 15002, 15003, 15030 };
	public const int FixedWebPort = 15080;
	public int SessionPort, GamePort, WebPort;
	public readonly World world = new World();
	readonly List<TcpListener> listeners = new List<TcpListener>();
	readonly List<Conn> conns = new List<Conn>();
	readonly Dictionary<(bool, byte, int), MethodInfo> handlers = new Dictionary<(bool, byte, int), MethodInfo>();
	volatile bool running = true;
	public volatile bool down;		// a server that is down: what connects is closed at once
	public volatile int hang = -1;	// a server that hangs on one request (id << 8 | sub id): it is never answered
	Web web;

	public static GameServer Start(string gameDir, bool fixedPorts = false)
	{
		var server = new GameServer();
		server.Run(gameDir, fixedPorts);
		return server;
	}

	void Run(string gameDir, bool fixedPorts)
	{
		CEncrypt.ASEInitKey();
		foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
			foreach (PacketAttribute a in m.GetCustomAttributes<PacketAttribute>())
				handlers.Add((a.Session, a.ID, a.SubID), m);
		world.Load(gameDir);
		if (fixedPorts) foreach (int port in SessionPorts) SessionPort = Listen(port, true);
		else SessionPort = Listen(0, true);
		GamePort = Listen(0, false);
		web = new Web(gameDir, fixedPorts ? FixedWebPort : 0);
		WebPort = web.port;
		new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start();
	}

	int Listen(int port, bool session)
	{
		var l = new TcpListener(IPAddress.Loopback, port);
		l.Start();
		listeners.Add(l);
		new Thread(() =>
		{
			try { while (running) { var c = new Conn(l.AcceptSocket(), session); if (down) c.socket.Close(); else lock (conns) conns.Add(c); } }
			catch (SocketException) { }
		}) { IsBackground = true }.Start();
		return ((IPEndPoint)l.LocalEndpoint).Port;
	}

	// A dropped network: the account's connections closed from the server's side.
	public void Drop(Account a)
	{
		lock (conns) foreach (Conn c in conns.Where(c => c.account == a)) c.socket.Close();
	}

	public void Stop()
	{
		running = false;
		foreach (TcpListener l in listeners) l.Stop();
		lock (conns) foreach (Conn c in conns) c.socket.Close();
		web.Stop();
	}

	// Answers the packets of every connection, one at a time, so the world needs no other lock.
	void Loop()
	{
		while (running)
		{
			bool any = false;
			Conn[] list;
			lock (conns) list = conns.ToArray();
			foreach (Conn c in list)
			{
				byte[] data = c.socket.GetPacket();
				if (data == null) continue;
				any = true;
				if (hang == (data[0] << 8 | (data.Length > 1 ? data[1] : 0))) { hang = -1; continue; }
				lock (world) Dispatch(c, data);
			}
			if (!any) Thread.Sleep(1);
			// a tiara that comes back on its time is told at once (the client counts down to it)
			foreach (Account due in list.Where(c => !c.session && c.account?.info != null && c.account.tiaraAt != default(DateTime) && DateTime.Now >= c.account.tiaraAt).Select(c => c.account).Distinct().ToList())
				lock (world) foreach (Conn c in list.Where(c => !c.session && c.account == due)) SendActingPower(c);
		}
	}

	void Dispatch(Conn c, byte[] data)
	{
		var packet = new revPacket(data);
		MethodInfo m;
		if (!handlers.TryGetValue((c.session, packet.ID, PacketHandler.NO_SUB), out m))
		{
			packet.SubID = packet.readSubID();
			if (!handlers.TryGetValue((c.session, packet.ID, packet.SubID), out m))
			{
				// Requests that only need the client's watchdog cleared: a bare answer on the same id and sub id.
				Reply(c, packet.ID, packet.SubID, null);
				return;
			}
		}
		try { m.Invoke(this, new object[] { c, packet }); }
		catch (TargetInvocationException e) { Console.Error.WriteLine("GameServer: " + packet + ": " + e.InnerException); }
	}

	// The request's fields, read as the client wrote them.
	protected static T Read<T>(revPacket packet) where T : new()
	{
		var pck = new T();
		packet.makeClass(pck);
		return pck;
	}

	protected static void Reply(Conn c, byte id, int subID, object pck)
	{
		var packet = subID == PacketHandler.NO_SUB ? new sendPacket(id) : new sendPacket(id, (byte)subID);
		if (pck != null) packet.makeSendPacket(pck);
		c.socket.Send(packet.Data);
	}

	protected static byte Len(string s) { return (byte)System.Text.Encoding.UTF8.GetByteCount(s ?? ""); }

	public static int Main(string[] args)
	{
		string dir = args.Length > 0 ? args[0] : UnityEngine.Application.dataPath;
		GameServer server = Start(dir, true);
		Console.WriteLine("session 127.0.0.1:" + string.Join(",", SessionPorts) + "  game 127.0.0.1:" + server.GamePort + "  web http://127.0.0.1:" + server.WebPort);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
}
