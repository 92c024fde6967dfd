// 필드 튜토리얼 단계 (FamilyData.IsTutorial 인자)
public static class TutorialStep
{
	public const int longtouch = 11;
}
