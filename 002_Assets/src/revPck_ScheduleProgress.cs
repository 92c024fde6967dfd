// 스케줄 진행: byType*10000 + byKind*100 + byKind2 가 스케줄 테이블 키
public class revPck_ScheduleProgress
{
	/// <summary>
	/// Example: byType 2, byKind 3, byKind2 1 gives 20301. A byKind or byKind2 above 99 spills into
	/// the next digit pair.
	/// </summary>
	public byte byType;
	public byte byKind;
	public byte byKind2;
	public int nCost;
	public int nDietCost;
	public byte byDayCount;
	public byte byRealDayCount;
	public int dwSuccessFlag;
}
