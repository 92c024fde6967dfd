/// <summary>
/// Carries a single short count and nothing else.
/// </summary>
public class revPck_PierroCount
{
	public short sPierroCount;
}
