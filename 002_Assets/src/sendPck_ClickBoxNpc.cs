/// <summary>
/// dwSID plus an NPC id for the box clicked.
/// </summary>
public class sendPck_ClickBoxNpc
{
	public int dwSID;
	public int dwNPCID;
}
