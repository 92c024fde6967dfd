/// <summary>
/// Battle start: type, round and a two-entry BattleInfo array created with the object.
/// </summary>
public class revPck_BattleStart
{
	public byte byBattleType;
	public byte byRound;
	public BattleInfo[] battleArr = new BattleInfo[2];
}
