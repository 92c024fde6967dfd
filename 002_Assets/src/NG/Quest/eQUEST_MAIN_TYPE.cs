// 즉시 완료가 가능한 메인 퀘스트 종류
public enum eQUEST_MAIN_TYPE
{
	UPGRADE = 5,
	GROWTH = 6,
	FELL = 7,
}
