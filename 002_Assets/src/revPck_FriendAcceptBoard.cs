/// <summary>
/// Friend accept notice: a choice byte, the account and family name strings.
/// </summary>
public class revPck_FriendAcceptBoard
{
	public byte byChoice;
	public byte byAccountLen;
	public string strAccount;
	public byte byFamilyNameLen;
	public string strFamilyName;
}
