/// <summary>
/// Only the slot of the food to delete.
/// </summary>
public class sendPck_PetFoodDelete
{
	public byte bySlot;
}
