using System.Collections.Generic;

// 이벤트 선택 결과: 돈, 아이템, 능력치 변화
public class revPck_EventChoice
{
	public int dwEventIndex;
	public int nMoney;
	public int dwAddItem;
	public int dwEraseItem;
	/// <summary>
	/// byCount is kept apart from AbilityIndexList, and nothing here keeps the two equal.
	/// </summary>
	public byte byCount;
	public List<UpdateAbility> AbilityIndexList = new List<UpdateAbility>();
}
