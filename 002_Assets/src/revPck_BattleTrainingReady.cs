/// <summary>
/// Battle training ready reply: result byte, event id and NPC id.
/// </summary>
public class revPck_BattleTrainingReady
{
	public byte byResult;
	public int dwEventID;
	public int dwNPCID;
}
