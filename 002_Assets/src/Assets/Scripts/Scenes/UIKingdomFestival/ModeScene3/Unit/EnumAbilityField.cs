// 평가 능력치 번호 (AbilityType 값)
public static class EnumAbilityField
{
	/// <summary>
	/// As const fields, these need the AbilityType members to be compile-time int constants.
	/// </summary>
	public const int WARRIOR = AbilityType.WarriorEstimate;
	public const int MAGIC = AbilityType.MagicEstimate;
	public const int SOCIAL = AbilityType.SocialEstimate;
	public const int HOUSEWORK = AbilityType.HouseworkEstimate;
}
