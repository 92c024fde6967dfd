/*
 * Pet window. dicPet maps an inventory slot, or EGG_SLOT for an unhatched egg, to one NGPet row.
 * InitPetData rebuilds the PetData from the inventory and reuses, adds or destroys rows to match.
 * The state field decides which sub-panel is shown and what a row click means. Enchant, compose
 * and option-change results remember their source by slot, because each result rebuilds the list.
 * Hatching goes AddEggData, ShowHatching, SetHatchingPet, and leaving Hatching after a pet ID has
 * arrived drops the egg row.
 */
using UnityEngine;
using System.Collections.Generic;

// 펫 창 (Pet_Panel): 가진 펫과 알의 목록, 장착/배치/옵션 보기, 강화/결합/옵션변경, 결과, 부화
public class NGPetPanel : MonoBehaviour
{
	public const short EGG_SLOT = -1;

	public UIGrid uiGridPet;
	public UILabel uiLabelPetCount;
	public GameObject goSelectMenu;
	public NGPetEnchantPanel ngPetEnchantPanel;
	public NGPetResultPanel ngPetResultPanel;
	public NGPetHatching ngPetHatching;
	public NGPetTooltip ngPetTooltip;

	public UIEventListener listenerClose;
	public UIEventListener listenerSummon;
	public UIEventListener listenerPosition;
	public UIEventListener listenerTooltip;
	public UIEventListener listenerEnchant;
	public UIEventListener listenerCompose;
	public UIEventListener listenerOptionChange;
	public UIEventListener listenerGoEnchant;

	Dictionary<short, NGPet> dicPet = new Dictionary<short, NGPet>();
	PetData eggData;
	byte byEggLevel = 1;
	int nHatchPetID;
	short nResultSlot;
	NGPet ngPetSelect;
	ePetMenu state = ePetMenu.Select;

	void Awake()
	{
		if (listenerClose) listenerClose.onClick = funcClose;
		if (listenerSummon) listenerSummon.onClick = funcSummon;
		if (listenerPosition) listenerPosition.onClick = funcPosition;
		if (listenerTooltip) listenerTooltip.onClick = funcTooltip;
		if (listenerEnchant) listenerEnchant.onClick = funcEnchant;
		if (listenerCompose) listenerCompose.onClick = funcCompose;
		if (listenerOptionChange) listenerOptionChange.onClick = funcOptionChange;
		// This listener calls the enchant panel directly, so ngPetEnchantPanel must be assigned
		// whenever listenerGoEnchant is.
		if (listenerGoEnchant) listenerGoEnchant.onClick = ngPetEnchantPanel.funcGoEnchant;
	}

	#region 아이콘, 트위너
	public static string GetBigIcon(int index)
	{
		GameTableStruct.ITEM_TABLE table = null;
		if (index != 0 && Managers.table.m_tbl_Item.TryGetValue(index, out table))
			return table.dwIconNumber.ToString();
		return string.Empty;
	}

	public static string GetBigIconEgg(byte eggLevel)
	{
		// A throwaway PetData is built only to reach its egg-icon lookup for the given level.
		return new PetData(null, 0, 0f, 0f, 0).GetEggIcon(eggLevel);
	}

	public static void PlayAllTweeners(GameObject go)
	{
		if (go == null)
			return;
		// Inactive children are included, and each tweener is reset before playing forward so it
		// restarts from the start.
		foreach (UITweener tw in go.GetComponentsInChildren<UITweener>(true))
		{
			tw.ResetToBeginning();
			tw.enabled = true;
			tw.PlayForward();
		}
	}

	public static void ResetAllTweeners(GameObject go)
	{
		if (go == null)
			return;
		foreach (UITweener tw in go.GetComponentsInChildren<UITweener>(true))
		{
			tw.ResetToBeginning();
			tw.enabled = false;
		}
	}
	#endregion

	#region 목록
	public void InitPet()
	{
		gameObject.SetActive(true);
		InitPetData();
		ChangeState(ePetMenu.Select);
	}

