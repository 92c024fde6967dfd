/*
 * Lets the player copy or change what is worn in four appearance slots (Dress, Cap, Underwear,
 * Glasses), either from a friend's room or in the player's own room. Each of the four buttons
 * sends its click to one handler, which tells the buttons apart by GameObject name and turns that
 * into a slot and a 0–3 index. In a friend's room, a click checks the friend's item and asks for
 * confirmation before requesting the change. In the player's own room, a click opens the CAWindow
 * either for buying (empty slot) or with the equipped item's data. SetCAWindowObj must run before
 * own-room clicks, because it stores the window reference; it also redraws the slot icons and
 * grade frames.
 */
using UnityEngine;

public class ChangeCloth : MonoBehaviour
{
    /// <summary>
    /// Assigned only at the end of SetCAWindowObj, and the own-room branch of funcOnClick uses it.
    /// </summary>
    private GameObject objCAWindow;

    /// <summary>
    /// All three arrays are indexed 0 = Dress, 1 = Cap, 2 = Underwear, 3 = Glasses; SetCAWindowObj
    /// loops to 4 over icon and grade.
    /// </summary>
    public GameObject[] button = new GameObject[4] ; 
    public UISprite[] icon = new UISprite[4] ;
    public UISprite[] grade = new UISprite[4] ;

