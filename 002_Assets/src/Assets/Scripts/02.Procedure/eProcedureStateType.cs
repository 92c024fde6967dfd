// 게임 진행 상태 이름 (GameProcedure.CurrentState.name 과 비교)
public enum eProcedureStateType
{
	/// <summary>
	/// Must match, letter for letter, the state names compared as strings, such as "GameRoom".
	/// </summary>
	GameRoom,
}
