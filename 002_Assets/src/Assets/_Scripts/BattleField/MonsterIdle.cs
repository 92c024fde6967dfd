/*
 * Idle: the looping "_Basic" clip plays until something outside this state changes it.
 */
using UnityEngine;

public class MonsterIdle : EntityActionState
{
	public static readonly MonsterIdle Instance = new MonsterIdle();

	protected override string GetAnimation(EntityFSM fsm) { return MonsterAnimation(fsm, "_Basic"); }
	protected override WrapMode Wrap { get { return WrapMode.Loop; } }
}
