// 이번 달 스케줄 세 개
public class revPck_MonthlySchedule
{
	public int dwSchedule1;
	public int dwSchedule2;
	public int dwSchedule3;
}
