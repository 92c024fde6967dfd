/// <summary>
/// The same event and NPC id pair as sendPck_BattleTrainingReady.
/// </summary>
public class sendPck_BattleTrainingStart
{
	public int dwEventID;
	public int dwNPCID;
}
