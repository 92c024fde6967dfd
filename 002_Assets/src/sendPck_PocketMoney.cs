/// <summary>
/// A money amount as an int, the only field.
/// </summary>
public class sendPck_PocketMoney
{
	public int nMoney;
}
