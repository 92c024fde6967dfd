/// <summary>
/// A result byte and the slot the deletion concerned.
/// </summary>
public class revPck_PetFoodDelete
{
	public byte byResult;
	public byte bySlot;
}
