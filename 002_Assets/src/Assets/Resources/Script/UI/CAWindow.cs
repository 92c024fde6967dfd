/*
 * Runs a pop-up for changing one character or furniture slot. SetData (or SetSelectBuyData) fills
 * it, and DeleteItem or SetOff closes it. SetData fills a grid with one icon per matching
 * design-change row and fills a random-draw shop tab through SetDataSelect. Clicking an icon
 * previews it, and the purchase button asks the player to confirm and then sends the purchase
 * through the selected icon. The text of labelrandombuy doubles as the mode flag: "구입" means buy
 * mode and "뽑기" means draw mode. Closing re-equips whatever the inventory holds in the slot, which
 * undoes the preview, and then destroys the grid icons.
 */
using UnityEngine;
using System.Collections.Generic;

public class CAWindow : MonoBehaviour {
	public UnityEngine.GameObject objCancel;
	public UnityEngine.GameObject objPurchase;
	public UnityEngine.GameObject objPurchaseWall;
	public UnityEngine.GameObject objRandom;
	public UnityEngine.GameObject objItem;
	public UnityEngine.GameObject objGrid;
	public UILabel labelGoods;
	public UILabel labelruby;
	public UILabel labelrandombuy;
	public UIToggle[] toggleTab = new UIToggle[5];
	public PanelShopItem panelShopItem;
	public PanelItemInfo panelItemInfo;
	/// <summary>
	/// The icon last passed to funcItemClick. When it is null, the purchase button just closes the
	/// window.
	/// </summary>
	GameObject objSelectItem = null;
	[HideInInspector]
	public GameObject objSelectWallPatt = null;
	/// <summary>
	/// Copied from the selected wall icon in funcItemClick and passed to SendPurchase together with
	/// nDesignChangePattID.
	/// </summary>
	int nDesignChangeTableID = 0;
	public int nDesignChangePattID = 0;
	/// <summary>
	/// The slot the window was opened for, or -1 while it is closed. DeleteItem reads it to know
	/// what to re-equip and resets it to -1 at the end.
	/// </summary>
	short tmpSlot = -1;
	/// <summary>
	/// Holds the price text chosen by SetData, so OnTabGoods can put it back after OnTabRandom
	/// overwrites the label with "x5".
	/// </summary>
	string szPrice = string.Empty;
	bool bClothWnd = false;
	GameObject objTutoItem = null;

	/// <summary>
	/// Fallback item row that OnClickItem shows when the clicked object has no ShopItem.
	/// SetDataSelect and OnBtRandom fill it.
	/// </summary>
	GameTableStruct.ITEM_TABLE tblItemTmp = null;

	void Awake()
	{
		UIEventListener.Get(objCancel).onClick = funcCancel;
		UIEventListener.Get(objPurchase).onClick = funcPurchase;
		// objPurchaseWall gets both handlers. funcPurchase acts only in buy mode and OnClickItem
		// only in draw mode, so one click triggers just one of them.
		UIEventListener.Get(objPurchaseWall).onClick = funcPurchase;
		UIEventListener.Get(objPurchaseWall).onClick += OnClickItem;
		UIEventListener.Get(objRandom).onClick = OnBtRandom;
	}

	public void funcCancel(UnityEngine.GameObject obj)
	{
		DeleteItem();
	}

