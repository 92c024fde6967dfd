/// <summary>
/// An inventory slot, an item ID and a pet slot.
/// </summary>
public class sendPck_AddPetFood
{
	public byte bySlot;
	public int dwItemID;
	public byte byPetSlot;
}
