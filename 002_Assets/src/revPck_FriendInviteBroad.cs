// 친구 신청이 왔다
public class revPck_FriendInviteBroad
{
	/// <summary>
	/// Account and family name, followed by gender, grade and preference bytes.
	/// </summary>
	public byte byAccountLen;
	public string strAccount;
	public byte byFamilyNameLen;
	public string strFamilyName;
	public byte gender;
	public byte familyGrade;
	public byte prefer;
}
