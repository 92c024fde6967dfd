// 전투 아이템 사용 결과: battleArr[0] 나, [1] 상대
public class revPck_BattleItemUse
{
	public byte byTurnActionIndex;
	public byte byTurnActionType;
	public byte byResult;
	public int dwItemID;
	/// <summary>
	/// Allocated with two entries on construction, one per side.
	/// </summary>
	public BattleInfo[] battleArr = new BattleInfo[2];
}
