/// <summary>
/// Battle end reply that holds only a single result byte.
/// </summary>
public class revPck_BattleEnd
{
	public byte byResult;
}
