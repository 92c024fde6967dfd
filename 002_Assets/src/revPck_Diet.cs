/// <summary>
/// Diet reply: a result byte and the diet type byte.
/// </summary>
public class revPck_Diet
{
	public byte byResult;
	public byte byDietType;
}
