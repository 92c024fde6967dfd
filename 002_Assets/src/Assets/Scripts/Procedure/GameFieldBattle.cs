// 필드에서 만난 몬스터와의 전투: 끝나면 필드 상태로 돌아간다
public class GameFieldBattle : GameBattle
{
	public static bool bGameBattleCameraMove = true;	// 전투 카메라 이동 연출
	public static bool bGameBattleFlag;					// 필드 전투 중
	public static bool bGameBattleReturn;				// 전투를 마치고 필드로 돌아가는 중

	public override void ParserBattleNewState(revPck_BattleNewState pck)
	{
		base.ParserBattleNewState(pck);
		bGameBattleFlag = battleState == BattleState.RevInfoDone;
	}

	public override void ParserBattleEnd(byte byResult)
	{
		base.ParserBattleEnd(byResult);
		bGameBattleFlag = false;
		bGameBattleReturn = true;
		Managers.Procedure.SetState(typeof(GameField));
	}
}
