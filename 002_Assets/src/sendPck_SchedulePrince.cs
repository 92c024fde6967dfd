/// <summary>
/// One type byte; revPck_Prince also carries a byType.
/// </summary>
public class sendPck_SchedulePrince
{
	public byte byType;
}
