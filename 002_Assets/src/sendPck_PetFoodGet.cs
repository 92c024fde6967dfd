/// <summary>
/// The slot plus a ruby amount to spend, as an int.
/// </summary>
public class sendPck_PetFoodGet
{
	public byte bySlot;
	public int dwUseRuby;
}
