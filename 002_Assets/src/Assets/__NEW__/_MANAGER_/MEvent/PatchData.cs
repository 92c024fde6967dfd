using System.Collections.Generic;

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

	public static BannerInfo BannerData = new BannerInfo();
}
