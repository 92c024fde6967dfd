// 전투 행동 결과: battleArr[0] 나, [1] 상대
public class revPck_BattleAction
{
	public byte byTurnActionIndex;
	public byte byTurnActionType;
	public byte byResult;
	public int nDamage;
	/// <summary>
	/// Allocated with two entries: slot 0 is me, slot 1 the opponent.
	/// </summary>
	public BattleInfo[] battleArr = new BattleInfo[2];
}
