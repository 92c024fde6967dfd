// 튜토리얼 단계 (FamilyData.IsTutorial 인자)
public static class eTutorial
{
	public const int AfterCatIn = 3;
}
