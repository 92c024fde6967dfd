// 펫 결과 창의 종류
public enum ePetResult
{
	Enchant,
	Merge,
	OptionChange,
}
