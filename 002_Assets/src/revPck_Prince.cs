// 왕자
public class revPck_Prince
{
	public byte byResult;
	/// <summary>
	/// A type byte; sendPck_SchedulePrince sends a byte type too.
	/// </summary>
	public byte byType;
}
