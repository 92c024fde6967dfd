// 보상 상자 목록: 세 상자의 보상
public class revPck_RewardList
{
	public int dwIndex;
	/// <summary>
	/// Box n's reward is byTypeN with dwValueN, where n runs from 1 to 3.
	/// </summary>
	public byte byType1;
	public int dwValue1;
	public byte byType2;
	public int dwValue2;
	public byte byType3;
	public int dwValue3;
}
