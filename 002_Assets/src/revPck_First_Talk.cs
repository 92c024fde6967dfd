/// <summary>
/// First talk reply: a result byte and the NPC id.
/// </summary>
public class revPck_First_Talk
{
	public byte byResult;
	public int dwNPCID;
}
