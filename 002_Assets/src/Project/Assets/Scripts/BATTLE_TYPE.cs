// ePROTOCOL.C2W_BATTLE 의 Sub ID: 1~3 은 공격 종류 (sendBattleAction), 5 는 전투 시작 요청 (sendBattleStartReq)
public enum BATTLE_TYPE : byte
{
	ITEM = 4,
	RESTORE = 6,
	NEW_START,
	NPC_OUT,
	RETURN_ZONE,
	AUTO_ACT,
}
