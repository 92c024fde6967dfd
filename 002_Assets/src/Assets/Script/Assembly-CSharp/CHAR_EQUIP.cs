// 캐릭터 장착 슬롯 (UIIconType 과 같은 번호)
public enum CHAR_EQUIP : short
{
	ARMOR = (short)UIIconType.Dress,
	HELMET = (short)UIIconType.Cap,
	GLOVE = 5,
	SHOES = 6,
	FACE = 9,
}
