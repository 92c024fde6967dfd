// 방/필드의 환경 상태 (EnvManager.envState)
public class EnviromentManager
{
	public enum ENVData
	{
		MORNING,
		NIGHT,
	}
}
