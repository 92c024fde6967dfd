/*
 * Shows one item's details in an NGUI popup and handles the buy button for the shop. SetItemInfo
 * fills the panel from an item table row, or from an owned EquipItem that is first looked up in
 * the item table. ClearInfo resets the labels, ShowOption stacks the option and description
 * labels, and then the price line is written. OnClickBuy reads the same _tblItem and chooses a
 * purchase path from the shop tab, item type and cost type. Most paths end by hiding this panel
 * and the shop's compare panel together.
 */
using UnityEngine;

/// <summary>
/// The same component serves two popups, chosen by infoType: the buyable item view and the
/// comparison view.
/// </summary>
public class PanelItemInfo : MonoBehaviour {
	/// <summary>
	/// ItemInfo enables the price, discount and random-box controls; Compare shows the sell price
	/// instead.
	/// </summary>
	public enum eItemInfoType
	{
		ItemInfo,
		Compare,
	}

	public eItemInfoType infoType;
	/// <summary>
	/// One toggle per random-box choice. The index of the checked toggle, plus one, is what gets
	/// sent to the server and what picks the caption text.
	/// </summary>
	public UIToggle[] toggleRandomBoxType = new UIToggle[6];

	/// <summary>
	/// Current item row. It is null until SetItemInfo succeeds, and OnClickBuy uses it without a
	/// null check.
	/// </summary>
	private GameTableStruct.ITEM_TABLE _tblItem;
	/// <summary>
	/// Set only by SetItemInfo(EquipItem). ShowOption reads it for the added ability lines, so a
	/// later direct SetItemInfo(ITEM_TABLE) call still shows the previous item's extra options.
	/// </summary>
	private EquipItem equipItem;

	public UILabel labelNeme;
	public UILabel labelAge;
	public UILabel labelDiscount;
	public UILabel labelPrice;
	public UILabel labelBaseOption1;
	public UILabel labelBaseOption2;
	public UILabel labelBaseOption3;
	public UILabel labelBaseOption4;
	public UILabel labelAddOption1;
	public UILabel labelAddOption2;
	public UILabel labelAddOption3;
	public UILabel labelAddOption4;
	public UILabel labelInfo;
	public UISprite sprGrade;
	public UISprite sprEquip;
	public UISprite sprBuyType;
	public UISprite sprImage;

	public UIEventListener listenerClose;
	public UIEventListener listenerBuy;
	public GameObject goRandomBoxType;

	public TweenColor tcRandomBox;
	public UILabel labelRandomBox;
	public UILabel labelBuyText;

	/// <summary>
	/// Returns 0 when no item has been loaded yet.
	/// </summary>
	public int ItemType { get { return _tblItem != null ? _tblItem.byItemType : (int)0; } }

	// Use this for initialization
	void Awake () {
	    // Assigning, not adding, the handlers means each listener drives only this panel's close
	    // and buy actions.
	    listenerClose.onClick = OnClickClose;
		listenerBuy.onClick = OnClickBuy;

		// Only the buyable view sets these captions; the Compare view keeps whatever its prefab
		// holds.
		if( infoType == eItemInfoType.ItemInfo )
		{
			if( labelRandomBox )
				labelRandomBox.text = StringDefine.Get(20069);
			if( labelBuyText )
				labelBuyText.text = StringDefine.Get(284);
		}
	}

	void OnClickClose(GameObject go)
	{
		// Closing either popup also closes the compare popup, so the two never stay open apart.
		gameObject.SetActive(false);
		UIManager.Inst.ngShop.panelItemInfoCompare.gameObject.SetActive(false);
	}

