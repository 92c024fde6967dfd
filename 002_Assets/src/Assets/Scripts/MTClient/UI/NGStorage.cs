/*
 * Runs the storage window, which holds the equip panel, the inventory panel and an info area
 * comparing the selected item with what is equipped in its slot. Awake wires every button to a
 * handler. SetSelectItem then drives which action buttons are enabled and what both info panes
 * show. Clicks pass checks such as age, body, zone and free slots, then become requests through
 * Managers.Packet; the UpdateInventorySlot overloads, UpdateMaxInven and ItemBreak refresh the
 * panels afterwards. The handlers share selectItem and bSellCheckMode, and OnDisable always ends
 * sell-check mode so each opening starts in normal mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGStorage : MonoBehaviour
{
	/// <summary>
	/// The two sprite names below are swapped onto sprSellCheck by SellCheckMode, and the two
	/// message strings onto labelSellCheck, so button look and text always follow bSellCheckMode.
	/// </summary>
	const string SELL_CHECK_ON = "MiniButton03"; // 판매 체크모드 ON 상태
	const string SELL_CHECK_OFF = "MiniButton02"; // 판매 체크모드 OFF 상태
	const string SELL_CHECK_ON_MSG = "취소"; // 판매 체크모드 ON
	const string SELL_CHECK_OFF_MSG = "선택\n판매"; // 판매 체크모드 OFF

	public static int MAX_INVEN_SLOT = 200; // 인밴토리 최대 슬롯
	public static int ADD_INVEN_SLOT_RUBY = 20; // 루비로 인벤슬롯 한칸에 필요한 루비수

	/// <summary> 장착 아이템 창 </summary>
	public PanelInven panelEquip;
	/// <summary> 인벤토리 창 </summary>
	public PanelInven panelInven;
	/// <summary> 스토리지 창 닫기 </summary>
	public UIEventListener listenerClose;

	/// <summary> 선택된 아이템 창 </summary>
	public GameObject selectItemObj;
	/// <summary>
	/// The slot every action button acts on. OnClickEquip, OnClickUnEquip and the single-item sell
	/// path return early when it is null. Change it through SetSelectItem so the buttons and info
	/// panes stay in step.
	/// </summary>
	[HideInInspector]
	public InvenItem selectItem;

	/// <summary> 보유 골드 </summary>
	public UILabel labelGold;
	/// <summary> 보유 루비 </summary>
	public UILabel labelRuby;
	/// <summary> 보유 체력(티아라) </summary>
	public UILabel labelTiarra;
	/// <summary> 보유 가방 수</summary>
	public UILabel labelBag;

	/// <summary> 선택된 아이템 정보(장착창) </summary>
	public GameObject itemInfoEquipObj;
	/// <summary> 선택된 아이템 정보(인벤창) </summary>
	public GameObject itemInfoInvenObj;

	/// <summary> 장착창 정보 </summary>
	public UIScrollView panelInfoEquip;
	/// <summary> 인벤창 정보</summary>
	public UIScrollView panelInfoInven;

	/// <summary> 장착창 정보-텍스트 </summary>
	public UILabel labelInfoEquip;
	/// <summary> 인벤창 정보-텍스트 </summary>
	public UILabel labelInfoInven;

	/// <summary> 장착창 정보-연령제한텍스트 </summary>
	public UILabel labelInfoEquipAge;
	/// <summary> 인벤창 정보-연령제한텍스트 </summary>
	public UILabel labelInfoInvenAge;

	/// <summary> 장착창 아이템 아이콘 </summary>
	public UISprite sprInfoEquip;
	/// <summary> 인벤창 아이템 아이콘 </summary>
	public UISprite sprInfoInven;

	/// <summary> 아이템 옵션 변환 버튼 </summary>
	public UIButton btnOptionChange;
	/// <summary> 아이템 판매 버튼 </summary>
	public UIButton btnSell;
	/// <summary> 아이템 장착 버튼</summary>
	public UIButton btnEquip;
	/// <summary> 아이템 장착 취소 버튼 </summary>
	public UIButton btnUnEquip;
	/// <summary> 아이템 판매 체크 버튼 </summary>
	public UIButton btnSellCheck;
	/// <summary> 장착,사용 라벨</summary>
	public UILabel labelBtnEquip;

	/// <summary> 골드 교환창 열기 </summary>
	public UIEventListener listenerGold;
	/// <summary> 루비 교환창 열기 </summary>
	public UIEventListener listenerRuby;
	/// <summary> 티아라 교환창 열기 </summary>
	public UIEventListener listenerTiarra;
	/// <summary> 인벤토리 교환창 열기 </summary>
	public UIEventListener listenerBag;

	/// <summary> 장착창 아이템 테두리 </summary>
	public UISprite sprEquipGrade;
	/// <summary> 인벤창 아이템 테두리</summary>
	public UISprite sprInvenGrade;

	/// <summary> 아이템 판매 체크 버튼상태(on,off) 배경스프라이트 </summary>
	public UISprite sprSellCheck;
	/// <summary> 아이템 판매 체크 버튼 이름(텍스트) </summary>
	public UILabel labelSellCheck;
	/// <summary> 아이템 정렬 버튼</summary>
	public GameObject objAlignItem;

	/// <summary> 판매 체크 모드 상태</summary>
	[HideInInspector]
	public bool bSellCheckMode = false;

	/// <summary>
	/// Out target for the equipped item's dwExp lookup in SetSelectItem. It keeps its last value
	/// between calls, so it is only read right after a lookup in the same call succeeds.
	/// </summary>
	GameTableStruct.ITEM_TABLE tblEXitemCompare = null;

	/// <summary>
	/// Runs once, before OnEnable first refreshes the panels, so every handler is wired before the
	/// window can be used.
	/// </summary>
	void Awake()
	{
		InitStorage();
	}

	private void InitStorage()
	{
		// Handlers are assigned with '=' rather than '+=', so running this setup again replaces
		// handlers instead of stacking them.
		listenerClose.onClick = OnClickClose;
		listenerGold.onClick = OnClickGold;
		listenerRuby.onClick = OnClickRuby;
		listenerTiarra.onClick = OnClickTiarra;
		listenerBag.onClick = OnClickBag;
		// UIEventListener.Get returns the NGUI listener on the button's GameObject, adding one if
		// it is missing, so the buttons need no listener in the inspector.
		UIEventListener.Get(btnOptionChange.gameObject).onClick = OnClickOptionChange;
		UIEventListener.Get(btnSell.gameObject).onClick = OnClickSell;
		UIEventListener.Get(btnEquip.gameObject).onClick = OnClickEquip;
		UIEventListener.Get(btnUnEquip.gameObject).onClick = OnClickUnEquip;
		UIEventListener.Get(btnSellCheck.gameObject).onClick = OnClickSellCheck;
		UIEventListener.Get(objAlignItem).onClick = OnClickAlignItem;

		// Starts with nothing selected: the frame is hidden, both panes are empty and all four
		// action buttons are disabled.
		SetSelectItem(null);
	}

	/// <summary> UI 보이기/감추기 </summary>
	public void Show(bool bShow)
	{
		// Only acts on a real change, so UIManager.ShowUI is not told twice about the same state.
		// SetActive here is what fires OnEnable or OnDisable.
		if (gameObject.activeSelf != bShow)
		{
			gameObject.SetActive(bShow);
			// 다른 UI 활성화
			UIManager.Inst.ShowUI(UIManager.NGType.Storage, bShow);
		}
	}

	void OnEnable()
	{
		// If UIManager has not yet registered this window, the refresh is skipped, because the
		// panels would be filled before the manager knows about the storage.
		if (UIManager.Inst.ngStorage == null)
		{
			return;
		}

		// The inventory's slot count is set before items are filled in, and the currency labels
		// are updated last.
		panelInven.UpdateMaxInven();
		panelEquip.UpdateItem();
		panelInven.UpdateItem();
		UpdateInfo();
	}

	void OnDisable()
	{
		// Leaving sell-check mode on close means checked items and the toggle look never carry
		// over to the next opening.
		ClearSellCheckMode();
	}

	public void UpdateInfo()
	{
		// "N0" groups thousands and drops decimals, so a gold value of 1234567 shows as
		// "1,234,567" with the current culture's separator.
		labelGold.text = string.Format("{0:N0}", Managers.FamilyData.gold);
		labelRuby.text = string.Format("{0:N0}", Managers.FamilyData.ruby);
		labelTiarra.text = string.Format("{0:N0}", Managers.FamilyData.child.actingPower);
		// Shows the item count over maxInvenSlot + 1. For example, 45 items with maxInvenSlot 59
		// reads "45/60".
		labelBag.text = string.Format("{0}/{1}", EntityMgr.Instance.playerInventory.InvenList.Count, Managers.FamilyData.maxInvenSlot + 1);
	}

	/// <summary> 선택 아이템 </summary>
	public void SetSelectItem(InvenItem item)
	{
		// All four buttons are turned off first. Each branch below turns on only the ones that
		// apply, so no state is left over from the last selection.
		selectItem = item;
		UIManager.SetBtnEnable(btnEquip, false);
		UIManager.SetBtnEnable(btnUnEquip, false);
		UIManager.SetBtnEnable(btnOptionChange, false);
		UIManager.SetBtnEnable(btnSell, false);

		if (selectItem == null)
		{
			// The frame is moved back under this window before it is hidden, so it does not stay a
			// child of an item slot.
			selectItemObj.transform.parent = gameObject.transform;
			selectItemObj.SetActive(false);

			// 장착 아이템
			sprInfoEquip.spriteName = null;
			sprEquipGrade.spriteName = null;
			labelInfoEquip.text = null;
			labelInfoEquipAge.text = null;

			// 인벤 아이템
			sprInfoInven.spriteName = null;
			sprInvenGrade.spriteName = null;
			labelInfoInven.text = null;
			labelInfoInvenAge.text = null;
		}
		else
		{
			if (!selectItemObj.activeSelf)
				selectItemObj.SetActive(true);

			// The frame is parented to the window, then to the selected slot, with
			// ParentHasChanged after each move so the NGUI sprite finds its panel again. A zero
			// local position centres it on the slot.
			selectItemObj.transform.parent = gameObject.transform;
			UISprite selUISprite = selectItemObj.GetComponent<UISprite>();
			selUISprite.ParentHasChanged();
			selectItemObj.transform.parent = selectItem.gameObject.transform;
			selectItemObj.transform.localPosition = Vector3.zero;
			selUISprite.ParentHasChanged();

			// When the item's dwExp is positive and is also a key in m_tbl_Item, that row's icon
			// is shown instead of the item's own icon.
			EquipItem eqitem2 = selectItem.GetEquipItem();
			GameTableStruct.ITEM_TABLE selectItemtbl2 = null;
			bool tblItem2 = false;
			if (eqitem2 != null && eqitem2.dwExp > 0)
			{
				if (Managers.table.m_tbl_Item.TryGetValue(eqitem2.dwExp, out selectItemtbl2))
				{
					tblItem2 = true;
				}
			}
			GameTableStruct.ITEM_TABLE selectItemtbl = selectItem.GetItemTable();
			EquipItem eqitem = selectItem.GetEquipItem();
			// Without an equip record or a table row, nothing more is shown and all four buttons
			// stay disabled.
			if (eqitem == null || selectItemtbl == null)
			{
				return;
			}
			itemInfoInvenObj.gameObject.SetActive(true);
			// Equipped item: only unequip is offered. Its details go in the inventory-side pane
			// with no sell price, and the equip-side pane is hidden and cleared.
			if (selectItem.type == eSlotType.equipType)
			{
				btnEquip.gameObject.SetActive(false);
				btnUnEquip.gameObject.SetActive(true);
				UIManager.SetBtnEnable(btnUnEquip, true);
				// 장착 아이템 (선택된 아이템 = 인벤)
				itemInfoEquipObj.gameObject.SetActive(false);

				// 인벤창 정보
				if (tblItem2)
					sprInfoInven.spriteName = selectItemtbl2.dwIconNumber.ToString(); // 아이콘
				else
					sprInfoInven.spriteName = selectItem.GetItemTable().dwIconNumber.ToString(); // 아이콘
				sprInvenGrade.spriteName = selectItem.sprGrade.spriteName; // 테두리

				// NGUI colour tags. The age turns red when the child is younger than bReqAge; for
				// example, age 10 against bReqAge 12 shows the 12 in red.
				string color = "[FFFFFF]";
				if (Managers.FamilyData.child.age < selectItemtbl.bReqAge)
				{
					color = "[FF0000]";
				}

				// Accessory types show age plus a body requirement. A bReqBody of 0 is shown as
				// common in yellow. Otherwise the body name turns red when bReqBody is less than
				// the child's BODY ability, the same comparison CheckEquip uses to refuse
				// equipping.
				if (selectItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY || selectItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY_HAIR
				    || selectItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY_SKINCOLOR || selectItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY_SKINCOLOR_TEMP)
				{
					string color2 = "[FFFF00]"; // 공통(노랑)
					if (selectItemtbl.bReqBody == 0) // 노랑
						labelInfoInvenAge.text = string.Format("{0}{1}세[FFFFFF]([FFFF00]공통[FFFFFF])", color, selectItemtbl.bReqAge); // 공통
					else
					{
						if (selectItemtbl.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility((int)eABILITY.BODY))
						{
							color2 = "[FF0000]"; // 빨강
						}
						labelInfoInvenAge.text = string.Format("{0}{1}세[FFFFFF]({2}{3}[FFFFFF])", color, selectItemtbl.bReqAge, color2, selectItemtbl.BodyName()); // 연령, 체격
					}
				}
				else if (selectItemtbl.byItemType > 10 && selectItemtbl.byItemType < 29)  // UIIconType
				{
					GameTableStruct.PMO_FAMILY_TABLE tblFamily = null;
					if (Managers.table.m_tbl_Family.TryGetValue(selectItemtbl.bFamilyIndex, out tblFamily))
					{
						string color3 = string.Empty;
						if (tblFamily.bFamilyIndex > Managers.FamilyData.FamilyRank)
							color3 = "[FF0000]";
						else
							color3 = "[FFFFFF]";
						labelInfoInvenAge.text = string.Format("{0}{1} 이상", color3, tblFamily.szFamilyName);
					}
				}
				else
				{
					labelInfoInvenAge.text = string.Format("{0}{1}세 이상", color, selectItemtbl.bReqAge); // 연령제한
				}

				// 옵션 효과
				ShowOption(labelInfoInven, eqitem, eSlotType.equipType);
				panelInfoInven.ResetPosition();

				sprInfoEquip.spriteName = null;
				sprEquipGrade.spriteName = null;
				labelInfoEquip.text = null;
				labelInfoEquipAge.text = null;
			}
			else
			{
				btnEquip.gameObject.SetActive(true);
				// Inventory item. In sell-check mode equip stays off. Otherwise bAuction decides:
				// 1 always allows it, 2 only when sCurZoneID is below 10000, and 3 only when it is
				// 10000 or more. Any other value leaves it off; for example, bAuction 3 in zone 2
				// stays disabled.
				if (bSellCheckMode)
				{
					UIManager.SetBtnEnable(btnEquip, false);
					UIManager.SetBtnEnable(btnOptionChange, false);
				}
				else
				{
					if (selectItemtbl.bAuction == 1)
					{
						UIManager.SetBtnEnable(btnEquip, true);
					}
					else if (selectItemtbl.bAuction == 2)
					{
						if (Managers.Procedure.sCurZoneID < 10000)
							UIManager.SetBtnEnable(btnEquip, true);
					}
					else if (selectItemtbl.bAuction == 3)
					{
						if (Managers.Procedure.sCurZoneID >= 10000)
							UIManager.SetBtnEnable(btnEquip, true);
					}
				}

				btnUnEquip.gameObject.SetActive(false);
				// Sell is enabled for every inventory item, also in sell-check mode, where
				// OnClickSell sells all checked items instead of this one.
				UIManager.SetBtnEnable(btnSell, true);
				// 인벤창 정보
				if (tblItem2)
					sprInfoInven.spriteName = selectItemtbl2.dwIconNumber.ToString(); // 아이콘
				else
					sprInfoInven.spriteName = selectItem.GetItemTable().dwIconNumber.ToString(); // 아이콘
				sprInvenGrade.spriteName = selectItem.sprGrade.spriteName; // 테두리

				string color = "[FFFFFF]";
				if (Managers.FamilyData.child.age < selectItemtbl.bReqAge)
				{
					color = "[FF0000]";
				}

				if (selectItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY || selectItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY_HAIR
				    || selectItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY_SKINCOLOR || selectItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY_SKINCOLOR_TEMP)
				{
					string color2 = "[FFFF00]"; // 공통(노랑)
					if (selectItemtbl.bReqBody == 0) // 노랑
						labelInfoInvenAge.text = string.Format("{0}{1}세[FFFFFF]([FFFF00]공통[FFFFFF])", color, selectItemtbl.bReqAge); // 공통
					else
					{
						if (selectItemtbl.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility((int)eABILITY.BODY))
						{
							color2 = "[FF0000]"; // 빨강
						}
						labelInfoInvenAge.text = string.Format("{0}{1}세[FFFFFF]({2}{3}[FFFFFF])", color, selectItemtbl.bReqAge, color2, selectItemtbl.BodyName()); // 연령, 체격
					}
				}
				else if (selectItemtbl.byItemType > 10 && selectItemtbl.byItemType < 29)  // UIIconType
				{
					GameTableStruct.PMO_FAMILY_TABLE tblFamily = null;
					if (Managers.table.m_tbl_Family.TryGetValue(selectItemtbl.bFamilyIndex, out tblFamily))
					{
						string color3 = string.Empty;
						if (tblFamily.bFamilyIndex > Managers.FamilyData.FamilyRank)
							color3 = "[FF0000]";
						else
							color3 = "[FFFFFF]";
						labelInfoInvenAge.text = string.Format("{0}{1} 이상", color3, tblFamily.szFamilyName);
					}
				}
				else
				{
					labelInfoInvenAge.text = string.Format("{0}{1}세 이상", color, selectItemtbl.bReqAge); // 연령제한
				}

				// 옵션 효과
				ShowOption(labelInfoInven, eqitem, eSlotType.invenType);
				panelInfoInven.ResetPosition();

				// The item's byItemType, cast to UIIconType, picks the equip slot to compare
				// against. If something is equipped there, it fills the equip-side pane.
				InvenItem curEquip = panelEquip.GetEquipISlot((UIIconType)selectItem.GetItemTable().byItemType);
				EquipItem curEqutem = null;
				if (curEquip != null)
					curEqutem = curEquip.GetEquipItem();
				if (curEqutem != null)
				{
					itemInfoEquipObj.gameObject.SetActive(true);

					// 장착창 정보
					GameTableStruct.ITEM_TABLE curEquipItemtbl = curEquip.GetItemTable();
					if (curEquipItemtbl != null)
					{
						// color is set again for the equipped item's own age requirement, so the
						// inventory item's result does not carry over.
						if (Managers.FamilyData.child.age < curEquipItemtbl.bReqAge) // 연령제한
						{
							color = "[FF0000]";
						}
						else
						{
							color = "[FFFFFF]";
						}

						if (curEquipItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY || curEquipItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY_HAIR
						    || curEquipItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY_SKINCOLOR || curEquipItemtbl.byItemType == (byte)eITEM_TYPE.ACCESSORY_SKINCOLOR_TEMP)
						{
							string color2 = "[FFFF00]"; // 공통(노랑)
							if (curEquipItemtbl.bReqBody == 0) // 노랑
								labelInfoEquipAge.text = string.Format("{0}{1}세[FFFFFF]([FFFF00]공통[FFFFFF])", color, curEquipItemtbl.bReqAge); // 공통
							else
							{
								if (curEquipItemtbl.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility((int)eABILITY.BODY))
								{
									color2 = "[FF0000]"; // 빨강
								}
								labelInfoEquipAge.text = string.Format("{0}{1}세[FFFFFF]({2}{3}[FFFFFF])", color, curEquipItemtbl.bReqAge, color2, curEquipItemtbl.BodyName()); // 연령, 체격
							}
						}
						else if (curEquipItemtbl.byItemType > 10 && curEquipItemtbl.byItemType < 29)  // UIIconType                                
						{
							GameTableStruct.PMO_FAMILY_TABLE tblFamily = null;
							if (Managers.table.m_tbl_Family.TryGetValue(curEquipItemtbl.bFamilyIndex, out tblFamily))
							{
								labelInfoEquipAge.text = string.Format("{0} 이상", tblFamily.szFamilyName); // 가족명
							}
						}
						else if (curEquipItemtbl.bReqAge > 0)  // 앋령
						{
							labelInfoEquipAge.text = string.Format("{0}{1}세 이상", color, curEquipItemtbl.bReqAge); // 연령제한
						}
					}

					// 옵션 효과
					ShowOption(labelInfoEquip, curEqutem, eSlotType.equipType);
					panelInfoEquip.ResetPosition();


					// Same dwExp icon swap as for the selected item, this time read through the
					// tblEXitemCompare field.
					bool tblItem = false;
					if (curEqutem.dwExp > 0)
					{
						if (Managers.table.m_tbl_Item.TryGetValue(curEqutem.dwExp, out tblEXitemCompare))
						{
							tblItem = true;
						}
					}
					if (tblItem)
						sprInfoEquip.spriteName = tblEXitemCompare.dwIconNumber.ToString(); // 아이콘
					else
						sprInfoEquip.spriteName = curEquip.GetItemTable().dwIconNumber.ToString(); // 아이콘
					sprEquipGrade.spriteName = curEquip.sprGrade.spriteName; // 테두리
				}
				else
				{
					// 장착창 정보
					labelInfoEquip.text = null;
					labelInfoEquipAge.text = null;
					sprInfoEquip.spriteName = null;
					sprEquipGrade.spriteName = null;

					itemInfoEquipObj.gameObject.SetActive(false);
				}

				// Types below UIIconType.OptionChange, and GuardianCardBook, are equipped; every
				// other type is used. OptionChange items cannot be used from this button, because
				// they are spent through the option-change button.
				if (selectItemtbl.byItemType < (byte)UIIconType.OptionChange || selectItemtbl.byItemType == (byte)UIIconType.GuardianCardBook)
				{
					labelBtnEquip.text = StringDefine.Get(160); // 장착
				}
				else
				{
					// 사용
					labelBtnEquip.text = StringDefine.Get(162);

					UIIconType type = (UIIconType)selectItemtbl.byItemType;
					switch (type)
					{
						case UIIconType.OptionChange:
							UIManager.SetBtnEnable(btnEquip, false);
							break;
					}
				}

				// Option change is offered only when the item's table row has a positive
				// bOptionMinCounter.
				if (selectItemtbl.bOptionMinCounter > 0)
				{
					UIManager.SetBtnEnable(btnOptionChange, true);
				}
			}
		}
	}

	/// <summary> 효과 표시 </summary>
	private void ShowOption(UILabel label, EquipItem item, eSlotType type)
	{
		// Builds the label as: name, a white line of base options, a teal line of random options,
		// the description and, for inventory slots only, the sell price. It returns without
		// changing the label when the item has no table row.
		if (label == null || item == null)
			return;

		GameTableStruct.ITEM_TABLE curItemtbl;
		if (!Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out curItemtbl))
			return;

		GameTableStruct.ITEM_TABLE curEXItemtbl = null;
		bool tblItem = false;
		if (item.dwExp > 0)
		{
			if (Managers.table.m_tbl_Item.TryGetValue(item.dwExp, out curEXItemtbl))
			{
				tblItem = true;
			}
		}

		string strPlus = string.Empty;
		string strEquip = string.Empty;
		string strOption = string.Empty;

		label.text = null;
		if (tblItem)
			label.text = curEXItemtbl.szName; // 아이템 이름
		else
			label.text = curItemtbl.szName; // 아이템 이름

		// For these byItemType values both option lines are skipped, leaving only name,
		// description and price.
		if (curItemtbl.byItemType == 66 || curItemtbl.byItemType == 69 || curItemtbl.byItemType == 74
			|| curItemtbl.byItemType == 32 || curItemtbl.byItemType == 83 || curItemtbl.byItemType == 87
			|| curItemtbl.byItemType == 78)
		{
		}
		else
		{
			// Each base option is added only when OptionName gives a non-empty name. '+' is added
			// for zero or positive values, while negatives keep their own minus sign; for example,
			// 5 shows "+5" and -3 shows "-3".
			if (curItemtbl.OptionName(curItemtbl.bBasicOptionType01) != string.Empty)
			{

				if (curItemtbl.IBasicOptionValue01 >= 0)
					strPlus = "+";
				else
					strPlus = string.Empty;

				strEquip += string.Format("[FFFFFF]{0} {1}{2} ", curItemtbl.OptionName(curItemtbl.bBasicOptionType01), strPlus, GetBaseOptionString(curItemtbl.bBasicOptionType01, curItemtbl.IBasicOptionValue01));
			}
			if (curItemtbl.OptionName(curItemtbl.bBasicOptionType02) != string.Empty)
			{
				if (curItemtbl.IBasicOptionValue02 >= 0)
					strPlus = "+";
				else
					strPlus = string.Empty;

				strEquip += string.Format("[FFFFFF]{0} {1}{2} ", curItemtbl.OptionName(curItemtbl.bBasicOptionType02), strPlus, GetBaseOptionString(curItemtbl.bBasicOptionType02, curItemtbl.IBasicOptionValue02));
			}
			if (curItemtbl.OptionName(curItemtbl.bBasicOptionType03) != string.Empty)
			{
				if (curItemtbl.IBasicOptionValue03 >= 0)
					strPlus = "+";
				else
					strPlus = string.Empty;

				strEquip += string.Format("[FFFFFF]{0} {1}{2} ", curItemtbl.OptionName(curItemtbl.bBasicOptionType03), strPlus, GetBaseOptionString(curItemtbl.bBasicOptionType03, curItemtbl.IBasicOptionValue03));
			}
			if (curItemtbl.OptionName(curItemtbl.bBasicOptionType04) != string.Empty)
			{
				if (curItemtbl.IBasicOptionValue04 >= 0)
					strPlus = "+";
				else
					strPlus = string.Empty;

				strEquip += string.Format("[FFFFFF]{0} {1}{2} ", curItemtbl.OptionName(curItemtbl.bBasicOptionType04), strPlus, GetBaseOptionString(curItemtbl.bBasicOptionType04, curItemtbl.IBasicOptionValue04));
			}

			// A non-zero byAbilIndex marks a random option. The third one starts a new line, so up
			// to four options form two rows of two. Unlike base options, there is no space between
			// name and value.
			if (item.byAbilIndex1 != 0)
			{
				if (item.sAblity1 >= 0)
					strPlus = "+";
				else
					strPlus = string.Empty;

				strOption += string.Format("[10FFDB]{0}{1}{2} ", curItemtbl.OptionName(item.byAbilIndex1), strPlus, item.sAblity1);
			}
			if (item.byAbilIndex2 != 0)
			{
				if (item.sAblity2 >= 0)
					strPlus = "+";
				else
					strPlus = string.Empty;

				strOption += string.Format("[10FFDB]{0}{1}{2} ", curItemtbl.OptionName(item.byAbilIndex2), strPlus, item.sAblity2);
			}
			if (item.byAbilIndex3 != 0)
			{
				if (item.sAblity3 >= 0)
					strPlus = "+";
				else
					strPlus = string.Empty;

				strOption += string.Format("\n[10FFDB]{0}{1}{2} ", curItemtbl.OptionName(item.byAbilIndex3), strPlus, item.sAblity3);
			}
			if (item.byAbilIndex4 != 0)
			{
				if (item.sAblity4 >= 0)
					strPlus = "+";
				else
					strPlus = string.Empty;

				strOption += string.Format("[10FFDB]{0}{1}{2} ", curItemtbl.OptionName(item.byAbilIndex4), strPlus, item.sAblity4);
			}
			// Each group gets its own line only when it produced text, so items without options
			// add no blank lines.
			if (strEquip.Length > 0)
			{
				label.text += string.Format("\n{0}", strEquip);
			}
			if (strOption.Length > 0)
			{
				label.text += string.Format("\n{0}", strOption);
			}
		}
		// The description is tested on the item's own row, but when a dwExp row was found, that
		// row's description is the one shown.
		if (!string.IsNullOrEmpty(curItemtbl.szInterpretation))
		{
			label.text += "\n[FFFFFF]" + (!tblItem ? curItemtbl.szInterpretation : curEXItemtbl.szInterpretation);
		}
		// Only inventory slots show a sell price, which is why the equipped branches pass
		// equipType.
		if (type == eSlotType.invenType)
		{
			label.text += string.Format("\n[FFFFFF]{0}: {1}{2}", StringDefine.Get(1052), curItemtbl.dwSellPrice, StringDefine.Get(1054));
		}
	}

	/// <summary>
	/// Turns a raw base-option value into display text. WEIGHT is scaled by 0.001 with "kg" and
	/// HEIGHT by 0.01 with "cm"; for example, 45000 becomes "45kg " and 15000 becomes "150cm ". Any
	/// other type prints the integer as is.
	/// </summary>
	private string GetBaseOptionString(int abType, int optionValue)
	{
		string ret = string.Empty;

		switch (abType)
		{
			default:
				ret = optionValue.ToString();
				break;
			case (int)eABILITY.WEIGHT:
				ret = string.Format("{0}kg ", 0.001f * optionValue);
				break;
			case (int)eABILITY.HEIGHT:
				ret = string.Format("{0}cm ", 0.01f * optionValue);
				break;
		}

		return ret;
	}

	#region UI Clickevent Handle

	/// <summary> 인벤토리 UI 닫기 </summary>
	private void OnClickClose(GameObject o)
	{
		Managers.Audio.PushButtonSnd();
		Show(false);
	}

	/// <summary> 골드잔액 선택 </summary>
	void OnClickGold(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		// The currency shortcuts work only while the procedure state's name matches GameRoom.
		// Elsewhere the click just plays its sound. The storage hides before the shop tab opens.
		if (Managers.Procedure.CurrentState.name != eProcedureStateType.GameRoom.ToString()) return;

		Show(false);
		UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
	}
	/// <summary> 루비잔액 선택 </summary>
	void OnClickRuby(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		if (Managers.Procedure.CurrentState.name != eProcedureStateType.GameRoom.ToString()) return;

		Show(false);
		UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
	}
	/// <summary> 티아라 선택 </summary>
	void OnClickTiarra(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		if (Managers.Procedure.CurrentState.name != eProcedureStateType.GameRoom.ToString()) return;

		Show(false);
		UIManager.Inst.ngShop.Show(NGShop.eShopTab.Tiara);
	}

	/// <summary> 인벤토리 선택 </summary>
	void OnClickBag(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		// Unlike the currency shortcuts, this has no state check, and the storage stays open while
		// the shop popup loads.
		UIManager.Inst.LoadShopPopup(true);
	}

	/// <summary> 아이템 옵션 변환 버튼 </summary>
	void OnClickOptionChange(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		//1. 옵션 변환권 체크
		int count = panelInven.GetConsumptionCount((UIIconType)UIIconType.OptionChange);
		if (count <= 0)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1105), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
			{
				if (param == NGMessageBox.eMessageBoxType.okey)
				{
					Show(false);
					UIManager.Inst.ngShop.Show(NGShop.eShopTab.Consumption);
				}
			});
		}
		else
		{
			InvenItem invenItem = panelInven.GetInvenItem((byte)4, UIIconType.OptionChange);
			if (invenItem != null)
			{
				NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(1104), count), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
				{
					if (param == NGMessageBox.eMessageBoxType.okey)
					{
						if (invenItem != null)
						{
							EquipItem invenEquipitem = invenItem.GetEquipItem();
							EquipItem selectEquipitem = selectItem.GetEquipItem();
							if (invenEquipitem != null && selectEquipitem != null)
							{
								Managers.Packet.sendItemChangeOption(invenEquipitem.sSlot, invenEquipitem.dwItemID, 0, selectEquipitem.sSlot, selectEquipitem.dwItemID);
							}
						}
						// Clears the voucher's new mark once the player confirms.
						invenItem.SetNew(false);
					}
				});
			}
		}
	}

	// <summary> 아이템 판매 버튼 </summary>
	void OnClickSell(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		// In sell-check mode every checked item is sold through the inventory panel. Otherwise one
		// item is sold after a confirmation showing its sell price.
		if (bSellCheckMode)
		{
			panelInven.SellAllCheckedItem();
		}
		else
		{
			if (selectItem == null || selectItem.GetItemTable() == null)
				return;

			string strMsg = string.Format("{0}\n{1}: {2}{3}", StringDefine.Get(1086), StringDefine.Get(1052), selectItem.GetItemTable().dwSellPrice, StringDefine.Get(1054));

			NGMessageBox.Inst.Open(StringDefine.Get(9002), strMsg, NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
			{
				if (param == NGMessageBox.eMessageBoxType.okey)
				{
					EquipItem item = selectItem.GetEquipItem();
					if (item != null)
					{
						// A count of -1 is sent as 1, and any other count is sent as is; for
						// example, a stack of 7 sends wCount 7 and sells the whole stack.
						short nCount = item.sItemCount;
						if ((short)nCount == -1)
							nCount = 1;

						StoreSellItem sellItem = new StoreSellItem();
						sellItem.byStorageType = (byte)0;
						sellItem.byIndex = (byte)item.sSlot;
						sellItem.wCount = nCount;

						List<StoreSellItem> lstSellItem = new List<StoreSellItem>();
						lstSellItem.Add(sellItem);

						Managers.Packet.sendStoreTranSell(lstSellItem);
					}
					selectItem.SetNew(false);
				}
			});
		}
	}

	/// <summary>
	/// Takes sConut away from the slot through SellItem. If that slot was selected and no equip
	/// record remains, the selection is cleared so the panes do not describe a vanished item.
	/// </summary>
	public void ItemBreak(byte byType, short sSlot, short sConut)
	{
		InvenItem iitem = GetInvenItem((eSlotType)byType, sSlot);
		if (iitem == null)
			return;
		iitem.SellItem(sConut);
		if (selectItem == iitem)
		{
			if (selectItem.GetEquipItem() == null)
				SetSelectItem(null);
		}
	}

	/// <summary>
	/// Any type other than equipType is looked up in the inventory panel.
	/// </summary>
	InvenItem GetInvenItem(eSlotType type, short sSlot)
	{
		if (type == eSlotType.equipType)
		{
			return panelEquip.GetInvenItem((int)sSlot);
		}
		else
		{
			return panelInven.GetInvenItem((int)sSlot);
		}
	}

	/// <summary> 아이템 장착 버튼 </summary>
	void OnClickEquip(GameObject go)
	{
		// Passes through CheckEquip first, whether the item is worn or used, so age, body and
		// family-rank limits apply to both.
		Managers.Audio.PushButtonSnd();

		if (selectItem == null) return;
		EquipItem item = selectItem.GetEquipItem();
		if (item == null) return;

		// 장착 조건 체크
		if (!CheckEquip(item.dwItemID))
			return;

		selectItem.SetNew(false);

		GameTableStruct.ITEM_TABLE itemTable = selectItem.GetItemTable();
		if (itemTable.byItemType < (byte)UIIconType.OptionChange || itemTable.byItemType == (byte)UIIconType.GuardianCardBook)
		{
			// The selection is cleared right after the move request. The slots refresh later
			// through UpdateInventorySlot.
			EquipItem(selectItem);
			SetSelectItem(null);
		}
		else
		{
			// Terminal 아이템(숫자 표시)을 사용 했는지 ?
			byte tableVal = TableHelper.IsItemUse((int)itemTable.dwID);
			// When TableHelper.IsItemUse returns 2, nothing is sent and no message is shown.
			if (tableVal == 2)
			{
				return;
			}

			UIIconType type = (UIIconType)itemTable.byItemType;
			// Zone 2 refuses Bomb and Potion, and zones 10000 and up refuse Bomb and AutoSchedule,
			// both with message 3013 and before any request is sent.
			if (Managers.Procedure.sCurZoneID == 2)
			{
				if (type == UIIconType.Bomb || type == UIIconType.Potion)
				{
					NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(3013), NGMessageBox.eMessageBoxType.okey, null);
					// 메인존에서는 사용 불가
					return;
				}
			}
			if (Managers.Procedure.sCurZoneID >= 10000)
			{
				if (type == UIIconType.Bomb || type == UIIconType.AutoSchedule)
				{
					NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(3013), NGMessageBox.eMessageBoxType.okey, null);
					return;
				}
			}
			switch (type)
			{
				case UIIconType.Status:
					// For this item ID the body-state check must pass first. Afterwards the
					// current weight divided by 1000 is stored as text, using integer division, so
					// 45678 becomes "45", and the window closes.
					if (item.dwItemID == 2000002)
					{
						if (!CheckBodyState()) return;
					}
					if (CheckStatusUpItem(item.dwItemID))
					{
						Managers.Packet.sendItemUse(item.sSlot, item.dwItemID);
					}
					if (item.dwItemID == 2000002)
					{
						Managers.FamilyData.tempString = ((int)Managers.FamilyData.child.ability.GetAbility((int)eABILITY.WEIGHT) / 1000).ToString();
						Show(false);
					}
					break;
				// These appearance-change types send no request from this button.
				case UIIconType.BodyChangeAll:
				case UIIconType.HairChange:
				case UIIconType.HairColorChange:
				case UIIconType.EyeColorChange:
				case UIIconType.SkinColorChange:
					break;
				case UIIconType.Gacha:
					if (CheckGacha(item.dwItemID))
					{
						Managers.Packet.sendItemGacha(item.sSlot);
						AudioManager.Instance.PlayItemUseSound((int)item.dwItemID);

						// DelayItem.CatchItem is set only after the gacha request has been sent.
						DelayItem.CatchItem = true;
					}
					break;
				case UIIconType.BrestUp:
					if (CheckBrestUp())
					{
						Managers.Packet.sendChestUp(item.sSlot, item.dwItemID);
					}
					break;
				case UIIconType.Package:
					if (CheckPackageItem(item.dwItemID))
					{
						Managers.Packet.sendItemUse(item.sSlot, item.dwItemID);
					}
					break;
				default:
					Managers.Packet.sendItemUse(item.sSlot, item.dwItemID);
					break;
			}
		}
	}

	/// <summary> 아이템 장착 취소 버튼 </summary>
	void OnClickUnEquip(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		if (selectItem == null) return;
		// Slots 29 and 30 are removed with SendFBuffRemove, passing 0 for 29 and 1 for 30. That
		// path skips the free-slot check, because nothing moves into the inventory.
		if (selectItem.GetEquipItem().sSlot == 29 || selectItem.GetEquipItem().sSlot == 30)
		{
			Managers.Packet.SendFBuffRemove((byte)(selectItem.GetEquipItem().sSlot == 29 ? 0 : 1));
			SetSelectItem(null);
			return;
		}

		// 인벤토리 여유 공간 체크
		int emptCount = EntityMgr.Instance.playerInventory.GetEmptySlotCount();
		// Unequipping needs at least one empty inventory slot, because UnEquipItem moves the item
		// into the panel's first empty slot.
		if (emptCount <= 0)
		{
			NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1085), NGMessageBox.eMessageBoxType.okey, null);
		}
		else
		{
			UnEquipItem(selectItem);
			SetSelectItem(null);
		}
	}

	/// <summary> 아이템 판매 체크 버튼 </summary>
	void OnClickSellCheck(GameObject go)
	{
		// The selection is cleared before the mode flips, so buttons enabled for an item do not
		// stay on under the new mode.
		SetSelectItem(null);
		Managers.Audio.PushButtonSnd();

		bSellCheckMode = !bSellCheckMode;
		SellCheckMode(bSellCheckMode);
	}

	/// <summary> 판매 체크 모드로 설정 </summary>
	public void SellCheckMode(bool bActive)
	{
		// The toggle's look is updated only when panelInven exists. The Unity object checks also
		// treat destroyed components as missing.
		if (panelInven != null)
		{
			panelInven.SellCheckMode(bActive);

			if (sprSellCheck)
			{
				sprSellCheck.spriteName = bActive ? SELL_CHECK_ON : SELL_CHECK_OFF;
			}
			if (labelSellCheck)
			{
				labelSellCheck.text = bActive ? SELL_CHECK_ON_MSG : SELL_CHECK_OFF_MSG;
			}
		}
	}

	/// <summary> 장착창 열릴시 초기화 </summary>
	public void ClearSellCheckMode()
	{
		// The flag and the panel's checks are reset before the off look is applied. Both OnDisable
		// and the sort button rely on this.
		bSellCheckMode = false;

		panelInven.ClearSellCheckMode();
		SellCheckMode(false);
	}

	public void AddSellCheck(short slot, int itemID)
	{
		if (panelInven != null)
		{
			panelInven.AddSellCheck(slot, itemID);
		}
	}
	#endregion

	/// <summary> 조건체크 - 뽑기 </summary>
	private bool CheckGacha(int itemID)
	{
		// Needed free slots are the sum of the bBasicOptionType fields whose matching value is
		// non-zero. For example, type01=2 and type02=1 with non-zero values need 3; with 1 empty
		// slot the message shows 2 and offers AddInvenSlot. The message also appears when itemID
		// has no table row.
		int iCount = 0;
		int iEmptyCount = EntityMgr.Instance.playerInventory.GetEmptySlotCount();
		GameTableStruct.ITEM_TABLE iItem = null;
		if (Managers.table.m_tbl_Item.TryGetValue(itemID, out iItem))
		{
			if (iItem.IBasicOptionValue01 != 0)
			{
				iCount = iCount + iItem.bBasicOptionType01;
			}
			if (iItem.IBasicOptionValue02 != 0)
			{
				iCount = iCount + iItem.bBasicOptionType02;
			}
			if (iItem.IBasicOptionValue03 != 0)
			{
				iCount = iCount + iItem.bBasicOptionType03;
			}
			if (iItem.IBasicOptionValue04 != 0)
			{
				iCount = iCount + iItem.bBasicOptionType04;
			}

			if (iEmptyCount >= iCount)
			{
				return true;
			}
		}

		NGMessageBox.Inst.Open(StringDefine.Get(9002), string.Format(StringDefine.Get(1119), iCount - iEmptyCount), NGMessageBox.eMessageBoxType.okeycancel, UIManager.Inst.AddInvenSlot);
		return false;
	}

	private bool CheckBrestUp()
	{
		// Passes only when age is at least 13 and STA is below 12700. Each failure shows its own
		// message, formatted with 3 or 13.
		if (Managers.FamilyData.child.age >= 13)
		{
			int count = (int)Managers.FamilyData.child.ability.GetAbility((int)eABILITY.STA);
			if (count >= 12700)
			{
				NGMessageBox.Inst.Open(StringDefine.Get(3504), string.Format(StringDefine.Get(1072), 3), NGMessageBox.eMessageBoxType.okey, null);
				return false;
			}
			else
				return true;
		}

		NGMessageBox.Inst.Open(StringDefine.Get(9002), string.Format(StringDefine.Get(1073), 13), NGMessageBox.eMessageBoxType.okey, null);
		return false;
	}

	/// <summary> 조건체크 - 변신용 신체수치 </summary>
	private bool CheckBodyState()
	{
		// Height maps to a table index, and that index gives a minimum weight. The check passes
		// only when weight is strictly greater, so equal weight fails.
		int height = (int)Managers.FamilyData.child.ability.GetAbility((int)eABILITY.HEIGHT);
		int weight = (int)Managers.FamilyData.child.ability.GetAbility((int)eABILITY.WEIGHT);
		int curHeightIndex = TableHelper.GetHeightIndex(height);
		int miniWeight = TableHelper.GetMinweight(curHeightIndex);

		if (miniWeight < weight)
		{
			return true;
		}
		else
		{
			NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(3502), NGMessageBox.eMessageBoxType.okey, null);
		}
		return false;
	}

	/// <summary> 조건체크 - 스테이터스업 </summary>
	private bool CheckStatusUpItem(int itemID)
	{
		// Only a first base option of type CONCENTRATION is checked, and it fails when that
		// ability is 0 or less. A missing row, or any other option type, passes.
		GameTableStruct.ITEM_TABLE curItem = null;
		if (Managers.table.m_tbl_Item.TryGetValue(itemID, out curItem))
		{
			if (curItem.bBasicOptionType01 == (int)eABILITY.CONCENTRATION)
			{
				if ((short)Managers.FamilyData.child.ability.GetAbility((int)eABILITY.CONCENTRATION) <= 0)
				{
					NGMessageBox.Inst.Open(StringDefine.Get(9002), string.Format(StringDefine.Get(1090), Ability.GetAbilityString(10), 0), NGMessageBox.eMessageBoxType.okey, null);
					return false;
				}
			}
		}
		return true;
	}

	/// <summary> 조건체크 - 패키지 </summary>
	private bool CheckPackageItem(int itemID)
	{
		// Adds bGroupItemCount for each group entry with a non-zero item. For example, counts 1, 2
		// and 1 need 4 free slots, and with 2 free the message shows 2. A missing group row
		// returns false with no message.
		GameTableStruct.ITEMGROUP_TABLE groupTable = null;
		if (Managers.table.m_tbl_ItemGroup.TryGetValue(itemID, out groupTable))
		{
			int packageCount = 0;
			if (groupTable.dGropuItem01 != 0)
			{
				packageCount = packageCount + groupTable.bGroupItemCount01;
			}
			if (groupTable.dGropuItem02 != 0)
			{
				packageCount = packageCount + groupTable.bGroupItemCount02;
			}
			if (groupTable.dGropuItem03 != 0)
			{
				packageCount = packageCount + groupTable.bGroupItemCount03;
			}
			if (groupTable.dGropuItem04 != 0)
			{
				packageCount = packageCount + groupTable.bGroupItemCount04;
			}
			if (groupTable.dGropuItem05 != 0)
			{
				packageCount = packageCount + groupTable.bGroupItemCount05;
			}
			if (groupTable.dGropuItem06 != 0)
			{
				packageCount = packageCount + groupTable.bGroupItemCount06;
			}
			if (groupTable.dGropuItem07 != 0)
			{
				packageCount = packageCount + groupTable.bGroupItemCount07;
			}
			if (groupTable.dGropuItem08 != 0)
			{
				packageCount = packageCount + groupTable.bGroupItemCount08;
			}
			if (groupTable.dGropuItem09 != 0)
			{
				packageCount = packageCount + groupTable.bGroupItemCount09;
			}
			if (groupTable.dGropuItem10 != 0)
			{
				packageCount = packageCount + groupTable.bGroupItemCount10;
			}

			if (EntityMgr.Instance.playerInventory.GetEmptySlotCount() < packageCount)
			{
				NGMessageBox.Inst.Open(StringDefine.Get(9002), string.Format(StringDefine.Get(1119), packageCount - EntityMgr.Instance.playerInventory.GetEmptySlotCount()), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
				{
					return;
				});
				return false;
			}

			// 패키지 아이템 보상을 GameRoom 진입시 보여주기 위해서 알려줌.
			Managers.FamilyData.child.bRewardPackageItem = true;
			Managers.FamilyData.child.nRewardPackageCount = packageCount;
			return true;
		}
		return false;
	}


	/// <summary> 조건체크 - 아이템 장착 조건 </summary>
	private bool CheckEquip(int itemID)
	{
		// Checks run in the order age, body, family rank. A body failure opens the shop popup
		// instead of a message box. A missing table row logs an error and refuses.
		GameTableStruct.ITEM_TABLE curItem;
		if (Managers.table.m_tbl_Item.TryGetValue(itemID, out curItem))
		{
			// 연령 체크
			if (Managers.FamilyData.child.age < curItem.bReqAge) // 연령제한
			{
				NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1048), NGMessageBox.eMessageBoxType.okey, null);
				return false;
			}

			// 체격 체크
			if (curItem.bReqBody != 0)
			{
				if (curItem.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility((int)eABILITY.BODY))
				{
					if (UIManager.Inst.ngShopPopup) UIManager.Inst.ngShopPopup.Show(true, true);
					return false;
				}
			}

			// 종족장 체크
			if (Managers.FamilyData.FamilyRank < curItem.bFamilyIndex)
			{
				NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(4535)/*종족장가족만 사용가능*/, NGMessageBox.eMessageBoxType.okey, null);
				return false;
			}

			return true;
		}
		else
		{
			Managers.DebugLogError("Table is not contains itemID : " + itemID);
		}
		return false;
	} // Func(End)

	/// <summary> 아이템 장착 </summary>
	public void EquipItem(InvenItem invenItem)
	{
		// 인밴에서 장착템의 srctype, bysrcslot를 넘기면 서버에서 장착템을 20, 52(타입,슬롯)로 변경해줌.
		byte srcType = (byte)eSlotType.invenType;
		// The destination slot is the item's byItemType, except GuardianCardBook, which goes to
		// slot 8. The IDs in both slots are sent, with 0 for an empty slot.
		byte dstType = (byte)eSlotType.equipType;
		short srcSlot = invenItem.GetEquipItem().sSlot;
		short dstSlot = 0;

		if (invenItem.GetItemTable().byItemType == (byte)UIIconType.GuardianCardBook)
			dstSlot = 8;
		else
			dstSlot = invenItem.GetItemTable().byItemType;

		EquipItem srcItem = EntityMgr.Instance.playerInventory.GetSlotItem(srcType, srcSlot);
		EquipItem dstItem = EntityMgr.Instance.playerInventory.GetSlotItem(dstType, dstSlot);

		int srcItem_ID = 0;
		if (srcItem != null)
			srcItem_ID = srcItem.dwItemID;
		int dstItem_ID = 0;
		if (dstItem != null)
			dstItem_ID = dstItem.dwItemID;

		Managers.Packet.SendItemPckMove(srcType, srcSlot, srcItem_ID, dstType, dstSlot, dstItem_ID);
	}

	/// <summary> 장착취소 </summary>
	public void UnEquipItem(InvenItem invenItem)
	{
		// The destination is the inventory panel's first empty slot. OnClickUnEquip checks
		// beforehand that at least one slot is free.
		byte srcType = (byte)eSlotType.equipType;
		byte dstType = (byte)eSlotType.invenType;
		short srcSlot = invenItem.GetEquipItem().sSlot;
		short dstSlot = (short)panelInven.GetEmptySlot();

		EquipItem srcItem = EntityMgr.Instance.playerInventory.GetSlotItem(srcType, srcSlot);
		EquipItem dstItem = EntityMgr.Instance.playerInventory.GetSlotItem(dstType, dstSlot);

		int srcItem_ID = 0;
		if (srcItem != null)
			srcItem_ID = srcItem.dwItemID;
		int dstItem_ID = 0;
		if (dstItem != null)
			dstItem_ID = dstItem.dwItemID;

		Managers.Packet.SendItemPckMove(srcType, srcSlot, srcItem_ID, dstType, dstSlot, dstItem_ID);
	}

	/// <summary> 장착창 아이템 찾기 </summary>
	InvenItem FindEquipSlot(eSlotType slotType, short slot)
	{
		// Only equip-type lookups are resolved; any other type returns null.
		if (slotType == eSlotType.equipType)
		{
			return panelEquip.GetEquipISlot((UIIconType)slot);
		}
		return null;
	}

	#region Packet Handle (Change/Remove Item)

	/// <summary> 아이템 이동 Packet Handle </summary>
	public void UpdateInventorySlot(byte fromType, short fromSlot, byte toType, short toSlot)
	{
		// 이전 정보 업데이트
		if (fromType == (byte)eSlotType.equipType)
		{
			panelEquip.UpdateItem(fromSlot);
		}
		else if (fromType == (byte)eSlotType.invenType)
		{
			panelInven.UpdateItem(fromSlot);
		}

		// 이동 정보 업데이트
		if (toType == (byte)eSlotType.equipType)
		{
			panelEquip.UpdateItem(toSlot);
		}
		else if (toType == (byte)eSlotType.invenType)
		{
			panelInven.UpdateItem(toSlot);
		}
	}

	/// <summary> 아이템 슬롯 정보 업데이트 </summary>
	public void UpdateInventorySlot(byte type, short slot)
	{
		UpdateInventorySlot(type, slot, false);
	}

	/// <summary> 아이템 슬롯 정보 업데이트 </summary>
	public void UpdateInventorySlot(byte type, short slot, bool bNew)
	{
		// After refreshing the slot, the selection is cleared when it is in the same storage and
		// slot. For items with a table row this happens only when byItemType is at most 32.
		// Currency and bag labels are updated afterwards.
		if (type == (byte)eSlotType.equipType)
		{
			panelEquip.UpdateItem(slot);
		}
		else if (type == (byte)eSlotType.invenType)
		{
			panelInven.UpdateItem(slot, bNew);
		}

		// 선택 아이템 장작취소,Back
		if (selectItem != null && (byte)selectItem.type == type)
		{
			EquipItem equipItem = selectItem.GetEquipItem();
			if (equipItem != null)
			{
				GameTableStruct.ITEM_TABLE tblItem = null;
				if (Managers.table.m_tbl_Item.TryGetValue(equipItem.dwItemID, out tblItem))
				{
					// 장착창 아이템이 취소되면 아이템 박스 닫기. 단, 개조권,옵션변경권은 예외(업데이트 하지 않아야하기 때문)
					if (tblItem.byItemType <= 32 && equipItem.sSlot == slot)
					{
						SetSelectItem(null);
					}
				}
				else if (equipItem.sSlot == slot)
				{
					SetSelectItem(null);
				}
			}
		}

		// UI 정보 업데이트
		UpdateInfo();
	}

	#endregion
	/// <summary>
	/// The inventory's slot count is refreshed before the labels, so the bag counter shows the new
	/// maximum.
	/// </summary>
	public void UpdateMaxInven()
	{
		panelInven.UpdateMaxInven();
		UpdateInfo();
	}

	/// <summary> 정렬버튼 </summary>
	void OnClickAlignItem(GameObject obj)
	{
		Managers.Audio.PushButtonSnd();

		// The sort request goes out, and sell-check mode ends so no check marks stay tied to slots
		// the sort may rearrange.
		Managers.Packet.SendInvenSort();
		ClearSellCheckMode();
	}
}
