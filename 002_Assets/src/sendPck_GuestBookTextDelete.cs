/// <summary>
/// The target account with its length byte, and the post's dwID.
/// </summary>
public class sendPck_GuestBookTextDelete
{
	public byte byTargetAccountLen;
	public string szTargetAccount;
	public int dwID;
}
