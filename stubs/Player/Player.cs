// Stand-in for the Unity player: the host program. It builds the first scene from the scene table, runs frames, and
// takes a player's commands on standard input, one a line: frames N, wait SECONDS, click PATH, type PATH TEXT, show, quit.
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
		EngineLoop.Reset();
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = Path.GetFullPath(dataDir);
		if (startServers && server == null) server = GameServer.Start(Application.dataPath);
		ConfigMgr.SetString("ServerAddress", "127.0.0.1");
		if (server != null) ConfigMgr.SetString("WebAddress", "http://127.0.0.1:" + server.WebPort);
		ConfigMgr.ReadConfig();
		KakaoJavaSide.Register();
		LoadSceneTable(Path.Combine(AppContext.BaseDirectory, "scenes.txt"));
		Application.LoadLevel(firstScene);
		EngineLoop.Frame();
	}

	public static void LoadSceneTable(string file)
	{
		EngineLoop.Scenes.Clear();
		foreach (string line in File.ReadAllLines(file))
		{
			if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
			string[] cols = line.Split('\t');
			string[] objects = cols.Skip(1).ToArray();
			EngineLoop.Scenes[cols[0]] = () => Build(objects);
		}
	}

	static void Build(string[] objects)
	{
		foreach (string spec in objects)
		{
			string[] parts = spec.Split(':');
			string[] nameTag = parts[0].Split('#');
			GameObject parent = null;
			string[] path = nameTag[0].Split('/');
			for (int i = 0; i < path.Length - 1; i++) parent = Find(string.Join("/", path.Take(i + 1)));
			var go = new GameObject(path.Last());
			if (parent != null) go.transform.parent = parent.transform;
			if (nameTag.Length > 1) go.tag = nameTag[1];
			if (parts.Length > 1)
				foreach (string comp in parts[1].Split(','))
					go.AddComponent(EngineLoop.FindType(comp) ?? throw new Exception("scene table: no component " + comp));
		}
	}

	// An object by its path from a root ("Root/Child") or by its name when only one active object has it.
	public static GameObject Find(string pathOrName)
	{
		GameObject go = GameObject.Find(pathOrName);
		if (go != null || pathOrName.Contains('/')) return go;
		var all = EngineLoop.AllObjects().Where(g => g.activeInHierarchy && g.name == pathOrName).ToArray();
		return all.Length == 1 ? all[0] : null;
	}

	public static void Click(string pathOrName)
	{
		GameObject go = Find(pathOrName) ?? throw new ArgumentException("no object " + pathOrName + " to click");
		UICamera.Click(go);
		EngineLoop.Frame();
	}

	public static void Type(string pathOrName, string text)
	{
		GameObject go = Find(pathOrName) ?? throw new ArgumentException("no object " + pathOrName + " to type in");
		UIInput input = go.GetComponent<UIInput>() ?? throw new ArgumentException(pathOrName + " has no UIInput");
		input.value = text;
		EngineLoop.Frame();
	}

	// The screen: the active objects, indented by depth, with each label's text, sprite's name and toggle's value.
	public static string Show()
	{
		var sb = new StringBuilder();
		foreach (GameObject root in EngineLoop.Roots()) Show(root.transform, 0, sb);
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
					case "frames": EngineLoop.Frames(int.Parse(w[1])); break;
					case "wait": EngineLoop.Wait(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
					case "click": Click(line.Trim().Substring(6)); break;
					case "type": Type(w[1], w.Length > 2 ? w[2] : ""); break;
					case "show": Console.Write(Show()); Console.WriteLine("."); break;
					case "quit": return 0;
					default: Console.WriteLine("? frames N | wait SECONDS | click PATH | type PATH TEXT | show | quit"); break;
				}
			}
			catch (Exception ex) { Console.WriteLine("! " + ex.Message); }
			if (Application.quitRequested) return 0;
		}
		return 0;
	}
}
