/*
 * Enter sets the wrap mode and starts the clip, then stores the clip length as a countdown.
 * Execute waits that long, runs funcStateEnd, and moves to GetNextState. Looping states never
 * finish on their own.
 */
using UnityEngine;

// 전투 엔터티 상태의 공통 동작: 동작을 재생하고, 재생이 끝나면 funcStateEnd 후 다음 상태로 넘어간다.
public abstract class EntityActionState : FSMState<EntityFSM>
{
	protected abstract string GetAnimation(EntityFSM fsm);
	protected virtual WrapMode Wrap { get { return WrapMode.Once; } }
	protected virtual FSMState<EntityFSM> GetNextState(EntityFSM fsm) { return null; }

	protected static string MonsterAnimation(EntityFSM fsm, string szAction)
	{
		return fsm.GetEntityPrefix() + fsm.GetName() + szAction;
	}

	public override void Enter(EntityFSM fsm)
	{
		string anim = GetAnimation(fsm);
		fsm.SetWrapMode(anim, Wrap);
		fsm.SetAnimation(anim, fsm.IsBlend);
		fsm.fWaitDelta = 0.0f;
		fsm.fWaitTime = fsm.AnimationLength(anim);

		if (fsm.funcStateEnter != null)
			fsm.funcStateEnter(fsm);
	}

	public override void Execute(EntityFSM fsm)
	{
		// A negative fWaitTime marks a finished one-shot clip, so the end callback and the state
		// change happen only once.
		if (Wrap == WrapMode.Loop || fsm.fWaitTime < 0.0f)
			return;

		fsm.fWaitDelta += Time.deltaTime;
		if (fsm.fWaitDelta < fsm.fWaitTime)
			return;

		// States without a next state stay here, and a ClampForever clip holds its last frame.
		fsm.fWaitTime = -1.0f;
		if (fsm.funcStateEnd != null)
			fsm.funcStateEnd(fsm);

		FSMState<EntityFSM> next = GetNextState(fsm);
		if (next != null)
			fsm.ChangeState(next);
	}
}
