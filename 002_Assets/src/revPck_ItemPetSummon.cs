/// <summary>
/// A result byte and the slot of the pet summoned.
/// </summary>
public class revPck_ItemPetSummon
{
	public byte byResult;
	public byte bySlot;
}
