using System.Collections.Generic;

// 카카오 앱 친구 (50명씩)
public class sendPck_KakaoFriend
{
	/// <summary>
	/// dwCount is kept apart from KakaoFriendList, and nothing here keeps them equal.
	/// </summary>
	public int dwCount;
	public List<KakaoFriend> KakaoFriendList = new List<KakaoFriend>();
}
