/*
 * Shows one store entry. SetItem looks the item up and fills the name, icon, grade frame, lock
 * marker, count, option text and price. UpdateGoldPrice can be rerun later to refresh a gold price
 * discounted by the child's PersonalConnection ability. A click goes to the restaurant panel while
 * that panel is active; otherwise it shows a locked message or hands the item to the shop's info
 * panel.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
	GameTableStruct.STORE_TABLE _storeItem;
	GameTableStruct.ITEM_TABLE	_tblItem;
	
	public GameTableStruct.ITEM_TABLE	tblItem	{ get {return _tblItem;} }
	
	public UISprite		sprImage;
	public UILabel		labelItemCount;
	public UISprite		sprGrade;
	public UISprite		sprPrice;
	public UISprite		sprLock = null;
	
	public UILabel		labelItemName;
	public UILabel		labelOption;
	public UILabel		labelPrice;
	public UIEventListener	listenerOnClickItem;
	public Vector3	pos;
	public Transform myTransform;

	void Awake()
	{
		myTransform = gameObject.transform;
	}

	void Start()
	{
		// Keeps any handler already assigned to the listener and only adds OnClickItem when none
		// is set.
		if (listenerOnClickItem.onClick == null) listenerOnClickItem.onClick = OnClickItem;
	}

	void Update ()
	{
		// Copies the world position into the public pos field every frame.
		pos = transform.position;
	}

	void OnClickItem(GameObject go)
	{
		// Ignores clicks before SetItem has run and entries whose item index is 0.
		if (_storeItem == null || _storeItem.dwItemIndex == 0) return;

		if (UIManager.Inst.ngTownRestaurant != null)
		{
			if (UIManager.Inst.ngTownRestaurant.gameObject.activeSelf) 	
			{
				// While the restaurant panel is active the item goes there, and the lock check
				// below is skipped.
				UIManager.Inst.ngTownRestaurant.SetItemInfo(_tblItem);
				return;	
			}
		}
		if (sprLock != null)
		{
			if(sprLock.gameObject.activeSelf)	
			{
				NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(4122), NGMessageBox.eMessageBoxType.okey, null);			
				return;
			}
		}
		UIManager.Inst.ngShop.panelItemInfo.SetItemInfo(_tblItem);
	}

	public void SetItem(GameTableStruct.STORE_TABLE storeItem)
	{
		_storeItem = storeItem;
		
		// When the item is not in the table, the method returns and leaves every label as it was.
		if (!Managers.table.m_tbl_Item.TryGetValue((int)storeItem.dwItemIndex, out _tblItem)) return;
		labelItemName.text = _tblItem.szName;
		sprImage.spriteName = _tblItem.dwIconNumber.ToString();

		// bItemRate 1 to 4 maps to grade sprites 00 to 03; any other value clears the frame.
		switch (_tblItem.bItemRate)
		{
		case 1:
			sprGrade.spriteName = "MUI_itemgrade00";
			break;
		case 2:
			sprGrade.spriteName = "MUI_itemgrade01";
			break;
		case 3:
			sprGrade.spriteName = "MUI_itemgrade02";
			break;
		case 4:
			sprGrade.spriteName = "MUI_itemgrade03";
			break;
		default:
			sprGrade.spriteName = null;
			break;
		}
		
		bool isLockItem = false;
		// Only the first store entry found for this item decides the lock, and it locks only when
		// that entry's tab type is 5.
		foreach (GameTableStruct.STORE_TABLE v in Managers.table.m_tbl_Store.Values)
		{
			if (v.dwItemIndex == _tblItem.dwID)
			{
				if (v.bItemTapType == 5) isLockItem = true;
				break;
			}
		}
		if (isLockItem)
		{
			if (sprLock != null)
			{
				GameTableStruct.PMO_FAMILY_TABLE tblFamily;
				// The lock shows when the item's bFamilyIndex is above the player's FamilyRank. If
				// that index has no family-table entry, sprLock keeps its previous state.
				if (Managers.table.m_tbl_Family.TryGetValue(_tblItem.bFamilyIndex, out tblFamily))
				{
					if (_tblItem.bFamilyIndex > Managers.FamilyData.FamilyRank)
					{
						sprLock.gameObject.SetActive(true);
					}
					else
					{
						sprLock.gameObject.SetActive(false);
					}
				}
			}
		}
		else
		{
			if (sprLock != null)
			{
				sprLock.gameObject.SetActive(false);
			}
		}
		
		// A count of 0 or 1 shows no count text.
		if (_storeItem.dwItemCount > 1)
		{
			labelItemCount.text = _storeItem.dwItemCount.ToString();
		}
		else
		{
			labelItemCount.text = null;
		}

		ShowOption();
		
		switch (_tblItem.bCostType)
		{
		case 1:
			UpdateGoldPrice();
			break;
		case 2:
			sprPrice.spriteName = "MUI_shopicon02";
			labelPrice.text = string.Format("{0:N0}", _tblItem.dwBuyPrice);
			break;
		case 3:
			sprPrice.spriteName = "MUI_shopicon03";
			labelPrice.text = TableHelper.GetCashPrice(_tblItem.dwBuyPrice);
			break;
		// Unknown cost types clear both the price icon and the price text.
		default:
			sprPrice.spriteName = null;
			labelPrice.text = null;
			break;
		}
	}
	
	public void UpdateGoldPrice()
	{
		// Returns when SetItem has not found an item.
		if (_tblItem == null)
			return;
		
		if (_tblItem.bCostType == 1)
		{
			sprPrice.spriteName = "MUI_shopicon01";
			uint gold = _tblItem.dwBuyPrice;
			float per = 0.0f;
			// The ability is truncated to whole hundreds, and each hundred takes 5% off. For
			// example, 350 becomes 300, giving per = 15 and total = 0.85, so 1000 gold shows 850.
			per = (short)Managers.FamilyData.child.ability.GetAbility(AbilityType.PersonalConnection);
			per = (int)per / 100 * 100;
			per *= 0.05f;
			float total = (1.0f - 0.01f * per);
			gold = (uint)Mathf.RoundToInt((int)gold * total);
			labelPrice.text = gold.ToString();	
		}
	}

	void ShowOption()
	{
		string op = string.Empty;
		string str = string.Empty;

		// Cleared first because the lines below append with +=.
		labelOption.text = null;
		// Items of these types skip the option lines and show only the explanation.
		if (_tblItem.byItemType != 66 &&
		    _tblItem.byItemType != 69 && 
		    _tblItem.byItemType != 74 && 
		    _tblItem.byItemType != 32 &&
		    _tblItem.byItemType != 83 &&
		    _tblItem.byItemType != 87 &&
		    _tblItem.byItemType != 78 &&
		    _tblItem.byItemType != 65) 
		{
			if (_tblItem.OptionName(_tblItem.bBasicOptionType01) != string.Empty)
			{
				// Non-negative values get a leading "+", and negative values keep their own minus
				// sign.
				op = _tblItem.IBasicOptionValue01 < 0 ? string.Empty : "+";
				// [FFFFFF] is an NGUI colour tag that renders the text that follows in white.
				str += string.Format("[FFFFFF]{0}{1}{2} ", _tblItem.OptionName(_tblItem.bBasicOptionType01),
						    op, GetBaseOptionString(_tblItem.bBasicOptionType01, _tblItem.IBasicOptionValue01));
			}

			if (_tblItem.OptionName(_tblItem.bBasicOptionType02) != string.Empty)
			{
				op = _tblItem.IBasicOptionValue02 < 0 ? string.Empty : "+";
				str += string.Format("[FFFFFF]{0}{1}{2} ", _tblItem.OptionName(_tblItem.bBasicOptionType02),
						    op, GetBaseOptionString(_tblItem.bBasicOptionType02, _tblItem.IBasicOptionValue02));
			}

			if (_tblItem.OptionName(_tblItem.bBasicOptionType03) != string.Empty)
			{
				op = _tblItem.IBasicOptionValue03 < 0 ? string.Empty : "+";
				str += string.Format("[FFFFFF]{0}{1}{2} ", _tblItem.OptionName(_tblItem.bBasicOptionType03),
						    op, GetBaseOptionString(_tblItem.bBasicOptionType03, _tblItem.IBasicOptionValue03));
			}

			if (_tblItem.OptionName(_tblItem.bBasicOptionType04) != string.Empty)
			{
				op = _tblItem.IBasicOptionValue04 < 0 ? string.Empty : "+";
				str += string.Format("[FFFFFF]{0}{1}{2} ", _tblItem.OptionName(_tblItem.bBasicOptionType04),
						    op, GetBaseOptionString(_tblItem.bBasicOptionType04, _tblItem.IBasicOptionValue04));
			}

			if (str.Length > 0)
			{
				labelOption.text += str;
			}
		}
		
		labelOption.text += "[FFFFFF]" + _tblItem.szExplanation;
	}

	string GetBaseOptionString(int abType, int optionValue)
	{
		string retVal = string.Empty;
		
		switch (abType)
		{
		// Type 73 is scaled by 0.01 and shown in cm, so 1750 gives "17.5cm ". Type 74 is scaled by
		// 0.001 in kg, so 2500 gives "2.5kg ". Any other type shows the raw value.
		case 73	:	retVal = string.Format("{0}cm ", optionValue * 0.01f); break;
		case 74 	:	retVal = string.Format("{0}kg ", optionValue * 0.001f); break;
		default :	retVal = string.Format("{0}", optionValue); break;
		}

		return retVal;
	}
}