	// 인벤의 펫(과 알)으로 목록을 다시 채운다. 같은 칸의 NGPet 은 그대로 다시 쓴다
	public void InitPetData()
	{
		Dictionary<short, PetData> datas = new Dictionary<short, PetData>();
		foreach (KeyValuePair<short, EquipItem> pair in EntityMgr.Instance.playerInventory.PetItemList)
		{
			EquipItem item = pair.Value;
			// dwPosEnchant packs three values in decimal digits: 123456789 gives 89 (last two
			// digits, made positive) as the second constructor argument, 1234/100 = 12.34 as the
			// third and 567/100 = 5.67 as the fourth.
			PetData data = new PetData(item, Mathf.Abs(item.dwPosEnchant % 100), item.dwPosEnchant / 100000 / 100f,
				item.dwPosEnchant % 100000 / 100 / 100f, (byte)DEPOSITORY_TYPE.PET);
			// Equipped is marked by comparing the slot with the equipped-pet byte, so the egg's
			// slot -1 never matches.
			data.bSelect = pair.Key == Managers.FamilyData.byEquipPetSlot;
			datas[pair.Key] = data;
		}
		if (eggData != null)
			datas[EGG_SLOT] = eggData;

		// The keys are copied first because RemovePetData changes dicPet during the loop.
		foreach (short slot in new List<short>(dicPet.Keys))
		{
			if (!datas.ContainsKey(slot))
				RemovePetData(slot);
		}

		foreach (KeyValuePair<short, PetData> pair in datas)
		{
			NGPet ngPet = null;
			if (!dicPet.TryGetValue(pair.Key, out ngPet))
			{
				// Without a grid or row prefab no row is made, so that slot is missing from dicPet
				// until a later rebuild.
				if (uiGridPet == null || UIManager.Inst.ngPetItem == null)
					continue;
				GameObject go = NGUITools.AddChild(uiGridPet.gameObject, UIManager.Inst.ngPetItem.gameObject);
				// Rows are named by slot as three digits, so slot 7 becomes "007" and the egg
				// "999", which puts the egg last when the grid sorts by name.
				go.name = string.Format("{0:000}", pair.Key == EGG_SLOT ? 999 : pair.Key);
				go.SetActive(true);
				ngPet = go.GetComponent<NGPet>();
				dicPet.Add(pair.Key, ngPet);
			}
			ngPet.SetData(pair.Value, this);
			// Reused rows keep their highlight only if they are still the selected row.
			ngPet.SetSelect(ngPet == ngPetSelect);
		}

		if (uiGridPet)
			uiGridPet.Reposition();
		// The count label is refreshed last, after the grid has been laid out.
		UpdatePetCount();
	}

	public NGPet GetNGPet(short slot)
	{
		NGPet ngPet = null;
		dicPet.TryGetValue(slot, out ngPet);
		return ngPet;
	}

	public void RemovePetData(int slot)
	{
		NGPet ngPet = GetNGPet((short)slot);
		if (ngPet == null)
			return;
		// The selection is cleared so later button handlers never act on a destroyed row.
		if (ngPet == ngPetSelect)
			ngPetSelect = null;
		dicPet.Remove((short)slot);
		NGUITools.Destroy(ngPet.gameObject);
	}

	public void AddEggData(byte level, int exp)
	{
		byEggLevel = level;
		// The egg level is kept for SetHatchingPet. A hidden panel is not rebuilt now, and the
		// next InitPet or ShowHatching adds the egg row.
		eggData = new PetData(level, exp);
		eggData.wSlot = EGG_SLOT;
		if (gameObject.activeSelf)
			InitPetData();
	}

	public void UpdatePetCount()
	{
		if (uiLabelPetCount)
			uiLabelPetCount.text = string.Format("{0}/{1}", EntityMgr.Instance.playerInventory.PetItemList.Count, Managers.FamilyData.maxPetInvenSlot);
	}

