/// <summary>
/// An event index only, the same shape as revPck_SystemEventComplete.
/// </summary>
public class revPck_SystemEventEnd
{
	public int dwIndex;
}
