/// <summary>
/// Only a result byte; the request sends a bySelect choice.
/// </summary>
public class revPck_ScheduleLoveResult
{
	public byte byResult;
}
