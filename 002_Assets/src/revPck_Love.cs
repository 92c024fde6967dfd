// 연애
public class revPck_Love
{
	public byte byResult;
	/// <summary>
	/// A type byte, like the single field sendPck_Love sends.
	/// </summary>
	public byte byType;
}
