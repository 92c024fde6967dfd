/// <summary>
/// A result byte and the slot, which sendPck_TentReturn also names.
/// </summary>
public class revPck_Tent
{
	public byte byResult;
	public short sSlot;
}
