/// <summary>
/// Carries one int value and nothing else.
/// </summary>
public class revPck_ScheduleMonthlyStamina
{
	public int nValue;
}
