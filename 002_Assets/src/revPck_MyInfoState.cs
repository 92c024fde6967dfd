// 능력치: arState 1~30 의 기본값(보정 전)과 마지막은 75, arState2 71~74, arState3 31~45 와 61~70, arState4 1~30 의 현재값
public class revPck_MyInfoState
{
	public short[] arState = new short[31];
	public int[] arState2 = new int[4];
	/// <summary>
	/// 25 = 15 entries for 31~45, then 10 for 61~70, in that order.
	/// </summary>
	public short[] arState3 = new short[25];
	public short[] arState4 = new short[30];
	public byte byObesity;
	public byte byDisease;
	public byte byMisdeed;
	public byte byLove;
}
