using System.Collections.Generic;

// 능력치 변화: byType 은 원인 (1 월별 혈액형, 2 기사도, 4~6 이사/등하굣길, 12 초상화 ...)
public class revPck_UpdateAbility
{
	public byte byType;
	/// <summary>
	/// byCount is a byte kept apart from UpdateAbilityList, and nothing here keeps them equal.
	/// </summary>
	public byte byCount;
	public List<UpdateAbility> UpdateAbilityList = new List<UpdateAbility>();
}
