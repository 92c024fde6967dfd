/// <summary>
/// Battle training state update that holds one battle-state byte.
/// </summary>
public class revPck_BattleTrainingState
{
	public byte byBattleState;
}