	public void UpdateSummonPetInfo()
	{
		foreach (NGPet ngPet in dicPet.Values)
		{
			// Updates only the equipped flag and redraw after a summon, without rebuilding the
			// list or its order.
			ngPet.petData.bSelect = ngPet.wSlot == Managers.FamilyData.byEquipPetSlot;
			ngPet.UpdateInfo();
		}
	}

	public void OnSelectPet(NGPet ngPet)
	{
		// In Select a click moves the highlight. In the enchant states a non-egg row goes to the
		// enchant panel. During Hatching, and for eggs outside Select, clicks do nothing.
		if (state == ePetMenu.Select)
		{
			ngPetSelect = ngPet;
			foreach (NGPet p in dicPet.Values)
				p.SetSelect(p == ngPet);
		}
		else if (state != ePetMenu.Hatching && ngPet.petType != ePetType.Egg)
		{
			ngPetEnchantPanel.SetSelectPetData(ngPet);
		}
	}
	#endregion

	#region 상태
	public void ChangeState(ePetMenu eState)
	{
		// The egg is dropped only when a hatched pet ID has arrived. Leaving Hatching before that
		// keeps the egg row.
		if (state == ePetMenu.Hatching && eState != ePetMenu.Hatching && nHatchPetID != 0)
		{
			eggData = null;
			nHatchPetID = 0;
			InitPetData();
		}
		state = eState;

		// Enchant, compose and option change share one panel, which is told the new state to set
		// itself up.
		bool bEnchant = state == ePetMenu.Enchant || state == ePetMenu.Compose || state == ePetMenu.OptionChange;
		if (goSelectMenu)
			goSelectMenu.SetActive(state == ePetMenu.Select);
		// Any state change hides the result panel; ShowResult opens it again.
		if (ngPetResultPanel)
			ngPetResultPanel.gameObject.SetActive(false);
		if (ngPetEnchantPanel)
		{
			ngPetEnchantPanel.gameObject.SetActive(bEnchant);
			if (bEnchant)
				ngPetEnchantPanel.ChangeEnchantState(state);
		}
		if (ngPetHatching)
		{
			ngPetHatching.gameObject.SetActive(state == ePetMenu.Hatching);
			if (state == ePetMenu.Hatching)
				ngPetHatching.StartEffect();
		}
	}

	// 선택한 펫을 재료 창의 원본으로 두고 강화/결합/옵션변경 화면으로
	void GoEnchantState(ePetMenu eState)
	{
		// Eggs and empty selections cannot be enchanted.
		if (ngPetSelect == null || ngPetSelect.petType == ePetType.Egg)
			return;
		// The source row is read before ChangeState, because ChangeState can rebuild the list and
		// clear ngPetSelect.
		NGPet src = ngPetSelect;
		ChangeState(eState);
		ngPetEnchantPanel.SetSelectPetData(src);
	}

	public void funcEnchant(GameObject go)
	{
		GoEnchantState(ePetMenu.Enchant);
	}

	public void funcCompose(GameObject go)
	{
		GoEnchantState(ePetMenu.Compose);
	}

	public void funcOptionChange(GameObject go)
	{
		// The enchant panel decides whether the selected pet may change options; if not, the click
		// is ignored.
		if (ngPetEnchantPanel.IsOptionChange())
			GoEnchantState(ePetMenu.OptionChange);
	}

	public void funcSummon(GameObject go)
	{
		if (ngPetSelect != null && ngPetSelect.petType != ePetType.Egg)
			Managers.Packet.sendItemPetSummon(ngPetSelect.dwIndex, (byte)ngPetSelect.wSlot);
	}

	public void funcTutoEquipPet()
	{
		// Summons only the first pet the inventory dictionary returns, then stops.
		foreach (KeyValuePair<short, EquipItem> pair in EntityMgr.Instance.playerInventory.PetItemList)
		{
			Managers.Packet.sendItemPetSummon(pair.Value.dwItemID, (byte)pair.Key);
			break;
		}
	}

