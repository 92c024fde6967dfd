/*
 * Death: "_Death" clamps on its last frame. Once the base timer marks the clip finished, the
 * monster's object is hidden, and only while it is still active.
 */
using UnityEngine;

// 쓰러지는 동작이 끝나면 몬스터를 감춘다.
public class MonsterDeath : EntityActionState
{
	public static readonly MonsterDeath Instance = new MonsterDeath();

	protected override string GetAnimation(EntityFSM fsm) { return MonsterAnimation(fsm, "_Death"); }
	protected override WrapMode Wrap { get { return WrapMode.ClampForever; } }

	public override void Execute(EntityFSM fsm)
	{
		base.Execute(fsm);
		if (fsm.fWaitTime < 0.0f && fsm.OwnerEntity.entityGO.activeSelf)
			fsm.OwnerEntity.entityGO.SetActive(false);
	}
}
