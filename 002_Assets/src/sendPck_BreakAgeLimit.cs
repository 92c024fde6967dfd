/// <summary>
/// Carries only a type byte and no account data.
/// </summary>
public class sendPck_BreakAgeLimit
{
	public byte byType;
}
