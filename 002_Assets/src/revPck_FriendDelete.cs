/// <summary>
/// Friend deletion: the account string with its length.
/// </summary>
public class revPck_FriendDelete
{
	public byte byAccountLen;
	public string strAccount;
}
