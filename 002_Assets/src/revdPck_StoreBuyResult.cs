/// <summary>
/// Only a result byte for a store purchase.
/// </summary>
public class revdPck_StoreBuyResult
{
	public byte byResult;
}
