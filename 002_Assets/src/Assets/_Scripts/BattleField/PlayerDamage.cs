/*
 * Player hit: "Gact_Bat_Damage" plays once, then PlayerLose if HP is zero or below, otherwise
 * PlayerIdle.
 */
using UnityEngine;

public class PlayerDamage : EntityActionState
{
	public static readonly PlayerDamage Instance = new PlayerDamage();

	protected override string GetAnimation(EntityFSM fsm) { return "Gact_Bat_Damage"; }
	protected override FSMState<EntityFSM> GetNextState(EntityFSM fsm) { return fsm.HP <= 0 ? (FSMState<EntityFSM>)PlayerLose.Instance : PlayerIdle.Instance; }
}
