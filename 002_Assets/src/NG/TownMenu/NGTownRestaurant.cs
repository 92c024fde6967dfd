/*
 * Restaurant menu: opening it shows an empty selection, SetReatauranStart fills the food slots
 * from store entries on tab 11, SetItemInfo shows the picked dish, and the order button buys one
 * of it and advances the dialog.
 */
using UnityEngine;

// 마을 식당: 요리 목록(요리 상점 탭 11)에서 고른 요리를 주문하고 대화를 이어간다.
public class NGTownRestaurant : MonoBehaviour
{
	const byte COOK_TAB = 11;

	public GameObject goMenu;
	public UITexture texFace;
	public UILabel labelName;
	public UILabel labelPrice;
	public UILabel labelInfo;
	public UIEventListener listenerOrder;
	public ShopItem[] foodItems;		// 요리 목록 칸

	GameTableStruct.ITEM_TABLE tblFood;

	void Awake()
	{
		listenerOrder.onClick = OnClickOrder;
	}

	void OnEnable()
	{
		goMenu.SetActive(false);
		tblFood = null;
		labelName.text = null;
		labelPrice.text = null;
		labelInfo.text = null;
	}

	public void SetReatauranStart()
	{
		goMenu.SetActive(true);
		int n = 0;
		// Entries beyond the number of slots are skipped, and unused slots keep whatever they
		// showed before.
		foreach (GameTableStruct.STORE_TABLE store in Managers.table.m_tbl_Store.Values)
			if (store.bItemTapType == COOK_TAB && n < foodItems.Length)
				foodItems[n++].SetItem(store);
	}

	public void SetTexFace(Texture tex)
	{
		texFace.mainTexture = tex;
	}

	/// <summary> 목록에서 고른 요리 </summary>
	public void SetItemInfo(GameTableStruct.ITEM_TABLE tbl)
	{
		tblFood = tbl;
		labelName.text = tbl.szName;
		labelPrice.text = string.Format("{0:N0}", tbl.dwBuyPrice);
		labelInfo.text = tbl.szInterpretation;
	}

	void OnClickOrder(GameObject go)
	{
		// Nothing is sent until a dish has been picked since the last OnEnable.
		if (tblFood == null)
			return;
		Managers.Packet.SendStoreBuy(COOK_TAB, (int)tblFood.dwID, 1);
		goMenu.SetActive(false);
		Managers.uiDialog.NextData();
	}

	public void funcClose()
	{
		gameObject.SetActive(false);
	}
}
