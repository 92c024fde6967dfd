public static class TutorialDef
{
	// 튜토리얼 단계 (FamilyData.nTutorialStep)
	public enum Step_Type
	{
		MonthlyResult = 7,
		NewMonthly = 8,
	}
}
