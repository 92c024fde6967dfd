// 퀘스트 조건 구분 (능력치 인덱스 기준)
public class PkQuestTimeManager
{
	public enum ENUM_CONDITION
	{
		ENUM_CONDITION_STARPOINT = AbilityType.Stress,
		ENUM_CONDITION_ABILITIY_MAX = AbilityType.PrinceConnection,
	}
}
