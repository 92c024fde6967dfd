// 카카오 메시지 종류 (KakaoManager.CallSendMessage 의 마지막 인자)
public class AppInfoInfo
{
	public enum eReqType
	{
		PresentSend = 4,
	}
}
