/// <summary>
/// Age limit reply: result, a type byte and an int flag value.
/// </summary>
public class revPck_BreakAgeLimit
{
	public byte byResult;
	public byte byType;
	public int dwFlagValue;
}
