/// <summary>
/// Event index and NPC id, the same pair that sendPck_EventStart sends.
/// </summary>
public class sendPck_EventEnd
{
	public int dwEventIndex;
	public int dwNPCID;
}
