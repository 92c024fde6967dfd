/// <summary>
/// Only the NPC id the talk starts with.
/// </summary>
public class sendPck_FirstTalk
{
	public int dwNPCID;
}
