/*
 * Player defeat: "Gact_Bat_Lose" plays and stays on its last frame.
 */
using UnityEngine;

public class PlayerLose : EntityActionState
{
	public static readonly PlayerLose Instance = new PlayerLose();

	protected override string GetAnimation(EntityFSM fsm) { return "Gact_Bat_Lose"; }
	protected override WrapMode Wrap { get { return WrapMode.ClampForever; } }
}
