// 펫 먹이 상태 아이콘
public enum ePetState
{
	Default,
	Hungry,
	Ing,
	Eat,
	Complete,
	FriendHelp,
	Menu,
}
