/// <summary>
/// A result byte, the pet slot, and its X and Y position integers.
/// </summary>
public class revPck_ItemPetPosition
{
	public byte byResult;
	public byte bySlot;
	public int nPosX;
	public int nPosY;
}
