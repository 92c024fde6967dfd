/// <summary>
/// Event index and NPC id, matching sendPck_EventEnd's layout.
/// </summary>
public class sendPck_EventStart
{
	public int dwEventIndex;
	public int dwNPCID;
}
