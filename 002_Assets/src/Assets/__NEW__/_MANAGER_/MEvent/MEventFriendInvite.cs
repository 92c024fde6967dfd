/*
 * Shows a one-time friend-invite event popup. SetEvent marks the event active, and Show turns the
 * object on only if the event is active and the popup hasn't been shown yet. Once the popup is
 * shown, Update moves the marketing event sequence on as soon as the popup is hidden or destroyed.
 */
using UnityEngine;
using System;

public class MEventFriendInvite : MonoBehaviour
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
	
	GameObject go;
	void Update()
	{
		// Comparing against false uses Unity's object check, so a destroyed object counts the same
		// as a missing one.
		if(null == go || false == go)
		{
			UIManager.Inst.ngMarketingEvent.Next();
		}
		else if(false == go.activeSelf)
		{
			UIManager.Inst.ngMarketingEvent.Next();
		}
	}
	

	public bool CheckActive( bool bShow )
	{
		if(bShow)
		{
			if(IsEnabled)
			{
				gameObject.SetActive(true);
				// Once eventFirst is cleared, IsEnabled stays false, so the popup appears only
				// once while the statics last.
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
		
		go = gameObject;
		return true;
	}
}
