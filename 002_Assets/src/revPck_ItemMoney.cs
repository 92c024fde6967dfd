// 가진 골드, 루비, 룰렛 코인 (sendItemMoney 의 응답, 재화가 바뀔 때마다)
public class revPck_ItemMoney
{
	public int dwMoney;
	public int dwRuby;
	/// <summary>
	/// This is a byte, so the coin count tops out at 255.
	/// </summary>
	public byte byRulletCoin;
}
