// 아이템 종류(ITEM_TABLE.byItemType) 이자 장착 슬롯 번호
public enum UIIconType
{
	Dress = 8,
	Cap = 3,
	Glasses = 4,
	Underwear = 7,

	// 가구 (11 ~ 28)
	WallSlot = 11,
	FloorSlot,
	BedSlot,
	BedsidSlot,
	DressingTableSlot,
	ChairSlot,
	FireplaceSlot,
	TeaTableSlot,
	EntranceSlot,
	CarpetSlot,
	SofaSlot,
	BookshelfSlot,
	Bedsid2Slot,
	FlowerpotSlot,
	TableSlot,
	Window01Slot,
	SinkSlot,
	Window02Slot,
	FurnitureBuff1,		// 29, 30 : 가구 버프 슬롯
	FurnitureBuff2,

	// 사용 아이템
	OptionChange = 31,
	Status = 33,
	BodyChangeAll,
	HairChange,
	HairColorChange,
	EyeColorChange,
	SkinColorChange,
	Gacha = 69,			// 물건 상자: 기본 옵션이 (개수, 아이템 번호) 라서 상점 카드와 창고가 옵션을 보이지 않는 종류
	BrestUp = 40,
	Package,
	Bomb,
	Potion,
	AutoSchedule,
	MDWall,
	GuardianCardBook,
}
