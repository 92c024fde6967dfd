// 게임 서버 입장 (카카오 토큰, 계정, 클라이언트 ID, SDK 버전, 기기 ID)
public class sendPck_GameStart
{
	public byte byDeviceType;
	/// <summary>
	/// This is a short length, unlike the byte lengths after it, so the token may exceed 255.
	/// </summary>
	public short sTokenLen;
	public string szToken;
	public byte byUserIdLen;
	public string szUserId;
	public long nClientId;
	public byte byVerLen;
	public string szVer;
	public byte byDeviceLength;
	public string szDeviceID;
}
