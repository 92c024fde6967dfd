/// <summary>
/// Carries a single byte giving the number of pet slots.
/// </summary>
public class revPck_ItemAddMaxPetSlot
{
	public byte byPetSlotCount;
}
