// 창고 화면의 슬롯 종류 (DEPOSITORY_TYPE 과 같은 값)
public enum eSlotType : byte
{
	invenType = (byte)DEPOSITORY_TYPE.INVEN,
	Item = invenType,
	equipType = (byte)DEPOSITORY_TYPE.EQUIP,
}
