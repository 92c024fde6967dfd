/// <summary>
/// A store type, an item ID and a short purchase count.
/// </summary>
public class sendPck_StoreTranBuy
{
	public byte byStoreType;
	public int dwItemID;
	public short wCount;
}
