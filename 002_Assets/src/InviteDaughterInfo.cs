// 방에 초대된 딸 (자리와 주인)
public class InviteDaughterInfo
{
	/// <summary>
	/// Room invite slot number.
	/// </summary>
	public byte byInviteNum;
	public byte byMyDaughter;
	public byte bylenAccount;
	public string strAccount;
	public byte bylenFamilyName;
	public string strFamilyName;
	public byte bylenDaughter;
	public string strDaughter;
	/// <summary>
	/// fPoint1 and fPoint2 are the x and z at which InviteCharBuild places the daughter.
	/// </summary>
	public float fPoint1;
	public float fPoint2;
	public byte byPlayAni;
}
