// 출석: 받을 보상이 있는지, 오늘 출석했는지, 출석 일수
public class revPck_EventAttendInfo
{
	public byte isReward;
	public byte todayAttend;
	/// <summary>
	/// attendCount is a byte, so it counts at most 255 days.
	/// </summary>
	public byte attendCount;
}
