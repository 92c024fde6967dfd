// 아이템 번호
public enum eITEMCODE
{
	ITEM_LEVEL_UP_LICENCE = 2000002,	// 레벨업(체중) 허가증
}
