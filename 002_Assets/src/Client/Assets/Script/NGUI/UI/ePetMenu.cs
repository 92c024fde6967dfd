// 펫 창의 화면 상태
public enum ePetMenu
{
	Select,
	Enchant,
	Compose,
	OptionChange,
	Hatching,
}
