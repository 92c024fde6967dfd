// 카카오 메시지를 받는지: byRevState 0 받음
public class revPck_KakaoMessageCheck
{
	public byte byRevState;
	public byte byAccountLen;
	public string szAccount;
	public int nMsgType;
}
