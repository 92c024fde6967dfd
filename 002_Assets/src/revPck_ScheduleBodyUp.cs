// 키/몸무게 변화
public class revPck_ScheduleBodyUp
{
	public int dwSID;
	public int dwHeight;
	public int dwWeight;
	/// <summary>
	/// These sit beside dwHeight and dwWeight above, giving the earlier values for comparison.
	/// </summary>
	public int dwLastHeight;
	public int dwLastWeight;
}
