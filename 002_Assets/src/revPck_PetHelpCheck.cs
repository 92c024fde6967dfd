/// <summary>
/// A result byte, the slot, and an account string with its length byte.
/// </summary>
public class revPck_PetHelpCheck
{
	public byte byResult;
	public byte bySlot;
	public byte byAccountLen;
	public string szAccount;
}
