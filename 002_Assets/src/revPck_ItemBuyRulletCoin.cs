/// <summary>
/// Only a success byte; revPck_ItemMoney carries the roulette coin count.
/// </summary>
public class revPck_ItemBuyRulletCoin
{
	public byte bySuccess;
}
