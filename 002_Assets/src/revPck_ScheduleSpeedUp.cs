/// <summary>
/// Only a result byte; sendPck_ScheduleSpeedUp sends no fields at all.
/// </summary>
public class revPck_ScheduleSpeedUp
{
	public byte byResult;
}
