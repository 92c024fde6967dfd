/// <summary>
/// The slot comes first here, before the length and account.
/// </summary>
public class sendPck_PetHelpCheck
{
	public byte bySlot;
	public byte byLen;
	public string szAccount;
}
