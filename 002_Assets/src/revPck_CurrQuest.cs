// 퀘스트 변경: byType 1 삽입 2 수정 3 완료 4 삭제, 조건 다섯 개의 상태와 값
public class revPck_CurrQuest
{
	public byte byType;
	public int dwQuestIdx;
	public byte byState;
	/// <summary>
	/// The five conditions are numbered 1 to 5, and each byStateN goes with the dwValueN of the
	/// same number.
	/// </summary>
	public byte byState1;
	public int dwValue1;
	public byte byState2;
	public int dwValue2;
	public byte byState3;
	public int dwValue3;
	public byte byState4;
	public int dwValue4;
	public byte byState5;
	public int dwValue5;
}
