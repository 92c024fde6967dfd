/*
 * Rebuilds the buff icon row from the daughter's state. Disease, misdeed, love and stress each add
 * an entry when above zero, and the buff table entries are appended after them. The list is then
 * sorted with BuffIconComparer and shown one entry per sprite slot, with unused slots hidden.
 */
using UnityEngine;
using System.Collections.Generic;

// 상태창의 버프 아이콘 (질병/불량/연애/스트레스 상태와 버프 테이블 버프)
public class NGBuff : MonoBehaviour
{
	const int MAX_STATE = 100;
	const byte CONCENTRATION_BUFF = 1;	// 버프 테이블 bBuffType: 집중

	public UISprite[] sprBuff;
	public UILabel[] labelBuff;
	public GameObject goArmor;
	[HideInInspector]
	public bool bIsArmor;

	List<buffData> listBuff = new List<buffData>();

	public static bool HaveConcentrationBuff()
	{
		return Managers.FamilyData.child.buffList.Exists(b => b.buffUsage == CONCENTRATION_BUFF);
	}

	public void Refresh()
	{
		listBuff.Clear();
		AddState(Managers.FamilyData.child.Disease, BuffIcon.eDiseaseState);
		AddState(Managers.FamilyData.child.Misdeed, BuffIcon.eDegradationState);
		AddState(Managers.FamilyData.child.Love, BuffIcon.eLoveState);
		AddState((short?)Managers.FamilyData.child.ability.GetAbility(AbilityType.Stress) ?? 0, BuffIcon.eStressState);
		listBuff.AddRange(Managers.FamilyData.child.buffList);
		listBuff.Sort(new BuffIconComparer());

		// Entries beyond the number of sprite slots are not shown.
		for (int i = 0; i < sprBuff.Length; i++)
		{
			bool bShow = i < listBuff.Count;
			sprBuff[i].gameObject.SetActive(bShow);
			if (!bShow)
				continue;
			buffData data = listBuff[i];
			// An entry with a negative buff ID uses a MUI_Buff sprite named by its buff type; any
			// other entry looks up its icon by buff ID.
			sprBuff[i].spriteName = data.dwBuffID < 0 ? "MUI_Buff" + data.buffType : TableHelper.GetBuffIconIndex(data.dwBuffID);
			labelBuff[i].text = data.data.ToString();
		}
		goArmor.SetActive(bIsArmor);
	}

	void AddState(int value, BuffIcon icon)
	{
		if (value > 0)
			listBuff.Add(new buffData(value, MAX_STATE, icon));
	}

	/// <summary> 스케줄 하루가 지나 연애 상태 갱신 </summary>
	public void UpdateScheduleStatesLove()
	{
		Refresh();
	}
}
