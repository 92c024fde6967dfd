/// <summary>
/// Carries the single item ID of the pet obtained.
/// </summary>
public class revPck_ItemPetAcquirement
{
	public int dwItemID;
}
