/*
 * Provides modal message boxes and short notice strips as UIWindow instances, held in the static
 * list sDatas. sOpen and sNotice create a box with a time-based id, fill it through MessageData or
 * NoticeData, and append it to the list. On each GUI pass, sOnGUI drops boxes that are inactive
 * and finished fading, stacks the notices, draws every remaining window, and consumes mouse clicks
 * that fall outside the newest box. A button click or a timer expiry passes a result id to the
 * FunctionMessageBox callback and deactivates the box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMessageBox : UIWindow
{
	/// <summary>
	/// okey is 1 and cancel is 2, and these values double as result ids in the single-button case.
	/// okeycancel is 3 and notice is 4.
	/// </summary>
	public enum MessageBoxType
	{
		none,
		okey,
		cancel,
		notice = 4,
		okeycancel = 3
	}

	public delegate void FunctionMessageBox(int id, UIMessageBox uiMessageBox);

	private const int WindowID = 1000000;

	public static List<UIMessageBox> sDatas = new List<UIMessageBox>();

	public string text;

	public object data;

	private UIMessageBox.FunctionMessageBox funcMessageBox;

	private UIMessageBox.MessageBoxType type;

	/// <summary>
	/// btn[0] is the lone button centred at x 300. For a two-button box, btn[1] sits right at x 400
	/// and btn[2] sits left at x 200.
	/// </summary>
	public Rect[] btn = new Rect[3];

	/// <summary>
	/// Only two label slots exist, so MessageData copies at most two names.
	/// </summary>
	public string[] btnName = new string[]
	{
		string.Empty,
		string.Empty
	};

	private ColorText colorText;

	public override void Rerect()
	{
		this.skin = UIMacro.commonSkin;
		this.style = this.skin.window;
		base.Rerect();
		this.rcPadding.xMin += 30f;
		this.rcPadding.xMax -= 30f;
		// The text area ends at the top of the buttons: with a 400-high window, the button centre
		// is 400 - (40 + 30) = 330, so y = 290.
		this.rcPadding.yMax = this.btn[0].y;
	}

	public override void SubDraw(int id)
	{
		GUI.skin = this.skin;
		// A notice draws only its centred label, with no buttons, and the label is hidden while a
		// level is loading.
		if (this.type == UIMessageBox.MessageBoxType.notice)
		{
			if (!AssetBundleManager.Instance.IsLoadingLevel)
			{
				UICommon.Label(new Rect(0f, 0f, this.oriRc.width, this.oriRc.height), this.text, this.skin.GetStyle("center"));
			}
			return;
		}
		if (this.colorText != null)
		{
			this.colorText.Draw(this.rcPadding);
		}
		else
		{
			GUI.Box(this.rcPadding, this.text);
		}
		string empty = string.Empty;
		// Countdown suffix: a timerEvent of 4.6 rounds to 5 and shows "(5)". The untimed value -1
		// adds nothing.
		int num = Mathf.RoundToInt(this.timerEvent);
		if (num > 0)
		{
			empty = string.Format("({0})", num);
		}
		switch (this.type)
		{
		case UIMessageBox.MessageBoxType.okey:
		case UIMessageBox.MessageBoxType.cancel:
			// The single-button result is the type value itself, 1 or 2. Setting active false,
			// fade None and alpha 0 lets the next sOnGUI remove the box at once.
			if (GUI.Button(new Rect(this.btn[0]), this.btnName[0] + empty))
			{
				Managers.Audio.PushButtonSnd();
				this.FuncMessageBox((int)this.type);
				this.active = false;
				this.fade = UIWindow.Fade.None;
				this.fAlpha = 0f;
			}
			break;
		case UIMessageBox.MessageBoxType.okeycancel:
			// The right button (btn[1]) shows btnName[0] and reports 1. The left button (btn[2])
			// shows btnName[1] with the countdown and reports 2.
			if (GUI.Button(new Rect(this.btn[1]), this.btnName[0]))
			{
				Managers.Audio.PushButtonSnd();
				this.FuncMessageBox(1);
				this.active = false;
				this.fade = UIWindow.Fade.None;
				this.fAlpha = 0f;
			}
			if (GUI.Button(new Rect(this.btn[2]), this.btnName[1] + empty))
			{
				Managers.Audio.PushButtonSnd();
				this.FuncMessageBox(2);
				this.active = false;
				this.fade = UIWindow.Fade.None;
				this.fAlpha = 0f;
			}
			break;
		default:
			return;
		}
	}

	public UIMessageBox(int id)
	{
		this.fade = UIWindow.Fade.None;
		this.id = id;
		this.skinFilename = "Skin/Common/CommonSkin";
		this.oriRc = UICommon.CenterRect(600f, 400f);
		this.anchor = WindowAnchor.Center;
		this.force = WindowForceType.FrameBody;
		this.escEvent = true;
		this.mousePriority = true;
		this.btn[0] = new Rect(0f, 0f, 170f, 80f);
		this.btn[1] = new Rect(0f, 0f, 170f, 80f);
		this.btn[2] = new Rect(0f, 0f, 170f, 80f);
		// Centres are relative to the 600x400 window. The crossed btn[2] and btn[1] heights have
		// no effect because all three buttons are 80 high.
		this.btn[0].center = new Vector2(300f, this.oriRc.height - (this.btn[0].height / 2f + 30f));
		this.btn[1].center = new Vector2(400f, this.oriRc.height - (this.btn[2].height / 2f + 30f));
		this.btn[2].center = new Vector2(200f, this.oriRc.height - (this.btn[1].height / 2f + 30f));
		this.Rerect();
	}

	public void MessageData(string title, string text, UIMessageBox.FunctionMessageBox func, int time, UIMessageBox.MessageBoxType type, params string[] btnName)
	{
		this.content = new GUIContent(title);
		this.text = text;
		this.type = type;
		this.funcMessageBox = func;
		UIMessageBox expr_1D = this;
		int timerEvent;
		// A time of 0 becomes -1, meaning no timer; any other value is used unchanged.
		if (time == 0)
		{
			timerEvent = -1;
		}
		else
		{
			timerEvent = time;
		}
		expr_1D.timerEvent = timerEvent;
		this.funcTimerEvent = new GUI.WindowFunction(this.FuncTimerEvent);
		this.colorText = null;
		// Text containing a "<Color=" tag is drawn through ColorText; anything else is drawn as a
		// plain GUI.Box.
		if (text.IndexOf("<Color=") != -1)
		{
			this.colorText = new ColorText();
			this.colorText.Set(text);
		}
		// Supplied names replace the defaults, and names past the second are ignored. If only one
		// name is given, btnName[1] keeps its previous value, which is empty on a new box.
		if (btnName.Length != 0)
		{
			for (int i = 0; i < btnName.Length && i < 2; i++)
			{
				this.btnName[i] = btnName[i];
			}
			return;
		}
		switch (type)
		{
		case UIMessageBox.MessageBoxType.okey:
			this.btnName[0] = StringDefine.Get(14);
			return;
		case UIMessageBox.MessageBoxType.cancel:
			this.btnName[0] = StringDefine.Get(72);
			return;
		case UIMessageBox.MessageBoxType.okeycancel:
			this.btnName[0] = StringDefine.Get(14);
			this.btnName[1] = StringDefine.Get(72);
			return;
		default:
			return;
		}
	}

	public void NoticeData(string text)
	{
		// A notice lasts 5 seconds by default.
		this.NoticeData(text, 5f);
	}

	public void NoticeData(string text, float time)
	{
		this.type = UIMessageBox.MessageBoxType.notice;
		this.text = text;
		this.timerEvent = time;
		this.funcTimerEvent = new GUI.WindowFunction(this.FuncTimerEvent);
		// A notice is a 1280x35 strip; sOnGUI sets its vertical position on each pass.
		this.oriRc = new Rect(0f, 0f, 1280f, 35f);
		this.style = this.skin.GetStyle("center");
		base.Rerect();
	}

	/// <summary>
	/// On timeout, okey reports 1, while cancel and okeycancel report 2. A notice closes without
	/// any callback.
	/// </summary>
	private void FuncTimerEvent(int id)
	{
		switch (this.type)
		{
		case UIMessageBox.MessageBoxType.okey:
			this.FuncMessageBox(1);
			break;
		case UIMessageBox.MessageBoxType.cancel:
		case UIMessageBox.MessageBoxType.okeycancel:
			this.FuncMessageBox(2);
			break;
		}
		this.active = false;
	}

	public void FuncMessageBox(int id)
	{
		if (this.funcMessageBox != null)
		{
			this.funcMessageBox(id, this);
		}
	}

	public static int sGetWindowID()
	{
		// The base id is 1000000 + second*1000 + millisecond*10; at 12 s 345 ms this gives
		// 1015450. The loop tries the next ten ids against sDatas, and if all ten are taken the
		// base id is returned unchanged.
		int num = 1000000 + (DateTime.Now.Second * 1000 + DateTime.Now.Millisecond * 10);
		for (int i = 0; i < 10; i++)
		{
			bool flag = false;
			using (List<UIMessageBox>.Enumerator enumerator = UIMessageBox.sDatas.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					UIMessageBox current = enumerator.Current;
					if (current.id == num + i)
					{
						flag = true;
						break;
					}
				}
			}
			if (!flag)
			{
				num += i;
				break;
			}
		}
		return num;
	}

	public static void sClear()
	{
		UIMessageBox.sDatas.Clear();
	}

	public static UIMessageBox sPreMessageBox()
	{
		if (UIMessageBox.sDatas.Count == 0)
		{
			return null;
		}
		return UIMessageBox.sDatas[UIMessageBox.sDatas.Count - 1];
	}

	public static int sOpen(string title, string text, UIMessageBox.FunctionMessageBox func, int time, UIMessageBox.MessageBoxType type, params string[] btnName)
	{
		UIMessageBox uIMessageBox = UIMessageBox.sPreMessageBox();
		// Only the newest box is compared. If its text matches, no new box is made and its id is
		// returned, so repeated identical calls collapse into one box.
		if (uIMessageBox != null && uIMessageBox.text == text)
		{
			return uIMessageBox.id;
		}
		UIMessageBox uIMessageBox2 = new UIMessageBox(UIMessageBox.sGetWindowID());
		uIMessageBox2.MessageData(title, text, func, time, type, btnName);
		UIMessageBox.sDatas.Add(uIMessageBox2);
		return uIMessageBox2.id;
	}

	/// <summary>
	/// Notices skip the duplicate check, so the same text can stack.
	/// </summary>
	public static int sNotice(string text, float time)
	{
		UIMessageBox uIMessageBox = new UIMessageBox(UIMessageBox.sGetWindowID());
		uIMessageBox.NoticeData(text, time);
		UIMessageBox.sDatas.Add(uIMessageBox);
		return uIMessageBox.id;
	}

	public static void sRerect()
	{
		using (List<UIMessageBox>.Enumerator enumerator = UIMessageBox.sDatas.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				UIMessageBox current = enumerator.Current;
				current.Rerect();
			}
		}
	}

	public static void sOnGUI()
	{
		if (UIMessageBox.sDatas.Count == 0)
		{
			return;
		}
		for (int i = 0; i < UIMessageBox.sDatas.Count; i++)
		{
			// Stepping i back after RemoveAt makes the loop revisit the item that moved into the
			// freed slot.
			if (!UIMessageBox.sDatas[i].active && UIMessageBox.sDatas[i].fade == UIWindow.Fade.None)
			{
				UIMessageBox.sDatas.RemoveAt(i);
				i--;
			}
		}
		if (UIMessageBox.sDatas.Count == 0)
		{
			return;
		}
		int num = 0;
		using (List<UIMessageBox>.Enumerator enumerator = UIMessageBox.sDatas.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				UIMessageBox current = enumerator.Current;
				if (current.type == UIMessageBox.MessageBoxType.notice)
				{
					// Notices stack in list order at y 150, 175, 200 and so on.
					current.rc.y = (float)(150 + 25 * num);
					num++;
				}
				// Every box is marked front and focused, so none of them is drawn as inactive.
				current.bFrontWindow = (current.bFocusWindow = true);
				current.Window();
			}
		}
		// A mouse press or release outside the last box is consumed, so GUI code that runs later
		// in the same pass does not act on it.
		if (Event.current.type == EventType.MouseDown || Event.current.type == EventType.MouseUp)
		{
			if (!UIMessageBox.sDatas[UIMessageBox.sDatas.Count - 1].rc.Contains(Event.current.mousePosition))
			{
				Event.current.Use();
			}
		}
	}
}
