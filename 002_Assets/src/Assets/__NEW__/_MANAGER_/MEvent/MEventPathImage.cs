/*
 * Downloads banner images listed in the patch data and shows them in a paged popup. LoadEvent must
 * finish before Show, or the banner lists are empty and the popup stays hidden. Show starts at the
 * first banner. The previous and next buttons wrap around the list, and clicking the image opens
 * the banner's link.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class EventBanner
{
	public XmlClass.Popup popup;
	public Texture2D Image;
	
	public static void Set(out EventBanner eventData, XmlClass.Popup popup, Texture2D Image)
	{
		eventData = new EventBanner();
		eventData.popup = popup;
		eventData.Image = Image;
	}
}

public class MEventPathImage : MonoBehaviour
{
	public static bool eventFirst = true;
	public static bool eventActive = false;
	public static DateTime startDate;
	public static DateTime endDate;
	/// <summary>
	/// Both lists receive the same EventBanner instances in the same order, but only eventBanner10
	/// is read here.
	/// </summary>
	public static List<EventBanner> eventBanner10 = new List<EventBanner>();
	public static List<EventBanner> eventBanner11 = new List<EventBanner>();
	
	public UITexture uiTexture;
	
	public bool IsNew = true;
	int nEvent = 0;
	
	public static IEnumerator LoadEvent()
	{
		// Waits for the patch data to load so BannerData is filled before the popup queue is read.
		yield return PatchData.Load();
		foreach( XmlClass.Popup popup in PatchData.BannerData.data.popupQueue .popup)
		{
			WWW www = new WWW(popup.Path);
			print("www.url:" + www.url);
			yield return www;
			// A failed download skips only that banner, and the rest of the queue still loads.
			if(www.error != null && www.error.Length > 0)
			{
				Debug.LogError("www.error : " + www.error);
				continue;
			}
			
			if(www.bytes != null)
			{
				try
				{
					byte[] buffer = www.bytes;
					Texture2D texture = new Texture2D(128,128,TextureFormat.ARGB32,false);
					// LoadImage resizes the texture to the decoded image, so the starting 128x128
					// size does not limit the banner.
					texture.LoadImage(buffer);
					EventBanner eventData;
					EventBanner.Set(out eventData, popup, texture);
					eventBanner10.Add(eventData);
					eventBanner11.Add(eventData);
				}
				catch(Exception e)
				{
					Debug.LogError(e.ToString());
				}
			}
		}
	}
	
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
			// Requiring at least one banner keeps Show and the buttons from indexing an empty
			// list.
			if(IsEnabled && 0 != eventBanner10.Count )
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
		
		nEvent = 0;
		uiTexture.mainTexture = eventBanner10[nEvent].Image;
		return true;
	}
	
	public void OnPreButton()
	{
		Managers.Audio.PushButtonSnd();
		
		// With 3 banners, pressing previous at index 0 gives -1, which wraps to 2.
		if(--nEvent < 0)
		{
			nEvent = eventBanner10.Count - 1;
		}
		uiTexture.mainTexture = eventBanner10[nEvent].Image;
	}
	
	public void OnNextButton()
	{
		Managers.Audio.PushButtonSnd();
		
		// With 3 banners, pressing next at index 2 gives 3, which is above Count - 1 = 2, so it
		// wraps to 0.
		if(++nEvent > eventBanner10.Count - 1)
		{
			nEvent = 0;
		}
		uiTexture.mainTexture = eventBanner10[nEvent].Image;
	}
	
	public void OnImageClick()
	{
		Managers.Audio.PushButtonSnd();
		
		if(eventBanner10[nEvent].popup.Link.ToLower().IndexOf("http://") == 0)
		{
			URLData.OpenURL(eURLData.urlCustom, eventBanner10[nEvent].popup.Link);
		}
		else if(eventBanner10[nEvent].popup.Link.ToLower() == "null")
		{
		}
	}
}
