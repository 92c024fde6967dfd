// 전투 훈련 시작
public class revPck_BattleTrainingStart
{
	/// <summary>
	/// Same fields as the training ready packet: result, event and NPC.
	/// </summary>
	public byte byResult;
	public int dwEventID;
	public int dwNPCID;
}
