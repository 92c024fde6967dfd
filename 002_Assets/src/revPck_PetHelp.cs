/// <summary>
/// A result byte, the slot, and a time value as an int.
/// </summary>
public class revPck_PetHelp
{
	public byte byResult;
	public byte bySlot;
	public int dwTime;
}
