/// <summary>
/// Friend accept reply: a choice byte and the account string.
/// </summary>
public class revPck_FriendAccept
{
	public byte byChoice;
	public byte byAccountLen;
	public string strAccount;
}
