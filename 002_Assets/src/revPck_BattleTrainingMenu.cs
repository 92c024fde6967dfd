/// <summary>
/// Battle training menu reply: a result byte and a menu byte.
/// </summary>
public class revPck_BattleTrainingMenu
{
	public byte byResult;
	public byte byMenu;
}
