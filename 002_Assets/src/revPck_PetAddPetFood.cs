/// <summary>
/// A result byte, the pet slot and the food item ID.
/// </summary>
public class revPck_PetAddPetFood
{
	public byte byResult;
	public byte byPetSlot;
	public int dwItemID;
}
