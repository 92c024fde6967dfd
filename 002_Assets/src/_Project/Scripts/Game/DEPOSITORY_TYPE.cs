// 아이템 보관 위치 (PlayerItemContainer.AddSlot / GetSlotItem 의 type)
public enum DEPOSITORY_TYPE : byte
{
	INVEN = 0,
	PET = 1,
	EQUIP = 20,
}
