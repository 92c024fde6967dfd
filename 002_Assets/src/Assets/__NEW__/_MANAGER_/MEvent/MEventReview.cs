/*
 * Review request panel. The first time EnableReview runs, it sets a PlayerPrefs flag and, five
 * seconds later, retries every second until no dialog is open, then forces the panel on. Show
 * succeeds only when that flag is set and the event lasts at least one whole day, and it then
 * sends a packet. Going to the store, or resuming the app, sends a letter reload request one
 * second later.
 */
using UnityEngine;
using System;

public class MEventReview : MonoBehaviour
{
	public static bool eventFirst = true;
	public static bool eventActive;
	public static DateTime startDate;
	public static DateTime endDate;

	
	public bool IsEnabled
	{
		get
		{
			return eventFirst && eventActive;
		}
	}
	
	public static void SetEvent( DateTime _startDate, DateTime _endDate )
	{
		eventActive = true;
		startDate = _startDate;
		endDate = _endDate;
	}
	
	void Start()
	{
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
		
		// CheckActive has already shown the panel and cleared eventFirst, so a false return here
		// relies on the caller to hide the panel.
		int showReview = PlayerPrefs.GetInt("PMMReview_enabled", 0); 
		if(0 == showReview)
		{
			return false;
		}
		
		// Days counts whole days only, so a span of 23 hours gives 0 and the panel is not shown.
		int duration = (int)(endDate - startDate).Days;
		if(duration < 1)
		{
			return false;
		}
		
		Managers.Packet.sendEventOpenReview();

		return true;
	}
	
   
	public void OnAppStore()
	{
		Managers.Packet.sendEventReview();
		
		URLData.OpenURL(eURLData.urlReview, null);
		// Invoke calls methods by name, so these strings must match the method names.
		Invoke("InvokesendLoadLetter", 1f);
	}
	
	public void EnableReview()
	{
		int showReview = PlayerPrefs.GetInt("PMMReview_enabled", 0); 
		if(0 == showReview)
		{
			PlayerPrefs.SetInt("PMMReview_enabled", 1);
			Invoke("InvokeShow", 5f);
		}
	}
	
	void InvokeShow()
	{
		if(Managers.uiDialog.active)
		{
			Invoke("InvokeShow", 1f);
		}
		else
		{
			// Rearms both flags so that CheckActive passes again even after the panel has already
			// been shown.
			eventFirst = true;
			eventActive = true;
			UIManager.Inst.ngMarketingEvent.gameObject.SetActive(true);
			bool r = this.Show(true);
		}
	}
	
	void OnApplicationPause( bool pause )
	{
		if( pause == false )
		{
			Invoke("InvokesendLoadLetter", 1f);
		}
	}
	
	public void InvokesendLoadLetter()
	{
		Managers.Packet.sendLoadLetter();
	}
}
