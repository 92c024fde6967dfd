/*
 * Holds the local items in three slot-keyed dictionaries selected by DEPOSITORY_TYPE, plus two
 * furniture buff entries. GetList returns null for any other type value. In that case AddSlot does
 * nothing and GetSlotItem returns null.
 */
using System.Collections.Generic;

// 내 아이템: 인벤(0), 펫(1), 장착(20) 을 슬롯 번호로
public class PlayerItemContainer
{
	public Dictionary<short, EquipItem> InvenList = new Dictionary<short, EquipItem>();
	public Dictionary<short, EquipItem> PetItemList = new Dictionary<short, EquipItem>();
	public Dictionary<short, EquipItem> EquipItemList = new Dictionary<short, EquipItem>();
	public EquipItem[] FBuffList = { new EquipItem(), new EquipItem() };	// 가구 버프 두 칸
	public int InvenCount;

	Dictionary<short, EquipItem> GetList(byte type)
	{
		switch ((DEPOSITORY_TYPE)type)
		{
			case DEPOSITORY_TYPE.INVEN: return InvenList;
			case DEPOSITORY_TYPE.PET: return PetItemList;
			case DEPOSITORY_TYPE.EQUIP: return EquipItemList;
		}
		return null;
	}

	// 아이템 번호 0 은 빈 칸
	public void AddSlot(byte type, EquipItem item)
	{
		Dictionary<short, EquipItem> list = GetList(type);
		if (list == null)
			return;
		// An ID of 0 clears the slot, so the dictionaries hold only real items.
		if (item.dwItemID == 0)
			list.Remove(item.sSlot);
		else
			list[item.sSlot] = item;
	}

	public EquipItem GetSlotItem(byte type, short slot)
	{
		Dictionary<short, EquipItem> list = GetList(type);
		EquipItem item = null;
		if (list != null)
			list.TryGetValue(slot, out item);
		return item;
	}

	// 인벤에서 그 아이템을 찾는다
	public EquipItem GetSlotItem(int itemID)
	{
		foreach (EquipItem item in InvenList.Values)
		{
			if (item.dwItemID == itemID)
				return item;
		}
		return null;
	}

	public int GetEmptySlotCount()
	{
		// Slots run from 0 to maxInvenSlot inclusive: with maxInvenSlot 29 and 25 items, 5 are
		// free.
		return Managers.FamilyData.maxInvenSlot + 1 - InvenList.Count;
	}

	public short GetEmptySlotNum()
	{
		for (short i = 0; i <= Managers.FamilyData.maxInvenSlot; i++)
		{
			if (!InvenList.ContainsKey(i))
				return i;
		}
		// -1 means the inventory is full.
		return -1;
	}

	// 그 칸의 아이템이 펫(ITEM_TABLE.byItemType 10) 인가
	public bool IsPetSlot(byte type, short slot, int itemID)
	{
		GameTableStruct.ITEM_TABLE tbl;
		EquipItem item = GetSlotItem(type, slot);
		// A slot holding a different item is not a pet slot. An empty slot falls through to the
		// table check.
		if (item != null && item.dwItemID != itemID)
			return false;
		return Managers.table.m_tbl_Item.TryGetValue(itemID, out tbl) && tbl.byItemType == 10;
	}
}
