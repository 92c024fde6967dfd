/// <summary>
/// Battle restore reply that holds HP and MP as int values.
/// </summary>
public class revPck_BattleRestore
{
	public int dwHP;
	public int dwMP;
}
