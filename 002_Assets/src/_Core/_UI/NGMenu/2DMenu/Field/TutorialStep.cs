// 필드 튜토리얼 단계 (FamilyData.IsTutorial 인자): 튜토리얼(1..10 단계) 중에는 필드 메뉴가 막힌다
public static class TutorialStep
{
	public const int longtouch = 10;
}
