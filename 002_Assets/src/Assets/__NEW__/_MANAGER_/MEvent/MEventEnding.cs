/*
 * Shows a one-time ending notice. Show opens a message box when a stored "PMMEnding_lastTime" date
 * exists, deletes that key, and keeps the box in go. Update asks the marketing controller to
 * advance once that box is gone or hidden. When no box was opened, go stays null, so Update
 * advances on the next frame.
 */
using UnityEngine;
using System;

public class MEventEnding : MonoBehaviour
{
	public static bool eventFirst = true;
	public static bool eventActive;
	
	public bool IsEnabled
	{
		get
		{
			return eventFirst && eventActive;
		}
	}
	
	public static void SetEvent(  )
	{
		eventActive = true;
	}
	
	void Start()
	{
	}
	
	GameObject go;
	void Update()
	{
		// Comparing a UnityEngine.Object with false is also true once the object has been
		// destroyed.
		if(null == go || false == go || false == go.activeSelf)
		{
			if(UIManager.Inst.ngMarketingEvent)
			{
				UIManager.Inst.ngMarketingEvent.Next();
			}
		}
	}
	
	public bool CheckActive( bool bShow )
	{
		if(bShow)
		{
			if(IsEnabled)
			{
				gameObject.SetActive(true);
				eventFirst = false;
				return true;
			}
		}
		
		gameObject.SetActive(false);
		return false;
	}
	
	public bool Show( bool bShow )
	{
		if(false == CheckActive( bShow ))
		{
			return false;
		}
		
		DateTime date;
		int day = UICommon.GetDay("PMMEnding_lastTime", out date);
		// Year 1 is the default DateTime, so any other year means a stored date was found.
		if(date.Year != 1)
		{
			UICommon.DeleteDay("PMMEnding_lastTime");
			NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(20000)), NGMessageBox.eMessageBoxType.okey, null);
			go = NGMessageBox.Inst.gameObject;
		}
		return true;
	}
}
