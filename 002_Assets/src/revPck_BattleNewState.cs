// 1:전투중 2:전투종료, battleArr[0] 나, [1] 상대
public class revPck_BattleNewState
{
	public byte byBattleType;
	public byte byFestivalRound;
	public byte byFestivalState;
	public byte byBattleState;
	/// <summary>
	/// The array is allocated with two entries when the packet is created.
	/// </summary>
	public BattleInfo[] battleArr = new BattleInfo[2];
}
