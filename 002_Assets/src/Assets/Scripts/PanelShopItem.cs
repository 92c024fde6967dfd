/*
 * Builds the item list for one shop tab: it creates a copy of a template object for each store
 * table row and places each copy in an NGUI grid. Start picks the rows for the panel's tab from
 * TableHelper and calls UpdateItem. UpdateItem creates a clone for each row, gives the row to the
 * clone's ShopItem and keeps that ShopItem in items. OnEnable later walks items to refresh their
 * gold prices. SetTapList replaces the whole list from outside: it destroys the active clones,
 * clears both lists, rebuilds, sets the scroll offset and attaches one click handler to every
 * item.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelShopItem : MonoBehaviour {
    /// <summary>
    /// PanelShop.SetTab reads this to choose which group of tab toggles is shown when this panel's
    /// tab opens.
    /// </summary>
    public NGShop.eGroupType    gropType;

    public NGShop.eShopTab	    panelType;

    public UIGrid				grid;
	public GameObject           gridItemObj;

	public float                itemSize;		// ItemObj의 Scale 정보 ( 당분간 Setting 할일 없을 듯 해서 public )
	public float                firstPos;		// 첫번째 Page Scroll시 기준이 되는 x 좌표
	public float                secondPos;		// 두번째 Page Scroll시 기준이 되는 x 좌표

	private UIPanel             _panel;
	private UIScrollView        _dragPanel;

	/// <summary>
	/// Rows currently shown. Row i becomes the grid child named by i, and its ShopItem sits at
	/// items[i].
	/// </summary>
	private List<GameTableStruct.STORE_TABLE> tapList = new List<GameTableStruct.STORE_TABLE>();

	/// <summary>
	/// Filled by UpdateItem in row order. Cleared only by SetTapList, so that clearing and the
	/// removal of the clones stay together.
	/// </summary>
	private List<ShopItem> items = new List<ShopItem>();

	bool Horisontal = true;
	float _gridLen;
	int _gridItemsLen;
	int _gridItemsCount;

	void Awake()
	{
		_panel = gameObject.GetComponent<UIPanel>();
		_dragPanel = gameObject.GetComponent<UIScrollView>();
	}
	
	void Start()
	{
		switch(panelType)
		{
            case NGShop.eShopTab.Dress:			tapList.AddRange(TableHelper.GetStoreTabType(2));				break;
            case NGShop.eShopTab.Furniture:		tapList.AddRange(TableHelper.GetStoreTabType(5));				break;
            case NGShop.eShopTab.Consumption:	tapList.AddRange(TableHelper.GetStoreTabType(4));				break;
            case NGShop.eShopTab.Gold:			tapList.AddRange(TableHelper.GetStoreTabType(8));				break;
            case NGShop.eShopTab.Tiara:			tapList.AddRange(TableHelper.GetStoreTabType(7));				break;
            case NGShop.eShopTab.Ruby:			tapList.AddRange(TableHelper.GetStoreTabType(9));				break;
            case NGShop.eShopTab.Cook:			tapList.AddRange(TableHelper.GetStoreTabType(11));				break;
            case NGShop.eShopTab.NormalQuest:	tapList.AddRange(TableHelper.GetStoreTabType(12));				break;
            case NGShop.eShopTab.Event:			tapList.AddRange(TableHelper.GetStoreTabType(13));				break;
            case NGShop.eShopTab.Gift:			tapList.AddRange(TableHelper.GetStoreTabType(16));				break;
            // Custom loads no rows here and skips UpdateItem, so the grid stays empty until
            // SetTapList supplies rows. A tab value not listed in the switch leaves tapList empty,
            // so UpdateItem creates nothing.
            case NGShop.eShopTab.Custom:		return;
		}

		UpdateItem();
	}

	void UpdateItem()
	{
        for (int i = 0; i < tapList.Count; ++i)
        {
            GameObject t = Instantiate(gridItemObj) as GameObject;
            // Two-digit, zero-padded index, for example 3 becomes "03". Names therefore compare in
            // index order as strings up to index 99.
            t.name = string.Format("{0:D2}", i);
            t.transform.parent = grid.transform;
            t.transform.localPosition = Vector3.zero;

            int row = 0;
            int col = 0;

            // With maxPerLine 3 and i = 5, row = 1 and col = 2. With maxPerLine 0 every item goes
            // on one line, so row = i and col = 0.
            if (grid.maxPerLine > 0)
            {
                row = i / grid.maxPerLine;
                col = i % grid.maxPerLine;
            }
            else
            {
                row = i;
                col = 0;
            }

            Transform myTrans = t.transform;
            float z = myTrans.localPosition.z;

            // A Horizontal grid puts row on x, and a vertical grid puts col on x. With cellWidth
            // 100, cellHeight 50 and i = 5 as above, Horizontal gives (100, -100, z) and vertical
            // gives (200, -50, z).
            myTrans.localPosition = (grid.arrangement == UIGrid.Arrangement.Horizontal) ?
                new Vector3(grid.cellWidth * row, -grid.cellHeight * col, z) :
                new Vector3(grid.cellWidth * col, -grid.cellHeight * row, z);

            ShopItem item = t.GetComponent<ShopItem>();
            item.SetItem(tapList[i]);
            items.Add(item);

            // Activated only after the data is set. SetTapList counts only active children as
            // clones, so an inactive template under the grid survives a rebuild.
            t.SetActive(true);
        }

        grid.Reposition();
	}

	/// <summary>
	/// Items exist only after Start or SetTapList has run, so the first enable before Start
	/// refreshes nothing.
	/// </summary>
	void OnEnable()
	{
		for(int i = 0; i < items.Count; ++i)
		{
			items[i].UpdateGoldPrice();
		}
	}

	//==============================================
	//
	//	Setting Scroll View
	//
	//==============================================
	public void SetTapList(List<GameTableStruct.STORE_TABLE> tapList, UIEventListener.VoidDelegate onClick)
	{
		// Runs backward because DestroyImmediate removes the child at once and shifts the later
		// indices down. Inactive children are kept.
		for (int i = grid.transform.childCount - 1; i >= 0; --i)
        {
            if (grid.transform.GetChild(i).gameObject.activeSelf)
                DestroyImmediate(grid.transform.GetChild(i).gameObject);
        }
        this.tapList.Clear();
        items.Clear();

        this.tapList.AddRange(tapList);

        UpdateItem();

        UIScrollView scrollview = gameObject.GetComponent<UIScrollView>();
        if (scrollview)
        {
            // A single item gets a horizontal drag amount of 0.5. Any other count, including zero,
            // gets 0.
            scrollview.SetDragAmount((tapList.Count == 1) ? 0.5f : 0f, 0f, false);
        }

        // Assigning with = replaces any earlier handler, so every active item ends up sharing this
        // one callback.
        for (int i = 0; i < grid.transform.childCount; ++i)
        {
            Transform child = grid.transform.GetChild(i);
            if (child.gameObject.activeSelf)
                UIEventListener.Get(child.gameObject).onClick = onClick;
        }
    }

	public void SetTapListRandom(List<GameTableStruct.STORE_TABLE> tapList, UIEventListener.VoidDelegate onClick, GameObject obj)
	{
		SetTapList(tapList, onClick);

		// Adds with += on obj, so each call adds another copy of onClick to obj.
		UIEventListener.Get(obj).onClick += onClick;
	}
}
