// 능력치의 표시 최대/최소값
public class NGEstimate
{
	/// <summary>
	/// Stress caps at 100, the two listed ranges at 100 plus their limit, and every other ability
	/// at 999; min stays 0.
	/// </summary>
	public static void AbilityMax(int type, out int max, out int min)
	{
		min = 0;
		if (type == AbilityType.Stress)
			max = 100;
		else if ((type >= AbilityType.Attackskill && type <= AbilityType.Magicdefence) || (type >= AbilityType.Manner && type <= AbilityType.Personality))
			max = 100 + AbilityType.GetAbilityLimit(type);
		else
			max = 999;
	}
}
