// 메인 퀘스트 슬롯
public class revPck_MainQuestInfo
{
	public byte bySlot;
	public byte byType;
	public byte byState;
	/// <summary>
	/// Progress reads as dwCurCnt out of dwTargetCnt for dwTargetIndex.
	/// </summary>
	public int dwTargetIndex;
	public int dwCurCnt;
	public int dwTargetCnt;
	/// <summary>
	/// The reward is given by type, index and count.
	/// </summary>
	public byte byRewordType;
	public int dwRewordIndx;
	public int dwRewordCnt;
	public byte byCompleteQuestCont;
}