	public void funcPurchase(UnityEngine.GameObject obj)
	{
		if(labelrandombuy.text == "뽑기")
			return;

		// A quick check against the lowest price, 3 rubies. The callback below checks again with
		// the slot's real price after the player confirms.
		if(Managers.FamilyData.ruby < 3)
		{
			CautionMessage();
			return;
		}

		if(objSelectItem != null)
		{
			int messageID = 33001;
			string messageStr = string.Empty;
			// Picks the confirmation text by slot. Other slots use a format string that takes the
			// slot type name twice, then pass it to UICommon.Postposition by reference.
			switch((UIIconType)tmpSlot)
			{
			case UIIconType.Dress:
				messageStr = StringDefine.Get (messageID);
				break;
			case UIIconType.Cap:
				messageStr = StringDefine.Get (33002);
				break;
			case UIIconType.Glasses:
				messageStr = StringDefine.Get (33004);
				break;
			case UIIconType.Underwear:
				messageStr = StringDefine.Get (33003);
				break;
			default:
				string typeStr = GameTableStruct.ITEM_TABLE.TypeName((byte)tmpSlot);
				messageStr = string.Format(StringDefine.Get (33009),typeStr, typeStr);
				UICommon.Postposition(ref messageStr);
				break;
			}

			NGMessageBox.Inst.Open(string.Empty, messageStr , NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param){
				if(NGMessageBox.eMessageBoxType.okey == param)	//확인
				{
					// Slot 8 costs 10 rubies and every other slot costs 3. For example, with 5
					// rubies, slot 8 shows the caution and slot 3 goes on to purchase. The caution
					// is started by name through Invoke after 0.5 seconds, so renaming
					// CautionMessage breaks this call without a compile error.
					if(Managers.FamilyData.ruby < (tmpSlot == 8 ? 10 : 3))
					{
						Invoke("CautionMessage", 0.5f);
						return;
					}
					bool bRandom = objSelectItem.GetComponent<CAItemIcon>().SendPurchase(nDesignChangeTableID, nDesignChangePattID);
				}
			});
		}
		else
			DeleteItem();
	}

	/// <summary>
	/// Tells the player they lack rubies. Choosing OK opens the shop on its ruby tab.
	/// </summary>
	public void CautionMessage()
	{
		NGMessageBox.Inst.Open(string.Empty, StringDefine.Get (1059), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param){ 
			if(param == NGMessageBox.eMessageBoxType.okey)
			{
				UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
			}
		});
	}
	
	/// <summary>
	/// Builds the window for one slot. The bCloth flag picks the price label ("x10" or "x3"), and
	/// fd.bLeft places the window at x = 400 or -400.
	/// </summary>
	public void SetData( ChangingAppearance.FurnitureData fd, bool bCloth, bool bClothWindow )
	{
		// Returns early when the grid already holds more than one child, so icons are not added a
		// second time while the window is filled.
		if(objGrid.transform.childCount > 1)
			return;

		bool bWallPatt = false;
		// Slot 11 switches to the wall layout. It shows tabs 2–4, hides tab 1 off screen, narrows
		// tab 0, and swaps the purchase button for the wall purchase and random buttons.
		// DeleteItem reverses each of these steps.
		if(fd.bySlot == 11)
		{
			GameObject objWallPatt = transform.FindChild("Panel_WallPatt").gameObject;
			if(objWallPatt != null)
			{
				objWallPatt.GetComponent<PanelWallPatt>().SetData();
				toggleTab[2].gameObject.SetActive(true);
				toggleTab[2].GetComponent<BoxCollider>().enabled = true;
				toggleTab[2].GetComponentInChildren<UILabel>().color = Color.white;
				toggleTab[3].gameObject.SetActive(true);
				toggleTab[3].GetComponent<BoxCollider>().enabled = true;
				toggleTab[3].GetComponentInChildren<UILabel>().color = Color.white;
				toggleTab[4].gameObject.SetActive(true);
				toggleTab[4].GetComponent<BoxCollider>().enabled = true;
				toggleTab[4].GetComponentInChildren<UILabel>().color = Color.white;
				toggleTab[1].transform.localPosition = new Vector3(-2000, 0, 0);
				toggleTab[0].transform.localPosition = new Vector3(-20, 0, 0);
				toggleTab[0].transform.localScale = new Vector3(0.75f, 1f, 1f);
				toggleTab[0].GetComponentInChildren<UILabel>().transform.localScale = new Vector3(1.4f, 1f, 1f);
				objPurchaseWall.SetActive(true);
				objRandom.SetActive(true);
				objPurchase.SetActive(false);
			}
			bWallPatt = true;
		}

		toggleTab[0].GetComponent<BoxCollider>().enabled = true;
		toggleTab[0].value = true;
		labelruby.text = bCloth ? "x10" : "x3";
		szPrice = labelruby.text;
		labelrandombuy.text = "구입";
		labelGoods.text = GameTableStruct.ITEM_TABLE.TypeName(fd.bySlot);
		gameObject.transform.localPosition = new Vector3(fd.bLeft ? 400 : -400, 0, 0);
		// The item equipped in this slot. CheckItem compares against it so it can mark the worn
		// item.
		EquipItem equipItem = EntityMgr.Instance.playerInventory.EquipItemList[(short)fd.bySlot];
		GameObject icon;
		int nvalue = 0;
		foreach (GameTableStruct.DESIGNCHANGE_TABLE item in Managers.table.m_tbl_DesignChange.Values)
		{
			// For slot 11, rows from the MDWall group are listed too, next to the rows of the
			// slot's own group.
			if(item.bItemGroup == fd.bySlot || (bWallPatt && item.bItemGroup == (byte)UIIconType.MDWall))
			{
				icon = GameObject.Instantiate(objItem, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
				if(item.bItemGroup == (byte)UIIconType.MDWall)
					icon.name = item.szMDName;
				else
					icon.name = item.dwID.ToString();
				icon.SetActive(true);
				icon.GetComponent<CAItemIcon>().SetIcon(item.bItemRate, (int)item.dwIconNumber, item.bItemGroup, (int)item.dwID, CheckItem((int)item.dwIconNumber, fd.byGrade , equipItem));
				icon.transform.parent = objGrid.transform;
				UIEventListener.Get(icon).onClick = funcItemClick;

				// MDWall rows with icon number 0 get a running number instead of a picture. The
				// first such row shows "1", the next "2", and so on.
				if(item.bItemGroup == (byte)UIIconType.MDWall && item.dwIconNumber == 0)
				{
					icon.transform.FindChild("Label").gameObject.SetActive(true);
					icon.transform.FindChild("Label").GetComponent<UILabel>().text = (++nvalue).ToString();
					icon.transform.FindChild("BG").gameObject.SetActive(true);
				}

				// Pre-selects the icon whose ID matches EnvHouseCommon.nWallIndex, which previews
				// it at once.
				if(item.dwID == EnvHouseCommon.nWallIndex)
				{
					funcItemClick(icon);
				}

				// During the common tutorial, remembers the cap 700 or dress 400 icon for
				// TutoItemClick. If both are present, the one found later wins.
				if(Managers.FamilyData.bCommonTutorial)
				{
					if(item.bItemGroup == (byte)UIIconType.Cap && item.dwID == 700)
					{
						objTutoItem = icon;
					}
					else if(item.bItemGroup == (byte)UIIconType.Dress && item.dwID == 400)
					{
						objTutoItem = icon;
					}
				}
			}
		}

		// Set only after the loop. The grid is then repositioned and the scroll view reset so the
		// newly parented icons are laid out.
		tmpSlot = fd.bySlot;
		objGrid.GetComponent<UIGrid>().Reposition();
		objGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		SetDataSelect((UIIconType)fd.bySlot);
		bClothWnd = bClothWindow;
		// bClothWnd is assigned just before this call because ShowClothWnd reads it.
		ShowClothWnd(true);
	}

	/// <summary>
	/// Looks up the item's rate and pushes it to every active grid icon. An unknown ID changes
	/// nothing.
	/// </summary>
	public void RefreshRateIcon(int nItemID)
	{
		GameTableStruct.ITEM_TABLE tbl = null;
		if (Managers.table.m_tbl_Item.TryGetValue(nItemID, out tbl))
		{
			GameObject o;
			for (int i = 0; i < objGrid.transform.childCount; i++)
			{
				o = objGrid.transform.GetChild(i).gameObject;
				if (o.activeSelf)
				{
					o.GetComponent<CAItemIcon>().RefreshRateIcon(tbl.bItemRate);
				}
			}
		}
	}

	/// <summary>
	/// Opens the window straight on the random tab at x = 400 with the goods tab disabled. It has
	/// the same guard as SetData but leaves tmpSlot unchanged.
	/// </summary>
	public void SetSelectBuyData(string strTabName, short slot)
	{
		if(objGrid.transform.childCount > 1)
			return;
		
		labelGoods.text = strTabName;
		toggleTab[0].GetComponent<BoxCollider>().enabled = false;
		toggleTab[1].value = true;
		gameObject.transform.localPosition = new Vector3(400, 0, 0);
		SetDataSelect((UIIconType)slot);
	}

	/// <summary>
	/// Maps the slot to at most one store item ID. A slot missing from the switch leaves nItem at
	/// 0, so the list stays empty and the panel receives no items.
	/// </summary>
	private void SetDataSelect(UIIconType slot)
	{
		List<int> listItem = new List<int>();
		int nItem = 0;

		switch(slot)
		{
		case UIIconType.Cap : case UIIconType.Glasses:
			nItem = 6200021;
			break;
		case UIIconType.Underwear :
			nItem = 6200138;
			break;
		case UIIconType.Dress :
			nItem = 6200018;
			break;
		case UIIconType.BedSlot://침대		
			nItem = 6200119;
			break;
		case UIIconType.BedsidSlot://협탁		
			nItem = 6200120;
			break;
		case UIIconType.DressingTableSlot://화장대		
			nItem = 6200121;
			break;
		case UIIconType.ChairSlot://의자		
			nItem = 6200122;
			break;
		case UIIconType.WallSlot://벽지		
			nItem = 6200123;
			break;
		case UIIconType.FloorSlot://장판		
			nItem = 6200124;
			break;
		case UIIconType.FireplaceSlot://벽난로		
			nItem = 6200125;
			break;
		case UIIconType.TeaTableSlot://찻상		
			nItem = 6200126;
			break;
		case UIIconType.EntranceSlot://현관		
			nItem = 6200127;
			break;
		case UIIconType.CarpetSlot://러그		
			nItem = 6200128;
			break;
		case UIIconType.SofaSlot://소파		
			nItem = 6200129;
			break;
		case UIIconType.BookshelfSlot://책장		
			nItem = 6200130;
			break;
		case UIIconType.Bedsid2Slot://협탁2		
			nItem = 6200131;
			break;
		case UIIconType.FlowerpotSlot://화분		
			nItem = 6200132;
			break;
		case UIIconType.TableSlot://탁자		
			nItem = 6200133;
			break;
		case UIIconType.Window01Slot://창문1		
			nItem = 6200134;
			break;
		case UIIconType.SinkSlot://싱크대		
			nItem = 6200135;
			break;
		case UIIconType.Window02Slot://창문2		
			nItem = 6200136;
			break;
		}

		if(nItem > 0)
			listItem.Add(nItem);

		// shop table 데이터 읽어서 구성
		List<GameTableStruct.STORE_TABLE> listAllItem = new List<GameTableStruct.STORE_TABLE>();
		GameTableStruct.STORE_TABLE tmpSTORE_TABLE;
		foreach(int i in listItem)
		{
			// Store lookups that return null are skipped.
			tmpSTORE_TABLE = TableHelper.GetStoreItemIndex(i);
			if(tmpSTORE_TABLE != null)
			{
				listAllItem.Add(tmpSTORE_TABLE);
			}
		}

		panelShopItem.SetTapListRandom(listAllItem, OnClickItem, objPurchase);
		// Keeps the item row for nItem so OnClickItem has something to show when the clicked
		// object carries no ShopItem.
		bool bGetData = Managers.table.m_tbl_Item.TryGetValue(nItem, out tblItemTmp);
	}

	/// <summary>
	/// Shows item details only in draw mode. It prefers the clicked ShopItem's own row and falls
	/// back to tblItemTmp.
	/// </summary>
	void OnClickItem(GameObject go)
	{
		if(labelrandombuy.text == "구입")
			return;

		ShopItem itemComponent = go.GetComponent<ShopItem>();
		if(itemComponent)
		{
			panelItemInfo.SetItemInfo(itemComponent.tblItem);
		}
		else
		{
			if(tblItemTmp != null)
				panelItemInfo.SetItemInfo(tblItemTmp);
		}
	}

	/// <summary>
	/// Returns the first failing check as a code: 1 for age, 2 for body type (a required body of 0
	/// accepts any), 3 for grade, 4 for equipped, and 0 otherwise, including when the ID is not in
	/// the table. For example, an item needing age 10 for an 8-year-old child returns 1 even if its
	/// grade is also too high.
	/// </summary>
	public static int CheckItem( int nItemID ,  byte byGrade, EquipItem equipItem )
	{
		GameTableStruct.ITEM_TABLE tblItem;
		if ( Managers.table.m_tbl_Item.TryGetValue( nItemID, out tblItem ) )
		{
			if(tblItem.bReqAge > Managers.FamilyData.child.age)
			{
				return 1;	//나이
			}
			
			if(tblItem.bReqBody != 0)
			{
				if(tblItem.bReqBody != Managers.FamilyData.child.byBodyType)
				{
					return 2;	//체형
				}
			}
			
			if(tblItem.bItemRate > byGrade)
			{
				return 3;	//등급
			}

			if(equipItem != null)
			{
				if(equipItem.dwExp == nItemID)
				{
					return 4;	//장착중
				}
			}
			return 0;	// 구입 가능
		}
		return 0;
	}

	/// <summary>
	/// Clicks the icon remembered by SetData during the tutorial. It depends on that icon having
	/// been found.
	/// </summary>
	public void TutoItemClick()
	{
		funcItemClick(objTutoItem);
	}

	/// <summary>
	/// Previews the clicked icon and moves the selection highlight from the previous icon to it.
	/// </summary>
	public void funcItemClick(UnityEngine.GameObject obj)
	{
		obj.GetComponent<CAItemIcon>().PreView();

		if(objSelectItem != null)
		{
			objSelectItem.GetComponent<CAItemIcon>().SelectIcon(false);
		}

		obj.GetComponent<CAItemIcon>().SelectIcon(true);
		objSelectItem = obj;
		// For wall icons, first redraws the previously selected pattern icon with the current
		// house wall, pattern and color. It then registers the new icon as the PanelWallPatt
		// selection and stores its table ID for purchase.
		if(obj.GetComponent<CAItemIcon>().GetSlot() == (byte)UIIconType.MDWall)
		{
			if(objSelectWallPatt != null)
			{
				objSelectWallPatt.GetComponent<CAItemIcon>().ChangeTexture ( EnvHouseCommon.HouseWall, EnvHouseCommon.HouseWall, objSelectWallPatt.name, EnvHouseCommon.cColorPatt, 6);
			}
			GetComponentInChildren<PanelWallPatt>().objWallBGSel = obj;
			nDesignChangeTableID = obj.GetComponent<CAItemIcon>().nDesignChangeTableID;
		}
	}

	/// <summary>
	/// With bRevert set, re-equips what the inventory holds in tmpSlot so the preview is undone. A
	/// nonzero dwExp is used in place of dwItemID. Furniture slots with dwExp, and slot 11, pass
	/// the level, position and wall color as well.
	/// </summary>
	public void DeleteItem( bool bRevert = true )
	{
		if(tmpSlot != -1)
		{
			if(bRevert)
			{
				if(EnvHouseCommon.IsFurnitureInventory(tmpSlot))
				{
					if(EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].dwExp > 0)
					{
						EnvHouseCommon.EquipSlotItem((UIIconType)tmpSlot, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].dwExp, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].byValue, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].byLevel, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].dwPosEnchant, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].dwWallColor);
					}
					else if(tmpSlot == 11)
					{
						EnvHouseCommon.EquipSlotItem((UIIconType)tmpSlot, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].dwItemID, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].byValue, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].byLevel, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].dwPosEnchant, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].dwWallColor);
					}
					else
					{
						EnvHouseCommon.EquipSlotItem((UIIconType)tmpSlot, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].dwItemID);
					}
				}
				else
				{
					if(EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].dwExp > 0)
					{
						EntityMgr.Instance.GetEntityMySelf().gen.EquipItem ( tmpSlot, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].dwExp );
					}
					else
					{
						EntityMgr.Instance.GetEntityMySelf().gen.EquipItem ( tmpSlot, EntityMgr.Instance.playerInventory.EquipItemList[tmpSlot].dwItemID );
					}
				}
			}
		}

		// Only active children are destroyed, so any inactive child of the grid stays.
		for(int i = 0; i < objGrid.transform.childCount; i++)
		{
			if(objGrid.transform.GetChild(i).gameObject.activeSelf)
			{
				Destroy(objGrid.transform.GetChild(i).gameObject);
			}
		}
		
		// Undoes the slot 11 layout that SetData applied and clears the wall pattern panel.
		if(tmpSlot == 11)
		{
			toggleTab[2].gameObject.SetActive(false);
			toggleTab[3].gameObject.SetActive(false);
			toggleTab[4].gameObject.SetActive(false);
			toggleTab[1].transform.localPosition = new Vector3(140, 0, 0);
			toggleTab[0].transform.localPosition = new Vector3(0, 0, 0);
			toggleTab[0].transform.localScale = new Vector3(1f, 1f, 1f);
			toggleTab[0].GetComponentInChildren<UILabel>().transform.localScale = new Vector3(1f, 1f, 1f);
			objPurchaseWall.SetActive(false);
			objRandom.SetActive(false);
			objPurchase.SetActive(true);

			GameObject objWallPatt = transform.FindChild("Panel_WallPatt").gameObject;
			if(objWallPatt != null)
			{
				objWallPatt.GetComponent<PanelWallPatt>().DeleteItem();
			}
		}
		
		ShowClothWnd(false);
		gameObject.SetActive(false);
		UIManager.Inst.ngChangingAppearance.ShowFurniture(false);
		// Reset last because every step above reads tmpSlot.
		tmpSlot = -1;
	}

	/// <summary>
	/// Hides the window after 0.2 seconds through Invoke by the name "off". Unlike DeleteItem, it
	/// neither reverts the preview nor clears the grid or tmpSlot.
	/// </summary>
	public void SetOff()
	{
		Invoke("off", 0.2f);
	}

	void off()
	{
		ShowClothWnd(false);
	}

	/// <summary>
	/// Switches back to buy mode, restores the saved price, and for slot 11 re-enables tabs 2–4,
	/// which OnBtRandom disables.
	/// </summary>
	public void OnTabGoods()
	{
		objGrid.SetActive(toggleTab[0].value);
		labelruby.text = szPrice;
		labelrandombuy.text = "구입";
		if(tmpSlot == 11)
		{
			toggleTab[2].GetComponent<BoxCollider>().enabled = true;
			toggleTab[2].GetComponentInChildren<UILabel>().color = Color.white;
			toggleTab[3].GetComponent<BoxCollider>().enabled = true;
			toggleTab[3].GetComponentInChildren<UILabel>().color = Color.white;
			toggleTab[4].GetComponent<BoxCollider>().enabled = true;
			toggleTab[4].GetComponentInChildren<UILabel>().color = Color.white;
		}
	}

	/// <summary>
	/// Switches to draw mode with a price of "x5". funcPurchase and OnClickItem check this mode.
	/// </summary>
	public void OnTabRandom()
	{
		panelShopItem.gameObject.SetActive(toggleTab[1].value);
		labelruby.text = "x5";
		labelrandombuy.text = "뽑기";
	}

	/// <summary>
	/// In draw mode, shows details for item 6200123, the same ID SetDataSelect uses for WallSlot.
	/// Otherwise it first moves to the random tab. In either case, tabs 2–4 are then disabled and
	/// their labels turned black.
	/// </summary>
	public void OnBtRandom(GameObject obj)
	{
		if(labelrandombuy.text == "뽑기")
		{
			// 벽지 테이블 얻기
			bool bGetData = Managers.table.m_tbl_Item.TryGetValue(6200123, out tblItemTmp);
			panelItemInfo.SetItemInfo(tblItemTmp);
		}
		else
		{
			toggleTab[1].value = true;
			OnTabRandom();
		}
		
		toggleTab[2].GetComponent<BoxCollider>().enabled = false;
		toggleTab[2].GetComponentInChildren<UILabel>().color = Color.black;
		toggleTab[3].GetComponent<BoxCollider>().enabled = false;
		toggleTab[3].GetComponentInChildren<UILabel>().color = Color.black;
		toggleTab[4].GetComponent<BoxCollider>().enabled = false;
		toggleTab[4].GetComponentInChildren<UILabel>().color = Color.black;
	}

	/// <summary>
	/// Always shows or hides the window. Only when it was opened as a cloth window does it also
	/// hide the status, room or friend menu and chat while the window is shown, and bring them back
	/// when it hides.
	/// </summary>
	public void ShowClothWnd(bool bShow)
	{
		gameObject.SetActive(bShow);
		if(!bClothWnd)
			return;

		if (UIManager.Inst.ngEmotion != null)
		{
			UIManager.Inst.ngEmotion.InitAndHide();
		}
		
		if (UIManager.Inst.ngStatus != null)
		{
			UIManager.Inst.ngStatus.gameObject.SetActive (!bShow);
		}
		
		if (Managers.FriendRoomData.bIsFrienRoom)
		{
			if (UIManager.Inst.ngFriendMenu != null)
			{
				UIManager.Inst.ngFriendMenu.gameObject.SetActive (!bShow);
			}
		}
		else
		{
			if (UIManager.Inst.ngRoomMenu != null)
			{
				UIManager.Inst.ngRoomMenu.gameObject.SetActive (!bShow);
			}
		}
		
		if (UIManager.Inst.ngChatting != null)
		{
			UIManager.Inst.ngChatting.gameObject.SetActive (!bShow);
		}
	}
}
