// Stand-in for the Unity player: the host program. It builds the first scene from the scene table, runs frames, and
// takes a player's commands on standard input, one a line: frames N, wait SECONDS, click PATH, type PATH TEXT, drag PATH DX
// [FRAMES] and release [PATH] (a finger moved, then lifted over nothing or over PATH: a drop on it), key NAME (a key
// pressed for a frame: Escape is the device's back button), pause / resume (the app sent to the background and back), show,
// restart (the app launched again on the same data folder, the servers kept running), quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Player
{
	public const string FirstScene = "PM_Kakao";
	public static GameServer server;

	// Prepares a player on a data folder (the server stand-ins started in this process unless told not to), points the
	// game's server-address setting at them, and loads the first scene.
	public static void Boot(string dataDir, bool startServers = true, string firstScene = FirstScene)
	{
		InitializeAll();
		EngineLoop.Reset();
		foreach (var a in typeof(Player).Assembly.GetReferencedAssemblies()) System.Reflection.Assembly.Load(a);	// the scene table and views name their types
		FreshStatics();
		if (server != null) CEncrypt.ASEInitKey();	// the servers in this process share the game's classes: their packet key stays
		Application.RegisterLogCallback(null);		// the log callback is the engine's: not the last run's log file
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = Path.GetFullPath(dataDir);
		if (startServers && server == null) server = GameServer.Start(Application.dataPath);
		ConfigMgr.SetString("ServerAddress", "127.0.0.1");
		ConfigMgr.SetString("ServerPort", server != null ? server.SessionPort.ToString() : "");
		string web = "http://127.0.0.1:" + (server != null ? server.WebPort : GameServer.FixedWebPort);
		ConfigMgr.SetString("WebAddress", web);
		ConfigMgr.ReadConfig();
		KakaoJavaSide.Register();
		KakaoJavaSide.pictureUrl = web + "/profile.png";
		LoadSceneTable(Path.Combine(AppContext.BaseDirectory, "scenes.txt"));
		Application.LoadLevel(firstScene);
		EngineLoop.Frame();
	}

	// A launch begins with the game's statics as a new process has them (tests and restarts share one process): every
	// static field of the game's classes back to its default, then each class's static initializers run again. One that
	// reads what the game loads at run time (the string table) keeps what it computed from the same data last time.
	// Touching a class runs its initializers, so this waits until a launch has loaded the game's tables: then (before its
	// objects go) every class is initialized as that launch would have. Until then no launch got past its download.
	static bool initialized;
	static Type[] GameTypes() { return typeof(Managers).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && !t.Name.StartsWith("<")).ToArray(); }
	static void InitializeAll()
	{
		if (initialized || Managers.table == null || Managers.table.m_tbl_String.Count == 0) return;
		foreach (Type t in GameTypes()) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
		initialized = true;
	}
	static void FreshStatics()
	{
		const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
		if (!initialized) return;
		var types = GameTypes();
		var fields = types.ToDictionary(t => t, t => t.GetFields(all).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray());
		var last = fields.ToDictionary(e => e.Key, e => e.Value.Select(f => f.GetValue(null)).ToArray());
		foreach (var e in fields)
			foreach (var f in e.Value) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		foreach (Type t in types)
			if (t.TypeInitializer != null)
				try { unsafe { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); } }	// the initializers' code again (reflection runs a type's initializer only once)
				catch (Exception) { for (int i = 0; i < fields[t].Length; i++) fields[t][i].SetValue(null, last[t][i]); }
	}

	// The scene table: a scene name on a line of its own, then its objects, indented, as view lines (stubs/UnityEngine/Views.cs):
	// each root and its children are built as a prefab would be and placed in the scene.
	public static void LoadSceneTable(string file)
	{
		EngineLoop.Scenes.Clear();
		List<string> lines = null;
		foreach (string line in File.ReadAllLines(file))
		{
			if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
			if (char.IsWhiteSpace(line[0])) { lines.Add(line.Trim()); continue; }
			var scene = lines = new List<string>();
			EngineLoop.Scenes[line.Trim()] = () => Build(scene);
		}
	}

	// An object's path may end in "#Tag" (MainCamera#MainCamera): its tag; a path with spaces is written in quotes. A root
	// written "+Name" is kept across level loads and built only when not there yet.
	static void Build(List<string> lines)
	{
		foreach (var root in lines.GroupBy(l => (l.StartsWith("\"") ? l.Split('"')[1] : l.TrimStart('+').Split(' ')[0]).Split('/')[0].Split('#')[0]))
		{
			bool kept = root.First().StartsWith("+");
			if (kept && EngineLoop.Roots().Any(g => g.name == root.Key)) continue;
			var tags = new Dictionary<string, string>();
			var view = root.Select(l => l.TrimStart('+')).Select(l =>
			{
				string path = l.Split(' ')[0];
				if (!path.Contains('#')) return l;
				tags[path.Split('#')[0]] = path.Split('#')[1];
				return path.Split('#')[0] + l.Substring(path.Length);
			}).ToList();
			var go = (GameObject)UnityEngine.Object.Instantiate(Views.Parse(view, root.Key, false));
			go.name = root.Key;
			if (kept) UnityEngine.Object.DontDestroyOnLoad(go);
			foreach (var tag in tags)
				(tag.Key.Contains('/') ? go.transform.Find(tag.Key.Substring(tag.Key.IndexOf('/') + 1)).gameObject : go).tag = tag.Value;
		}
	}

	// Runs frames as a device does, giving the servers and downloads a little real time each frame (2 ms): a wait of a
	// few seconds of game time lets a reply or a download arrive.
	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) { EngineLoop.Frame(); System.Threading.Thread.Sleep(1); }
	}
	public static void Wait(float seconds) { Frames((int)Math.Ceiling(seconds / EngineLoop.FrameTime)); }

	// An object by its path from a root ("Root/Child"), by its name, or by the end of its path ("Window(Clone)/OK") when
	// only one active object has it.
	public static GameObject Find(string pathOrName)
	{
		GameObject go = GameObject.Find(pathOrName);
		if (go != null) return go;
		var all = EngineLoop.AllObjects().Where(g => g.activeInHierarchy && ("/" + PathOf(g.transform)).EndsWith("/" + pathOrName)).ToArray();
		return all.Length == 1 ? all[0] : null;
	}
	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	public static void Click(string pathOrName)
	{
		GameObject go = Find(pathOrName) ?? throw new ArgumentException("no object " + pathOrName + " to click");
		UICamera.Click(go);
		EngineLoop.Frame();
	}

	// A finger put on an object and moved by (dx, dy) over n frames (half a second; 1 is a flick); it stays down until
	// Release, which lifts it over an object (a drop on it) or over nothing.
	public static void Drag(string pathOrName, float dx, float dy = 0f, int n = 15)
	{
		GameObject go = Find(pathOrName) ?? throw new ArgumentException("no object " + pathOrName + " to drag");
		UICamera.Press(go);
		for (int i = 0; i < n; i++) { UICamera.Drag(new Vector2(dx / n, dy / n)); EngineLoop.Frame(); }
	}
	public static void Release(string overPathOrName = null)
	{
		UICamera.Release(overPathOrName == null ? null : Find(overPathOrName) ?? throw new ArgumentException("no object " + overPathOrName + " to drop on"));
		EngineLoop.Frame();
	}

	public static void Type(string pathOrName, string text)
	{
		GameObject go = Find(pathOrName) ?? throw new ArgumentException("no object " + pathOrName + " to type in");
		UIInput input = go.GetComponent<UIInput>() ?? throw new ArgumentException(pathOrName + " has no UIInput");
		input.value = text;
		EngineLoop.Frame();
	}

	// A key (KeyCode name) pressed for one frame. The back button (Escape) goes to an open web view when there is one,
	// as the device's native view on top takes it.
	public static void Key(string name)
	{
		KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		UniWebView web = key != KeyCode.Escape ? null : EngineLoop.AllObjects().Select(g => g.GetComponent<UniWebView>()).FirstOrDefault(w => w != null && w.visible && w.backButtonEnable);
		if (web != null) { web.gameObject.SendMessage("WebViewDone", ""); EngineLoop.Frame(); return; }
		Input.keysDown.Add(key);
		EngineLoop.Frame();
		Input.keysDown.Remove(key);
	}

	// The app sent to the background (true) or brought back (false): every active script hears OnApplicationPause.
	public static void Pause(bool paused)
	{
		foreach (GameObject root in EngineLoop.Roots()) if (root.activeInHierarchy) root.BroadcastMessage("OnApplicationPause", paused, SendMessageOptions.DontRequireReceiver);
		EngineLoop.Frame();
	}

	// The screen: the active objects, indented by depth, with each label's text, sprite's name, toggle's value and open web view.
	public static string Show()
	{
		var sb = new StringBuilder();
		foreach (GameObject root in EngineLoop.Roots()) Show(root.transform, 0, sb);
		foreach (UIMessageBox box in UIMessageBox.sDatas) if (box.active) sb.Append("UIMessageBox \"").Append(box.text).Append("\"\n");	// IMGUI boxes and notices
		return sb.ToString();
	}

	static void Show(Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeInHierarchy) return;
		sb.Append(' ', depth * 2).Append(t.name);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null) sb.Append(" [").Append(sprite.spriteName).Append(']');
		UIToggle toggle = t.GetComponent<UIToggle>();
		if (toggle != null) sb.Append(toggle.value ? " (on)" : " (off)");
		UniWebView web = t.GetComponent<UniWebView>();
		if (web != null && web.visible) sb.Append(" <web ").Append(web.url).Append('>');
		sb.Append('\n');
		foreach (Transform child in t) Show(child, depth + 1, sb);
	}

	public static int Main(string[] args)
	{
		string data = Path.Combine(Path.GetTempPath(), "player-data");
		bool servers = true;
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--no-servers") servers = false;
		Boot(data, servers);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try
			{
				switch (w[0])
				{
					case "frames": Frames(int.Parse(w[1])); break;
					case "wait": Wait(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
					case "click": Click(line.Trim().Substring(6)); break;
					case "type": Type(w[1], w.Length > 2 ? w[2] : ""); break;
					case "key": Key(w[1]); break;
					case "drag": Drag(w[1], float.Parse(w[2].Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture), 0f, w[2].Contains(' ') ? int.Parse(w[2].Split(' ')[1]) : 15); break;	// drag PATH DX [FRAMES]: the finger stays down
					case "release": Release(w.Length > 1 ? line.Trim().Substring(8) : null); break;	// release [PATH]: lifted over PATH, a drop on it
					case "pause": Pause(true); break;
					case "resume": Pause(false); break;
					case "show": Console.Write(Show()); Console.WriteLine("."); break;
					case "restart": Boot(data = w.Length > 1 ? w[1] : data, servers); break;	// restart DIR: another device (a fresh folder: another account)
					case "quit": return 0;
					default: Console.WriteLine("? frames N | wait SECONDS | click PATH | type PATH TEXT | key NAME | drag PATH DX [FRAMES] | release [PATH] | pause | resume | show | restart [DIR] | quit"); break;
				}
			}
			catch (Exception ex) { Console.WriteLine("! " + ex.Message); }
			if (Application.quitRequested) return 0;
		}
		return 0;
	}
}
