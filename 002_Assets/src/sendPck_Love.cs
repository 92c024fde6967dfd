/// <summary>
/// One type byte; revPck_Love also carries a byType.
/// </summary>
public class sendPck_Love
{
	public byte byType;
}
