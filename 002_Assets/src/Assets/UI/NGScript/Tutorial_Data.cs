public static class Tutorial_Data
{
	// 튜토리얼 단계 (FamilyData.nTutorialStep) : 9 단계에서 엔딩 결과를 본다
	public enum eConditionCheck
	{
		UnionResultPanel = 9,
	}
}
