/// <summary>
/// First-login event: the event index and an NPC id.
/// </summary>
public class revPck_EventFirstLogin
{
	public int dwEventIndex;
	public int dwNPCID;
}
