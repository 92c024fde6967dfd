/// <summary>
/// Only a result byte, like revdPck_StoreBuyResult.
/// </summary>
public class revdPck_StoreTranPresent
{
	public byte byResult;
}
