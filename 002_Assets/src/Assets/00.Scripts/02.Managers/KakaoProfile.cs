// 카카오 사용자(나 또는 친구) 의 프로필
public class KakaoProfile
{
	public string szUserID;
	public string familyName;
	public string szImgUrl;
	public bool bBlockMsg;		// 메시지 수신 차단
	public bool bSupportDevice;	// 카카오 메시지를 받을 수 있는 단말기

	public KakaoProfile(string userID, string name, string imgUrl, bool blockMsg, bool supportDevice)
	{
		szUserID = userID;
		familyName = name;
		szImgUrl = imgUrl;
		bBlockMsg = blockMsg;
		bSupportDevice = supportDevice;
	}
}
