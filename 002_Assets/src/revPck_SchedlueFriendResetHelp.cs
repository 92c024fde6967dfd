/// <summary>
/// Names one account, its string preceded by a length byte.
/// </summary>
public class revPck_SchedlueFriendResetHelp
{
	public byte byAccountLen;
	public string szAccount;
}