	/// <summary>
	/// Branch order matters: the gift tab is checked first, then cash items, then random boxes,
	/// then ordinary gold and ruby items.
	/// </summary>
	void OnClickBuy(GameObject go)
	{
		if( UIManager.Inst.ngShop.panelShop.GetCurOpenTab() == NGShop.eShopTab.GiftRuby )
		{
			// On the gift tab a cash item starts a platform store payment flagged as a present,
			// and only after the player confirms.
			if( _tblItem.byItemType == (int)GameMain.eITEM_TYPE.CASH )	// 결혼권
				UIManager.Inst.ngMessageBox.Open(StringDefine.Get(15008), 
				                                 string.Format(StringDefine.Get(15019), Managers.FamilyData.szPresentUserName),
				                                 NGMessageBox.eMessageBoxType.okeycancel, 
				                                 delegate(NGMessageBox.eMessageBoxType param){
				if( param == NGMessageBox.eMessageBoxType.okey )
				{
					BuyItemPay(true);

					gameObject.SetActive(false);
					UIManager.Inst.ngShop.panelItemInfoCompare.gameObject.SetActive (false);
				}
			});
			else if( Managers.FamilyData.ruby > _tblItem.dwBuyPrice )
				UIManager.Inst.ngMessageBox.Open(StringDefine.Get(15008), 
				                                 string.Format(StringDefine.Get(15039), Managers.FamilyData.szPresentUserName),
				                                 NGMessageBox.eMessageBoxType.okeycancel, 
				                                 delegate(NGMessageBox.eMessageBoxType param){
				if( param == NGMessageBox.eMessageBoxType.okey )
				{
					// For a ruby gift the server request goes out first, and a message is then
					// sent to the gift receiver's account.
					Managers.Packet.sendStoreTranPresent(Managers.FamilyData.szPresentAccount, _tblItem.bTapType, (int)_tblItem.dwID);
					KakaoManager.Instance.CallSendMessage(Managers.FamilyData.szPresentAccount, string.Format(StringDefine.Get(15036), Managers.FamilyData.szName), (int)GameMain.kakao_url_type.PAYBACK_RESULT);

					gameObject.SetActive(false);
					UIManager.Inst.ngShop.panelItemInfoCompare.gameObject.SetActive (false);
				}
			});
			else
				UIManager.Inst.ngMessageBox.Open(StringDefine.Get(15008), StringDefine.Get(15020), NGMessageBox.eMessageBoxType.okey, null);

			// The gift tab always returns here, so the common close at the end is not reached;
			// each confirm callback closes the panels itself.
			return ;
		}
		else
		{
			if( _tblItem.byItemType == (int)GameMain.eITEM_TYPE.CASH )	// 결혼권
			{
				// A cash item bought for oneself goes to the platform payment flow and closes the
				// panels right away, without waiting for the result.
				BuyItemPay(false);

				gameObject.SetActive(false);
				UIManager.Inst.ngShop.panelItemInfoCompare.gameObject.SetActive (false);
				return ;
			}

			if( _tblItem.byItemType == (int)GameMain.eITEM_TYPE.RANDOM_BOX_UNLIMIT || _tblItem.byItemType == (int)GameMain.eITEM_TYPE.RANDOM_BOX_LIMIT )
			{
				// A random box needs at least one free inventory slot. Otherwise the message
				// offers to open the shop popup through LoadShopPopup.
				if( EntityMgr.Instance.playerInventory.GetEmptySlotCount() < 1 )
				{
					// With zero empty slots, the number formatted into the text is 1 - 0 = 1.
					string strText = string.Format(StringDefine.Get(1119), 1 - EntityMgr.Instance.playerInventory.GetEmptySlotCount());
					UIManager.Inst.ngMessageBox.Open(StringDefine.Get(3500), strText, NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param) {
						if( param == NGMessageBox.eMessageBoxType.okey )
						{
							UIManager.Inst.LoadShopPopup(true);
						}
					});
					return ;
				}

				// The first checked toggle decides the purchase, and the loop returns right after
				// sending, so later toggles are ignored.
				for( int i=0; i<toggleRandomBoxType.Length; i++ )
				{
					UIToggle toggle = toggleRandomBoxType[i];
					if( toggle.value )
					{
						if( _tblItem.bCostType == (int)GameMain.eCOSTTYPE.GOLD )
						{
							// Gold boxes always send selector 0, whichever toggle is checked.
							Managers.Packet.sendStoreTranBuyRandomBox((int)_tblItem.dwID, _tblItem.bCostType, 0);
						}
						else if( _tblItem.bCostType == (int)GameMain.eCOSTTYPE.RUBY )
						{
							// Ruby boxes check the balance on the client first; a short balance
							// offers the ruby tab instead of sending a request.
							if( Managers.FamilyData.ruby < _tblItem.dwBuyPrice )
							{
								NGMessageBox.Inst.Open (StringDefine.Get (9002), StringDefine.Get (3027), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param) {
									if( param == NGMessageBox.eMessageBoxType.okey )
									{
										gameObject.SetActive(false);
										UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
									}
								});
							}
							else
							{
								// For example, with the third toggle checked, i is 2 and the
								// server receives selector 3.
								Managers.Packet.sendStoreTranBuyRandomBox((int)_tblItem.dwID, _tblItem.bCostType, (byte)(i+1));
							}
						}
						else
						{
							Managers.Packet.sendStoreTranBuyRandomBox((int)_tblItem.dwID, _tblItem.bCostType, (byte)(i+1));
						}

						return ;
					}
				}

				// If no toggle is checked, the tween restarts to draw the eye to the choice, and
				// the panel stays open.
				if( tcRandomBox != null )
				{
					tcRandomBox.ResetToBeginning();
					tcRandomBox.Play();
				}
				return ;
			}
			else
			{
				switch( _tblItem.bCostType )
				{
					case (int)GameMain.eCOSTTYPE.GOLD:
						// The gold price is reduced by the PersonalConnection ability. The same
						// formula appears in SetItemInfo, so the price shown and the price checked
						// here stay equal.
						uint discountPrice = _tblItem.dwBuyPrice;

						float discountPercent = 0f;
						discountPercent = (short)Managers.FamilyData.child.ability.GetAbility(AbilityType.PersonalConnection);
						// Integer division drops everything below whole hundreds. For example, an
						// ability of 250 gives (250 / 100) * 100 = 200.
						discountPercent = (int)discountPercent / 100 * 100;
						// Each hundred points is worth 5 percent, so 200 gives 10.
						discountPercent *= 0.05f;
						float multypleValue = 1f - (0.01f * discountPercent);
						// A price of 1000 with a 10 percent discount gives 1000 * 0.9 = 900. A
						// negative ability lowers the percent below zero and raises the price.
						discountPrice = (uint)Mathf.RoundToInt(discountPrice * multypleValue);

						// Only the discounted price is compared with the gold balance; the request
						// itself carries only the tab, the item ID and a count of 1.
						if( Managers.FamilyData.gold >= discountPrice )
						{
							int nItemSlot = EntityMgr.Instance.playerInventory.GetEmptySlotCount();
							if( nItemSlot > 0 )
							{
								Managers.Packet.SendStoreBuy(_tblItem.bTapType, (int)_tblItem.dwID, 1);
								UIManager.Inst.ngShop.buyItemID = _tblItem.dwID;
								// ngShop records the item ID and a free slot number at the moment
								// of the request, ahead of any server reply.
								UIManager.Inst.ngShop.buyItemSlot = EntityMgr.Instance.playerInventory.GetEmptySlotNum();
								if( UIManager.Inst.ngShop.callbackStoreItemBuyUse != null )
									UIManager.Inst.ngShop.callbackStoreItemBuyUse((int)_tblItem.dwID);
							}
							else
							{
								// UIManager.Inst.AddInvenSlot is passed as the message box
								// callback, so the player's answer goes straight to it.
								NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1067), NGMessageBox.eMessageBoxType.okeycancel, UIManager.Inst.AddInvenSlot);
							}
						}
						else if( TableHelper.IsStoreTabType((int)_tblItem.dwID, 11) )
						{
							// Even without enough gold, an item listed in store tab 11 is still
							// requested, under tab 11 rather than its own tab.
							Managers.Packet.SendStoreBuy(11, (int)_tblItem.dwID, 1);
						}
						else
						{
							NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1071), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param) {
								if( param == NGMessageBox.eMessageBoxType.okey )
									UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
							});
						}
						break;
					case (int)GameMain.eCOSTTYPE.RUBY:
						if( Managers.FamilyData.ruby >= _tblItem.dwBuyPrice )
						{
							// Supply items fill the child's actingPower and need no slot. Other
							// ruby items need one free slot.
							if( _tblItem.byItemType == (int)GameMain.eITEM_TYPE.SUPPLY )
							{
								GameTableStruct.ITEM_TABLE item = null;
								// The cap is 999. For example, 990 actingPower plus a supply count
								// of 20 is 1010, so the purchase is refused.
								if( Managers.table.m_tbl_Item.TryGetValue((int)_tblItem.dwID, out item) &&
								    Managers.FamilyData.child.actingPower + item.dwSupplyCount > 999 )
								{
									NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1070), NGMessageBox.eMessageBoxType.okey, null);
									return ;
								}
							}
							else
							{
								int nItemSlot = EntityMgr.Instance.playerInventory.GetEmptySlotCount();
								if( nItemSlot <= 0 )
								{
									NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1067), NGMessageBox.eMessageBoxType.okeycancel, UIManager.Inst.AddInvenSlot);
									return ;
								}
							}

							Managers.Packet.SendStoreBuy(_tblItem.bTapType, (int)_tblItem.dwID, 1);
							UIManager.Inst.ngShop.buyItemID = _tblItem.dwID;
							UIManager.Inst.ngShop.buyItemSlot = EntityMgr.Instance.playerInventory.GetEmptySlotNum();
							// The buy-use callback is skipped for items in tabs 7, 8 and 9.
							if( _tblItem.bTapType != 8 && _tblItem.bTapType != 9 && _tblItem.bTapType != 7 &&
							    UIManager.Inst.ngShop.callbackStoreItemBuyUse != null )
								UIManager.Inst.ngShop.callbackStoreItemBuyUse((int)_tblItem.dwID);
						}
						else
						{
							NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(3027), NGMessageBox.eMessageBoxType.okey, delegate(NGMessageBox.eMessageBoxType param) {
								if( param == NGMessageBox.eMessageBoxType.okey )
									UIManager.Inst.ngShop.Show (NGShop.eShopTab.Ruby);
							});
						}
						break;
					// An unknown cost type returns here and leaves the panels open.
					default:
						return ;
				}
			}
		}

		// Gold and ruby purchases always reach this point, including when a shortage message was
		// shown, so the info panels close under that message.
		gameObject.SetActive(false);
		UIManager.Inst.ngShop.panelItemInfoCompare.gameObject.SetActive (false);
	}

	/// <summary>
	/// Starts a store purchase for a cash item. bPresentPay is saved in FamilyData so the payment
	/// result can tell a gift from one's own purchase.
	/// </summary>
	void BuyItemPay(bool bPresentPay)
	{
		// On any platform other than Android or iPhone this does nothing at all.
		if( Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer )
			return ;

		// 결혼권 구매를 위한 구글 결제
		
		int index = -1;
		System.Collections.Generic.List<GameTableStruct.STORE_TABLE> list = new System.Collections.Generic.List<GameTableStruct.STORE_TABLE>();
		// The item's position in the CashItem tab list serves as the key into the pay table.
		list.AddRange(TableHelper.GetStoreTabType((byte)NGShop.eShopTab.CashItem));
		foreach( GameTableStruct.STORE_TABLE table in list )
		{
			if( table.dwItemIndex == _tblItem.dwID )
			{
				// For example, if the item is the third entry, index is 2, and nBuyItemPay becomes
				// 3 because the pay table keys start at 1.
				index = list.IndexOf(table);
				break;
			}
		}
		
		// If the item is not listed in the CashItem tab, FamilyData is left unchanged and no
		// purchase starts.
		if( index < 0 )
			return ;
		
		Managers.FamilyData.nBuyItemPay = index + 1;
		Managers.FamilyData.bPresentPay = bPresentPay;
		
		// 구글 결제 정보에 넣을 정보
		GameTableStruct.PAY_TABLE tblPay;
		// If the pay table has no matching row, nBuyItemPay and bPresentPay stay set but no
		// product purchase is requested.
		if( Managers.table.m_tbl_Pay.TryGetValue(Managers.FamilyData.nBuyItemPay, out tblPay) )
		{
			GoogleIAB.purchaseProduct(tblPay.sProductID);
		}

		return ;
	}

	/// <summary>
	/// Resets the panel before each display. The y positions go back to 0 because ShowOption moves
	/// labels relative to them.
	/// </summary>
	void ClearInfo()
	{
		Vector3 vPos = Vector3.zero;

		labelNeme.text = null;
		labelAge.text = null;

		labelBaseOption1.text = null;
		labelBaseOption2.text = null;
		labelBaseOption3.text = null;
		labelBaseOption4.text = null;
		
		// Only the local y is reset; x and z keep their prefab values.
		vPos = labelBaseOption1.transform.localPosition;
		labelBaseOption1.transform.localPosition = new Vector3(vPos.x, 0, vPos.z);
		
		vPos = labelBaseOption2.transform.localPosition;
		labelBaseOption2.transform.localPosition = new Vector3(vPos.x, 0, vPos.z);
		
		vPos = labelBaseOption3.transform.localPosition;
		labelBaseOption3.transform.localPosition = new Vector3(vPos.x, 0, vPos.z);
		
		vPos = labelBaseOption4.transform.localPosition;
		labelBaseOption4.transform.localPosition = new Vector3(vPos.x, 0, vPos.z);

		labelAddOption1.text = null;
		labelAddOption2.text = null;
		labelAddOption3.text = null;
		labelAddOption4.text = null;

		vPos = labelAddOption1.transform.localPosition;
		labelAddOption1.transform.localPosition = new Vector3(vPos.x, 0, vPos.z);
		
		vPos = labelAddOption2.transform.localPosition;
		labelAddOption2.transform.localPosition = new Vector3(vPos.x, 0, vPos.z);
		
		labelInfo.text = null;
		labelInfo.transform.localPosition = Vector3.zero;

		labelDiscount.text = null;
		labelPrice.text = null;
		sprGrade.spriteName = null;

		// Only the buyable view is moved back to the origin; the Compare panel keeps its
		// placement.
		if( infoType == eItemInfoType.ItemInfo )
			gameObject.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// If the item ID is not in the item table, nothing is redrawn and the panel stays as it was,
	/// although equipItem has already changed.
	/// </summary>
	public void SetItemInfo(EquipItem item)
	{
		equipItem = item;

		GameTableStruct.ITEM_TABLE tblItem = null;
		if( Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out tblItem) )
			SetItemInfo(tblItem);
	}

	/// <summary>
	/// A null row is stored before the early return, so ItemType then reports 0 and OnClickBuy must
	/// not be reached.
	/// </summary>
	public void SetItemInfo(GameTableStruct.ITEM_TABLE item)
	{
		_tblItem = item;
		if( _tblItem == null )
			return ;

		// ClearInfo must run before the labels are filled; activating the object afterwards makes
		// the panel visible with fresh content.
		ClearInfo();

		gameObject.SetActive(true);
		sprImage.spriteName = _tblItem.dwIconNumber.ToString();
		// Item rates 1 to 4 pick one of four grade frames; any other rate shows no frame.
		switch( _tblItem.bItemRate )
		{
			case 1:	sprGrade.spriteName = "MUI_itemgrade00";	break;
			case 2:	sprGrade.spriteName = "MUI_itemgrade01";	break;
			case 3:	sprGrade.spriteName = "MUI_itemgrade02";	break;
			case 4:	sprGrade.spriteName = "MUI_itemgrade03";	break;
			default:			sprGrade.spriteName = null;					break;
		}

		labelNeme.text = _tblItem.szName;
		
		// 상점에서 결혼권을 팔고 있으면 가문성장레벨로 변경
		string colorRed = string.Empty;
		bool bStoreMarry = false;
		// Only the first store row for this item is checked. If its tab type is 5, the level line
		// shows a family rank instead of an age.
		foreach( GameTableStruct.STORE_TABLE tableStore in Managers.table.m_tbl_Store.Values )
		{
			if( tableStore.dwItemIndex == _tblItem.dwID )
			{
				if( tableStore.bItemTapType == 5 )
					bStoreMarry = true;
				break;
			}
		}
		
		// 상점에서 파는 아이템중에 결혼권이 있다면 가문레벨 출력
		if( bStoreMarry )
		{
			GameTableStruct.PMO_FAMILY_TABLE tableFamily = null;
			if( Managers.table.m_tbl_Family.TryGetValue(_tblItem.bFamilyIndex, out tableFamily) )
			{
				// Red marks a required family index above the family's current rank. The label
				// itself shows the rank text found at FAMILY_RANK_TYPE_01 plus that index.
				if( _tblItem.bFamilyIndex > Managers.FamilyData.FamilyRank )
					colorRed = "[FF5E5E]";
				else
					colorRed = "[FFFFFF]";

				labelAge.text = StringDefine.Get((int)GameTextID.eGameText.FAMILY_RANK_TYPE_01 + _tblItem.bFamilyIndex);
			}
		}
		else
		{
			// Red marks an age requirement the child does not yet meet; white marks one that is
			// met.
			if( _tblItem.bReqAge > Managers.FamilyData.child.age )
				colorRed = "[FF5E5E]";
			else
				colorRed = "[FFFFFF]";

			// The [RRGGBB] prefixes are NGUI color tags. The label name stays white, and only the
			// number takes colorRed.
			labelAge.text = string.Format("[FFFFFF]{0}: {1}{2}{3}", StringDefine.Get(18), colorRed, _tblItem.bReqAge.ToString(), StringDefine.Get(1044));
		}

		// A body requirement of 0 means none, and no line is added.
		if( _tblItem.bReqBody != 0 )
		{
			// The line turns red when the child's Obesity ability is above bReqBody.
			if( _tblItem.bReqBody < (byte)Managers.FamilyData.child.ability.GetAbility(AbilityType.Obesity) ) colorRed = "[FF5E5E]";
			else colorRed = "[FFFFFF]";

			labelAge.text += string.Format("\n[FFFFFF]{0}: {1}{2}", StringDefine.Get(209), colorRed, _tblItem.BodyName());
		}

		// ShowOption runs before the price code because it places labels using heights from the
		// freshly set texts.
		ShowOption();

		if( infoType == eItemInfoType.ItemInfo )
		{
			// Each cost type picks its own price text and buy-type sprite; an unknown type clears
			// the price.
			switch( _tblItem.bCostType )
			{
				case (int)GameMain.eCOSTTYPE.GOLD:
					uint discountPrice = _tblItem.dwBuyPrice;
					
					float discountPercent = 0f;
					discountPercent = (short)Managers.FamilyData.child.ability.GetAbility(AbilityType.PersonalConnection);
					discountPercent = (int)discountPercent / 100 * 100;
					discountPercent *= 0.05f;
					float multypleValue = 1f - (0.01f * discountPercent);
					discountPrice = (uint)Mathf.RoundToInt(discountPrice * multypleValue);
					
					// The discount label shows the percent from the same steps as OnClickBuy, for
					// example 10 for an ability of 250.
					labelDiscount.text = string.Format(StringDefine.Get(1053), discountPercent.ToString());
					labelPrice.text = StringDefine.Get(1055) + ": " + discountPrice.ToString() + StringDefine.Get(1054);
					if( sprBuyType != null )
					{
						sprBuyType.spriteName = "MUI_shopicon01";
						// The currency icon is placed left of the price label, half its own width
						// further, using the label's width.
						sprBuyType.transform.position = new Vector3(labelPrice.transform.position.x - labelPrice.width - (sprBuyType.width * .5f), sprBuyType.transform.position.y, 0);
					}
					break;
				case (int)GameMain.eCOSTTYPE.RUBY:
					labelPrice.text = StringDefine.Get(1055) + ": " + _tblItem.dwBuyPrice.ToString() + StringDefine.Get(1066);
					
					if( sprBuyType != null )
					{
						sprBuyType.spriteName = "MUI_shopicon02";
						sprBuyType.transform.position = new Vector3(labelPrice.transform.position.x - labelPrice.width - (sprBuyType.width * .5f), sprBuyType.transform.position.y, 0);
					}
					break;
				case (int)GameMain.eCOSTTYPE.CASH:
					// Cash prices are formatted by TableHelper.GetCashPrice instead of the number
					// plus a currency suffix.
					labelPrice.text = labelPrice.text = TableHelper.GetCashPrice(_tblItem.dwBuyPrice);
					
					if( sprBuyType != null )
					{
						sprBuyType.spriteName = "MUI_shopicon03";
						sprBuyType.transform.position = new Vector3(labelPrice.transform.position.x - labelPrice.width - (sprBuyType.width * .5f), sprBuyType.transform.position.y, 0);
					}
					break;
				default:
					labelPrice.text = null;
					break;
			}		
		}
		else
		{
			// The comparison view shows the sell price with the gold suffix and leaves the icon
			// sprite unchanged.
			labelPrice.text = StringDefine.Get(1055) + ": " + _tblItem.dwSellPrice.ToString() + StringDefine.Get(1054);
			if( sprBuyType != null )
			{
				sprBuyType.transform.position = new Vector3(labelPrice.transform.position.x - labelPrice.width - (sprBuyType.width * .5f), sprBuyType.transform.position.y, 0);
			}
		}
	}

	/// <summary>
	/// Fills the option labels and stacks them downward. fHeight adds up the heights of shown
	/// labels, and fMove adds 20 for certain rows; both set how far down the description goes.
	/// </summary>
	void ShowOption()
	{
		string strPlus = string.Empty;
		float fMove = 0f;
		float fHeight = 0f;

		// Armor and weapon books show no option lines. The nested check also skips other books,
		// random boxes and food-court items.
		if( _tblItem.byItemType != (int)GameMain.eITEM_TYPE.ARMOR_BOOK &&
		   _tblItem.byItemType != (int)GameMain.eITEM_TYPE.WEAPON_BOOK )
		{
			if( _tblItem.byItemType != (int)GameMain.eITEM_TYPE.BOOK &&
				_tblItem.byItemType != (int)GameMain.eITEM_TYPE.RANDOM_BOX &&
			   _tblItem.byItemType != (int)GameMain.eITEM_TYPE.RANDOM_BOX_LIMIT &&
			   _tblItem.byItemType != (int)GameMain.eITEM_TYPE.RANDOM_BOX_UNLIMIT &&
				_tblItem.byItemType != (int)GameMain.eITEM_TYPE.FOODCOURT )
			{
				// An empty option name marks an unused option slot.
				if( _tblItem.OptionName(_tblItem.bBasicOptionType01) != string.Empty )
				{
					// Zero and positive values get a leading "+"; negative values already carry
					// their minus sign.
					if( _tblItem.IBasicOptionValue01 >= 0 )
						strPlus = "+";
					else
						strPlus = string.Empty;

					labelBaseOption1.text = string.Format("[FFFFFF]{0}{1}{2}", _tblItem.OptionName(_tblItem.bBasicOptionType01),
					                                      strPlus,
					                                      GetBaseOptionString(_tblItem.bBasicOptionType01, _tblItem.IBasicOptionValue01));
					// For example, a 20-pixel first line gives fHeight 20 and fMove 20.
					fHeight += labelBaseOption1.height;
					fMove += 20f;
				}

				if( _tblItem.OptionName(_tblItem.bBasicOptionType02) != string.Empty )
				{
					if( _tblItem.IBasicOptionValue02 >= 0 )
						strPlus = "+";
					else
						strPlus = string.Empty;

					labelBaseOption2.text = string.Format("[FFFFFF]{0}{1}{2}", _tblItem.OptionName(_tblItem.bBasicOptionType02),
					                                      strPlus,
					                                      GetBaseOptionString(_tblItem.bBasicOptionType02, _tblItem.IBasicOptionValue02));
				}

				if( _tblItem.OptionName(_tblItem.bBasicOptionType03) != string.Empty )
				{
					if( _tblItem.IBasicOptionValue03 >= 0 )
						strPlus = "+";
					else
						strPlus = string.Empty;

					labelBaseOption3.text = string.Format("[FFFFFF]{0}{1}{2}", _tblItem.OptionName(_tblItem.bBasicOptionType03),
					                                      strPlus,
					                                      GetBaseOptionString(_tblItem.bBasicOptionType03, _tblItem.IBasicOptionValue03));
					fHeight += labelBaseOption3.height;
					Vector3 labelPos = labelBaseOption3.transform.localPosition;
					// The third option is placed one first-line height below the first option.
					labelBaseOption3.transform.localPosition = new Vector3(labelPos.x, labelBaseOption1.transform.localPosition.y - labelBaseOption1.height, labelPos.z);
				}
				
				if( _tblItem.OptionName(_tblItem.bBasicOptionType04) != string.Empty )
				{
					if( _tblItem.IBasicOptionValue04 >= 0 )
						strPlus = "+";
					else
						strPlus = string.Empty;

					labelBaseOption4.text = string.Format("[FFFFFF]{0}{1}{2}", _tblItem.OptionName(_tblItem.bBasicOptionType04),
					                                      strPlus,
					                                      GetBaseOptionString(_tblItem.bBasicOptionType04, _tblItem.IBasicOptionValue04));
					Vector3 labelPos = labelBaseOption4.transform.localPosition;
					labelBaseOption4.transform.localPosition = new Vector3(labelPos.x, labelBaseOption2.transform.localPosition.y - labelBaseOption1.height, labelPos.z);
				}

				// Extra abilities come only from an owned EquipItem; an ability index of 0 marks
				// an empty slot.
				if( equipItem != null )
				{
					if( equipItem.byAbilIndex1 != 0 )
					{
						if( equipItem.sAblity1 >= 0 )
							strPlus = "+";
						else
							strPlus = string.Empty;
						
						labelAddOption1.text = string.Format("[10FFDB]{0}{1}{2}", _tblItem.OptionName(equipItem.byAbilIndex1),
						                                     strPlus, equipItem.sAblity1);
						Vector3 vPos = labelAddOption1.transform.localPosition;
						// The first extra ability goes below the base options, at fHeight + fMove
						// from its reset position. For example, with 20 and 20 it sits 40 lower.
						labelAddOption1.transform.localPosition = new Vector3(vPos.x, vPos.y - fHeight - fMove, vPos.z);
						fHeight += labelAddOption1.height;
						fMove += 20f;
					}
					if( equipItem.byAbilIndex2 != 0 )
					{
						if( equipItem.sAblity2 >= 0 )
							strPlus = "+";
						else
							strPlus = string.Empty;
						
						labelAddOption2.text = string.Format("[10FFDB]{0}{1}{2}", _tblItem.OptionName(equipItem.byAbilIndex2),
						                                     strPlus, equipItem.sAblity2);
						// Each following extra ability is placed one label height below the line
						// before it.
						Vector3 vPos = labelAddOption1.transform.localPosition;
						labelAddOption2.transform.localPosition = new Vector3(vPos.x, vPos.y - labelAddOption1.height, vPos.z);
						fHeight += labelAddOption2.height;
					}
					if( equipItem.byAbilIndex3 != 0 )
					{
						if( equipItem.sAblity3 >= 0 )
							strPlus = "+";
						else
							strPlus = string.Empty;
						
						labelAddOption3.text = string.Format("[10FFDB]{0}{1}{2}", _tblItem.OptionName(equipItem.byAbilIndex3),
						                                     strPlus, equipItem.sAblity3);
						Vector3 vPos = labelAddOption2.transform.localPosition;
						labelAddOption3.transform.localPosition = new Vector3(vPos.x, vPos.y - labelAddOption2.height, vPos.z);
						fHeight += labelAddOption3.height;
					}
					if( equipItem.byAbilIndex4 != 0 )
					{
						if( equipItem.sAblity4 >= 0 )
							strPlus = "+";
						else
							strPlus = string.Empty;
						
						labelAddOption4.text = string.Format("[10FFDB]{0}{1}{2}", _tblItem.OptionName(equipItem.byAbilIndex4),
						                                     strPlus, equipItem.sAblity4);
						Vector3 vPos = labelAddOption3.transform.localPosition;
						labelAddOption4.transform.localPosition = new Vector3(vPos.x, vPos.y - labelAddOption3.height, vPos.z);
						fHeight += labelAddOption4.height;
					}
				}
			}
		}

		// 설명 표기
		labelInfo.text = "[FFFFFF]" + _tblItem.szInterpretation;
		Vector3 vPosInfo = labelInfo.transform.localPosition;
		// The description sits fHeight + fMove below the first option. For example, two 20-pixel
		// lines plus 20 of fMove put it 60 lower.
		labelInfo.transform.localPosition = new Vector3(vPosInfo.x, labelBaseOption1.transform.localPosition.y - fHeight - fMove, vPosInfo.z);
		fHeight += labelInfo.height;

		if( infoType == eItemInfoType.ItemInfo )
		{
			// The random-box choice is shown only for non-gold boxes. This matches OnClickBuy,
			// which sends selector 0 for gold boxes.
			if( (_tblItem.byItemType == (int)GameMain.eITEM_TYPE.RANDOM_BOX_UNLIMIT ||
			    _tblItem.byItemType == (int)GameMain.eITEM_TYPE.RANDOM_BOX_LIMIT) &&
			   _tblItem.bCostType != (int)GameMain.eCOSTTYPE.GOLD )
			{
				labelRandomBox.gameObject.SetActive(true);
				goRandomBoxType.SetActive(true);
				Vector3 vLabelPos = labelRandomBox.transform.localPosition;
				// The caption goes below the description, because fHeight now includes labelInfo's
				// height.
				labelRandomBox.transform.localPosition = new Vector3(vLabelPos.x, labelBaseOption1.transform.localPosition.y - fHeight - fMove, vLabelPos.z);
			}
			else
			{
				if( labelRandomBox != null )
					labelRandomBox.gameObject.SetActive(false);

				if( goRandomBoxType != null )
					goRandomBoxType.SetActive(false);
			}
		}

		// Refreshing the owning panel redraws the labels after they were moved.
		if( labelInfo.panel != null )
			labelInfo.panel.Refresh();
	}

	/// <summary>
	/// Turns a raw option value into display text. Height is stored in hundredths of a centimetre
	/// and weight in grams.
	/// </summary>
	string GetBaseOptionString(int abType, int optionValue)
	{
		string strOption = string.Empty;
		switch(abType)
		{
		// For example, 15050 becomes "150.5cm ", with a trailing space.
		case (int)Ability.eByType.CZ_HEIGHT:	strOption = string.Format("{0}cm ", (optionValue * 0.01f)); break;
		// For example, 45000 becomes "45kg ".
		case (int)Ability.eByType.CZ_WEIGHT:	strOption = string.Format("{0}kg ", (optionValue * 0.001f)); break;
		default:								strOption = optionValue.ToString(); break;
		}

		return strOption;
	}

	/// <summary>
	/// Updates the random-box caption to match the checked toggle, at index i, with the text ID
	/// 20070 + i.
	/// </summary>
	public void OnChangeRandomBox()
	{
		// When called from a toggle event, the caption changes only if the toggle that fired is
		// the one now on. Switching a toggle off leaves the text unchanged.
		if( UIToggle.current != null )
		{
			for( int i=0; i<toggleRandomBoxType.Length; i++ )
			{
				if( toggleRandomBoxType[i].value )
				{
					if( toggleRandomBoxType[i] == UIToggle.current )
					{
						labelRandomBox.text = StringDefine.Get(20070 + i);
						break;
					}
				}
			}
		}
		else
		{
			// Without a current toggle, the first checked toggle sets the caption. If none is
			// checked, the text stays as it is.
			for( int i=0; i<toggleRandomBoxType.Length; i++ )
			{
				if( toggleRandomBoxType[i].value )
				{
					labelRandomBox.text = StringDefine.Get(20070 + i);
					break;
				}
			}
		}
	}
}
