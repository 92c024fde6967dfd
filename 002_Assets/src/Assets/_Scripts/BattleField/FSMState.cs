// 상태 머신의 한 상태 (Enter -> Execute(매 프레임) -> Exit)
public abstract class FSMState<T>
{
	public virtual void Enter(T owner) { }
	public abstract void Execute(T owner);
	public virtual void Exit(T owner) { }
}
