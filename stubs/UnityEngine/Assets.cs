// Stand-in for the Unity engine (UnityEngine): assets, Resources, AssetBundle and WWW. Assets come from the game's Data/
// folder: text and bytes become TextAsset, a *.view file is a prefab (see Views.cs), a name listed in Data/Resources/art.txt
// with no file of its own is missing art and comes back as a blank placeholder of its type. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public TextAsset() { }
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
		public int anisoLevel;
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public TextureFormat format = TextureFormat.RGBA32;
		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		void Resize(int w, int h) { width = w; height = h; m_pixels = new Color[Math.Max(0, w * h)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = c; }
		/// <summary>
		/// Out-of-range coordinates give Color.clear here, where Unity clamps or repeats them
		/// according to the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height ? m_pixels[y * width + x] : Color.clear; }
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length)); }
		/// <summary>
		/// Unity uploads the pixels to the graphics card here; this stub has no card, so Apply does
		/// nothing and GetPixel reads back whatever SetPixel stored.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		/// <summary>
		/// Unity copies the active render target into the texture; here the pixels are left as they
		/// are.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		/// <summary>
		/// Unlike Unity, the format and mipmap arguments are ignored: only the size changes and
		/// every pixel becomes blank.
		/// </summary>
		public bool Resize(int w, int h, TextureFormat f, bool mip) { Resize(w, h); return true; }

		// Reads the size of a PNG or JPEG; the pixels stay blank, as nothing is drawn.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				Resize(BigEndian(data, 16), BigEndian(data, 20));
				return true;
			}
			for (int i = 2; i + 9 < data.Length && data[0] == 0xFF && data[1] == 0xD8;)
			{
				int len = (data[i + 2] << 8) | data[i + 3];
				if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3) { Resize((data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]); return true; }
				i += 2 + len;
			}
			return false;
		}
		static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color32 c = GetPixel(x, y);
					raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4);
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new MemoryStream();
			ihdr.Write(BE(width), 0, 4); ihdr.Write(BE(height), 0, 4); ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", ihdr.ToArray()); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte[] BE(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] t = Encoding.ASCII.GetBytes(type);
			s.Write(BE(data.Length), 0, 4); s.Write(t, 0, 4); s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in t.Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BE((int)~crc), 0, 4);
		}
	}

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		/// <summary>
		/// Unity reuses pooled textures here; this stub makes a new one on each call, and
		/// ReleaseTemporary does nothing.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depth = 0) { return new RenderTexture(width, height, depth); }
		public static void ReleaseTemporary(RenderTexture t) { }
		public bool Create() { return true; }
		public void Release() { }
		public bool IsCreated() { return true; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity returns null for a shader name it doesn't know; this stub returns a new Shader for
		/// any name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(string contents) { shader = new Shader { name = contents }; }
		public Material(Material source) { shader = source.shader; m_props = new Dictionary<string, object>(source.m_props); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return (Vector2)Get("_MainTexOffset", Vector2.zero); } set { m_props["_MainTexOffset"] = value; } }
		public Vector2 mainTextureScale { get { return (Vector2)Get("_MainTexScale", Vector2.one); } set { m_props["_MainTexScale"] = value; } }
		object Get(string n, object def) { object v; return m_props.TryGetValue(n, out v) ? v : def; }
		public void SetColor(string n, Color c) { m_props[n] = c; }
		public Color GetColor(string n) { return (Color)Get(n, Color.white); }
		public void SetFloat(string n, float v) { m_props[n] = v; }
		public float GetFloat(string n) { return (float)Get(n, 0f); }
		public void SetTexture(string n, Texture t) { m_props[n] = t; }
		public Texture GetTexture(string n) { return (Texture)Get(n, null); }
		public void SetVector(string n, Vector4 v) { m_props[n] = v; }
		public Vector4 GetVector(string n) { return (Vector4)Get(n, Vector4.zero); }
		/// <summary>
		/// Always true here, where Unity answers false for a property the shader lacks.
		/// </summary>
		public bool HasProperty(string n) { return true; }
		public bool SetPass(int pass) { return true; }
	}

	public class AudioClip : Object
	{
		public float length;
		public int samples, channels = 1, frequency = 44100;
	}
	public class Font : Object { public Material material; }
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			type.GetMethod("Awake", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(so, null);
			return so;
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type) { return AssetStore.Load(Path.Combine("Data", "Resources", path), path, type); }
		public static Object[] LoadAll(string path) { return AssetStore.LoadFolder(Path.Combine("Data", "Resources", path)); }
		/// <summary>
		/// Unity unloads asynchronously; here the operation is done at once and nothing is freed.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
		public static void UnloadAsset(Object asset) { }
	}

	// Reads assets from the game folder: a file of the name (any extension) or a placeholder for listed art.
	internal static class AssetStore
	{
		static Dictionary<string, string> s_art;

		public static Object Load(string relPath, string name, Type type)
		{
			string full = Path.Combine(Application.dataPath, relPath);
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			string found = Directory.Exists(dir) ? Directory.GetFiles(dir, file + ".*").OrderBy(f => f).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file) : null;
			if (found != null) return FromFile(found, type);
			string artType;
			if (type == null && Art().TryGetValue(name.Replace('\\', '/'), out artType)) type = EngineLoop.FindType(artType);
			if (type == null || !Art().ContainsKey(name.Replace('\\', '/')) && type == typeof(GameObject)) return null;
			return Blank(type, Path.GetFileName(name));
		}
		public static Object[] LoadFolder(string relPath)
		{
			string dir = Path.Combine(Application.dataPath, relPath);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f).Select(f => FromFile(f, null)).Where(o => o != null).ToArray();
		}
		public static Object FromFile(string path, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(path);
			if (path.EndsWith(".view")) return Views.Load(path);
			byte[] bytes = File.ReadAllBytes(path);
			if (type != null && typeof(Texture2D).IsAssignableFrom(type) || path.EndsWith(".png") || path.EndsWith(".jpg"))
			{
				var tex = new Texture2D(1, 1) { name = name };
				tex.LoadImage(bytes);
				return tex;
			}
			if (type != null && type != typeof(TextAsset) && type != typeof(Object)) return Blank(type, name);
			return new TextAsset(name, bytes);
		}
		public static Object Blank(Type type, string name)
		{
			if (type == null || type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) type = typeof(Texture2D);
			Object o;
			if (type == typeof(GameObject)) o = new GameObject(name, true);
			else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(0, 0);
			else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(name, true).AddComponent(type);
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
		public static Type ArtType(string name) { string t; return Art().TryGetValue(name, out t) ? EngineLoop.FindType(t) : null; }
		static Dictionary<string, string> Art()
		{
			if (s_art != null) return s_art;
			s_art = new Dictionary<string, string>();
			string list = Path.Combine(Application.dataPath, "Data", "Resources", "art.txt");
			if (File.Exists(list))
				foreach (string line in File.ReadAllLines(list))
				{
					string[] p = line.Split('\t');
					if (p.Length == 2 && !line.StartsWith("#")) s_art[p[0]] = p[1];
				}
			return s_art;
		}
	}

	// An asset bundle here is a text file: one asset a line, "name<TAB>path of the asset under the game folder"; a path with
