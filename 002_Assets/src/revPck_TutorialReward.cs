// 튜토리얼 완료 보상
public class revPck_TutorialReward
{
	/// <summary>
	/// byRuby and byTiara are bytes, so each is at most 255.
	/// </summary>
	public byte byRuby;
	public byte byTiara;
	public int dwMoney;
}
