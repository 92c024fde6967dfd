/// <summary>
/// Letter deletion reply: a result byte and a short count.
/// </summary>
public class revPck_DeleteLetter
{
	public byte byResult;
	public short wCount;
}
