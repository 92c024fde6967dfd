/*
 * Builds the helper list. When visiting a friend's room, it lists furniture helper slots that can
 * be sent there. In the player's own room, it lists helps received from app friends. The static
 * HelpOutItem callbacks route item clicks to OnHelpOutStart or OnBeHelpStart, which send packets,
 * and the Result methods update matching items from the server replies. listHelpList holds the
 * send slots for the visited friend, and a zero in it marks a free slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGHelpOut : MonoBehaviour
{
    [HideInInspector]
    public bool bFriendRoom;
    
    public HelpOutItem baseHelpOutItem;
    public GameObject goListRoot;

    List<byte> listHelpList = null;

    List<HelpOutItem> listHelpOutItem = new List<HelpOutItem>();
    void Start()
    {
        // These callbacks are static, so they point at whichever NGHelpOut ran Start last.
        HelpOutItem.funcHelpOutStart = OnHelpOutStart;
        HelpOutItem.funcBeHelpStart = OnBeHelpStart;
    }

    public void SetFriendRoom( bool bFriendRoom )
    {
        gameObject.SetActive(true);

        this.bFriendRoom = bFriendRoom;

        // Children are destroyed from the last index down, and immediately, so the list is empty
        // before new items are added this frame.
        int nCount = goListRoot.transform.childCount;
        for(int i=nCount-1; i>=0; --i) {
            DestroyImmediate(goListRoot.transform.GetChild(i).gameObject);
        }

        listHelpOutItem.Clear();

        if( bFriendRoom )
        {
            bool bFriend = false;
            // The visited room counts as a friend's only if its family name matches an app
            // friend's family name.
            foreach( FriendData data in Managers.FriendsData.dicAppFriendData.Values)
            {
                if( Managers.FriendRoomData.data.strName == data.familyName )
                {
                    bFriend = true;
                    break;
                }
            }

            if( bFriend == false)
                return;
     

            listHelpList = Managers.FriendRoomData.GetSendHelpList(Managers.FriendRoomData.szUserSid);


            // When all three send slots are used, no items are listed.
            if( GetHelpListEmptySlot() == -1 )
                return;
     

            byte byFamilyRank = Managers.FriendRoomData.data.byFamilyRank;

            foreach(GameTableStruct.FURNITUREINFOPOS_TABLE data in Managers.table.m_tbl_FurnitureInfoPos.Values)
            {
                // Only helper-flagged entries qualify; the friend's equipped item is looked up at
                // index dwID - 1.
                if( data.byHelpOut != 0x01 )
                    continue;

                //도우미 아이템 착용이 안되어 있을때 
                if( Managers.FriendRoomData.data.equipItem[data.dwID-1].dwItemID == 0)
                    continue;

                //상태창에서 이미 도우미로 기용된 방
                if( listHelpList.IndexOf((byte)data.dwID) != -1 )
                    continue;


                // The loop stops at the first entry above the friend's rank, so later entries are
                // not checked even if their rank is lower.
                if( byFamilyRank >= data.byFamilyRank )
                {
                    HelpOutItem item = (HelpOutItem)Instantiate( baseHelpOutItem );
                    item.transform.parent = goListRoot.transform;                
                    item.SetData( data );

                    listHelpOutItem.Add( item );
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            // Own room: each key is a sender's user ID and each value lists the help types
            // received from that sender.
            foreach( KeyValuePair<string, List<byte>> data in Managers.FriendRoomData.dicRevHelpList)
            {


                FriendData friend = null;

                foreach(FriendData itr in Managers.FriendsData.dicAppFriendData.Values)
                {
                    if( data.Key == itr.szUserID )
                    {
                        friend = itr;
                        break;
                    }
                }

                if( friend == null )
                    continue;

                for(int i=0; i<data.Value.Count; ++i)
                {

                    // Type values above 100 are skipped.
                    if( data.Value[i] > 100 )
                        continue;


                    GameTableStruct.FURNITUREINFOPOS_TABLE table;
                    if(Managers.table.m_tbl_FurnitureInfoPos.TryGetValue(data.Value[i], out table))
                    {
                        HelpOutItem item = (HelpOutItem)Instantiate( baseHelpOutItem );
                        item.transform.parent = goListRoot.transform;                
                        // i + 1 is the item's position in that sender's list, counting from 1.
                        item.SetData( table, data.Key, i+1, friend );

                        listHelpOutItem.Add( item );
                    }
                }
            }
        }

    }

    /// <summary>
    /// Returns the first slot from 0 to 2 that holds 0, or -1 if all three are filled; listHelpList
    /// needs at least three entries.
    /// </summary>
    int GetHelpListEmptySlot()
    {
        for(int i=0; i<3; ++i)
        {
            if( listHelpList[i] == 0 )
                return i;
        }
            
        return -1;
    }


    public void OnHelpOutStart( int nType )
    {
        // Sends only while a slot is free, using the same check that SetFriendRoom uses.
        if( GetHelpListEmptySlot() == -1 )
            return;

        Managers.Packet.sendSendHelp( Managers.FriendRoomData.szUserSid, (byte)nType );
    }

    public void ResultHelpOutStart(revPck_HelpOut pck)
    {
        for(int i=0; i<listHelpOutItem.Count; ++i)
        {
            // Every item of the returned type gets the result, not just the first one.
            if( listHelpOutItem[i].type == pck.byType )
            {              
                listHelpOutItem[i].SetResult( pck.byFamilyPoint,pck.byTiara);            
            }    
        }

        // Once the slots fill, items that show no work progress are hidden, since no more helps
        // can be sent.
        if( GetHelpListEmptySlot() == -1 )
        {
            for(int i=0; i<listHelpOutItem.Count; ++i)
            {
                if(listHelpOutItem[i].pbWork.gameObject.activeSelf == false )
                    listHelpOutItem[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnBeHelpStart( string userAccount, int nType  )
    {
        Managers.Packet.sendRevHelp( userAccount, (byte)nType );
    }

    public void ResultBeHelpStart( revPck_BeHelp pck)
    {
        for(int i=0; i<listHelpOutItem.Count; ++i)
        {
            if( listHelpOutItem[i].type == pck.byType )
            {
                // Received helps are matched by both type and sender account, since different
                // friends can send the same type.
                if( listHelpOutItem[i].strAccount == pck.strAccount )
                {
                    listHelpOutItem[i].SetResult( pck.byFamilyPoint, 0, 0);
                }
            }
        }
    }
}
