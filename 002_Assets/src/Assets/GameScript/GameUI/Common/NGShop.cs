/*
 * Controls the shop window, reports purchase results in message boxes and offers to equip what was
 * bought. A pending purchase lives in buyItemID and buyItemSlot; ParserStoreTranBuy or
 * RandomBoxBuy asks whether to equip it. On OK, EquipImmediately checks the requirements through
 * CheckEquip and sends an item move packet, then clears the pending purchase. When a requirement
 * fails, its string id is stored in nStringIndex and CheckMessage shows it 0.2 s later.
 */
using UnityEngine;

public class NGShop : MonoBehaviour 
{
	public enum eShopTab
	{
		Dress = 0,
		Furniture,
		Consumption,
		Gold,
		Tiara,
		Ruby,
		Cook,
		NormalQuest,
		Event,
		Gift,
		GiftTiara,
		GiftRuby,
		Custom,
		CashItem,
	}

	public enum eGroupType
	{
		Normal = 0,
		Event,
		Gift,
	}

	public PanelShop panelShop;
	public PanelShopItem panelDress;
	public PanelShopItem panelFurniture;
	public PanelShopItem panelConsumption;
	public PanelShopItem panelGold;
	public PanelShopItem panelTiara;
	public PanelShopItem panelRuby;

	public PanelItemInfo panelItemInfo;
	public PanelItemInfo panelItemInfoCompare;
	
	/// <summary>
	/// Values of -1 and 0 mean no pending purchase; EquipImmediately restores them after OK.
	/// </summary>
	public short buyItemSlot = -1;
	public uint buyItemID = 0;

	public System.Action callbackShopClose;
	public System.Action<int> callbackStoreItemBuyUse;

	/// <summary>
	/// String id of the last failed equip requirement, set by CheckEquip and reset to 0 by
	/// CheckMessage.
	/// </summary>
	private int nStringIndex = 0;
	
	public void Start()
	{
		
	}

	/// <summary>
	/// On close, IsOpenEventTab is cleared only when the current tab is Event, and then
	/// callbackShopClose is called if one is set.
	/// </summary>
	public void Show(bool bActive)
	{
		gameObject.SetActive(bActive);

		if (bActive)
		{
			UpdateInfo();
		}
		
		UIManager.Inst.ShowUI(UIManager.NGType.Shop, bActive);
		if (bActive == false)
		{
			if ( panelShop.IsOpenEventTab == true ) {
				if (panelShop.GetCurOpenTab() == eShopTab.Event)
				{
					panelShop.IsOpenEventTab = false;
				}
			}

			if (callbackShopClose != null)
			{
				callbackShopClose();
			}
		}
	}

	/// <summary>
	/// Always opens the shop on the given tab; it never calls callbackShopClose.
	/// </summary>
	public void Show(eShopTab tab)
	{
		gameObject.SetActive(true);

		panelShop.SetTab(tab);

		UpdateInfo();

		UIManager.Inst.ShowUI(UIManager.NGType.Shop, true);
	}

	public void UpdateInfo()
	{
		panelShop.UpdateInfo();
	}
	
	/// <summary>
	/// Shows nothing during the tutorial or in event mode. A byResult of 0 shows the failure
	/// message; any other value offers to equip only outside a friend room, with a nonzero
	/// buyItemID found in the item table whose byItemType is below 31.
	/// </summary>
	public void ParserStoreTranBuy(byte byResult)
	{
		if (QuestManager.Instans.IsTutorial == true)
			return;

		if ( Managers.eventMgr.IsEventMode() == true)
			return;

		if (byResult == 0)
		{
			NGMessageBox.Inst.Open(StringDefine.Get(9002),StringDefine.Get(1075), NGMessageBox.eMessageBoxType.okey, null);
		}
		else
		{
			GameTableStruct.ITEM_TABLE item = null;
			Managers.table.m_tbl_Item.TryGetValue((int)buyItemID, out item);

			if (Managers.FriendRoomData.bIsFrienRoom == false && buyItemID != 0 && item != null && item.byItemType < 31)
			{
				NGMessageBox.Inst.Open(StringDefine.Get(9002),StringDefine.Get(1076), NGMessageBox.eMessageBoxType.okeycancel, EquipImmediately);
			}
			else
			{
				NGMessageBox.Inst.Open(StringDefine.Get(9002),StringDefine.Get(1077), NGMessageBox.eMessageBoxType.okey, null);
			}
		}
	}

