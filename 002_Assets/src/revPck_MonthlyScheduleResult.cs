/// <summary>
/// A result byte only; the schedules themselves are not echoed.
/// </summary>
public class revPck_MonthlyScheduleResult
{
	public byte byResult;
}
