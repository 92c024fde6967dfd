/*
 * Hit reaction: "_Damage" plays once, then the monster dies if HP is zero or below, otherwise it
 * goes idle.
 */
using UnityEngine;

public class MonsterDamage : EntityActionState
{
	public static readonly MonsterDamage Instance = new MonsterDamage();

	protected override string GetAnimation(EntityFSM fsm) { return MonsterAnimation(fsm, "_Damage"); }
	protected override FSMState<EntityFSM> GetNextState(EntityFSM fsm) { return fsm.HP <= 0 ? (FSMState<EntityFSM>)MonsterDeath.Instance : MonsterIdle.Instance; }
}
