/// <summary>
/// An id, an NPC type byte and a menu choice byte.
/// </summary>
public class sendPck_BattleTrainingMenu
{
	public int dwID;
	public byte byNpcType;
	public byte byMenu;
}
