// 체형 조건이 붙는 의상 종류 (ITEM_TABLE.byItemType)
public enum eITEM_TYPE : byte
{
	ACCESSORY = 2,
	ACCESSORY_HAIR = 3,
	ACCESSORY_SKINCOLOR = 8,
	ACCESSORY_SKINCOLOR_TEMP = 32,
}
