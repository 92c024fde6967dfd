/// <summary>
/// Friend wake reply: a result byte and the account string.
/// </summary>
public class revPck_FriendAwake
{
	public byte byResult;
	public byte byAccountLen;
	public string szAccount;
}
