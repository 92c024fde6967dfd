/// <summary>
/// Only an int index, the packet's single field.
/// </summary>
public class sendPck_ScheduleWarp
{
	public int dwIndex;
}
