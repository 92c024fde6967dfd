/// <summary>
/// The length and account come before the slot, unlike in sendPck_PetHelpCheck.
/// </summary>
public class sendPck_PetHelp
{
	public byte byLen;
	public string szAccount;
	public byte bySlot;
}
