/// <summary>
/// Carries only the diet type, one byte wide.
/// </summary>
public class sendPck_Diet
{
	public byte byDietType;
}
