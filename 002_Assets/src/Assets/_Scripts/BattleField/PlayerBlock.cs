/*
 * Player block: "Gact_Bat_Block" plays once, then the player goes back to PlayerIdle.
 */
using UnityEngine;

public class PlayerBlock : EntityActionState
{
	public static readonly PlayerBlock Instance = new PlayerBlock();

	protected override string GetAnimation(EntityFSM fsm) { return "Gact_Bat_Block"; }
	protected override FSMState<EntityFSM> GetNextState(EntityFSM fsm) { return PlayerIdle.Instance; }
}
