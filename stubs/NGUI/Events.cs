// Stand-in for the NGUI plug-in: UICamera delivers the host's clicks as NGUI messages; UIEventListener and EventDelegate call what they hold.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	public bool oneShot;
	Callback mCachedCallback;
	bool mRawDelegate;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	// A callback on a MonoBehaviour is kept as target and method name (so that Instantiate copies it); any other is kept as is.
	void Set(Callback call)
	{
		mCachedCallback = call;
		mTarget = call == null ? null : call.Target as MonoBehaviour;
		mRawDelegate = call != null && mTarget == null;
		mMethodName = mTarget != null ? call.Method.Name : null;
	}

	void Set(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		mCachedCallback = null;
		mRawDelegate = false;
	}

	Callback Get()
	{
		if (mRawDelegate) return mCachedCallback;
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
		if (mCachedCallback == null || mCachedCallback.Target != (object)mTarget || mCachedCallback.Method.Name != mMethodName)
		{
			for (Type t = mTarget.GetType(); t != null && mCachedCallback == null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null && m.ReturnType == typeof(void)) mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m);
			}
			if (mCachedCallback == null) Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
		}
		return mCachedCallback;
	}

	public bool Execute()
	{
		Callback call = Get();
		if (call == null) return false;
		call();
		return true;
	}

	public bool Equals(Callback call)
	{
		if (call == null) return false;
		if (mRawDelegate) return mCachedCallback == call;
		return call.Target == (object)mTarget && call.Method.Name == mMethodName;
	}

	// As NGUI: the same target and method (or the same raw delegate) is the same delegate, so a list holds it once.
	public override bool Equals(object obj)
	{
		EventDelegate del = obj as EventDelegate;
		if (del == null) return obj is Callback && Equals((Callback)obj);
		return mRawDelegate ? mCachedCallback == del.mCachedCallback : mTarget == del.mTarget && mMethodName == del.mMethodName;
	}

	public override int GetHashCode() { return 0; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count;)
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	public static void Add(List<EventDelegate> list, Callback callback) { Add(list, callback, false); }
	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return;
		foreach (EventDelegate del in list) if (del != null && del.Equals(callback)) return;
		list.Add(new EventDelegate(callback) { oneShot = oneShot });
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick, onDoubleClick;
	public BoolDelegate onHover, onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

// Input does not come from a device here: the host names the object the player touches (Click), and UICamera sends
// it the messages NGUI sends (OnPress, OnClick ...), which UIButton, UIToggle, UIEventListener and the game's scripts receive.
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current, pressed;
	}

	static readonly List<UICamera> s_list = new List<UICamera>();
	public static GameObject hoveredObject;
	public static GameObject selectedObject;
	public static GameObject genericEventHandler;
	public static MouseOrTouch currentTouch;
	public static RaycastHit lastHit;
	public static UICamera current;

	public LayerMask eventReceiverMask = -1;
	Camera mCam;

	public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }
	public static Camera mainCamera { get { UICamera c = eventHandler; return c != null ? c.cachedCamera : null; } }
	public static UICamera eventHandler { get { return s_list.Count > 0 ? s_list[0] : null; } }

	void OnEnable() { s_list.Add(this); }
	void OnDisable() { s_list.Remove(this); }

	// True when a UI collider is under the screen position; nothing is simulated, so that is the collider the host names
	// as under the pointer (Physics.pointerTarget), if it is on a layer a UI camera listens to.
	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		foreach (UICamera cam in s_list)
		{
			if (!cam.enabled || !cam.gameObject.activeInHierarchy) continue;
			Ray ray = cam.cachedCamera != null ? cam.cachedCamera.ScreenPointToRay(inPos) : new Ray(inPos, Vector3.forward);
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, cam.eventReceiverMask))
			{
				lastHit = hit;
				return true;
			}
		}
		hit = default(RaycastHit);
		return false;
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (!NGUITools.GetActive(go)) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (genericEventHandler != null && genericEventHandler != go)
			genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// A tap on go, as NGUI delivers it: press, release, click. An inactive object or a disabled collider takes no touch.
	public static void Click(GameObject go)
	{
		if (!NGUITools.GetActive(go)) return;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return;
		Camera cam = mainCamera;
		Vector3 screen = cam != null ? cam.WorldToScreenPoint(go.transform.position) : Input.mousePosition;
		current = eventHandler;
		currentTouch = new MouseOrTouch { pos = screen, current = go, pressed = go };
		lastHit = new RaycastHit { collider = col, point = go.transform.position };
		hoveredObject = go;
		Physics.pointerTarget = col;	// the tapped object is under the pointer: the game's own raycasts hit it
		Notify(go, "OnPress", true);
		if (selectedObject != go)
		{
			if (selectedObject != null) Notify(selectedObject, "OnSelect", false);
			selectedObject = go;
			Notify(go, "OnSelect", true);
		}
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		currentTouch = null;
		current = null;
	}

	// A finger put down on go, moved (OnDragStart once, then OnDrag with each move) and lifted (OnDragEnd, OnPress(false)
	// and the mouse-up event; no click after a drag, but OnDrop(go) to the object it is lifted over, if any). Input.touches
	// holds the finger while it is down.
	static bool s_dragged;
	public static void Press(GameObject go)
	{
		current = eventHandler;
		currentTouch = new MouseOrTouch { current = go, pressed = go };
		hoveredObject = go;
		Physics.pointerTarget = go.GetComponent<Collider>();
		Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
		s_dragged = false;
		Notify(go, "OnPress", true);
	}
	public static void Drag(Vector2 delta)
	{
		if (currentTouch == null) return;
		if (!s_dragged) { s_dragged = true; Notify(currentTouch.pressed, "OnDragStart", null); }
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = delta } };
		Notify(currentTouch.pressed, "OnDrag", delta);
	}
	public static void Release(GameObject over = null)
	{
		if (currentTouch == null) return;
		GameObject go = currentTouch.pressed;
		if (s_dragged) Notify(go, "OnDragEnd", null);
		Notify(go, "OnPress", false);
		if (!s_dragged) Notify(go, "OnClick", null);
		else if (over != null) Notify(over, "OnDrop", go);
		Input.touches = new Touch[0];
		EngineLoop.guiEvent = new Event { type = EventType.MouseUp };
		currentTouch = null;
		current = null;
	}
}
