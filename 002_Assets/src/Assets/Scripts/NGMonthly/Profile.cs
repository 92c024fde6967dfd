/*
 * Gives each daughter ability an enum name equal to its AbilityType constant, so casting to int
 * yields that constant. The first 22 entries, stamina through personality, follow the same order
 * as MonthData.Types. The last four are body measurements.
 */
namespace PMO
{
	public static class Profile
	{
		// 딸 능력치 번호 (AbilityType 값)
		public enum AbilityList
		{
			ABILITY_STAMINA = AbilityType.Stamina,
			ABILITY_STRENGTH = AbilityType.Strength,
			ABILITY_INTELLIGENCE = AbilityType.Intelligence,
			ABILITY_GRACE = AbilityType.Grace,
			ABILITY_CHARM = AbilityType.Charm,
			ABILITY_MORALITY = AbilityType.Morality,
			ABILITY_FAITH = AbilityType.Faith,
			ABILITY_DESTINY = AbilityType.Destiny,
			ABILITY_SENSITIVITY = AbilityType.Sensitivity,
			ABILITY_STRESS = AbilityType.Stress,
			ABILITY_ATK_SKILL = AbilityType.Attackskill,
			ABILITY_ATK_POWER = AbilityType.Attackpower,
			ABILITY_DEF = AbilityType.Defence,
			ABILITY_WILL_ATK_SKILL = AbilityType.Magicskill,
			ABILITY_WILL_ATK_POWER = AbilityType.Magicpower,
			ABILITY_WILL_DEF = AbilityType.Magicdefence,
			ABILITY_MANNER = AbilityType.Manner,
			ABILITY_ART = AbilityType.Art,
			ABILITY_SPEECH = AbilityType.Speech,
			ABILITY_COOK = AbilityType.Cook,
			ABILITY_CLEANING = AbilityType.Cleaning,
			ABILITY_PERSONALITY = AbilityType.Personality,
			/// <summary>
			/// MonthData does not snapshot these four body values, though eABILITY reuses Breast,
			/// Height and Weight.
			/// </summary>
			ABILITY_CHEST = AbilityType.Breast,
			ABILITY_HIP = AbilityType.Hip,
			ABILITY_HEIGHT = AbilityType.Height,
			ABILITY_WEIGHT = AbilityType.Weight,
		}
	}
}
