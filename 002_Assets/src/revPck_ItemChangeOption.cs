/// <summary>
/// Names the inventory slot and item, with a success byte.
/// </summary>
public class revPck_ItemChangeOption
{
	public short sSlot;
	public int dwItemID;
	public byte bySuccess;
}
