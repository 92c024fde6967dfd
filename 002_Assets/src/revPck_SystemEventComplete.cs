/// <summary>
/// Carries only an event index as an int.
/// </summary>
public class revPck_SystemEventComplete
{
	public int dwIndex;
}
