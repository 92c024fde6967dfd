using System.Collections.Generic;
using UnityEngine;

// 메뉴의 "새 소식" 표시 비트와 그 기준값을 PlayerPrefs 에 보관한다
public static class MenuMgr
{
	static int nMenuFlag;
	static int nManTalkMonth;		// 왕궁 대화 표시를 켠 달
	static int nStoreCount;			// 마지막으로 본 상점 상품 수
	static HashSet<short> itemSlots = new HashSet<short>();	// 마지막으로 받은 보관함 슬롯

	public static void Load()
	{
		nMenuFlag = PlayerPrefs.GetInt("MenuFlag", 0);
		nManTalkMonth = PlayerPrefs.GetInt("MenuManTalkMonth", 0);
		nStoreCount = PlayerPrefs.GetInt("MenuStoreCount", 0);
	}

	public static void Save()
	{
		PlayerPrefs.SetInt("MenuFlag", nMenuFlag);
		PlayerPrefs.SetInt("MenuManTalkMonth", nManTalkMonth);
		PlayerPrefs.SetInt("MenuStoreCount", nStoreCount);
		PlayerPrefs.Save();
	}

	static void SetMenuFlag(MenuNewShift shift)
	{
		nMenuFlag |= 1 << (int)shift;
	}

	public static void ResetMenuFlag(MenuNewShift shift)
	{
		nMenuFlag &= ~(1 << (int)shift);
	}

	// 매달 1일: 왕궁 대화가 새로 열린다
	public static void SetManTalkFlag()
	{
		SetMenuFlag(MenuNewShift.ManTalk);
		nManTalkMonth = Managers.FamilyData.child.curDate.Month;
	}

	// 2월은 1일을 지나쳐 시작할 수 있어 이번 달에 켠 적이 없으면 켠다
	public static void Check2MonthManTalkFlag()
	{
		if (nManTalkMonth != Managers.FamilyData.child.curDate.Month)
			SetManTalkFlag();
	}

	// 상점 상품 수가 늘었으면 상점 표시를 켠다
	public static void CheckStoreNew()
	{
		int nCount = Managers.table.m_tbl_Store.Count;
		if (nCount > nStoreCount)
			SetMenuFlag(MenuNewShift.Store);
		nStoreCount = nCount;
	}

	// 보관함을 새로 받을 때 예전에 없던 슬롯이 채워졌으면 보관함 표시를 켠다
	public static void ClearItemSlots(List<EquipItem> list)
	{
		HashSet<short> slots = new HashSet<short>();
		foreach (EquipItem item in list)
		{
			if (item != null)
				slots.Add(item.sSlot);
		}
		if (itemSlots.Count > 0 && !itemSlots.IsSupersetOf(slots))
			SetMenuFlag(MenuNewShift.Storage);
		itemSlots = slots;
	}
}
