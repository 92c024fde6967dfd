// 방 초대 등록/갱신 (초대한 나, 초대된 딸, 자리)
public class InviteDaughterUpdateInfo
{
	/// <summary>
	/// The first two strings name the inviting account and daughter; the fields after them repeat
	/// InviteDaughterInfo.
	/// </summary>
	public byte bylenMyAccount;
	public string strMyAccount;
	public byte bylenMyDaughter;
	public string strMyDaughter;
	public byte byInviteNum;
	public byte byMyDaughter;
	public byte bylenAccount;
	public string strAccount;
	public byte bylenFamilyName;
	public string strFamilyName;
	public byte bylenDaughter;
	public string strDaughter;
	/// <summary>
	/// Saved x and z room position.
	/// </summary>
	public float fPoint1;
	public float fPoint2;
	public byte byPlayAni;
}
