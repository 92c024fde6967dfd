// Stand-in for the NGUI plug-in: buttons, toggles, inputs, sliders and drag items; they keep their state and fire their event lists on NGUI's messages.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	// Kept as Object so that a view leaves an unset target unset: NGUI then tints this object.
	[SerializeField] Object mTweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected Color mColor;
	protected bool mInitDone;
	protected UIWidget mWidget;
	protected State mState = State.Normal;

	public GameObject tweenTarget { get { return mTweenTarget as GameObject; } set { mTweenTarget = value; mInitDone = false; } }
	public Color defaultColor { get { if (!mInitDone) OnInit(); return mColor; } set { if (!mInitDone) OnInit(); mColor = value; } }
	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) mTweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		mColor = mWidget != null ? mWidget.color : Color.white;
	}

	protected virtual void Awake() { if (!mInitDone) OnInit(); }

	/// <summary>
	/// Only press reaches this stub. NGUI's button also takes OnHover and drag-over messages, so
	/// here Hover comes only through SetState.
	/// </summary>
	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		mState = state;
		Color c = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mColor;
		if (mWidget == null) return;
		if (instant || duration <= 0f) mWidget.color = c;
		else TweenColor.Begin(mWidget.gameObject, duration, c);
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public string pressedSprite, disabledSprite;
	[SerializeField] string mNormalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mEnabled = true;
	UISprite mSprite;

	// NGUI's button takes touches through its collider; one without a collider keeps its own flag.
	public override bool isEnabled
	{
		// NGUI counts a button with no enabled collider, 2D or 3D, as disabled. This stub ignores
		// Collider2D and answers with mEnabled, which starts true.
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col != null ? col.enabled : mEnabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value; else mEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit();
			bool shown = mSprite != null && !string.IsNullOrEmpty(mNormalSprite) && mNormalSprite == mSprite.spriteName;
			mNormalSprite = value;
			if (shown || mState == State.Normal) SetSprite(value);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		SetSprite(state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : mNormalSprite);
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		SetState(shouldBeEnabled ? State.Normal : State.Disabled, immediate);
	}

	protected void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp) mSprite.spriteName = sp;
	}
}

public class UIButtonScale : MonoBehaviour
{
	// Kept as Object so that a view leaves an unset target unset: NGUI then scales this object.
	[SerializeField] Object mTweenTarget;
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
	Vector3 mScale;
	bool mStarted;

	public Transform tweenTarget { get { return mTweenTarget as Transform; } set { mTweenTarget = value; } }

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Start();
		TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale);
	}
}

public class UIButtonMessage : MonoBehaviour
{
	/// <summary>
	/// NGUI's Trigger also has OnMouseOver and OnMouseOut, so this stub has no hover triggers.
	/// </summary>
	public enum Trigger { OnClick, OnPress, OnRelease, OnDoubleClick }

	// Kept as Object so that a view leaves an unset target unset: NGUI then sends to this object.
	[SerializeField] Object mTarget;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	public GameObject target { get { return mTarget as GameObject; } set { mTarget = value; } }

	void OnPress(bool isPressed) { if (enabled && (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease)) Send(); }
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject to = target != null ? target : gameObject;
		if (!includeChildren) { to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); return; }
		foreach (Transform t in to.GetComponentsInChildren<Transform>(true)) t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIImageButton : MonoBehaviour
{
	// Kept as Object so that a view leaves an unset target unset: NGUI then takes the sprite under this object.
	[SerializeField] Object mTarget;
	public string normalSprite, pressedSprite, disabledSprite;
	bool mEnabled = true;

	public UISprite target { get { return mTarget as UISprite; } set { mTarget = value; } }

	// Like UIButton: the collider carries the state; without one, the button keeps its own flag.
	public bool isEnabled
	{
		get { Collider col = GetComponent<Collider>(); return col != null ? col.enabled : mEnabled; }
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value; else mEnabled = value;
			UpdateImage();
		}
	}

	void OnEnable()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		UpdateImage();
	}

	void UpdateImage()
	{
		if (target != null) SetSprite(isEnabled ? normalSprite : disabledSprite);
	}

	void OnPress(bool pressed) { if (pressed) SetSprite(pressedSprite); else UpdateImage(); }

	void SetSprite(string sprite)
	{
		if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
	}
}

public class UIToggle : UIWidgetContainer
{
	public static BetterList<UIToggle> list = new BetterList<UIToggle>();
	public static UIToggle current;

	public int group;
	// Kept as Object so that a view leaves an unset check mark unset, as NGUI does.
	[SerializeField] Object mActiveSprite;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive = true;
	bool mStarted;

	public UIWidget activeSprite { get { return mActiveSprite as UIWidget; } set { mActiveSprite = value; } }

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		if (mStarted) return;
		if (activeSprite != null) activeSprite.alpha = startsActive ? 1f : 0f;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	// As NGUI: turning one of a group on turns the others off; onChange fires with UIToggle.current set.
	void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mIsActive == state) return;
		if (group != 0 && state)
		{
			for (int i = 0, imax = list.size; i < imax;)
			{
				UIToggle cb = list[i];
				if (cb != this && cb.group == group) cb.Set(false);
				if (list.size != imax) { imax = list.size; i = 0; }
				else ++i;
			}
		}
		mIsActive = state;
		// NGUI fades the check mark with a tween unless the change is instant. This stub sets its
		// alpha at once.
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		if (current == null)
		{
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

// The typed text shows on its label; the host types into it (value) and submits it (Submit), firing onSubmit with UIInput.current set.
public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public static UIInput selection;

	public UILabel label;
	[SerializeField] protected string mValue = "";
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	public string value
	{
		get { return mValue; }
		set
		{
			// Stored as given, unlike NGUI's input, which has a character limit and default text.
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}
	public bool selected { get { return selection == this; } set { if (value) selection = this; else if (selection == this) selection = null; } }

	void OnSelect(bool isSelected) { selected = isSelected; }

	public void Submit()
	{
		if (!NGUITools.GetActive(this)) return;
		current = this;
		try { EventDelegate.Execute(onSubmit); }
		finally { current = null; }
	}
}

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected float mValue = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; } }
	public UIWidget backgroundWidget { get { return mBG; } set { mBG = value; } }

	public float value
	{
		get { return mValue; }
		set
		{
			float before = mValue;
			mValue = Mathf.Clamp01(value);
			if (before == mValue) return;
			ForceUpdate();
			if (current == null && NGUITools.GetActive(this))
			{
				current = this;
				try { EventDelegate.Execute(onChange); }
				finally { current = null; }
			}
		}
	}

	protected virtual void Start() { ForceUpdate(); }

	// The foreground shows the value: a sprite's fill amount.
	public virtual void ForceUpdate()
	{
		// NGUI fills only a Filled sprite, crops any other foreground's draw region and moves a
		// thumb. Here any sprite's fill amount takes the value, and other widgets stay as they
		// are.
		if (mFG is UISprite sprite) sprite.fillAmount = value;
	}
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

/// <summary>
/// Empty, unlike NGUI, which passes drags on to a scroll view.
/// </summary>
public class UIDragScrollView : MonoBehaviour { }

public class UIDragDropItem : MonoBehaviour
{
	void OnDrag(Vector2 delta) { if (enabled) OnDragDropMove(delta); }

	/// <summary>
	/// NGUI's item also handles the start and release of a drag. This stub only moves the item by
	/// each delta.
	/// </summary>
	protected virtual void OnDragDropMove(Vector3 delta) { transform.localPosition += delta; }
}
