/// <summary>
/// Best-friend reply: a result byte and an account string with its length.
/// </summary>
public class revPck_BF
{
	public byte byResult;
	public byte byAccountLen;
	public string strAccount;
}
