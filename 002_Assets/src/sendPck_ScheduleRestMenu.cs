/// <summary>
/// Only the menu byte; revPck_RestMenu carries a byMenu too.
/// </summary>
public class sendPck_ScheduleRestMenu
{
	public byte byMenu;
}
