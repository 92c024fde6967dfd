// 고른 상자의 보상
public class revPck_RewardResult
{
	public byte byResult;
	/// <summary>
	/// bySelect names which of the three offered boxes was chosen.
	/// </summary>
	public byte bySelect;
	public byte byType;
	public int dwValue;
}
