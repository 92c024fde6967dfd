using System;
using System.Collections.Generic;
using UnityEngine;

// 패치 정보에서 받은 이벤트 배너 목록 (MEventPathImage.LoadEvent 가 그림을 받는다)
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

	// 웹의 배너 XML (URLData.urlEvent) 에서 지금 걸린 배너들을 순서대로 (그림과 링크 주소도 웹 주소 설정을 따른다)
	public static BannerInfo BannerData
	{
		get
		{
			BannerInfo info = new BannerInfo();
			WWW www = new WWW(URLData.urlEvent);
			while (!www.isDone)
				System.Threading.Thread.Sleep(1);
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
			return info;
		}
	}
}
