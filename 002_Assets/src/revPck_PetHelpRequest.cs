/// <summary>
/// A result byte and the account string behind its length byte.
/// </summary>
public class revPck_PetHelpRequest
{
	public byte byResult;
	public byte byAccountLen;
	public string szAccount;
}
