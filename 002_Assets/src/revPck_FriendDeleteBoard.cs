/// <summary>
/// Friend deletion notice: an account string with its length byte.
/// </summary>
public class revPck_FriendDeleteBoard
{
	public byte byAccountLen;
	public string strAccount;
}
