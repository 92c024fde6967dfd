// 용돈
public class revPck_PocketMoney
{
	public byte byResult;
	/// <summary>
	/// The amount as an int, like the nMoney that sendPck_PocketMoney sends.
	/// </summary>
	public int nMoney;
}
