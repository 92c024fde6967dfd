/*
 * Waiting idle: the looping "_Basic" clip plays with no timer and no next state.
 */
using UnityEngine;

public class MonsterWaitIdle : EntityActionState
{
	public static readonly MonsterWaitIdle Instance = new MonsterWaitIdle();

	protected override string GetAnimation(EntityFSM fsm) { return MonsterAnimation(fsm, "_Basic"); }
	protected override WrapMode Wrap { get { return WrapMode.Loop; } }
}
