// 랜덤 박스 결과를 보여줄 아이템 종류 (ITEM_TABLE.byItemType)
public enum ITEM_SMALL_TYPE
{
	BODY_SKIN = (int)eITEM_TYPE.ACCESSORY_SKINCOLOR,
	RANDOM_BOX_MODE = (int)GameMain.eITEM_TYPE.RANDOM_BOX_LIMIT,	// 상점 정보 창을 연 채 사는 랜덤 상자 (99/6)
}
