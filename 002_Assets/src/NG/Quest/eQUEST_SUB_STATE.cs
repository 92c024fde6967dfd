// 퀘스트 하위 목표 상태 (값은 StringDefine 번호)
public enum eQUEST_SUB_STATE
{
	CUR = 115,
}
