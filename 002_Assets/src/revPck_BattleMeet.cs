/// <summary>
/// Battle meeting: battle type, NPC id, and a zone id stored as short.
/// </summary>
public class revPck_BattleMeet
{
	public byte byBattleType;
	public int dwNpcID;
	public short dwZoneID;
}
