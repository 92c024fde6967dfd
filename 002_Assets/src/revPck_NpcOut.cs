/// <summary>
/// Names the departing foe by its dwSid, which the battle code fills from the fight's position id.
/// </summary>
public class revPck_NpcOut
{
	public int dwSid;
}
