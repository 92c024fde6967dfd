// 클레이 사격의 지금 판 (점수, HP, 피버 게이지 ...)
public class ClayState
{
	static ClayState inst;
	public static ClayState Inst
	{
		get
		{
			if (inst == null)
				inst = new ClayState();
			return inst;
		}
	}

	public ClayGameData gameData = new ClayGameData();
}
