/*
 * Player idle: loops the shared idle clip from CharacterCommon with no timer.
 */
using UnityEngine;

public class PlayerIdle : EntityActionState
{
	public static readonly PlayerIdle Instance = new PlayerIdle();

	protected override string GetAnimation(EntityFSM fsm) { return CharacterCommon.szPlayerIdleAnimation; }
	protected override WrapMode Wrap { get { return WrapMode.Loop; } }
}
