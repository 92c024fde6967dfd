/// <summary>
/// One item ID and nothing else; no result code comes with it.
/// </summary>
public class revPck_ItemAutoUse
{
	public int dwItemID;
}
