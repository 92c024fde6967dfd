/// <summary>
/// Event and NPC ids with the chosen option byte.
/// </summary>
public class sendPck_EventChoice
{
	public int dwEventID;
	public int dwNPCID;
	public byte byChoice;
}
