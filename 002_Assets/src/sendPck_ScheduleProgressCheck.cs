/// <summary>
/// Type, kind and kind2, the key parts that sendPck_ProgressReq also sends.
/// </summary>
public class sendPck_ScheduleProgressCheck
{
	public byte byType;
	public byte byKind;
	public byte byKind2;
}
