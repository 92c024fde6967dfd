/// <summary>
/// A result byte, an item, and prior and current values for comparison.
/// </summary>
public class revPck_ItemChestUp
{
	public byte byResult;
	public int dwItem;
	public int dwPreBrest;
	public int dwBrest;
}
