/*
 * Wraps GUI.Window so that each Window call during OnGUI decides whether the window may draw, runs
 * its fade, swaps in its skin and calls the overridable hooks in order: Start on first draw,
 * BeforeDraw, SubDraw inside the window, AfterDraw, then SubWindow. It also brings the window to
 * the front and focuses it on first show. The static uiForce is shared by every instance: an
 * active WindowForceType.One window claims it, and while it is set Normal windows are skipped
 * unless fading out. The claimed window draws only through Window(true), which ForceWindow calls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI 원판
/// </summary>
public class UIWindow
{
	public static UIWindow uiForce;

	public int id;
	public GUISkin skin;
	public string skinFilename = "";
	public GUIStyle style = GUIStyle.none;	// 가로세로 사이즈 들어감
	public GUIContent content = new GUIContent	("");
	public Color color = Color.white;

	public Rect rcFocus;			// 포커스 그리는 용도
	public Rect oriRc;				// 생성시의 rect
	public Rect rc;
	public Rect rcPadding;

	public WindowAnchor anchor;
	public WindowForceType force = WindowForceType.Normal;
	public bool mousePriority;
	public bool fadeAffect = false;

	public int ResourceLeft;
	public float fAlpha = 1f;

	private bool _active = true;
	public bool active
	{
		get
		{
			return _active;
		}
		set
		{
			// Active runs on every assignment, even when the value does not change; the state
			// changes below happen only on a real transition.
			Active(value);
			if (_active != value) {
				_active = value;
				if (_active) {
					if (fadeAffect) {
						fade = Fade.In;
						fAlpha = 0f;
					}
					// Raising both start flags makes the next draw call Start and report
					// IsFirstStart, which brings the window to the front and focuses it.
					_start = _startOld = true;
					switch(force)
					{
					case WindowForceType.One:
						uiForce = this;
						break;
					}
				} else {
					if (fadeAffect) {
						fade = Fade.Out;
						fAlpha = 1f;
					}
					// Deactivating releases the shared force slot only if this window holds it.
					if (uiForce == this) {
						uiForce = null;
					}
				}
			}
		}
	}

	private GUI.WindowFunction func;
	public GUI.WindowFunction funcEvent;
	public GUI.WindowFunction funcTimerEvent;
	public float timerEvent = -1f;

	public Fade fade = Fade.In;
	public bool bFocusEnable = true;

	public enum Fade
	{
		None	= 0,
		In		= 1,
		Out		= 2,
		Color	= 3,		// 컬러변화 (2개 사이 왕복))
	}

	// For Internal
	private bool bDraw;

	public bool bForceDontFrontWindow;
	public bool bFrontWindow;
	public bool bFocusWindow;
	public bool bDragWindow;
	public Vector2 mouseDownPosition;

	private bool _start = true;
	private bool _startOld = true;

	public KeyCode openKey = KeyCode.None;
	public bool escEvent = false;

	public static void ForceWindow()
	{
		if (uiForce != null) {
			uiForce.Window(true);
			// Drawing may have cleared uiForce or deactivated the window, so it is checked again
			// and released when inactive.
			if (uiForce != null && !uiForce.active) {
				uiForce = null;
			}
		}
	}

	public UIWindow()
	{
	}

	public UIWindow(int id, GUISkin skin, float width, float height, WindowAnchor anchor)
	{
		this.id = id;
		this.skin = skin;
		this.anchor = anchor;

		// Centres the window on a 1280x720 layout: width 400 and height 300 give x 440 and y 210.
		oriRc = new Rect((int)(1280f - width) >> 1, (int)(720f -height) >> 1, width, height);
		Rerect();
	}

	public UIWindow(int id, GUISkin skin, Rect r, WindowAnchor anchor)
	{
		this.id = id;
		this.skin = skin;
		this.anchor = anchor;

		oriRc = new Rect(r.x, r.y, r.width, r.height);
		Rerect();
	}

	public void Window()
	{
		Window(false);
	}

	public void Window(bool bForce)
	{
		// While ResourceLeft is above zero nothing runs, not even SubWindow.
		if (ResourceLeft > 0)
		{
			return;
		}

		if (bForce) {
			if (uiForce != this) {
				return;
			}
		} else {
			if (uiForce == this) {
				return;
			}
		}
	
		switch(force)
		{
		case WindowForceType.Normal:
			if (uiForce != null && fade != Fade.Out) {
				return;
			}
			break;
		case WindowForceType.One:
			// A One window claims the free force slot when active; another One window is skipped
			// unless fading out.
			if (uiForce == null && _active) {
				uiForce = this;
			} else if (uiForce != this && fade != Fade.Out) {
				return;
			}
			break;
		}

		if (openKey != KeyCode.None && Event.current.Equals(Event.KeyboardEvent(openKey.ToString()))) {
			OpenKey();
		}

		bDraw = false;
		// The timer counts down whenever the gates above pass, whether or not the window is
		// active.
		TimerEvent();
		if (active || fade == Fade.Out)
		{
			if (fade != Fade.None)
			{
				switch(fade)
				{
				// Alpha값에 의한 Fade
				case Fade.In:
					// Alpha moves by three times deltaTime per call, so a full fade takes about a
					// third of a second of accumulated deltaTime.
					fAlpha += UICommon.deltaTime * 3f;
					if (fAlpha > 1f)
					{
						fade = Fade.None;
					}
					break;
				case Fade.Out:
					fAlpha -= UICommon.deltaTime * 3f;
					if (fAlpha < 0f)
					{
						fade = Fade.None;
					}
					break;
				}
				fAlpha = Mathf.Clamp(fAlpha, 0f, 1f);
				color.a = fAlpha;
				GUI.color = color;
			}
			GUISkin skinOld = GUI.skin;
			if (skin != null) {
				GUI.skin = skin;
			}
			_Start();
			BeforeDraw();
			Rect rcWnd;
			if (style != GUIStyle.none) {
				rcWnd = GUI.Window(id, rc, MainDraw, content, style);
			} else {
				rcWnd = GUI.Window(id, rc, MainDraw, content);
			}

			if (bDragWindow) {
				rc = rcWnd;
			}

			bDraw = true;

			AfterDraw();

			GUI.color = Color.white;
			GUI.skin = skinOld;

			if (IsFirstStart() || bFrontWindow) {
				if (!bForceDontFrontWindow) {
					bFrontWindow = false;
					GUI.BringWindowToFront(id);	// 이걸 해줘야 맨 위로 올라와 있는 윈도우를 볼 수 있음
				}
			}
			// IsFirstStart is evaluated in both checks, and each true result calls LastStart.
			if (IsFirstStart() || bFocusWindow) {
				bFocusWindow = false;

				if (bFocusEnable) {
					GUI.FocusWindow(id);
				}
			}
		}

		SubWindow();
	}

	public void Window(GUI.WindowFunction func)
	{
		this.func = func;
		Window();
	}

	void MainDraw(int id)
	{
		// Layout events return before SubDraw, so the drawing callback sees only the other event
		// types.
		if (Event.current.type == EventType.Layout) {
			return;
		}

		if (active) {
			if (Event.current.type == EventType.MouseDown) {
				mouseDownPosition = TouchEvent.GUIPosition(Input.mousePosition);
			}
		}

		SubDraw(id);

		if (bDragWindow)
		{
			GUI.DragWindow();
		}

		// Marking mouse events as used stops later GUI code from acting on them.
		if (mousePriority && Event.current.isMouse)
		{
			Event.current.Use();
		}
	}

	public virtual void SubDraw(int id)
	{
		if (func != null) {
			func(id);
		}
	}

	public virtual void OpenKey()
	{
		active = !active;
	}

	public virtual void EscEvent()
	{
		active = false;
	}

	private void _Start()
	{
		// _startOld keeps the previous flag, so IsFirstStart is true from this call until the next
		// _Start.
		_startOld = _start;
		if (_start) {
			_start = false;
			Start();
		}
	}

	void TimerEvent()
	{
		if (timerEvent >= 0f) {
			timerEvent -= UICommon.deltaTime;

			// Fires once when the countdown drops below zero, passing -1 instead of a window id;
			// the timer then stays idle until timerEvent is set to zero or more.
			if (timerEvent < 0f && funcTimerEvent != null) {
				funcTimerEvent(-1);
			}
		}
	}

	public bool IsFirstStart()
	{
		bool first = !_start && _startOld;
		if (first) {
			LastStart();
		}
		return first;
	}

	public bool IsDraw()
	{
		return bDraw;
	}

	public virtual void BeforeDraw()
	{
	}

	public virtual void AfterDraw()
	{
	}

	public virtual void SubWindow()
	{
	}

	public virtual void Active(bool bActive)
	{
	}

	public virtual void Start()
	{
	}

	public virtual void LastStart()
	{
	}

	public virtual bool IsNew()
	{
		return false;
	}

	public void SetFadeIn()
	{
		fade = Fade.In;
	}

	public void SetFadeOut()
	{
		fade = Fade.Out;
	}

	public void SetFadeNone()
	{
		fade = Fade.None;
	}

	public bool isFade()
	{
		return (fade != Fade.None);
	}

	public virtual void Rerect()
	{
		rc = new Rect(oriRc);

		// listImage is a field initializer, so it exists before the constructors call Rerect.
		foreach (UIImage ui in listImage)
		{
			ui.Rerect();
		}

		if (style != null)
		{
			rcPadding = style.padding.Remove(new Rect(0, 0, rc.width, rc.height));
		}

		rcFocus = rc;
	}

	public void RePostion(float orix, float oriy)
	{
		RePostion(orix, oriy, anchor);
	}
	
	public void RePostion(float orix, float oriy, WindowAnchor anchor)
	{
		// Only oriRc's position and rc are updated; images, rcPadding and rcFocus keep their
		// previous values.
		oriRc.x = orix;
		oriRc.y = oriy;
		rc = new Rect(oriRc);
	}

	// Image

	public void FuncEvent(int id)
	{
		if (funcEvent != null) {
			funcEvent(id);
		}
	}

	public void AddImage(int x, int y, Texture2D tex)
	{
		if (tex == null) {
			// A null texture is replaced by a 1x1 white texture, so the image still has a size and
			// something to draw.
			tex = new Texture2D(1, 1);
			tex.SetPixel(0, 0, Color.white);
			tex.Apply();
		}

		listImage.Add(new UIImage(new Rect(x, y, tex.width, tex.height), tex));
	}

	public void AddImage(int x, int y, int w, int h, Texture2D tex)
	{
		if (tex == null) {
			tex = new Texture2D(1, 1);
			tex.SetPixel(0, 0, Color.white);
			tex.Apply();
		}

		listImage.Add(new UIImage(new Rect(x, y, w, h), tex));
	}

	public void DrawImage()
	{
		foreach (UIImage ui in listImage)
		{
			GUI.DrawTexture(ui.rc, ui.content.image);
		}
	}

	public bool DrawImage(int idx)
	{
		if (idx < listImage.Count) {
			GUI.DrawTexture(listImage[idx].rc, listImage[idx].content.image);
			// Returns whether the mouse is over the drawn image; an index past the end draws
			// nothing and returns false.
			return listImage[idx].rc.Contains(Event.current.mousePosition);
		}
		return false;
	}

	public bool DrawImage(int idx, float x, float y)
	{
		if (idx < listImage.Count) {
			listImage[idx].rc.x = x;
			listImage[idx].rc.y = y;
			GUI.DrawTexture(listImage[idx].rc, listImage[idx].content.image);
			return listImage[idx].rc.Contains(Event.current.mousePosition);
		}
		return false;
	}

	public bool DrawImage(int idx, float x, float y, float height)
	{
		if (idx < listImage.Count) {
			listImage[idx].rc.x = x;
			listImage[idx].rc.y = y;
			// Keeps the aspect ratio: a 100x50 image drawn at height 20 becomes 40 wide. The new
			// size is stored, so later calls start from it.
			listImage[idx].rc.width = listImage[idx].rc.width / listImage[idx].rc.height * height;
			listImage[idx].rc.height = height;
			GUI.DrawTexture(listImage[idx].rc, listImage[idx].content.image);
			return listImage[idx].rc.Contains(Event.current.mousePosition);
		}
		return false;
	}
	
	public bool DrawImage(int idx, Rect rc)
	{
		if (idx < listImage.Count) {
			listImage[idx].rc = rc;
			GUI.DrawTexture(listImage[idx].rc, listImage[idx].content.image);
			return rc.Contains(Event.current.mousePosition);
		}
		return false;
	}

	public List<UIImage> listImage = new List<UIImage>();
	public List<Rect> listRect = new List<Rect>();

	public class UIImage
	{
		public Rect rc;
		public Rect oriRc;
		public GUIContent content;
		public Texture2D image
		{
			get
			{
				return (Texture2D)content.image;
			}
		}

		public UIImage(Rect rc, Texture2D image)
		{
			// oriRc keeps the creation rect, which Rerect restores after the DrawImage overloads
			// move or resize rc.
			oriRc = this.rc = rc;
			this.content = new GUIContent(image);
			Rerect();
		}

		public void Rerect()
		{
			rc = new Rect(oriRc);
		}

		static GUIStyle styleBtn = new GUIStyle();

		public bool Button()
		{
			GUI.DrawTexture(rc, content.image);
			// The texture is drawn, then an invisible button on the same rect, using a shared
			// empty style, reports clicks.
			return GUI.Button(rc, "", styleBtn);
		}

		public bool Button(Rect rc2)
		{
			GUI.DrawTexture(rc2, content.image);
			return GUI.Button(rc2, "", styleBtn);
		}

		public void Draw()
		{
			GUI.DrawTexture(rc, content.image);
		}
	}

	// style
	public Dictionary<string, GUIStyle> dicStyle = new Dictionary<string, GUIStyle>();

	public void AddStyle(string strKey, Texture2D normal, Texture2D active)
	{
		GUIStyle guiStyle = new GUIStyle();
		guiStyle.name = strKey;
		guiStyle.normal.background = normal;
		guiStyle.active.background = active;
		// Dictionary.Add throws if strKey is already present.
		dicStyle.Add(strKey, guiStyle);
	}
}
