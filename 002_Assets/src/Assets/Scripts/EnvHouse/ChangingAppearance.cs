/*
 * Builds clickable markers in the world for the equipped furniture and interior-material items of
 * the player's room or a visited friend's room. In the player's own room it also adds buy markers
 * for empty house slots. Each marker is named after its position-table row, and two dictionaries
 * map that name to slot data (dicFD) or to a buy slot (dicFurnitureBuy). Clicks open the CAWindow
 * (ChangeWnd); in a friend's room they instead toggle a friend menu, whose buy and rent actions
 * read the last clicked marker name. ShowFurniture switches this overlay and the rest of the room
 * HUD in opposite directions, and ParserChangeAppearance handles a change result by refreshing the
 * cloth icons and rebuilding the markers.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangingAppearance : MonoBehaviour
{
    public GameObject infoItem;
    public GameObject ChangeWnd;
    public GameObject ChangeCloth;
    public GameObject FriendMenu;

    public GameObject FurnitureInfo;
    /// <summary>
    /// Parent of all generated markers; destroyed and recreated on every SetFurniture call.
    /// </summary>
    private GameObject Furniture;

    /// <summary>
    /// Slot id, item grade, and bLeft, which is true when the player's x position is greater than
    /// the marker's x.
    /// </summary>
    public class FurnitureData
    {
        public byte bySlot;
        public byte byGrade;
        public bool bLeft;

        public FurnitureData(byte slot, byte grade, bool left)
        {
            bySlot = slot;
            byGrade = grade;
            bLeft = left;
        }
    }


    /// <summary>
    /// Marker name to data; markers that share a table name overwrite each other's entry.
    /// </summary>
    private Dictionary<string, FurnitureData> dicFD = new Dictionary<string, FurnitureData>();
    /// <summary>
    /// Name of the last clicked marker; OnFriendItemBuy and OnFriendItemRent rely on it, so a
    /// marker click must come first.
    /// </summary>
    private string furnitureName = string.Empty;

    /// <summary>
    /// Buy-marker name to the house slot it would fill; filled only in the player's own room.
    /// </summary>
    private Dictionary<string, short> dicFurnitureBuy = new Dictionary<string, short>();

    void SetFurniture()
    {
        // Both the data and the old marker tree are discarded, so lookups never point at destroyed
        // markers.
        dicFD.Clear();
        if(Furniture != null)
        {
            Destroy(Furniture);
            Furniture = null;
        }
        
        Furniture = new GameObject("Furniture");
        Furniture.transform.parent = gameObject.transform.FindChild("FurnitureInfo");

        GameObject instanceObj;
        GameTableStruct.FURNITUREINFOPOS_TABLE tblData;
        List<NGFurnitureItem> list = new List<NGFurnitureItem>() ;
        // Shared across the loop iterations; when no self entity exists, it keeps the previous
        // marker's value.
        bool left = false;
        if (Managers.FriendRoomData.bIsFrienRoom)
        {
            foreach (SimpleItemData value in Managers.FriendRoomData.data.equipItem)
            {
                // Skips items that are neither furniture nor interior material.
                if (false == EnvHouseCommon.IsFurnitureItem(value.dwItemID))
                {
                    if (false == EnvHouseCommon.IsInteriorMaterialItem(value.dwItemID))
                    {
                        continue;
                    }
                }

                // Items missing from the item table are skipped, because the grade lookup below
                // uses the indexer.
                if (Managers.table.m_tbl_Item.ContainsKey(value.dwItemID) == false)
                {
                    continue;
                }

                byte slot = TableHelper.GetItemType(value.dwItemID);

                // An item whose slot has no position row gets no marker.
                if (Managers.table.m_tbl_FurnitureInfoPos.TryGetValue(slot, out tblData))
                {
                    instanceObj = Instantiate(infoItem, new Vector3(tblData.fX, tblData.fY, tblData.fZ), Quaternion.identity) as GameObject;
                    instanceObj.transform.localScale = new Vector3(tblData.fScale, tblData.fScale);
                    instanceObj.name = tblData.szName;
                    instanceObj.transform.parent = Furniture.transform;
                    instanceObj.SetActive(true);
                    instanceObj.GetComponent<NGFurnitureItem>().SetData(value);
                    UIEventListener.Get(instanceObj).onClick = funcFurnitureInfoClick;

                    if(EntityMgr.Instance.GetEntityMySelf() != null)
                    {                        
                        // Example: player x 3 and marker x 1 give 3 − 1 > 0, so left is true.
                        left = EntityMgr.Instance.GetEntityMySelf().m_vPos.x - tblData.fX > 0;
                    }

                    dicFD[instanceObj.name] = new FurnitureData(slot, Managers.table.m_tbl_Item[value.dwItemID].bItemRate, left);
                    list.Add(instanceObj.GetComponent<NGFurnitureItem>());
                }

            }

        }
        else
        {
            foreach (KeyValuePair<short, EquipItem> value in EntityMgr.Instance.playerInventory.EquipItemList)
            {
                if (EnvHouseCommon.IsFurnitureItem(value.Value.dwItemID) || EnvHouseCommon.IsInteriorMaterialItem(value.Value.dwItemID))
                {
                    if (Managers.table.m_tbl_FurnitureInfoPos.TryGetValue((byte)value.Value.sSlot, out tblData))
                    {
                        instanceObj = Instantiate(infoItem, new Vector3(tblData.fX, tblData.fY, tblData.fZ), Quaternion.identity) as GameObject;
                        instanceObj.transform.localScale = new Vector3(tblData.fScale, tblData.fScale);
                        instanceObj.name = tblData.szName;
                        instanceObj.transform.parent = Furniture.transform;
                        instanceObj.SetActive(true);
                        instanceObj.GetComponent<NGFurnitureItem>().SetData(value.Value);
                        UIEventListener.Get(instanceObj).onClick = funcFurnitureInfoClick;

                        if (EntityMgr.Instance.GetEntityMySelf() != null)
                        {
                            left = EntityMgr.Instance.GetEntityMySelf().m_vPos.x - tblData.fX > 0;
                        }

                        dicFD[instanceObj.name] = new FurnitureData((byte)value.Value.sSlot, Managers.table.m_tbl_Item[value.Value.dwItemID].bItemRate, left);
                        list.Add(instanceObj.GetComponent<NGFurnitureItem>());

                        // During the common tutorial, the marker for position row 13 is remembered
                        // for funcTutoFurnitureInfoClick.
                        if(Managers.FamilyData.bCommonTutorial)
                        {
                            if (tblData.dwID == 13)
                            {
                                tutoObj = instanceObj;
                            }
                        }
                        
                    }
                }
            }

            // buy hidden info
            dicFurnitureBuy.Clear();
            // Eighteen candidate slots: 0–15 are skipped when EquipHouseItems has an item there,
            // and 16 and 17 are skipped when equip slots 11 and 12 are filled.
            for (int i = 0; i < 18; i++)
            {
                if (i < 16)
                {
                    if (EnvHouseCommon.EquipHouseItems[i] != null)
                    {
                        continue;
                    }
                }
                if (i == 16)
                {  
                    if(EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey((short)11))
                    {
                        continue;
                    }
                }
                if(i == 17)
                {
                    if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey((short)12))
                    {
                        continue;
                    }
                }

                // ConvertIconSlot turns the loop index into the position-table key, and slots
                // above the family's rank get no buy marker.
                if (Managers.table.m_tbl_FurnitureInfoPos.TryGetValue((int)EnvHouseCommon.ConvertIconSlot(i), out tblData))
                {
                    // Rank Check
                    if (tblData.byFamilyRank > Managers.FamilyData.FamilyRank)
                        continue;

                    // Buy markers are placed at half the table's Y height, unlike equipped-item
                    // markers.
                    instanceObj = Instantiate(infoItem, new Vector3(tblData.fX, tblData.fY / 2.0f, tblData.fZ), Quaternion.identity) as GameObject;
                    instanceObj.transform.localScale = new Vector3(tblData.fScale, tblData.fScale);
                    instanceObj.name = tblData.szName;
                    instanceObj.transform.parent = Furniture.transform;
                    instanceObj.SetActive(true);
                    instanceObj.GetComponent<NGFurnitureItem>().SetBuyData(tblData.szName);
                    UIEventListener.Get(instanceObj).onClick = funcFurnitureBuyClick;
                    dicFurnitureBuy[instanceObj.name] = (short)EnvHouseCommon.ConvertIconSlot(i);
                    list.Add(instanceObj.GetComponent<NGFurnitureItem>());
                }
            }
        }

        // 그리는 순서 변경
        list.Sort(CompareOrderMagnitude);

        for ( int i = 0 ; i < list.Count ; ++i )
        {
            UIPanel panel = list[i].GetComponentInChildren<UIPanel>();
            if(panel)
                panel.depth = i;
        }

        HideFriendMenu();
    }



    /// <summary>
    /// NGFurnitureItem중 3D좌표가 가장 큰 것부터 작은 녀석 농림 순서로 정렬
    /// </summary>
    /// <param name="m1">The first item.</param>
    /// <param name="m2">The second item.</param>
    /// <returns></returns>
    private static int CompareOrderMagnitude(NGFurnitureItem m1, NGFurnitureItem m2)
    {
        // Distances are compared in reverse order (m2 to m1), which gives a descending sort by
        // distance from the main camera.
        var m1Dis = (Camera.main.transform.position - m1.transform.position).magnitude;
        var m2Dis = (Camera.main.transform.position - m2.transform.position).magnitude;
        return m2Dis.CompareTo(m1Dis);
    }

    /// <summary>
    /// Ignored while the emotion UI is open, while room input is pressed, or while the change
    /// window is already open.
    /// </summary>
    void funcFurnitureBuyClick(GameObject obj)
    {
        if (UIManager.Inst.ngEmotion.gameObject.activeSelf)
        {
            return;
        }
		
		if (UIManager.Inst.ngRoomInput.bInputPressed)
		{
			return;
		}

        if (ChangeWnd.activeSelf)
            return;

        ChangeWnd.SetActive(true);
        // Only buy markers use this handler, so their names are always present in dicFurnitureBuy.
        ChangeWnd.GetComponent<CAWindow>().SetSelectBuyData(obj.name, dicFurnitureBuy[obj.name]);
        FurnitureInfo.SetActive(false);
    }

    public void funcFurnitureInfoClick(GameObject obj)
    {
        if (UIManager.Inst.ngEmotion.gameObject.activeSelf)
        {
            return;
        }

		if (UIManager.Inst.ngRoomInput.bInputPressed)
		{
			return;
		}

        // Stored before the friend-room check so the friend menu actions know which marker they
        // refer to.
        furnitureName = obj.name;

        if (Managers.FriendRoomData.bIsFrienRoom)
        {
            // Each click toggles the menu, and it is moved to the touch position only when it
            // becomes visible.
            FriendMenu.SetActive(!FriendMenu.activeSelf);
            if (FriendMenu.activeSelf)
            {
                FriendMenu.transform.localPosition = UIManager.Inst.uiCamera.cachedCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
            }
            return;
        }

        // This value is overwritten by TryGetValue, so an unknown name does nothing.
        FurnitureData fd = new FurnitureData(0, 0, false);


        if (dicFD.TryGetValue(furnitureName, out fd))
        {
            if (ChangeWnd.activeSelf) return;
            ChangeWnd.SetActive(true);
            ChangeWnd.GetComponent<CAWindow>().SetData(fd, false, false);
            FurnitureInfo.SetActive(false);
        }
    }

    public void ShowFurniture(bool bShow)
    {
		// Showing or hiding is skipped entirely while room input is pressed.
		if (UIManager.Inst.ngRoomInput.bInputPressed)
		{
			return;
		}

        if (bShow)
        {
            SetFurniture();
        }
        else
        {
            // Hiding destroys the markers, and showing again rebuilds them from the current
            // equipment.
            Destroy(Furniture);
            Furniture = null;
        }

        if (FurnitureInfo.activeSelf != bShow)
        {
            FurnitureInfo.SetActive(bShow);
        }

        // The HUD parts are the inverse of bShow; the room menu or the friend menu is chosen by
        // room type, and each optional panel is checked for null.
        UIManager.Inst.ngHelpOut.gameObject.SetActive(!bShow);
        if (UIManager.Inst.ngStatus != null)
        {
            UIManager.Inst.ngStatus.gameObject.SetActive(!bShow);
        }

        if (Managers.FriendRoomData.bIsFrienRoom)
        {
            if (UIManager.Inst.ngFriendMenu != null)
            {
                UIManager.Inst.ngFriendMenu.gameObject.SetActive(!bShow);
            }
        }
        else
        {
            if (UIManager.Inst.ngRoomMenu != null)
            {
                UIManager.Inst.ngRoomMenu.gameObject.SetActive(!bShow);
            }
        }

        if (UIManager.Inst.ngQuest != null)
        {
            UIManager.Inst.ngQuest.ngEmotion(bShow);
        }
        if (UIManager.Inst.ngChatting != null)
        {
            UIManager.Inst.ngChatting.gameObject.SetActive(!bShow);
        }

        HideFriendMenu();
    }

    public void HideClick()
    {
        // Does nothing unless the overlay is visible.
        if (!FurnitureInfo.activeSelf) return;
        ShowFurniture(false);
    }

    /// <summary>
    /// Handles the appearance-change result: the window always gets DeleteItem(!bResult), and only
    /// success refreshes the cloth icons, rebuilds the markers and shows a confirmation.
    /// </summary>
    public void ParserChangeAppearance(bool bResult)
    {
        ChangeWnd.GetComponent<CAWindow>().DeleteItem(!bResult);
        if(bResult)
        {
            ChangeCloth.GetComponent<ChangeCloth>().SetCAWindowObj(this.ChangeWnd);
            SetFurniture();
            NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1077), NGMessageBox.eMessageBoxType.okey);
        }       
    }

    public void ClothChangingAppearance(bool bVisible)
    {
        // Showing the cloth panel also gives it the window reference and refreshes its icons.
        this.ChangeCloth.SetActive(bVisible);
        if(bVisible)
        {
            ChangeCloth.GetComponent<ChangeCloth>().SetCAWindowObj(this.ChangeWnd);
        }
    }

    /// <summary>
    /// Unlike ShowFurniture, this leaves the HUD alone and only destroys the markers and toggles
    /// FurnitureInfo.
    /// </summary>
    public void Show(bool bShow)
    {
        if(!bShow)
        {
            if(Furniture != null)
            {
                Destroy(Furniture);
            }
        }
        FurnitureInfo.SetActive(bShow);
    }

    public void UpdateInfoItem()
    {
        // Rebuilds the markers only while the overlay is visible.
        if(!FurnitureInfo.activeSelf) return;

        ShowFurniture(true);
    }

    public void HideFriendMenu()
    {
        if (FriendMenu.activeSelf)
        {
            FriendMenu.SetActive(false);
        }
    }


    /// <summary>
    /// Copies the friend's item for the last clicked marker; the player must own an item in that
    /// same slot, or nothing happens.
    /// </summary>
    public void OnFriendItemBuy()
    {
        FurnitureData fd = new FurnitureData(0, 0, false);


        if (false == dicFD.TryGetValue(furnitureName, out fd))
        {
            return;
        }

        HideFriendMenu();

        byte bySlot = fd.bySlot;

        EquipItem value = null;
        if (false == EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey((short)fd.bySlot))
        {
            return;
        }
        value = EntityMgr.Instance.playerInventory.EquipItemList[(short)bySlot];

        // The friend's equipment list is indexed by slot minus one, e.g. slot 3 reads entry 2.
        int nItemId = Managers.FriendRoomData.data.equipItem[bySlot - 1].dwItemID;
        int errorType = CAWindow.CheckItem(nItemId, Managers.table.m_tbl_Item[value.dwItemID].bItemRate, value);
        if (errorType > 0)
        {
            string str = string.Empty;
            if (errorType == 1)
            {
                str = StringDefine.Get(1048);
            }
            else if (errorType == 2)
            {
                str = StringDefine.Get(1049);
            }
            else if (errorType == 3)
            {
                str = StringDefine.Get(1122);
            }
            else if (errorType == 4)
            {
                str = StringDefine.Get(2004029);
            }
            NGMessageBox.Inst.Open(string.Empty, str, NGMessageBox.eMessageBoxType.okey);
            return;
        }

        string equipmentName = GameTableStruct.ITEM_TABLE.TypeName(bySlot);
        string str2 = string.Format(StringDefine.Get(33009), equipmentName, equipmentName);
        UICommon.Postposition(ref str2);
        NGMessageBox.Inst.Open(string.Empty, str2, NGMessageBox.eMessageBoxType.okeycancel, param =>
        {
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                // Furniture copies use a flat ruby threshold of 3.
                if (Managers.FamilyData.ruby < 3)
                {
                    Invoke("CautionMessage", 0.5f);
                }
                else
                {
                    Managers.Packet.SendItemChangeAppearance(bySlot, nItemId);
                }
            }
        });
    }

    public void CautionMessage()
    {
        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1059), NGMessageBox.eMessageBoxType.okeycancel, param => { if (param == NGMessageBox.eMessageBoxType.okey) { UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby); } });
    }

    /// <summary>
    /// Rents the last clicked friend item as a buff. It is refused when either of the two buff
    /// entries already uses this slot, or when both entries are occupied (non-zero item id).
    /// </summary>
    public void OnFriendItemRent()
    {
        FurnitureData fd = new FurnitureData(0, 0, false);


        if (false == dicFD.TryGetValue(furnitureName, out fd))
        {
            return;
        }

        HideFriendMenu();
        if(fd.bySlot == TableHelper.GetItemType(EntityMgr.Instance.playerInventory.FBuffList[0].dwItemID) ||
            fd.bySlot == TableHelper.GetItemType(EntityMgr.Instance.playerInventory.FBuffList[1].dwItemID))
        {
            NGMessageBox.Inst.Open(StringDefine.Get(3500), string.Format(StringDefine.Get(33011),furnitureName), NGMessageBox.eMessageBoxType.okey);
            return ;
        }

        if(EntityMgr.Instance.playerInventory.FBuffList[0].dwItemID != 0 && EntityMgr.Instance.playerInventory.FBuffList[1].dwItemID != 0)
        {
            NGMessageBox.Inst.Open(StringDefine.Get(3500), string.Format(StringDefine.Get(33012), furnitureName), NGMessageBox.eMessageBoxType.okey);
            return;
        }

        NGMessageBox.Inst.Open(StringDefine.Get(3500), string.Format(StringDefine.Get(33010), furnitureName),NGMessageBox.eMessageBoxType.okeycancel, param =>
        {
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                // The request sends the slot minus one.
                Managers.Packet.SendFBuffAdd((byte)(fd.bySlot - 1));
            }
        });
    }

    /// <summary>
    /// Set only during the common tutorial in SetFurniture.
    /// </summary>
    private GameObject tutoObj = null;

    /// <summary>
    /// Same path as funcFurnitureInfoClick, but with the tutorial marker and without the input and
    /// friend-room checks.
    /// </summary>
    public void funcTutoFurnitureInfoClick()
    {
        furnitureName = tutoObj.name;

        FurnitureData fd = new FurnitureData(0, 0, false);


        if (dicFD.TryGetValue(furnitureName, out fd))
        {
            if (ChangeWnd.activeSelf) return;
            ChangeWnd.SetActive(true);
            ChangeWnd.GetComponent<CAWindow>().SetData(fd, false, false);
            FurnitureInfo.SetActive(false);
        }
    }
}
