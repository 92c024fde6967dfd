// 월간 능력치 변화의 능력치 번호 (AbilityType 값)
public enum AbilType
{
	Max_Vital = AbilityType.Stamina,
	Princess_Manner = AbilityType.Manner,
	King_Aptitude = AbilityType.Weight,
	Weight_Level = AbilityType.Obesity,
}
