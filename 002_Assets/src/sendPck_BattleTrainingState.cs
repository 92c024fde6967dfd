/// <summary>
/// A single battle state byte, with no ids alongside it.
/// </summary>
public class sendPck_BattleTrainingState
{
	public byte byBattleState;
}
