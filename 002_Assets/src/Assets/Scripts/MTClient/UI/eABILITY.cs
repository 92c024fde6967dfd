// 아이템 조건에 쓰는 능력치 번호 (AbilityType 값)
public enum eABILITY
{
	CONCENTRATION = AbilityType.Stress,
	STA = AbilityType.Breast,
	HEIGHT = AbilityType.Height,
	WEIGHT = AbilityType.Weight,
	BODY = AbilityType.Obesity,
}
