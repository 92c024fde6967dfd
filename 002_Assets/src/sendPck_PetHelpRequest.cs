/// <summary>
/// Only an account string, preceded by its length byte.
/// </summary>
public class sendPck_PetHelpRequest
{
	public byte byLen;
	public string szAccount;
}
