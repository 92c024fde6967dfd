// 친구 딸 능력치 번호 (AbilityType 값)
public enum eCHAR_INFO
{
	Chest = AbilityType.Breast,
	Hip = AbilityType.Hip,
	Height = AbilityType.Height,
	Weight = AbilityType.Weight,
	Favor = AbilityType.PersonalConnection,
	FoodPoint = AbilityType.Obesity,
}
