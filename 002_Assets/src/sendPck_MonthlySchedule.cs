/// <summary>
/// Three int schedules, laid out like revPck_MonthlySchedule, which the game start fills.
/// </summary>
public class sendPck_MonthlySchedule
{
	public int dwSchedule1;
	public int dwSchedule2;
	public int dwSchedule3;
}
