/// <summary>
/// A result byte with the slot and item ID the use concerned.
/// </summary>
public class revPck_ItemUse
{
	public byte byResult;
	public short sSlot;
	public int nItemID;
}
