/// <summary>
/// Event and NPC ids; sendPck_BattleTrainingStart sends the same pair.
/// </summary>
public class sendPck_BattleTrainingReady
{
	public int dwEventID;
	public int dwNPCID;
}
