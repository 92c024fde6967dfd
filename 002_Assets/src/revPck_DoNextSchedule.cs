// byIndex 번째 스케줄이 바뀜
public class revPck_DoNextSchedule
{
	/// <summary>
	/// dwScheduleBefore and dwScheduleAfter are the old and new value at that index.
	/// </summary>
	public byte byIndex;
	public int dwScheduleBefore;
	public int dwScheduleAfter;
}
