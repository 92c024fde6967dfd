/// <summary>
/// Only a result byte for sending a letter.
/// </summary>
public class revPck_SendLetter
{
	public byte byResult;
}
