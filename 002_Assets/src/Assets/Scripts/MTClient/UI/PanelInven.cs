/*
 * Shows one storage's slots, equip or inventory by type, and tracks items checked for bulk
 * selling. Awake indexes child InvenItems whose names parse as slot numbers and hides the
 * template. UpdateMaxInven clones the template for missing slots and lays out the grid. Slot
 * contents always come from playerInventory by type and slot, so UpdateItem just redraws views
 * after the inventory changes. InitItems does the full rebuild after an inventory packet.
 * dicSellCheck remembers each checked slot's item ID. Selling skips slots no longer holding that
 * ID, sums the prices and sends one request after the player confirms.
 */
using UnityEngine;
using System.Collections.Generic;

// 보관함의 장착창/인벤창. 슬롯 오브젝트 이름이 슬롯 번호.
public class PanelInven : MonoBehaviour
{
	/// <summary> 장착창(equipType) 또는 인벤창(invenType) </summary>
	public eSlotType type;
	/// <summary> 인벤 슬롯을 놓을 그리드 </summary>
	public UIGrid grid;
	/// <summary> 인벤 슬롯 원본 </summary>
	public InvenItem baseItem;

	/// <summary>
	/// Slot number to view, filled from child names in Awake and from clones in UpdateMaxInven.
	/// </summary>
	Dictionary<short, InvenItem> dicSlot = new Dictionary<short, InvenItem>();
	/// <summary> 판매 체크된 슬롯, 아이템 ID </summary>
	Dictionary<short, int> dicSellCheck = new Dictionary<short, int>();

	void Awake()
	{
		foreach (InvenItem item in GetComponentsInChildren<InvenItem>(true))
		{
			short slot;
			// Non-numeric names are skipped and the template is excluded; two names parsing to the
			// same number leave the later one.
			if (item != baseItem && short.TryParse(item.name, out slot))
			{
				item.type = type;
				dicSlot[slot] = item;
			}
		}
		if (baseItem != null)
			baseItem.gameObject.SetActive(false);
	}

	/// <summary> 인벤 슬롯 수를 가방 크기에 맞춤 </summary>
	public void UpdateMaxInven()
	{
		// Slots run from 0 through maxInvenSlot inclusive, e.g. 29 gives 30 slots.
		int max = Managers.FamilyData.maxInvenSlot + 1;
		for (short slot = 0; slot < max; slot++)
		{
			if (dicSlot.ContainsKey(slot))
				continue;
			GameObject go = NGUITools.AddChild(grid.gameObject, baseItem.gameObject);
			// Three-digit names, e.g. slot 7 becomes "007", which still parses as the slot number.
			go.name = slot.ToString("D3");
			go.SetActive(true);
			InvenItem item = go.GetComponent<InvenItem>();
			item.type = type;
			dicSlot[slot] = item;
			item.SetItem(GetSlotItem(slot));
		}
		grid.Reposition();
	}

	/// <summary> 인벤토리 패킷을 받은 뒤 전체 갱신 </summary>
	public void InitItems()
	{
		// Checks are cleared first, then missing slots are created, then every slot is refilled.
		dicSellCheck.Clear();
		UpdateMaxInven();
		UpdateItem();
	}

	public void UpdateItem()
	{
		foreach (KeyValuePair<short, InvenItem> pair in dicSlot)
			pair.Value.SetItem(GetSlotItem(pair.Key));
	}

	public void UpdateItem(short slot)
	{
		UpdateItem(slot, false);
	}

	public void UpdateItem(short slot, bool bNew)
	{
		InvenItem item;
		if (!dicSlot.TryGetValue(slot, out item))
			return;
		item.SetItem(GetSlotItem(slot));
		// A refreshed slot is unchecked, since its item may have changed.
		dicSellCheck.Remove(slot);
		item.SetSellCheck(false);
		if (bNew && item.GetEquipItem() != null)
			item.SetNew(true);
	}

	EquipItem GetSlotItem(short slot)
	{
		return EntityMgr.Instance.playerInventory.GetSlotItem((byte)type, slot);
	}

	public InvenItem GetInvenItem(int slot)
	{
		InvenItem item;
		dicSlot.TryGetValue((short)slot, out item);
		return item;
	}

