// Stand-in for the Unity engine (UnityEngine): the player loop (Awake/OnEnable/Start, FixedUpdate, Update, coroutines,
// Invoke, LateUpdate, end of frame, Destroy, level loads) that the host program (stubs/Player) or a test drives frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// The scene table: a scene name and what builds the objects that scene starts with. Filled by the host.
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>
		/// Every frame advances time by this fixed step and calls FixedUpdate exactly once, unlike
		/// Unity, whose frame time varies and which can run FixedUpdate zero or several times in
		/// one frame.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		// A pointer event the host queued (a finger lifted): OnGUI hears it once before the frame's repaint.
		public static Event guiEvent;

		static readonly List<GameObject> s_roots = new List<GameObject>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<float, Action>> s_delayed = new List<KeyValuePair<float, Action>>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static string s_pendingLevel;
		static AsyncOperation s_pendingOp;
		[ThreadStatic] static bool s_inCall;

		class InvokeEntry { public MonoBehaviour mb; public string method; public float at; public float repeat; }

		public static int FrameCount { get { return Time.frameCount; } }

		// Runs one frame of the player loop.
		public static void Frame()
		{
			Time.Advance(FrameTime);
			foreach (MonoBehaviour mb in Live()) if (!mb.started && mb.enabled) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "FixedUpdate");
			Triggers();
			foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "Update");
			RunInvokes();
			RunDelayed();
			StepCoroutines(false);
			foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "LateUpdate");
			// OnGUI hears only the queued pointer event and then a Repaint, with no Layout event
			// before each one as Unity sends.
			foreach (Event e in new[] { guiEvent, new Event { type = EventType.Repaint } })
			{
				if (e == null) continue;
				Event.current = e;
				foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "OnGUI");
			}
			guiEvent = null;
			StepCoroutines(true);
			FlushDestroy();
			if (s_pendingLevel != null) LoadLevelNow();
		}

		// Physics' trigger messages: a box trigger (BoxCollider.isTrigger) whose box holds another collider's position hears
		// OnTriggerEnter(that collider) when it comes in, OnTriggerStay while it stays and OnTriggerExit when it leaves; as in
		// Unity, only when one of the two has a Rigidbody.
		static HashSet<KeyValuePair<Collider, Collider>> s_inside = new HashSet<KeyValuePair<Collider, Collider>>();
		static void Triggers()
		{
			var colliders = AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (BoxCollider box in colliders.OfType<BoxCollider>().Where(b => b.isTrigger))
				foreach (Collider other in colliders)
				{
					Vector3 p = box.transform.InverseTransformPoint(other.transform.position) - box.center;
					// This tests only whether the other collider's position lies inside the box,
					// and never compares the shapes' volumes as Unity's physics does. For example,
					// a large collider whose edge enters the box but whose position stays outside
					// raises no message here.
					if (!other.isTrigger && (box.attachedRigidbody != null || other.attachedRigidbody != null) && Mathf.Abs(p.x) <= box.size.x / 2 && Mathf.Abs(p.y) <= box.size.y / 2 && Mathf.Abs(p.z) <= box.size.z / 2)
						now.Add(new KeyValuePair<Collider, Collider>(box, other));
				}
			foreach (var pair in now) Messenger.Send(pair.Key.gameObject, s_inside.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", pair.Value);
			foreach (var pair in s_inside) if (!now.Contains(pair) && pair.Key.gameObject != null) Messenger.Send(pair.Key.gameObject, "OnTriggerExit", pair.Value);
			s_inside = now;
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Wait(float seconds) { for (float t = 0f; t < seconds; t += FrameTime) Frame(); }

		// Destroys every object and forgets all state: a fresh player for the next run or test.
		public static void Reset()
		{
			foreach (GameObject go in s_roots.ToArray()) go.DestroyNow();
			s_roots.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_delayed.Clear(); s_destroyQueue.Clear();
			s_pendingLevel = null; s_pendingOp = null; s_inside.Clear(); guiEvent = null;
			Application.loadedLevelName = "";
			Time.Reset();
		}

		public static void LoadLevel(string name, AsyncOperation op = null)
		{
			s_pendingLevel = name;
			s_pendingOp = op;
		}
		internal static bool IsLoading { get { return s_pendingLevel != null; } }

		static void LoadLevelNow()
		{
			string name = s_pendingLevel;
			AsyncOperation op = s_pendingOp;
			s_pendingLevel = null; s_pendingOp = null;
			foreach (GameObject go in s_roots.ToArray()) if (!go.keepOnLoad) go.DestroyNow();
			Application.loadedLevelName = name;
			Action build;
			if (Scenes.TryGetValue(name, out build)) build();
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene table");
			// The level argument is always 0 in this stub, whereas Unity passes the loaded level's
			// index.
			foreach (GameObject go in s_roots.ToArray()) if (go.activeInHierarchy) Messenger.Send(go, "OnLevelWasLoaded", 0);
			if (op != null) op.m_done = true;
		}

		internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }
		public static IEnumerable<GameObject> Roots() { return s_roots.Where(g => !g.destroyed).ToArray(); }
		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject root in Roots())
				foreach (Transform t in GameObject.AllTransforms(root.transform)) yield return t.gameObject;
		}
		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject root in Roots()) list.AddRange(root.LiveBehaviours());
			return list;
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
		}
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Transform t in GameObject.AllTransforms(go.transform))
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed)
					{
						if (!mb.awoken) Wake(mb);
						else if (mb.enabled) Enable(mb);
					}
			}
		}
		internal static void Enable(MonoBehaviour mb)
		{
			if (mb.enabledCalled) return;
			mb.enabledCalled = true;
			Call(mb, "OnEnable");
		}
		internal static void Disable(MonoBehaviour mb)
		{
			if (!mb.enabledCalled) return;
			mb.enabledCalled = false;
			Call(mb, "OnDisable");
		}

		internal static void QueueDestroy(Object obj) { if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj); }
		static void FlushDestroy()
		{
			while (s_destroyQueue.Count > 0)
			{
				Object[] list = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object o in list) o.DestroyNow();
			}
		}
		internal static void Delay(float seconds, Action action) { s_delayed.Add(new KeyValuePair<float, Action>(Time.time + seconds, action)); }
		static void RunDelayed()
		{
			foreach (var d in s_delayed.ToArray())
				if (Time.time >= d.Key) { s_delayed.Remove(d); d.Value(); }
		}

		// Calls a parameterless message method (Awake, Start, Update, ...) the way the engine does: exceptions are logged.
		public static void Call(MonoBehaviour mb, string method)
		{
			MethodInfo m = FindMethod(mb.GetType(), method, null);
			if (m != null && m.GetParameters().Length == 0) Invoke(mb, m, null);
		}
		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(mb, args);
				if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, e, m.Name);
				return r;
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return null;
		}

		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			string key = type.FullName + ":" + name + ":" + (arg == null ? "" : arg.GetType().FullName);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) { found = found ?? m; if (arg == null) break; }
					else if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { found = m; break; }
				}
			}
			s_methods[key] = found;
			return found;
		}

		public static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			var co = new Coroutine { owner = mb, routine = routine, methodName = methodName };
			s_coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (c.owner == (object)mb && which(c)) { c.done = true; s_coroutines.Remove(c); }
		}
		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; s_coroutines.Remove(c); continue; }
				if (c.endOfFrame != endOfFrame) continue;
				if (c.waiting != null && c.waiting()) continue;
				Step(c);
			}
		}
		static void Step(Coroutine c)
		{
			c.waiting = null;
			c.endOfFrame = false;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception ex) { Debug.LogException(ex); more = false; }
			if (!more) { c.done = true; s_coroutines.Remove(c); return; }
			object y = c.routine.Current;
			if (y is WaitForSeconds ws) { float until = Time.time + ws.seconds; c.waiting = () => Time.time < until; }
			else if (y is WaitForEndOfFrame) c.endOfFrame = true;
			else if (y is Coroutine inner) c.waiting = () => !inner.done;
			else if (y is AsyncOperation op) c.waiting = () => !op.isDone;
			else if (y is IWaitable w) c.waiting = () => !w.Ready;
			else if (y is CustomYieldInstruction cy) c.waiting = () => cy.keepWaiting;
			else if (y is IEnumerator nested)
			{
				Coroutine sub = StartCoroutine(c.owner, nested, null);
				if (sub != null) c.waiting = () => !sub.done;
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { mb = mb, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method) { s_invokes.RemoveAll(e => e.mb == (object)mb && (method == null || e.method == method)); }
		internal static bool IsInvoking(MonoBehaviour mb, string method) { return s_invokes.Any(e => e.mb == (object)mb && (method == null || e.method == method)); }
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.OrderBy(x => x.at).ToArray())
			{
				if (!s_invokes.Contains(e) || Time.time < e.at) continue;
				if (e.mb.destroyed) { s_invokes.Remove(e); continue; }
				// A repeating entry's next time is its previous due time plus the repeat interval.
				// For example, due at 1.0 with repeat 0.5, it runs next at 1.5, even if this frame
				// came at 1.02.
				if (e.repeat > 0f) e.at += e.repeat; else s_invokes.Remove(e);
				Call(e.mb, e.method);
			}
		}
	}

	internal interface IWaitable { bool Ready { get; } }
}
