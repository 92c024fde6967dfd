/// <summary>
/// Carries only a success byte for a gamble coin purchase.
/// </summary>
public class revPck_ItemBuyGambleCoin
{
	public byte bySuccess;
}
