// 스케줄 미니게임 결과
public class revPck_ScheduleResultMiniGame
{
	/// <summary>
	/// Both are shorts, so each is at most 32767.
	/// </summary>
	public short wMoney;
	public short wFamilyPoint;
}
