/*
 * Runs one storage inventory slot. SetItem looks up the item table entry and fills the icon, grade
 * frame and count, and it clears them all when the item is null or not in the table. A click
 * selects the slot in UIManager.Inst.ngStorage, and in sell-check mode it adds item slots to the
 * sell list. The new-item badge follows isNewItem while the slot is enabled and is reset whenever
 * it is disabled.
 */
using UnityEngine;

public class InvenItem : MonoBehaviour {

	const string CHECK_ON = "Mui_Checkbox01";
	const string CHECK_OFF = "Mui_Checkbox00";

	[HideInInspector]
	public eSlotType type;

	#region Member Variable
	private EquipItem _item = null;
	private GameTableStruct.ITEM_TABLE _tblItem = null;
	private GameTableStruct.ITEM_TABLE _tblExItem = null;	// 경험치가 담길 아이템, 경험치가 있다면 있고, 없으면 null
	#endregion

	public UISprite sprImage = null;
	public UILabel labelItemCount = null;
	public UISprite sprGrade = null;
	public UISprite sprNewItem= null;
	public UISprite sprItemBackground = null;
	public UISprite sprCheck = null;

	public UIEventListener listenerOnClickItem = null;

	bool isNewItem = false;

	// Use this for initialization
	void Start () {
		listenerOnClickItem.onClick = OnClickItem;
	}

	void OnEnable()
	{
		if(sprNewItem != null) {
			if(sprNewItem.gameObject.activeSelf != isNewItem)
				sprNewItem.gameObject.SetActive(isNewItem);
		}
	}

	void OnDisable()
	{
		// Disabling the slot clears the new mark, so the badge stays hidden when the slot shows
		// again unless SetNew is called.
		isNewItem = false;
		if(sprNewItem != null) {
			if(sprNewItem.gameObject.activeSelf)
				sprNewItem.gameObject.SetActive(false);
		}
	}

	public EquipItem GetEquipItem()
	{
		return _item;
	}

	public GameTableStruct.ITEM_TABLE GetItemTable() {
		return _tblItem;
	}

	void OnClickItem(GameObject go)
	{
		// Clicks on an empty slot or on item ID 0 are ignored.
		if(_item == null || _item.dwItemID == 0) {
			return;
		}

		UIManager.Inst.ngStorage.SetSelectItem(this);
		if(UIManager.Inst.ngStorage.bSellCheckMode) {
			if(type == eSlotType.Item) {
				UIManager.Inst.ngStorage.AddSellCheck(_item.sSlot, _item.dwItemID);
			}
		}
	}

	public void SetItem(EquipItem item)
	{
		_item = item;
		bool bFind = false;
		bool bExFind = false;

		if(_item != null) {
			bFind = Managers.table.m_tbl_Item.TryGetValue(_item.dwItemID, out _tblItem);

			// 경험치 데이터 담긴 아이템이라면
			if(_item.dwExp > 0 && _item.byValue == 0) {
				if(Managers.table.m_tbl_Item.TryGetValue(_item.dwExp, out _tblExItem) == true) {
					bExFind = true;
				}
			}
		}

		if(_item != null && bFind == true) {
			this.sprImage.spriteName = bExFind == true ? _tblExItem.dwIconNumber.ToString() : _tblItem.dwIconNumber.ToString();
			// bItemRate 1 to 4 maps to grade frames 00 to 03. Any other value shows no frame.
			switch(_tblItem.bItemRate)
			{
				default:	sprGrade.spriteName = null;					break;
				case 1:		sprGrade.spriteName = "MUI_itemgrade00";		break;
				case 2:		sprGrade.spriteName = "MUI_itemgrade01";		break;
				case 3:		sprGrade.spriteName = "MUI_itemgrade02";		break;
				case 4:		sprGrade.spriteName = "MUI_itemgrade03";		break;
			}
			
			if(this.labelItemCount != null) {
				// A count of 1 or less shows no number.
				if(_item.sItemCount > 1) {
					this.labelItemCount.text = string.Format("{0}", _item.sItemCount);
				}
				else {
					this.labelItemCount.text = null;
				}
			}
		}
		else {
			_tblItem = null;
			// If the cleared slot is the storage's current selection, that selection is cleared
			// too.
			if(UIManager.Inst.ngStorage != null && UIManager.Inst.ngStorage.selectItem == this) {
				UIManager.Inst.ngStorage.SetSelectItem(null);
			}
			sprImage.spriteName = null;
			sprGrade.spriteName = null;
			if(this.labelItemCount != null) {
				this.labelItemCount.text = null;
			}
		}
	}

	public void SetNew(bool bNew)
	{
		isNewItem = bNew;

		if(sprNewItem != null) {
			if(sprNewItem.gameObject.activeSelf != isNewItem)
				sprNewItem.gameObject.SetActive(isNewItem);
		}
	}

	public void SellItem(short count)
	{
		// Selling a count of 0, or the whole stack or more, empties the slot. Otherwise only the
		// label changes, so holding 5 and selling 2 shows "3" while _item.sItemCount stays the
		// same.
		if(count == 0 || ( _item.sItemCount - count ) <= 0)
		{
			SetItem(null);
		}
		else {
			if(labelItemCount != null) {
				labelItemCount.text = (_item.sItemCount - count).ToString();
			}
		}
		SetNew(false);
	}

	public void UpdateItem() {
		SetItem(_item);
	}

	public bool IsNew() {
		return isNewItem;
	}

	public void SellCheckMode(bool bActive) {
		// The check mark appears only on a slot that holds at least one item.
		if(sprCheck && _item != null && _item.sItemCount > 0)
			sprCheck.gameObject.SetActive(bActive);
	}

	public void SetSellCheck(bool bCheck) {
		if(sprCheck)
			sprCheck.spriteName = bCheck ? CHECK_ON : CHECK_OFF;
	}
}
