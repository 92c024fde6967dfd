// 메뉴 "새 소식" 표시 비트 위치 (MenuMgr)
public enum MenuNewShift
{
	ManTalk,	// 왕궁 대화
	Ending1,	// 엔딩 앨범
	Ending2,
	Store,		// 상점 새 상품
	Storage,	// 보관함 새 아이템
}
