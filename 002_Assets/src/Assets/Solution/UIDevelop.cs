/*
 * Developer window: ChangeTime records how long each procedure state lasted, and SubDraw lists
 * those timings followed by the shared debug messages in one scroll view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 개발자 창: 상태 전환 시간과 디버그 메시지를 보여준다
public class UIDevelop : UIWindow
{
	/// <summary>
	/// Realtime moment of the last state change; the constructor sets it first, so the first entry
	/// counts from window creation.
	/// </summary>
	float fLastChange;
	List<string> listTime = new List<string>();
	Vector2 scroll;

	public UIDevelop(int id)
		: base()
	{
		this.id = id;
		this.active = false;
		this.fade = Fade.None;
		this.force = WindowForceType.FrameBody;
		this.oriRc = new Rect(0, 0, 640, 480);
		this.anchor = WindowAnchor.Left;
		this.content = new GUIContent("Develop");
		fLastChange = Time.realtimeSinceStartup;
		Rerect();
	}

	// 상태가 바뀔 때 이전 상태에 머문 시간을 남긴다
	public void ChangeTime(Type newState)
	{
		float fNow = Time.realtimeSinceStartup;
		// Example: a switch 3.456 s after the previous one logs "<NewStateName> (3.46s)", timed
		// with unscaled realtime.
		listTime.Add(string.Format("{0} ({1:f2}s)", newState.Name, fNow - fLastChange));
		// Only the newest ten transitions are kept; the oldest entry is dropped first.
		if (listTime.Count > 10)
			listTime.RemoveAt(0);
		fLastChange = fNow;
	}

	public override void SubDraw(int id)
	{
		// The content height is fixed at 2000, so at 20 pixels per line about 100 lines fit before
		// they run past the scroll area.
		scroll = GUI.BeginScrollView(new Rect(10, 30, 620, 400), scroll, new Rect(0, 0, 600, 2000));
		float y = 0;
		foreach (string sz in listTime)
		{
			GUI.Label(new Rect(0, y, 600, 20), sz);
			y += 20;
		}
		if (Managers.debugMsg != null)
		{
			foreach (string sz in Managers.debugMsg.listMsg)
			{
				GUI.Label(new Rect(0, y, 600, 20), sz);
				y += 20;
			}
		}
		GUI.EndScrollView();

		if (GUI.Button(new Rect(540, 436, 90, 36), "Close"))
			active = false;
	}
}
