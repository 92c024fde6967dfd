// 설교
public class revPck_Preaching
{
	public byte byResult;
	/// <summary>
	/// A type byte, the same width as sendPck_Preaching's only field.
	/// </summary>
	public byte byType;
}
