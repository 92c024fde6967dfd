/*
 * Fills a furniture card in one of two layouts: a full card with a name and up to four ability
 * lines at height 196, or a short purchase card at height 120. Both SetData overloads look the
 * item up in the same item table but read different source fields. SetBuyData clears the name and
 * options, and each SetData clears the buy label, so whichever call runs last decides the layout.
 */
using UnityEngine;

public class NGFurnitureItem : MonoBehaviour
{
	public   UIEventListener eventListener;
	public   UILabel labelItemName;
	public   UILabel labelBuy;
	public   UISprite itembg;
	/// <summary>
	/// The code writes indices 0 to 3, so the assigned array needs at least four labels.
	/// </summary>
	public   UILabel[] labelOption = new UILabel[4];

	public NGFurnitureItem()
	{
	}

	public void SetData (EquipItem item)
	{
		GameTableStruct.ITEM_TABLE value;
		// An item ID missing from the table returns before any label or the height is touched.
		if (!Managers.table.m_tbl_Item.TryGetValue (item.dwItemID, out value)) {
			return;
		}
		GameTableStruct.ITEM_TABLE value2 = null;
		bool flag = false;
		// A positive dwExp is treated as a second item ID; only its name replaces the base name,
		// while option names still come from the base item's row.
		if (item.dwExp > 0) {
			if (Managers.table.m_tbl_Item.TryGetValue (item.dwExp, out value2)) {
				flag = true;
			}
		}
		labelBuy.text = string.Empty;
		itembg.height = 196;

		string text = string.Empty;
		labelItemName.text = ((!flag) ? value.szName : value2.szName);
		// An ability index of 0 marks an empty slot and blanks its label.
		if (item.byAbilIndex1 != 0) {
			// Non-negative values get an explicit plus and negatives keep their own minus, e.g. 5
			// shows +5 and -3 shows -3.
			text = ((item.sAblity1 < 0) ? string.Empty : "+");
			labelOption [0].text = string.Format ("[80ff40]{0}{1}{2} ", value.OptionName (item.byAbilIndex1), text, item.sAblity1);
		} else {
			labelOption [0].text = string.Empty;
		}
		if (item.byAbilIndex2 != 0) {
			text = ((item.sAblity2 < 0) ? string.Empty : "+");
			labelOption [1].text = string.Format ("[80ff40]{0}{1}{2} ", value.OptionName (item.byAbilIndex2), text, item.sAblity2);
		} else {
			labelOption [1].text = string.Empty;
		}
		if (item.byAbilIndex3 != 0) {
			text = ((item.sAblity3 < 0) ? string.Empty : "+");
			labelOption [2].text = string.Format ("[80ff40]{0}{1}{2} ", value.OptionName (item.byAbilIndex3), text, item.sAblity3);
		} else {
			labelOption [2].text = string.Empty;
		}
		if (item.byAbilIndex4 != 0) {
			text = ((item.sAblity4 < 0) ? string.Empty : "+");
			labelOption [3].text = string.Format ("[80ff40]{0}{1}{2} ", value.OptionName (item.byAbilIndex4), text, item.sAblity4);
		} else {
			labelOption [3].text = string.Empty;
		}
	}

	/// <summary>
	/// Same layout as the EquipItem overload, but it reads the dwAblity fields and has no
	/// second-name lookup.
	/// </summary>
	public void SetData (SimpleItemData item)
	{
		GameTableStruct.ITEM_TABLE value;
		if (!Managers.table.m_tbl_Item.TryGetValue (item.dwItemID, out value)) {
			return;
		}
		labelBuy.text = string.Empty;
		itembg.height = 196;
		string text = string.Empty;
		labelItemName.text = value.szName;
		if (item.byAbilIndex1 != 0) {
			text = ((item.dwAblity1 < 0) ? string.Empty : "+");
			labelOption [0].text = string.Format ("[80ff40]{0}{1}{2} ", value.OptionName (item.byAbilIndex1), text, item.dwAblity1);
		} else {
			labelOption [0].text = string.Empty;
		}
		if (item.byAbilIndex2 != 0) {
			text = ((item.dwAblity2 < 0) ? string.Empty : "+");
			labelOption [1].text = string.Format ("[80ff40]{0}{1}{2} ", value.OptionName (item.byAbilIndex2), text, item.dwAblity2);
		} else {
			labelOption [1].text = string.Empty;
		}
		if (item.byAbilIndex3 != 0) {
			text = ((item.dwAblity3 < 0) ? string.Empty : "+");
			labelOption [2].text = string.Format ("[80ff40]{0}{1}{2} ", value.OptionName (item.byAbilIndex3), text, item.dwAblity3);
		} else {
			labelOption [2].text = string.Empty;
		}
		if (item.byAbilIndex4 != 0) {
			text = ((item.dwAblity4 < 0) ? string.Empty : "+");
			labelOption [3].text = string.Format ("[80ff40]{0}{1}{2} ", value.OptionName (item.byAbilIndex4), text, item.dwAblity4);
		} else {
			labelOption [3].text = string.Empty;
		}
	}

	public void SetBuyData (string szName)
	{
		labelBuy.text = szName + "뽑기";
		itembg.height = 120;
		labelItemName.text = string.Empty;
		// All four option labels are cleared so none from an earlier SetData remains on the short
		// card.
		for (int i = 0; i < 4; i++) {
			labelOption [i].text = string.Empty;
		}
	}
}
