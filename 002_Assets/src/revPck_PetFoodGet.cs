/// <summary>
/// A result byte and the slot; sendPck_PetFoodGet also sends a ruby amount.
/// </summary>
public class revPck_PetFoodGet
{
	public byte byResult;
	public byte bySlot;
}