// no file is missing art, of the type Data/Resources/art.txt gives its name.
	public class AssetBundle : Object
	{
		internal readonly List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();
		internal static AssetBundle FromBytes(byte[] bytes, string name)
		{
			var ab = new AssetBundle { name = name };
			foreach (string line in Encoding.UTF8.GetString(bytes).Split('\n'))
			{
				string[] p = line.TrimEnd('\r').Split('\t');
				if (p.Length == 2) ab.entries.Add(new KeyValuePair<string, string>(p[0], p[1]));
			}
			return ab;
		}
		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? FromBytes(File.ReadAllBytes(path), Path.GetFileName(path)) : null; }
		public static AssetBundle CreateFromMemoryImmediate(byte[] bytes) { return FromBytes(bytes, ""); }
		public Object mainAsset { get { return entries.Count == 0 ? null : LoadEntry(entries[0], null); } }
		public bool Contains(string name) { return entries.Any(e => e.Key == name); }
		public Object Load(string name) { return Load(name, null); }
		public Object Load(string name, Type type)
		{
			foreach (var e in entries) if (e.Key == name) return LoadEntry(e, type);
			return null;
		}
		public T LoadAsset<T>(string name) where T : Object { return (T)Load(name, typeof(T)); }
		/// <summary>
		/// Finishes before returning, where Unity loads in the background.
		/// </summary>
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type), m_done = true }; }
		public Object[] LoadAll() { return entries.Select(e => LoadEntry(e, null)).ToArray(); }
		public Object[] LoadAll(Type type) { return LoadAll().Where(o => o != null && type.IsInstanceOfType(o)).ToArray(); }
		/// <summary>
		/// Only marks the bundle destroyed and ignores the argument, so objects already loaded from
		/// it survive even when it is true, unlike in Unity.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
		static Object LoadEntry(KeyValuePair<string, string> e, Type type)
		{
			string full = Path.Combine(Application.dataPath, e.Value);
			Object o = File.Exists(full) ? AssetStore.FromFile(full, type) : AssetStore.Blank(type ?? AssetStore.ArtType(e.Key), e.Key);
			if (o != null) o.name = e.Key;
			return o;
		}
	}
	public class AssetBundleRequest : AsyncOperation { public Object asset; }

	// Downloads from file:// and from the server stand-ins on 127.0.0.1; any other host fails as an unreachable one.
	public class WWW : IDisposable, IWaitable
	{
		static readonly HttpClient s_http = new HttpClient();
		readonly Task<byte[]> m_task;
		public readonly string url;
		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			m_task = Task.Run(() => Fetch(url, postData));
		}
		/// <summary>
		/// The headers are dropped, unlike Unity, which sends them with the request.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData) { }
		static async Task<byte[]> Fetch(string url, byte[] post)
		{
			var uri = new Uri(url);
			if (uri.IsFile) return File.ReadAllBytes(uri.LocalPath);
			if (uri.Host != "127.0.0.1" && uri.Host != "localhost") throw new HttpRequestException("Couldn't resolve host " + uri.Host);
			HttpResponseMessage r = post == null ? await s_http.GetAsync(uri) : await s_http.PostAsync(uri, new ByteArrayContent(post));
			if (!r.IsSuccessStatusCode) throw new HttpRequestException((int)r.StatusCode + " " + r.ReasonPhrase);
			return await r.Content.ReadAsByteArrayAsync();
		}
		/// <summary>
		/// There is no cache: version and crc are ignored and every call downloads anew, where
		/// Unity keeps a versioned cache and checks the crc.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

		public bool isDone { get { return m_task.IsCompleted; } }
		bool IWaitable.Ready { get { return m_task.IsCompleted; } }
		/// <summary>
		/// Only 0 or 1 here; Unity reports the fraction received while downloading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public int bytesDownloaded { get { return isDone && error == null ? bytes.Length : 0; } }
		public string error
		{
			get { return m_task.IsFaulted ? (m_task.Exception.InnerException ?? m_task.Exception).Message : null; }
		}
		public byte[] bytes { get { return m_task.IsCompleted && !m_task.IsFaulted ? m_task.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public Texture2D texture { get { var t = new Texture2D(1, 1); t.LoadImage(bytes); return t; } }
		/// <summary>
		/// An empty clip named after the URL, with no samples and length 0, where Unity decodes the
		/// downloaded audio.
		/// </summary>
		public AudioClip audioClip { get { return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; } }
		public AssetBundle assetBundle { get { return error == null && isDone ? AssetBundle.FromBytes(bytes, Path.GetFileName(url)) : null; } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly List<string> m_fields = new List<string>();
		public void AddField(string name, string value) { m_fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_fields)); } }
	}
}
