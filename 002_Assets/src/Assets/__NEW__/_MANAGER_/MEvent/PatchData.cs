using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 패치 정보에서 받은 이벤트 배너 목록 (MEventPathImage.LoadEvent 가 Load 를 기다려 그림을 받는다)
public static class PatchData
{
	public class PopupQueue
	{
		public List<XmlClass.Popup> popup = new List<XmlClass.Popup>();
	}

	public class Banner
	{
		public PopupQueue popupQueue = new PopupQueue();
	}

	public class BannerInfo
	{
		public Banner data = new Banner();
	}

	static BannerInfo bannerInfo = new BannerInfo();

	// 웹의 배너 XML (URLData.urlEvent) 에서 지금 걸린 배너들을 순서대로 (Load 가 받아 둔다)
	public static BannerInfo BannerData
	{
		get { return bannerInfo; }
	}

	// 배너 XML 을 받는다 (그림과 링크 주소도 웹 주소 설정을 따른다)
	public static IEnumerator Load()
	{
		BannerInfo info = new BannerInfo();
		WWW www = new WWW(URLData.urlEvent);
		yield return www;
		try
		{
			XmlClass.PopupData data = XmlClass.Loader.Load<XmlClass.PopupData>(www.text);
			data.listPopup.Sort(XmlClass.Popup.CompareNo);
			foreach (XmlClass.Popup popup in data.listPopup)
			{
				if (!popup.Check())
					continue;
				popup.Image = ConfigMgr.WebAddress(popup.Image);
				if (popup.Link != null && popup.Link.StartsWith("http://"))
					popup.Link = ConfigMgr.WebAddress(popup.Link);
				info.data.popupQueue.popup.Add(popup);
			}
		}
		catch (Exception)
		{
		}
		bannerInfo = info;
	}
}
