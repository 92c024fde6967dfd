/*
 * Block reaction: the monster's "_Block" clip plays once, then it returns to MonsterIdle.
 */
using UnityEngine;

public class MonsterBlock : EntityActionState
{
	public static readonly MonsterBlock Instance = new MonsterBlock();

	protected override string GetAnimation(EntityFSM fsm) { return MonsterAnimation(fsm, "_Block"); }
	protected override FSMState<EntityFSM> GetNextState(EntityFSM fsm) { return MonsterIdle.Instance; }
}
