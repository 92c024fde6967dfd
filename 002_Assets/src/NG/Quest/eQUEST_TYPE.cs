// 메인 퀘스트 종류 (revPck_MainQuestInfo.byType)
public enum eQUEST_TYPE
{
	QUEST_SCHEDULE = 1,
	QUEST_SCHEDULE_SCORE = 2,
	QUEST_EVENT_SCORE = 3,
	QUEST_TYPE_HUNT = 4,
	QUEST_ABL_UPGRADE = 5,
}