	/// <summary>
	/// On success it only records the item and slot, with no message; RandomBoxBuy shows the equip
	/// prompt later.
	/// </summary>
	public void ParserStoreTranBuyRandomBox(byte byResult, int nItemID, int nSlot)
	{
		if (byResult == 0)
		{
			NGMessageBox.Inst.Open(StringDefine.Get(9002),StringDefine.Get(1075), NGMessageBox.eMessageBoxType.okey, null);
		}
		else
		{
			buyItemID = (uint)nItemID;
			buyItemSlot = (short)nSlot;
		}
	}
	
	public void RandomBoxBuy()
	{
		NGMessageBox.Inst.Open(StringDefine.Get(9002),StringDefine.Get(1076), NGMessageBox.eMessageBoxType.okeycancel, EquipImmediately);
	}
	
	void EquipImmediately(NGMessageBox.eMessageBoxType type)
	{
		// Only OK acts; on cancel, buyItemID and buyItemSlot keep their values.
		if (type == NGMessageBox.eMessageBoxType.okey)
		{
			if (buyItemID > 0 && CheckEquip((int)buyItemID) == true)
			{
				short itemType = TableHelper.GetItemType((int)buyItemID);
				// An item type below 31 selects position 20 and any other selects 106; type 5, for
				// example, gives 20.
				byte itemPosition = itemType < 31 ? (byte)20 : (byte)106;
				
				// When an item of the same type is already equipped, its ID is passed as the last
				// argument, otherwise 0.
				if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(itemType))
				{
					int exitID = EntityMgr.Instance.playerInventory.EquipItemList[itemType].dwItemID;					
					Managers.Packet.SendItemPckMove(0, buyItemSlot, (int)buyItemID, itemPosition, itemType, exitID);
				}
				else
				{
					Managers.Packet.SendItemPckMove(0, buyItemSlot, (int)buyItemID, itemPosition, itemType, 0);
				}
				
				if ( UIManager.Inst.ngChangingAppearance.ChangeWnd.activeSelf == true ) {
					UIManager.Inst.ngChangingAppearance.ChangeWnd.GetComponent<CAWindow>().RefreshRateIcon((int)buyItemID);
				}
			}
			
			buyItemID = 0;
			buyItemSlot = -1;
		}
	}
	
	private void CheckMessage()
	{
		NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(nStringIndex), NGMessageBox.eMessageBoxType.okey, null);
		nStringIndex = 0;
	}

	/// <summary>
	/// Checks age first, then body, then family rank. A body failure (bReqBody nonzero and below
	/// the child's Obesity ability) opens the shop popup and returns false with no message. For age
	/// 8 against bReqAge 10, nStringIndex becomes 1048 and CheckMessage shows it 0.2 s later.
	/// </summary>
	private bool CheckEquip(int itemID)
	{
		GameTableStruct.ITEM_TABLE item = null;
		if( Managers.table.m_tbl_Item.TryGetValue(itemID, out item) == false ) 
		{
			Managers.DebugLogError("Table is not contains itemID : " + itemID);
			return false;
		}

		//착용레벨
		if (Managers.FamilyData.child.age < item.bReqAge)
		{
			nStringIndex = 1048;
		}
		else
		{
			//착용몸값
			if (item.bReqBody != 0 && item.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility(AbilityType.Obesity))
			{
				if (UIManager.Inst.ngShopPopup)
				{
					UIManager.Inst.ngShopPopup.Show(true, true);
				}

				return false;
			}
			//착용계급
			else if (Managers.FamilyData.FamilyRank < item.bFamilyIndex)
			{
				nStringIndex = 4535;
			}
		}
		
		if (nStringIndex > 0)
		{
			Invoke ("CheckMessage", 0.2f);
			return false;
		}
		
		return true;
	}
}
