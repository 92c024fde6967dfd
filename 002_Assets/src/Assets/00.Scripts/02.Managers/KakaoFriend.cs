// sendPck_KakaoFriend 의 친구 한 명 (길이 + 계정)
public class KakaoFriend
{
	/// <summary>
	/// Length sent ahead of strAccount; update it whenever strAccount changes.
	/// </summary>
	public byte byLen;
	public string strAccount;
}