	// 장착 안 한 펫을 방에 놓으러 간다
	public void funcPosition(GameObject go)
	{
		// Equipped pets and eggs cannot be placed; the panel hides itself and hands the row to the
		// placement UI.
		if (ngPetSelect == null || ngPetSelect.petType == ePetType.Egg || ngPetSelect.bSelect)
			return;
		NGPet ngPet = ngPetSelect;
		gameObject.SetActive(false);
		UIManager.Inst.ngPetPosition.SetPetData(ngPet);
	}

	public void funcTooltip(GameObject go)
	{
		if (ngPetSelect == null || ngPetTooltip == null)
			return;
		// Finds the first pet table entry with the same pet ID and level and shows its first basic
		// option type; with no match no tooltip appears.
		foreach (GameTableStruct.PET_TABLE table in Managers.table.m_tbl_Pet.Values)
		{
			if (table.dwPetID == ngPetSelect.dwIndex && table.bPetLv == ngPetSelect.byLevel)
			{
				ngPetTooltip.SetTooltip(table.wBasicOptionType1, 0);
				break;
			}
		}
	}

	public void funcClose(GameObject go)
	{
		// The selection is cleared so the next open starts with nothing highlighted.
		ngPetSelect = null;
		gameObject.SetActive(false);
		if (Managers.FamilyData.bIsEndDirect)	// 엔딩 중 부화를 보고 닫으면: 엔딩 보상
			UIManager.Inst.ngEndDirect.RewardWnd();
	}
	#endregion

	#region 결과, 부화
	public void SetResultSrcPet(NGPet ngPet)
	{
		// The slot is stored instead of the row, because the result rebuild may replace or remove
		// the row. The same slot is looked up again afterwards.
		nResultSlot = ngPet.wSlot;
		if (ngPetResultPanel)
			ngPetResultPanel.SetResultSrcPet(ngPet);
	}

	public void EnchantResult(byte bySuccess)
	{
		ShowResult(bySuccess, ePetResult.Enchant);
	}

	public void ComposeResult(byte byResult)
	{
		// Compose results are shown as the Merge result type.
		ShowResult(byResult, ePetResult.Merge);
	}

	public void OptionChangeResult(byte bySuccess)
	{
		ShowResult(bySuccess, ePetResult.OptionChange);
	}

	void ShowResult(byte bySuccess, ePetResult eResult)
	{
		// The list is rebuilt first so the result panel shows the pet's updated data; if the
		// source slot is gone its row is null.
		InitPetData();
		if (ngPetEnchantPanel)
			ngPetEnchantPanel.gameObject.SetActive(false);
		if (ngPetResultPanel)
		{
			ngPetResultPanel.gameObject.SetActive(true);
			ngPetResultPanel.SetResult(bySuccess, eResult);
			ngPetResultPanel.SetResultData(GetNGPet(nResultSlot));
		}
	}

	public void EnchantPanelChange(GameObject go)
	{
		ReturnFromResult(ePetMenu.Enchant);
	}

	public void ResultPanelChange(GameObject go)
	{
		// ShowResult never changes state, so this returns to the screen that produced the result.
		ReturnFromResult(state);
	}

	void ReturnFromResult(ePetMenu eState)
	{
		ngPetResultPanel.DeActiveAllObjects();
		ChangeState(eState);
		// The enchant panel's materials are cleared, then the source pet is selected again if its
		// slot still exists.
		ngPetEnchantPanel.ClearPetData();
		NGPet src = GetNGPet(nResultSlot);
		if (src != null)
			ngPetEnchantPanel.SetSelectPetData(src);
	}

	public void SetHatchingPet(int petID)
	{
		// A nonzero ID marks the hatch as done, which lets ChangeState drop the egg when Hatching
		// ends.
		nHatchPetID = petID;
		if (ngPetHatching)
			ngPetHatching.SetData(byEggLevel, petID);
	}

	public void ShowHatching()
	{
		gameObject.SetActive(true);
		// Rebuilding before entering Hatching makes the egg row exist while the hatching effect
		// starts.
		InitPetData();
		ChangeState(ePetMenu.Hatching);
	}
	#endregion
}
