// 친구 신청 결과
public class revPck_FriendInvite
{
	/// <summary>
	/// A result byte, then account and family name strings.
	/// </summary>
	public byte result;
	public byte byAccountLen;
	public string strAccount;
	public byte byFamilyNameLen;
	public string strFamilyName;
}
