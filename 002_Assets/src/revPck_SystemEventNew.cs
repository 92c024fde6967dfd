/// <summary>
/// Carries only an event index, like the complete and end packets.
/// </summary>
public class revPck_SystemEventNew
{
	public int dwIndex;
}
