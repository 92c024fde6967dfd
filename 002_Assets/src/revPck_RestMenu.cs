// 휴식
public class revPck_RestMenu
{
	public byte byResult;
	/// <summary>
	/// The menu byte, like sendPck_ScheduleRestMenu's single field.
	/// </summary>
	public byte byMenu;
}