	/// <summary> 상점 탭과 아이템 종류가 같은 첫 슬롯 </summary>
	public InvenItem GetInvenItem(byte byTapType, UIIconType iconType)
	{
		foreach (InvenItem item in dicSlot.Values)
		{
			GameTableStruct.ITEM_TABLE tbl = item.GetItemTable();
			if (tbl != null && item.GetEquipItem() != null && tbl.bTapType == byTapType && tbl.byItemType == (byte)iconType)
				return item;
		}
		return null;
	}

	/// <summary> 장착 슬롯 (도감은 8번) </summary>
	public InvenItem GetEquipISlot(UIIconType iconType)
	{
		// GuardianCardBook maps to slot 8; other icon types use their enum value as slot number.
		return GetInvenItem(iconType == UIIconType.GuardianCardBook ? 8 : (int)iconType);
	}

	/// <summary> 소모품 보유 수 </summary>
	public int GetConsumptionCount(UIIconType iconType)
	{
		int count = 0;
		foreach (InvenItem item in dicSlot.Values)
		{
			GameTableStruct.ITEM_TABLE tbl = item.GetItemTable();
			if (tbl != null && item.GetEquipItem() != null && tbl.byItemType == (byte)iconType)
				count += Mathf.Max(1, (int)item.GetEquipItem().sItemCount);
		}
		return count;
	}

	/// <summary> 빈 인벤 슬롯 번호, 없으면 -1 </summary>
	public int GetEmptySlot()
	{
		int max = Managers.FamilyData.maxInvenSlot + 1;
		for (short slot = 0; slot < max; slot++)
		{
			// Checks inventory data, not views, for each slot up to maxInvenSlot.
			if (GetSlotItem(slot) == null)
				return slot;
		}
		return -1;
	}

	public bool IsNew()
	{
		foreach (InvenItem item in dicSlot.Values)
		{
			if (item.IsNew())
				return true;
		}
		return false;
	}

	#region 선택 판매
	public void SellCheckMode(bool bActive)
	{
		if (!bActive)
			ClearSellCheckMode();
		foreach (InvenItem item in dicSlot.Values)
			item.SellCheckMode(bActive);
	}

	public void ClearSellCheckMode()
	{
		dicSellCheck.Clear();
		foreach (InvenItem item in dicSlot.Values)
			item.SetSellCheck(false);
	}

	/// <summary> 판매 체크 토글 </summary>
	public void AddSellCheck(short slot, int itemID)
	{
		// A second call on the same slot unchecks it.
		bool bCheck = !dicSellCheck.ContainsKey(slot);
		if (bCheck)
			dicSellCheck[slot] = itemID;
		else
			dicSellCheck.Remove(slot);
		dicSlot[slot].SetSellCheck(bCheck);
	}

	/// <summary> 체크된 아이템 모두 판매 </summary>
	public void SellAllCheckedItem()
	{
		List<StoreSellItem> lstSellItem = new List<StoreSellItem>();
		int price = 0;
		foreach (KeyValuePair<short, int> pair in dicSellCheck)
		{
			EquipItem item = GetSlotItem(pair.Key);
			// Slots emptied or holding another item since checking are left out.
			if (item == null || item.dwItemID != pair.Value)
				continue;
			StoreSellItem sellItem = new StoreSellItem();
			sellItem.byStorageType = (byte)type;
			sellItem.byIndex = (byte)item.sSlot;
			// A count of -1 sells as one; a sell price of 50 with count 3 adds 150.
			sellItem.wCount = item.sItemCount == -1 ? (short)1 : item.sItemCount;
			lstSellItem.Add(sellItem);
			price += (int)dicSlot[pair.Key].GetItemTable().dwSellPrice * sellItem.wCount;
		}
		// With nothing valid to sell no confirmation box opens.
		if (lstSellItem.Count == 0)
			return;

		string strMsg = string.Format("{0}\n{1}: {2}{3}", StringDefine.Get(1086), StringDefine.Get(1052), price, StringDefine.Get(1054));
		// The request is sent only on okay, and then checks are cleared; cancel keeps them.
		NGMessageBox.Inst.Open(StringDefine.Get(9002), strMsg, NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
		{
			if (param == NGMessageBox.eMessageBoxType.okey)
			{
				Managers.Packet.sendStoreTranSell(lstSellItem);
				UIManager.Inst.ngStorage.ClearSellCheckMode();
			}
		});
	}
	#endregion
}
