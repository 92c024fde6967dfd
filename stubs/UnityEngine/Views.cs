// Stand-in for the Unity engine (UnityEngine): prefabs. The game's views ship under Data/ as *.view text files, one line
// per object:   <path from the root> [!] [| <Component> [field=value ...]] ...
// "!" makes the object inactive. Values: 12, 1.5, true, "text", EnumMember, (x,y[,z[,w]]) for vectors, colours and rects,
// ((t,v),...) for an animation curve's keys, a Resources path (Data/Resources/<path>.<ext>) for a TextAsset,
// @path for an object of the view (as the field's type: GameObject, Transform or that component), [v,v,...] for arrays
// and lists, {field=value,...} for a serializable class, #N for an array of N empty elements. As Unity leaves no serialized field null, null arrays, lists, strings
// and serializable classes are filled with empty ones, and a null single reference field of an engine or NGUI type is
// filled with a blank child of that type (as if wired to an empty one) unless hidden from the inspector (never wired).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Views
	{
		public static GameObject Load(string file) { return Parse(File.ReadAllLines(file), Path.GetFileNameWithoutExtension(file)); }

		// fillDefaults false: objects of a scene, whose unset fields stay null as Unity leaves them.
		public static GameObject Parse(IEnumerable<string> lines, string name, bool fillDefaults = true)
		{
			GameObject root = null;
			var byPath = new Dictionary<string, GameObject>();
			var sets = new List<Action>();
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				List<string> tokens = Tokens(line);
				string path = tokens[0].Trim('"');	// "a path with spaces" in quotes
				GameObject go = Ensure(path, byPath, ref root);
				int i = 1;
				if (i < tokens.Count && tokens[i] == "!") { go.selfActive = false; i++; }
				while (i < tokens.Count)
				{
					if (tokens[i] != "|") throw new FormatException(name + ": expected | in '" + line + "'");
					string typeName = tokens[++i];
					Type type = EngineLoop.FindType(typeName) ?? throw new FormatException(name + ": no component type " + typeName);
					// A component type named again on the same object reuses the one already
					// there, while a Unity prefab can carry several components of one type.
					Component c = go.GetComponent(type) ?? go.AddComponent(type);
					for (i++; i < tokens.Count && tokens[i] != "|"; i++)
					{
						int eq = tokens[i].IndexOf('=');
						string field = tokens[i].Substring(0, eq), value = tokens[i].Substring(eq + 1);
						sets.Add(() => Set(c, field, value, byPath, root));
					}
				}
			}
			if (root == null) root = new GameObject(name, true);
			foreach (Action set in sets) set();
			if (fillDefaults)
				foreach (Transform t in GameObject.AllTransforms(root.transform).ToArray())
					foreach (Component c in t.gameObject.components.ToArray()) FillDefaults(c, 0);
			return root;
		}

		static GameObject Ensure(string path, Dictionary<string, GameObject> byPath, ref GameObject root)
		{
			GameObject go;
			if (byPath.TryGetValue(path, out go)) return go;
			int slash = path.LastIndexOf('/');
			go = new GameObject(path.Substring(slash + 1), true);
			if (slash < 0)
			{
				if (root != null) throw new FormatException("a view has one root: " + path);
				root = go;
			}
			else
			{
				Transform parent = Ensure(path.Substring(0, slash), byPath, ref root).transform;
				go.transform.parentT = parent;
				parent.children.Add(go.transform);
			}
			return byPath[path] = go;
		}

		static List<string> Tokens(string line)
		{
			var list = new List<string>();
			var sb = new StringBuilder();
			bool quoted = false;
			int depth = 0;
			foreach (char ch in line)
			{
				if (ch == '"') quoted = !quoted;
				if (!quoted && (ch == '(' || ch == '[' || ch == '{')) depth++;
				if (!quoted && (ch == ')' || ch == ']' || ch == '}')) depth--;
				if (ch == ' ' && !quoted && depth == 0) { if (sb.Length > 0) list.Add(sb.ToString()); sb.Clear(); }
				else sb.Append(ch);
			}
			if (sb.Length > 0) list.Add(sb.ToString());
			return list;
		}

		static void Set(Component c, string member, string value, Dictionary<string, GameObject> byPath, GameObject root)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(c, Convert(value, f.FieldType, byPath, c)); return; }
				PropertyInfo p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) { p.SetValue(c, Convert(value, p.PropertyType, byPath, c)); return; }
			}
			throw new FormatException(c.GetType().Name + " has no field " + member);
		}

		static object Convert(string v, Type type, Dictionary<string, GameObject> byPath, Component owner)
		{
			if (v == "null") return null;
			if (v.StartsWith("@"))
			{
				string path = v.Substring(1);
				GameObject go;
				if (!byPath.TryGetValue(path, out go)) throw new FormatException("no object " + path + " in the view");
				if (type == typeof(GameObject)) return go;
				if (type == typeof(Transform)) return go.transform;
				return go.GetComponent(type) ?? throw new FormatException(path + " has no " + type.Name);
			}
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				List<object> items;
				if (v.StartsWith("#")) items = Enumerable.Range(0, int.Parse(v.Substring(1))).Select(_ => Empty(element)).ToList();
				else items = Split(v.Substring(1, v.Length - 2)).Select(s => Convert(s, element, byPath, owner)).ToList();
				IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Count; i++) { if (type.IsArray) list[i] = items[i]; else list.Add(items[i]); }
				return list;
			}
			if (v.StartsWith("{"))
			{
				object o = Activator.CreateInstance(type);
				foreach (string pair in Split(v.Substring(1, v.Length - 2)))
				{
					int eq = pair.IndexOf('=');
					FieldInfo f = type.GetField(pair.Substring(0, eq), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					PropertyInfo p = f == null ? type.GetProperty(pair.Substring(0, eq)) : null;	// a property, e.g. an asset's name
					if (p != null) p.SetValue(o, Convert(pair.Substring(eq + 1), p.PropertyType, byPath, owner));
					else f.SetValue(o, Convert(pair.Substring(eq + 1), f.FieldType, byPath, owner));
				}
				return o;
			}
			if (type == typeof(string)) return v.StartsWith("\"") ? v.Substring(1, v.Length - 2).Replace("\\n", "\n") : v;
			if (typeof(TextAsset).IsAssignableFrom(type)) return Resources.Load(v, type);	// a text asset of the game's Resources (Data/Resources/<path>.<ext>)
			if (type.IsEnum) return Enum.Parse(type, v);
			if (type == typeof(AnimationCurve))	// ((time,value),...): the curve's keys
				return new AnimationCurve(Split(v.Substring(1, v.Length - 2)).Select(k => (Vector2)Convert(k, typeof(Vector2), byPath, owner)).Select(k => new Keyframe(k.x, k.y)).ToArray());
			if (v.StartsWith("("))
			{
				float[] n = Split(v.Substring(1, v.Length - 2)).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
				if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
				if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
				if (type == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
			}
			return System.Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
		}

		static IEnumerable<string> Split(string s)
		{
			int depth = 0, start = 0;
			bool quoted = false;
			for (int i = 0; i <= s.Length; i++)
			{
				if (i == s.Length || (s[i] == ',' && depth == 0 && !quoted))
				{
					if (i > start) yield return s.Substring(start, i - start).Trim();
					start = i + 1;
				}
				else if (s[i] == '"') quoted = !quoted;
				else if (!quoted && (s[i] == '(' || s[i] == '[' || s[i] == '{')) depth++;
				else if (!quoted && (s[i] == ')' || s[i] == ']' || s[i] == '}')) depth--;
			}
		}

		static object Empty(Type t)
		{
			if (t == typeof(string)) return "";
			if (t.IsValueType) return Activator.CreateInstance(t);
			if (typeof(Object).IsAssignableFrom(t)) return null;
			return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
		}

		static void FillDefaults(Component c, int depth)
		{
			if (c is Transform) return;
			foreach (FieldInfo f in Cloner.SerializedFields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if ((t == typeof(GameObject) || t == typeof(Transform) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && IsEngineType(t)) && !f.IsDefined(typeof(HideInInspector), false))
				{
					if (depth > 2) continue;
					// Unity leaves an unassigned object reference null; here the field gets a new
					// child named after it. Past nesting depth 2 the field stays null.
					var child = new GameObject(f.Name, true);
					child.transform.parentT = c.transform;
					c.transform.children.Add(child.transform);
					if (t == typeof(GameObject)) f.SetValue(c, child);
					else if (t == typeof(Transform)) f.SetValue(c, child.transform);
					else
					{
						Component added = child.AddComponent(t);
						f.SetValue(c, added);
						FillDefaults(added, depth + 1);
					}
				}
				else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		static bool IsEngineType(Type t)
		{
			string asm = t.Assembly.GetName().Name;
			return asm == "UnityEngine" || asm == "NGUI";
		}
	}
}
