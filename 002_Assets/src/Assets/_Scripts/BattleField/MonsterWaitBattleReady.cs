/*
 * Pre-battle wait for an event monster: it loops "_Basic" and turns every frame to face the
 * player's entity.
 */
using UnityEngine;

// 이벤트 몬스터: 대기 동작을 하며 내 캐릭터 쪽을 바라본다.
public class MonsterWaitBattleReady : EntityActionState
{
	public static readonly MonsterWaitBattleReady Instance = new MonsterWaitBattleReady();

	protected override string GetAnimation(EntityFSM fsm) { return MonsterAnimation(fsm, "_Basic"); }
	protected override WrapMode Wrap { get { return WrapMode.Loop; } }

	public override void Execute(EntityFSM fsm)
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself == null || myself.entityGO == null)
			return;

		Transform tm = fsm.OwnerEntity.entityGO.transform;
		Vector3 target = myself.entityGO.transform.position;
		// The target height is copied from the monster itself, so it only turns around the
		// vertical axis and never tilts.
		target.y = tm.position.y;
		// Turning is skipped when the two are within 0.01 units, where the direction to look at is
		// almost zero.
		if ((target - tm.position).sqrMagnitude > 0.0001f)
			tm.LookAt(target);
	}
}
