/// <summary>
/// One type byte, the packet's only field, closes a battle-training session.
/// </summary>
public class sendPck_BattleTrainingEnd
{
	public byte byType;
}
