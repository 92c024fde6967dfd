public class FiniteStateMachine<T>
{
	private T owner;
	private FSMState<T> curState;
	private FSMState<T> prevState;

	public void Configure(T owner, FSMState<T> initState)
	{
		this.owner = owner;
		ChangeState(initState);
	}

	public void Update()
	{
		if (curState != null)
			curState.Execute(owner);
	}

	public void ChangeState(FSMState<T> newState)
	{
		prevState = curState;
		if (curState != null)
			curState.Exit(owner);
		curState = newState;
		if (curState != null)
			curState.Enter(owner);
	}

	public FSMState<T> GetCurState()
	{
		return curState;
	}
}