    /// <summary>
    /// Every button gets the same handler, so a button is recognised only by its GameObject name
    /// inside funcOnClick.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < button.Length; i++)
        {
            UIEventListener.Get(button[i]).onClick = funcOnClick;
        }
    }

    void funcOnClick(GameObject obj)
    {
        string strTitle = string.Empty;
        byte bySlot = 0;
        // Zero-based slot index, used as an offset into message keys, e.g. Underwear gives type 2
        // and key 33005 + 2 = 33007.
        int type = 0;
        switch (obj.name)
        {
            case "ChangeCloth01":
                bySlot = (byte)UIIconType.Dress;
                strTitle = "의상";
                type = 0;
                break;
            case "ChangeCloth02":
                bySlot = (byte)UIIconType.Cap;
                strTitle = "모자";
                type = 1;
                break;
            case "ChangeCloth03":
                bySlot = (byte)UIIconType.Underwear;
                strTitle = "속옷";
                type = 2;
                break;
            case "ChangeCloth04":
                bySlot = (byte)UIIconType.Glasses;
                strTitle = "안경";
                type = 3;
                break;
            default:
                // A button with any other name does nothing.
                return;
        }

        // Stays null when the player has nothing equipped in this slot; CheckItem receives it
        // either way.
        EquipItem value = null;
        if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(bySlot))
        {
            value = EntityMgr.Instance.playerInventory.EquipItemList[bySlot];
        }

        // In a friend's room the click means "copy the friend's item in this slot", and this
        // branch always returns.
        if (Managers.FriendRoomData.bIsFrienRoom)
        {
            // The friend has nothing in this slot, so there is nothing to copy and the click is
            // ignored without a message.
            if (false == Managers.FriendRoomData.dicFriendCloth.ContainsKey(bySlot))
            {
                return;
            }

            // Copying needs an item of the player's own in the same slot; without one, a per-slot
            // message is shown instead.
            if (false == EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(bySlot))
            {
                NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(33005 + type), NGMessageBox.eMessageBoxType.okey);
                return ;
            }

            int nItemId = Managers.FriendRoomData.dicFriendCloth[bySlot];
            // CheckItem returns 0 when the copy may proceed; codes 1 to 4 each map to their own
            // message key below, and any other positive code opens the box with an empty text.
            int errorType = CAWindow.CheckItem(nItemId, Managers.table.m_tbl_Item[nItemId].bItemRate, value);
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

            // 33001 is the default; only the four slots above can reach this switch.
            int key = 33001;
            switch ((UIIconType)bySlot)
            {
                case UIIconType.Dress: key = 33001; break;
                case UIIconType.Cap: key = 33002; break;
                case UIIconType.Underwear: key = 33003; break;
                case UIIconType.Glasses: key = 33004; break;
            }
            // The callback runs when the user answers. The ruby threshold is 10 for Dress and 3
            // for the other slots, e.g. 5 ruby with Cap sends the request, while 5 ruby with Dress
            // shows the caution after 0.5 s.
            NGMessageBox.Inst.Open(string.Empty,StringDefine.Get(key), NGMessageBox.eMessageBoxType.okeycancel, param=>
            {
                if (param == NGMessageBox.eMessageBoxType.okey)
                {
                    if(Managers.FamilyData.ruby < (bySlot == (int)UIIconType.Dress ? 10 : 3))
                    {
                        // Invoke finds the method by its string name, so renaming CautionMessage
                        // makes this call do nothing.
                        Invoke("CautionMessage", 0.5f);
                    }
                    else
                    {
                        Managers.Packet.SendItemChangeAppearance(bySlot, nItemId);
                    }
                }
            });
           
            return;
        }
        
        // Own room, empty slot: the CAWindow opens in buy mode with the slot's title string and
        // slot id, and this panel and the emotion UI are hidden.
        if (EntityMgr.Instance.playerInventory.EquipItemList.ContainsKey(bySlot) == false)
        {
            objCAWindow.SetActive(true);
            objCAWindow.GetComponent<CAWindow>().SetSelectBuyData(strTitle, bySlot);
            gameObject.SetActive(false);
            UIManager.Inst.ngEmotion.InitAndHide();
            gameObject.SetActive(false);
        }
        else
        {
            // Own room, equipped slot: the grade is taken from the equipped item's table row, and
            // bLeft is always false here.
            ChangingAppearance.FurnitureData fd = new ChangingAppearance.FurnitureData(bySlot, Managers.table.m_tbl_Item[value.dwItemID].bItemRate, false);
            objCAWindow.SetActive(true);
            // Dress is the only slot that passes true as the second SetData argument.
            if (bySlot == (byte)UIIconType.Dress)
            {
                objCAWindow.GetComponent<CAWindow>().SetData(fd, true, true);
            }
            else
            {
                objCAWindow.GetComponent<CAWindow>().SetData(fd, false, true);
            }
            gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Asks whether to go to the shop; OK opens the shop on its Ruby tab.
    /// </summary>
    public void CautionMessage()
    {
        NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1059), NGMessageBox.eMessageBoxType.okeycancel, param => { if (param == NGMessageBox.eMessageBoxType.okey) { UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby); } });
    }

    /// <summary>
    /// First clears all four slots to an empty icon and the grade-00 frame, then fills only the
    /// slots that are found, so empty slots keep the reset look.
    /// </summary>
    public void SetCAWindowObj(GameObject wnd)
    {
        for (int i = 0; i < 4; i++)
        {
            icon[i].spriteName = string.Empty;
            grade[i].spriteName = "MUI_itemgrade00";
        }

        if(Managers.FriendRoomData.bIsFrienRoom)
        {
            foreach(SimpleItemData value in Managers.FriendRoomData.data.equipItem)
            {
                // Friend items carry no slot field, so the slot is derived from the item table's
                // type for that id.
                short tSlot = TableHelper.GetItemType(value.dwItemID);
                int index = 0;
                if (tSlot == (byte)UIIconType.Dress)
                {
                    index = 0;
                }
                else if (tSlot == (byte)UIIconType.Cap)
                {
                    index = 1;
                }
                else if (tSlot == (byte)UIIconType.Underwear)
                {
                    index = 2;
                }
                else if (tSlot == (byte)UIIconType.Glasses)
                {
                    index = 3;
                }
                else
                {
                    continue;
                }
                uint itemNumber = 0;
                GameTableStruct.ITEM_TABLE eRow = null;
                // A positive dwINFO chooses which item's icon is shown, while the grade below
                // still comes from dwItemID.
                int iconItemId = value.dwINFO > 0 ? value.dwINFO : value.dwItemID;
                if (Managers.table.m_tbl_Item.TryGetValue(iconItemId, out eRow))
                {
                    itemNumber = eRow.dwIconNumber;
                }

                icon[index].spriteName = itemNumber.ToString();
                // The frame name is the item rate minus one, appended to "MUI_itemgrade0", e.g.
                // rate 3 gives "MUI_itemgrade02". This indexer needs dwItemID in the table, unlike
                // the TryGetValue icon lookup above.
                grade[index].spriteName = "MUI_itemgrade0" + (int.Parse(Managers.table.m_tbl_Item[value.dwItemID].bItemRate.ToString()) - 1).ToString();
            }        
        }
        else
        {
            foreach (EquipItem value in EntityMgr.Instance.playerInventory.EquipItemList.Values)
            {
                int index = 0;
                if (value.sSlot == (byte)UIIconType.Dress)
                {
                    index = 0;
                }
                else if (value.sSlot == (byte)UIIconType.Cap)
                {
                    index = 1;
                }
                else if (value.sSlot == (byte)UIIconType.Underwear)
                {
                    index = 2;
                }
                else if (value.sSlot == (byte)UIIconType.Glasses)
                {
                    index = 3;
                }
                else
                {
                    continue;
                }

                uint itemNumber = 0;
                GameTableStruct.ITEM_TABLE eRow = null;
                if (Managers.table.m_tbl_Item.TryGetValue(value.dwItemID, out eRow))
                {
                    itemNumber = eRow.dwIconNumber;
                }
                // A positive dwExp is treated as an item id whose icon, if found in the table,
                // replaces the equipped item's icon.
                if(value.dwExp > 0)
                {
                    GameTableStruct.ITEM_TABLE e = null;
                    if (Managers.table.m_tbl_Item.TryGetValue(value.dwExp, out e))
                    {
                        itemNumber = e.dwIconNumber;
                    }
                }
                icon[index].spriteName = itemNumber.ToString();
                grade[index].spriteName = "MUI_itemgrade0" + (int.Parse(Managers.table.m_tbl_Item[value.dwItemID].bItemRate.ToString()) - 1).ToString();

            }
        }

        // Stored last, so the icons are redrawn before the window reference is replaced.
        objCAWindow = wnd;
    }

    /// <summary>
    /// Used by the tutorial; it acts the same as clicking the first (Dress) button.
    /// </summary>
    public void tutoClick()
    {
        funcOnClick(button[0]);
    }
}
