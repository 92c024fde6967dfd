// 퀘스트 보상 종류 (QuestManager 보상 처리와 같은 값)
public enum eQUEST_REWARD_TYPE
{
	Honor = 1,
	Gold = 2,
	Abl = 3,
	Family = 4,
	Item = 5,
	Ruby = 6,
}
