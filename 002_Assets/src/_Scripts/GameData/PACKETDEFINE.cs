// 서버와 같은 능력치 번호 (AbilityType)
public static class PACKETDEFINE
{
	/// <summary>
	/// Each name is set directly to an AbilityType value, so casting between the two keeps the same
	/// number.
	/// </summary>
	public enum ABIL
	{
		ABIL_HP = AbilityType.Stamina,
		ABIL_KARMA = AbilityType.Morality,
		ABIL_STRESS = AbilityType.Stress,
		ABIL_COUNT_SERVICE_ENTERTAIN = AbilityType.Speech,
		ABIL_COUNT_SOCIALIZE_SOCIALSCORE = AbilityType.PersonalConnection,
		ABIL_HEIGHT = AbilityType.Height,
		ABIL_WEIGHT = AbilityType.Weight,
	}
}
