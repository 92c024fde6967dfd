// 친구 알림: byType 은 eNOTICE_TYPE, 그 밖의 값은 편지 도착
public class revPck_MsgBroadcasting
{
	public byte byType;
	public byte byAccountLen;
	public string strAccount;
	public int dwValue;
}
