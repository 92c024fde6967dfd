public class EntityAbility
{
	// 엔터티 능력치 번호 (Ability.SetAbility 의 type)
	public static class enumAbilityPoint
	{
		public const int MonsterKillCount = AbilityType.MonsterKillCount;
	}
}
