// 딸과의 소통에 쓰는 값
public static class CommunicationHelper
{
	// 용돈: 나이 한 살에 10 골드
	public static int GetPocketMoney()
	{
		return Managers.FamilyData.child.age * 10;
	}
}
