/// <summary>
/// A result byte plus the same three keys that sendPck_ScheduleProgressCheck carries.
/// </summary>
public class revPck_ScheduleProgressCheck
{
	public byte byResult;
	public byte byType;
	public byte byKind;
	public byte byKind2;
}
