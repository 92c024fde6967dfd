/// <summary>
/// One type byte; revPck_Preaching also carries a byType.
/// </summary>
public class sendPck_Preaching
{
	public byte byType;
}
