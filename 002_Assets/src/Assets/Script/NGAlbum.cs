/*
 * Runs the album screen. It keeps the last album and collection replies in static fields, asks the
 * server for them, and shows one saved card at a time, with previous/next, invite, sell, select
 * and slot-purchase actions. Each request goes through SendReadAlbum, which stores a
 * ReceiveWaitPacket value in recWaitPacket. ReceiveReadAlbum and then ReceiveReadCollection read
 * that value to decide whether to request the collection, open the collection or job-rank view,
 * redraw the first card, or run the ending save check. During the ending flow
 * (FamilyData.bIsEndDirect), EndingAlbumSaveCheck_2 looks for the current child's card and locks
 * some buttons, and funcNoticeClose unlocks them when the screen closes. Illustration textures are
 * loaded one at a time into the shared dicIllust cache, which Clear empties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class NGAlbum : MonoBehaviour {

    /// <summary>
    /// Slot purchase modes passed to sendItemAddMaxEndingSlot. OnAddSlot and Notice1 send
    /// BUYSLOT_SAVEMYCHARACTER while FamilyData.AlbumSlotCheck is set, and OnAddSlot sends
    /// BUYSLOT_ONLY otherwise.
    /// </summary>
    private const int BUYSLOT_ONLY = 0;
    private const int BUYSLOT_SAVEMYCHARACTER = 1;
    /// <summary>
    /// The view the screen is in. OnPrevious and OnNext page through this class's own card list in
    /// Album, hand paging to ngAlbumCollection in JobRank, and do nothing in Collection.
    /// </summary>
    public enum CardType
    {
        Album,
        JobRank,
        Collection
    }
    public NGAlbumCollection ngAlbumCollection;

    public GameObject goBtnPrevious;
    public GameObject goBtnNext;
    public GameObject goToCollection;
    public GameObject goToAlbum;
    public GameObject goBtnInfo;
    public GameObject goSlot;
    public GameObject goRank;
    public GameObject goInvite;
    public GameObject goSell;
    public GameObject goAddSlot;

    public AlbumCardItem albumCardItem;
    public UILabel labelSlotCount;
    public UILabel labelDaughterName;
    [HideInInspector] public CardType state;
    /// <summary>
    /// Position in pckEndingReadAlbum.albumList of the card on show. -1 means no card is bound yet,
    /// and SetCard only rebinds when the index changes, so callers set -1 first to force a redraw
    /// of the same index.
    /// </summary>
    private int nCurIndex = -1;
    public int clickAlbumId = -1;
    /// <summary>
    /// Group and job rank of the ending last passed to SortCard. SortAlbum compares against them,
    /// and they start at -1.
    /// </summary>
    public int clickAlbumEGroup = -1;
    public int clickAlbumJobRank = -1;
    /// <summary>
    /// Static cache of the last album reply, replaced through SetAlbumData. SetCard, the sort, the
    /// save check and IsAlbumInfo all read this one list.
    /// </summary>
    public static revPck_EndingReadAlbum pckEndingReadAlbum = new revPck_EndingReadAlbum();
    public static revPck_ReadCollection pckReadCollection = new revPck_ReadCollection();
    /// <summary>
    /// Illustration textures keyed by atlas name. CoroutineLoadIllust fills it. Clear unloads the
    /// matching "_png" assets, destroys the textures and empties it.
    /// </summary>
    public static Dictionary<string, Texture> dicIllust = new Dictionary<string, Texture>();
    /// <summary>
    /// Set true by OpenJobCollection unless another character already holds the same ending.
    /// ShowNewCollectionMessage shows its message once and then resets the flag.
    /// </summary>
    private bool newCollection;
    /// <summary>
    /// Becomes true once the current child's card has been found during the ending flow. After that
    /// OnClose skips the confirmation box and EndingAlbumSaveCheck_2 only re-shows the card.
    /// EndingJobCollectionShow resets it.
    /// </summary>
    public bool bSaveAlbum;

    public GameObject objNewSlotMsg;
    public bool bNew;

    /// <summary>
    /// Stores the reply and, if the album UI exists, refreshes only the slot count label. The card
    /// itself is redrawn by the callers of SetCard.
    /// </summary>
    public static void SetAlbumData(revPck_EndingReadAlbum _pckEndingReadAlbum)
    {
        pckEndingReadAlbum = _pckEndingReadAlbum;
        if (UIManager.Inst.ngAlbum)
        {
            UIManager.Inst.ngAlbum.SetLabelSlotCount();
        }
    }

    /// <summary>
    /// Stores the reply and rebuilds the collection tables, but only when both the album UI and its
    /// collection component exist.
    /// </summary>
    public static void SetCollectionData(revPck_ReadCollection _pckReadCollection)
    {
        pckReadCollection = _pckReadCollection;
        if(UIManager.Inst.ngAlbum)
        {
            if(UIManager.Inst.ngAlbum.ngAlbumCollection)
            {
                UIManager.Inst.ngAlbum.ngAlbumCollection.SetTables();
            }
        }
    }

    void Start()
    {
        labelSlotCount.text = string.Empty;
        labelDaughterName.text = string.Empty;
        // The rank button is wired here in code, so clicking it runs funcEndRank.
        UIEventListener.Get(goRank).onClick = funcEndRank;
    }

    /// <summary>
    /// Releases every cached illustration. Each key plus "_png" is the same asset name
    /// CoroutineLoadIllust loaded. The card texture is dropped before the textures are destroyed.
    /// </summary>
    void Clear()
    {
        foreach(var v in dicIllust.Keys)
        {
            AssetBundleManager.ObjectLoader.RemoveObject(v + "_png");
        }

        albumCardItem.texture.mainTexture = null;
        ngAlbumCollection.Clear();
        foreach (var v in dicIllust.Keys)
        {
            if(dicIllust != null)
            {
                UnityEngine.Object.DestroyImmediate(dicIllust[v],true);
            }
        }
        // Emptied after both loops, because a Dictionary cannot be changed while its Keys are
        // being enumerated.
        dicIllust.Clear();
    }

    /// <summary>
    /// Sends the album request and records what the reply should trigger. Only one pending intent
    /// is kept, so a second call before the reply replaces the first.
    /// </summary>
    void SendReadAlbum(string account, ReceiveWaitPacket recv)
    {
        Managers.Packet.sendEndingReadAlbum(account);
        recWaitPacket = recv;
    }


    ReceiveWaitPacket recWaitPacket;
    /// <summary>
    /// Handles the album reply according to recWaitPacket. OPEN_ALBUM requests the collection of
    /// the room owner (the friend or this user), and OPEN_ENDING requests this user's collection
    /// only during the ending flow. REFRESH shows card 0 or hides the card when the list is empty,
    /// and ALBUMCHECK reruns the save check. recWaitPacket is not reset here, so
    /// ReceiveReadCollection sees the same value.
    /// </summary>
    public void ReceiveReadAlbum()
    {
        switch(recWaitPacket)
        {
            case ReceiveWaitPacket.OPEN_ALBUM:
                if(Managers.FriendRoomData.bIsFrienRoom)
                {
                    Managers.Packet.SendReadCollection(Managers.FriendRoomData.szUserSid);
                }
                else
                {
                    Managers.Packet.SendReadCollection(Managers.FamilyData.Userid);
                }
                
                break;
            case ReceiveWaitPacket.OPEN_ENDING:
                if (Managers.FamilyData.bIsEndDirect)
                {
                    Managers.Packet.SendReadCollection(Managers.FamilyData.Userid);
                }
                break;
            case ReceiveWaitPacket.REFRESH:      // 엔딩 슬롯 정리, AlbumSlotClear 패킷 이후 받음.
                if (pckEndingReadAlbum.albumCount != 0)
                {
                    UIManager.Inst.ngAlbum.albumCardItem.gameObject.SetActive(true);
                    UIManager.Inst.ngAlbum.SetCard(0);
                }
                else
                    UIManager.Inst.ngAlbum.albumCardItem.gameObject.SetActive(false);
                break;
            case ReceiveWaitPacket.ALBUMCHECK:      // 엔딩 슬롯에서 정리모드 진입후 슬롯 정리중 저장 버튼으로 만들어진 앨범을 중앙앨범 보여줄 때 또는 앨범 정보 저장
                if (Managers.FamilyData.bIsEndDirect)
                {
                    if (Managers.FamilyData.AlbumSlotCheck || UIManager.Inst.ngAlbum.bSaveAlbum)
                        UIManager.Inst.ngAlbum.EndingAlbumSaveCheck_2();
                }
                break;
        }
    }


    /// <summary>
    /// Second step of the request chain. OPEN_ALBUM opens the collection grid, and OPEN_ENDING
    /// opens the job collection during the ending flow. Any other pending value does nothing here.
    /// </summary>
    public void ReceiveReadCollection()
    {
        switch (recWaitPacket)
        {
            case ReceiveWaitPacket.OPEN_ALBUM:
                UIManager.Inst.ngAlbum.OnToCollection();
                break;
            case ReceiveWaitPacket.OPEN_ENDING:
                if (Managers.FamilyData.bIsEndDirect)
                {
                    UIManager.Inst.ngAlbum.OpenJobCollection();
                }
                break;
        }
    }

    /// <summary>
    /// Starts the OPEN_ALBUM chain for the room owner. In a friend's room the add-slot button's
    /// collider is disabled, so only this user's own album can buy slots.
    /// </summary>
    public void SendAlbumPacket()
    {
        if(Managers.FriendRoomData.bIsFrienRoom)
        {
            SendReadAlbum(Managers.FriendRoomData.szUserSid, ReceiveWaitPacket.OPEN_ALBUM);
            goInvite.GetComponent<BoxCollider>().enabled = true;
            goAddSlot.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            SendReadAlbum(Managers.FamilyData.Userid, ReceiveWaitPacket.OPEN_ALBUM);
            goInvite.GetComponent<BoxCollider>().enabled = true;
            goAddSlot.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Also toggles the shared UI entry and always hides the sell button first.
    /// </summary>
    public void Show(bool bShow)
    {
        UIManager.Inst.ShowUI(UIManager.NGType.Album, bShow);
        this.goSell.SetActive(false);
        if (bShow)
        {
            // Reset so the first SetCard after the reply binds a card even at index 0. The card
            // stays hidden until then.
            nCurIndex = -1;
            gameObject.SetActive(true);
            albumCardItem.gameObject.SetActive(false);

            SendAlbumPacket();
            if (Managers.FriendRoomData.bIsFrienRoom)
            {
                UIManager.Inst.ngFriendMenu.gameObject.SetActive(false);
            }
        }
        else
        {   
            if(!Managers.FriendRoomData.bIsFrienRoom)
            {
                this.bNew = false;
                // In this user's own room, closing stores the current album item count in
                // PlayerPrefs under "PMMAlbum_lastCount".
                PlayerPrefs.SetInt("PMMAlbum_lastCount", Managers.FamilyData.nAlbumItemCount);
            }
            ngAlbumCollection.Clear();
            gameObject.SetActive(false);
            if (Managers.FriendRoomData.bIsFrienRoom)
            {
                UIManager.Inst.ngFriendMenu.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Comparer with three tiers. Entries whose ending shares both EGroup and job rank with the
    /// clicked ending come first, then entries sharing only the EGroup, then the rest, each tier
    /// ordered by endingId. Example with clicked group 5, rank 2 and entries (id 10, g5 r1), (id 3,
    /// g7 r2), (id 20, g5 r2): the order becomes 20, 10, 3.
    /// </summary>
    int SortAlbum(revPck_EndingReadAlbum.AlbumInfo a, revPck_EndingReadAlbum.AlbumInfo b)
    {
        GameTableStruct.PMO_ENDING_TABLE tblA = null;
        if (Managers.table.m_tbl_Ending.TryGetValue(a.endingId, out tblA)) { }

        GameTableStruct.PMO_ENDING_TABLE tblB = null;
        if (Managers.table.m_tbl_Ending.TryGetValue(b.endingId, out tblB)) { }

        if (tblB.EGroup == clickAlbumEGroup && tblB.bJobRank == clickAlbumJobRank && !(tblA.EGroup == clickAlbumEGroup && tblA.bJobRank == clickAlbumJobRank))
            return 1;
        if (tblA.EGroup == clickAlbumEGroup && tblA.bJobRank == clickAlbumJobRank && !(tblB.EGroup == clickAlbumEGroup && tblB.bJobRank == clickAlbumJobRank))
            return -1;

        if (tblB.EGroup == clickAlbumEGroup && tblA.EGroup != clickAlbumEGroup)
            return 1;
        if (tblA.EGroup == clickAlbumEGroup && tblB.EGroup != clickAlbumEGroup)
            return -1;

        return a.endingId.CompareTo(b.endingId);
    }

    /// <summary>
    /// Records the clicked ending's group and rank, then sorts the shared list in place. If the id
    /// is missing from the ending table, the previous click values are used. Existing indexes no
    /// longer point at the same entries, so callers reset nCurIndex and call SetCard(0).
    /// </summary>
    public void SortCard(int endingId)
    {
        GameTableStruct.PMO_ENDING_TABLE tblA = null;
        if (Managers.table.m_tbl_Ending.TryGetValue(endingId, out tblA))
        {
            this.clickAlbumEGroup = tblA.EGroup;
            this.clickAlbumJobRank = tblA.bJobRank;
        }

        pckEndingReadAlbum.albumList.Sort(SortAlbum);
    }

    /// <summary>
    /// 앨범의 index의 카드를 설정해 보여준다.
    /// 보여지는 버튼도 체크한다.
    /// </summary>
    /// <param name="index"></param>
    public void SetCard(int index)
    {
        if(pckEndingReadAlbum != null && pckEndingReadAlbum.albumCount != 0)
        {
            // Clamping keeps paging inside the list. With albumCount 4, index 5 becomes 3 and
            // index -1 becomes 0, so Next and Previous stop at the ends.
            int nIndex = Mathf.Clamp(index, 0, pckEndingReadAlbum.albumCount - 1);

            // The card data and name label change only when the index moves. The slot label and
            // invite button below are refreshed on every call.
            if (nCurIndex != nIndex)
            {
                nCurIndex = nIndex;
                albumCardItem.gameObject.SetActive(true);
                albumCardItem.SetData(pckEndingReadAlbum.albumList[nCurIndex]);
                labelDaughterName.text = pckEndingReadAlbum.albumList[nCurIndex].daughterName;
            }

            SetLabelSlotCount();

            if (Managers.FriendRoomData.bIsFrienRoom)
            {
                // In a friend's room the invite button stays visible only if that friend's
                // daughter with this name is not already invited.
                goInvite.SetActive(!Managers.FamilyData.child.roomInvite.IsInvitedDaughter(Managers.FriendRoomData.szUserSid, labelDaughterName.text));
            }
            else
            {
                // In this user's own room the button is also hidden for the current child's own
                // card.
                goInvite.SetActive(!(Managers.FamilyData.child.roomInvite.IsInvitedDaughter(Managers.FamilyData.Userid, labelDaughterName.text) || Managers.FamilyData.child.name == labelDaughterName.text));
            }
        }
    }

    /// <summary>
    /// A friend's room shows only the count. This user's own room shows count and slot limit, so 7
    /// saved of 10 slots reads "7 / 10".
    /// </summary>
    private void SetLabelSlotCount()
    {
        if (labelSlotCount)
        {
            if(Managers.FriendRoomData.bIsFrienRoom)
            {
                labelSlotCount.text = pckEndingReadAlbum.albumCount.ToString();
            }
            else
            {
                labelSlotCount.text = pckEndingReadAlbum.albumCount.ToString() + " / " + Managers.FamilyData.sEndingSlotCount.ToString();
            }
        }
    }

    /// <summary>
    /// Steps back one level. From the job-rank panel it returns to the collection grid, and during
    /// the ending flow it also reruns the save check. Otherwise the ending flow closes through
    /// funcNoticeClose, asking first when nothing is saved yet. Outside that flow it hides the
    /// card, clears the cache and hides the screen.
    /// </summary>
    public void OnClose()
    {
        if (ngAlbumCollection.goJobRank.activeSelf)
        {
            ngAlbumCollection.SetActive_JobRank(false);
            ngAlbumCollection.goCollection.SetActive(true);
            if (Managers.FamilyData.bIsEndDirect)
            {
                EndingAlbumSaveCheck_2();
            }
        }
        else
        {
            if (Managers.FamilyData.bIsEndDirect)
            {
                if (!this.bSaveAlbum)
                {
                    NoticeClose();
                }
                else if (this.bSaveAlbum)
                {
                    funcNoticeClose();
                }
            }
            else
            {
                albumCardItem.gameObject.SetActive(false);
                Clear();
                Show(false);
            }
            
        }
                
    }

    /// <summary>
    /// Requests details of the shown card's ending from the room owner's data, identified by the
    /// card's daughter name. Nothing is sent while that name is empty.
    /// </summary>
    public void OnEndingInfo()
    {
        if (albumCardItem.daughterName != string.Empty)
        {
            if (Managers.FriendRoomData.bIsFrienRoom)
            {
                Managers.Packet.sendEndingReadSingleEnding(Managers.FriendRoomData.szUserSid, albumCardItem.daughterName);
            }
            else
            {
                Managers.Packet.sendEndingReadSingleEnding(Managers.FamilyData.Userid, albumCardItem.daughterName);
            }
        }
    }

    /// <summary>
    /// Finds a spot to the right of the player for a newly invited character, using a step of 0.4.
    /// Only invited characters to the right are sorted by x. The first gap wider than 0.8 gets a
    /// spot 0.4 past its left edge; with no gap the spot is 0.4 past the last one. Example with the
    /// player at 10 and others at 10.5, 10.9 and 12.0: the gaps are 0.5, 0.4 and 1.1, so x becomes
    /// 11.3. With nobody to the right, x is 10.4.
    /// </summary>
    Vector3 GetEmptyPosition()
    {
        float startPositionX = 0.4f;
        
        Vector3 myCharPos = EntityMgr.Instance.GetEntityMySelf().entityGO.transform.localPosition;
        float FirstX = myCharPos.x + startPositionX;

        List<EntityMyself> listEntity = new List<EntityMyself>();
        foreach (var v in EntityMgr.Instance.dicInviteChar.Values)
        {
            if (v == null)
                continue;                       // 초대하려는 딸 꺼낼라고 초대리스트 제거해서 null 값이 있단다. 또는 초대실패하면.

            Vector3 pos = v.entityGO.transform.localPosition;
            if(pos.x > myCharPos.x)
            {
                listEntity.Add(v);
            }
        }
        listEntity.Sort(delegate(EntityMyself x, EntityMyself y)
        {
            return x.entityGO.transform.localPosition.x.CompareTo(y.entityGO.transform.localPosition.x);
        });

        if(listEntity.Count > 0)
        {
            float PreX = myCharPos.x;
            for (int i = 0; i < listEntity.Count; i++)
            {
                float _X = listEntity[i].entityGO.transform.localPosition.x;

                // The gap must exceed twice the step so the new spot sits at least 0.4 from both
                // neighbours.
                if ((_X - PreX) > startPositionX * 2)
                {
                    FirstX = PreX + startPositionX;
                    break;
                }
                else if (i == listEntity.Count - 1)
                {
                    FirstX = _X + startPositionX;
                }
                PreX = _X;
            }
        }

        // x is capped at 33.8 and z is moved forward by the same 0.4 step. y keeps the player's
        // value.
        if (FirstX > 33.8f)
            myCharPos.x = 33.8f;
        else
            myCharPos.x = FirstX;

        myCharPos.z += startPositionX;
        return myCharPos;
    }
    /// <summary>
    /// Invites the shown card's daughter into this user's room, refusing duplicates and full lists.
    /// In a friend's room the insert carries 0 for its second argument and a 0,0 position, and the
    /// screen then returns home. In this user's own room the insert carries 1 and a position from
    /// GetEmptyPosition.
    /// </summary>
    public void OnInvite()
    {

        if (Managers.FriendRoomData.bIsFrienRoom)   // 저 형식이 친구방.
        {
            if (Managers.FamilyData.child.roomInvite.IsInvitedDaughter(Managers.FriendRoomData.szUserSid, this.labelDaughterName.text))
            {
                NGMessageBox.Inst.Open("초대", StringDefine.Get(2005003), NGMessageBox.eMessageBoxType.okey, null);    //이미 초대된 캐릭터입니다.
            }
            else
            {
                // 초대 리스트중 비어있는 칸을 찾는다.
                int nIndex = Managers.FamilyData.child.roomInvite.GetEmptyInviteNum(false);
                if (nIndex == -1)
                {
                    NGMessageBox.Inst.Open("초대", StringDefine.Get(2005002), NGMessageBox.eMessageBoxType.okey, null);  //초대가능한 숫자를 초과합니다.
                }
                else
                {

                    goInvite.SetActive(false);    // 초대 버튼 보이지 않게.
                    PacketHandler.Instance.SendInviteRoomListInsert(nIndex, 0, Managers.FriendRoomData.szUserSid, Managers.FriendRoomData.szFamilyName, labelDaughterName.text, 0f, 0f, 1);

                    // The album closes before OnButtonGoHome runs.
                    OnClose();
                    UIManager.Inst.ngFriendMenu.OnButtonGoHome();
                }
            }
        }
        else        // 저형식이 가족방.
        {
            if (Managers.FamilyData.child.roomInvite.IsInvitedDaughter(Managers.FamilyData.Userid, this.labelDaughterName.text))
            {
                NGMessageBox.Inst.Open("초대", StringDefine.Get(2005003), NGMessageBox.eMessageBoxType.okey, null);    //이미 초대된 캐릭터입니다.
            }
            else
            {
                // 초대 리스트중 비어있는 칸을 찾는다.
                int nIndex = Managers.FamilyData.child.roomInvite.GetEmptyInviteNum(true);
                if (nIndex == -1)
                {
                    NGMessageBox.Inst.Open("초대", StringDefine.Get(2005001), NGMessageBox.eMessageBoxType.okey, null);  //초대가능한 숫자를 초과합니다.
                }
                else
                {
                    goInvite.SetActive(false);    // 초대 버튼 보이지 않게.
                    Vector3 pos = GetEmptyPosition();               // 초대한 캐릭터 위치 지정.
                    PacketHandler.Instance.SendInviteRoomListInsert(nIndex, 1, Managers.FamilyData.Userid, Managers.FamilyData.FamilyName, labelDaughterName.text, pos.x, pos.z, 1);
                    OnClose();
                }
            }
        }
    }
    /// <summary>
    /// Selling is handled only in this user's own room, and a character that is currently invited
    /// cannot be sold.
    /// </summary>
    public void OnSell()
    {
        if (Managers.FriendRoomData.bIsFrienRoom)
        {

        }
        else
        {
            if (Managers.FamilyData.child.roomInvite.IsInvitedDaughter(Managers.FamilyData.Userid, this.labelDaughterName.text))
            {
                NGMessageBox.Inst.Open("판매", "초대한 캐릭터는 판매 할 수 없습니다.", NGMessageBox.eMessageBoxType.okey, null);
            }
            else
                this.Notice_IsSellAlbum();
        }
    }

    /// <summary>
    /// Confirmation shared by selling and by choosing a card during the slot check. On OK, with
    /// AlbumSlotCheck set, it sends a read-flag update that names both the card's daughter and the
    /// current child. Otherwise it sends a close-slot request for the card's daughter.
    /// </summary>
    void Notice_IsSellAlbum()
    {
        NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(3508), albumCardItem.daughterName, "1"), NGMessageBox.eMessageBoxType.okeycancel, delegate (NGMessageBox.eMessageBoxType param)
        {
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                if (Managers.FamilyData.AlbumSlotCheck)
                    Managers.Packet.sendEndingUpdateReadFlag(albumCardItem.daughterName, Managers.FamilyData.child.name);
                else
                    Managers.Packet.sendCloseEndingSlot(albumCardItem.daughterName);
            }
        });
    }


    /// <summary>
    /// Re-reads the album with the ALBUMCHECK intent so the reply reruns EndingAlbumSaveCheck_2.
    /// This only happens while the slot check is still active.
    /// </summary>
    public void ParserUpdateReadFlag()
    {
        if (Managers.FamilyData.AlbumSlotCheck)
            SendReadAlbum(Managers.FamilyData.Userid, ReceiveWaitPacket.ALBUMCHECK);
    }

    /// <summary>
    /// Resets the index so the REFRESH reply redraws card 0 even when index 0 was already on show.
    /// </summary>
    public void ParserCloseEndingSlot()
    {
        nCurIndex = -1;
        SendReadAlbum(Managers.FamilyData.Userid, ReceiveWaitPacket.REFRESH);
    }

    /// <summary>
    /// Out-of-range indexes are clamped by SetCard, so pressing Previous on the first card keeps
    /// it.
    /// </summary>
    public void OnPrevious()
    {
        switch (state)
        {
            case CardType.Album:
                SetCard(nCurIndex - 1);
                break;
            case CardType.JobRank:
                ngAlbumCollection.PreviousCard();
                break;
            case CardType.Collection:
                break;
        }
    }

    public void OnNext()
    {
        switch (state)
        {
            case CardType.Album:
                SetCard(nCurIndex + 1);
                break;
            case CardType.JobRank:
                ngAlbumCollection.NextCard();
                break;
            case CardType.Collection:
                break;
        }
    }

    /// <summary>
    /// In a friend's room, offers to move to the shown daughter's room unless it is the one already
    /// being visited. During this user's ending flow it acts only in slot-check mode, reusing the
    /// sell confirmation. Otherwise it swaps to the chosen daughter after a confirmation, and
    /// refuses the current child.
    /// </summary>
    public void OnSelectEnding()
    {
        if (Managers.FriendRoomData.bIsFrienRoom)
        {
            if (albumCardItem.daughterName != Managers.FriendRoomData.szDaughterName)
            {
                NGMessageBox.Inst.Open(string.Empty, albumCardItem.daughterName + "님 방으로 이동 하시겠습니까?", NGMessageBox.eMessageBoxType.okeycancel, delegate (NGMessageBox.eMessageBoxType param)
                {
                    if (param == NGMessageBox.eMessageBoxType.okey)
                    {
                        Managers.Packet.SendFriendDBInfoAll(Managers.FriendRoomData.szUserSid, albumCardItem.daughterName);
                    }
                });
            }
        }
        else
        {
            if (Managers.FamilyData.bIsEndDirect)
            {
                if (Managers.FamilyData.AlbumSlotCheck)
                {
                    Notice_IsSellAlbum();
                }
            }
            else
            {
                if (albumCardItem.daughterName == Managers.FamilyData.child.name)
                {
                    NGMessageBox.Inst.Open(string.Empty, "이미 선택된 딸입니다.", NGMessageBox.eMessageBoxType.okey, null);
                }
                else
                {
                    NGMessageBox.Inst.Open(string.Empty, albumCardItem.daughterName + " 선택 하시겠습니까?", NGMessageBox.eMessageBoxType.okeycancel, delegate (NGMessageBox.eMessageBoxType param)
                    {
                        if (param == NGMessageBox.eMessageBoxType.okey)
                        {
                            Managers.Packet.SendSwapAlbumCharacter(albumCardItem.daughterName);
                            // The local reset starts right after the swap request is sent, without
                            // waiting for a reply.
                            GameAlbum();
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Tears down the current child's session for a swap. It sets bSwapChar, clears buffs, quests,
    /// entities, room objects and inventory, resets days, and destroys the dialog face clone. It
    /// then schedules InvokesendLoadLetter one second later and closes the album.
    /// </summary>
    public void GameAlbum()
    {
        UIManager.Inst.ngSendButton.gameObject.SetActive(false);
        Managers.FamilyData.bSwapChar = true;

        Managers.FamilyData.child.buffList.Clear();
        UIManager.Inst.ngEventFade.SceneChangeStart();
        UIManager.Inst.ngQuest.DeleteQuestItemAll();
        EntityMgr.Instance.RemoveEntityAll();
        Managers.evnMgr.SettingRoomObject();
        EntityMgr.Instance.playerInventory.InvenList.Clear();
        UIManager.Inst.ngStatus.InitDays();

        if (Managers.uiDialog.faceTexture != null)
            Managers.uiDialog.faceTexture.DestoryEntityClone();

        // Invoke finds the method by its name string, so renaming InvokesendLoadLetter would stop
        // this call without a compile error.
        Invoke("InvokesendLoadLetter", 1.0f);
        this.Show(false);
    }

    public void InvokesendLoadLetter()
    {
        Managers.Packet.sendLoadLetter();
    }
    /// <summary>
    /// Slot purchase from the album, own room only. The client checks for at least 5 ruby before
    /// sending and otherwise offers the ruby shop.
    /// </summary>
    public void OnAddSlot()
    {
        if(Managers.FriendRoomData.bIsFrienRoom)
        {

        }
        else
        {
            NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(3505), NGMessageBox.eMessageBoxType.okeycancel, delegate (NGMessageBox.eMessageBoxType param)
            {
                if (param == NGMessageBox.eMessageBoxType.okey)
                {
                    if (Managers.FamilyData.ruby >= 5)
                    {
                        if (Managers.FamilyData.AlbumSlotCheck)
                            Managers.Packet.sendItemAddMaxEndingSlot(BUYSLOT_SAVEMYCHARACTER);
                        else
                            Managers.Packet.sendItemAddMaxEndingSlot(BUYSLOT_ONLY);
                    }
                    else
                    {
                        Invoke("Notice4", 0.2f);    // goods 구매 창에서 다시 열리는 문제 있어서..
                    }
                }
            });
        }
    }

    /// <summary>
    /// Refreshes the slot label after a purchase. In slot-check mode it also re-reads the album so
    /// the save check runs again with the new limit.
    /// </summary>
    public void ParserAddSlot()
    {
        SetLabelSlotCount();

        if (Managers.FamilyData.AlbumSlotCheck)
            SendReadAlbum(Managers.FamilyData.Userid, ReceiveWaitPacket.ALBUMCHECK);
     }

    /// <summary>
    /// Switches paging to JobRank before the collection handles the click, so Previous and Next
    /// page the job-rank cards.
    /// </summary>
    public void OnCollectionCardClick(GameObject obj)
    {
        state = CardType.JobRank;
        ngAlbumCollection.OnCardClick(obj);
    }

    /// <summary>
    /// Shows the collection grid with the job-rank panel closed, swaps the to-collection button for
    /// the to-album button, and shows the rank button in place of the slot display.
    /// </summary>
    public void OnToCollection()
    {
        state = CardType.Collection;
        this.albumCardItem.gameObject.SetActive(false);
        this.ngAlbumCollection.gameObject.SetActive(true);
        ngAlbumCollection.goCollection.SetActive(true);
        ngAlbumCollection.SetActive_JobRank(false);
        ngAlbumCollection.Reposition(false);
        goToCollection.SetActive(false);
        goToAlbum.SetActive(true);
        goSlot.SetActive(false);
        goRank.SetActive(true);

        ngAlbumCollection.UpdateAlbumIcon();
    }

    /// <summary>
    /// Returns to the card view. The card is shown only when the list has entries, and the sell
    /// button is hidden in a friend's room. If no card is bound yet, card 0 is shown. The new-slot
    /// message is always hidden here.
    /// </summary>
    public void OnToAlbum()
    {
        state = CardType.Album;

        if(pckEndingReadAlbum != null)
        {
            if (pckEndingReadAlbum.albumCount != 0)
            {
                albumCardItem.gameObject.SetActive(true);
            }
        }
        
        this.ngAlbumCollection.gameObject.SetActive(false);
        goToCollection.SetActive(true);
        goToAlbum.SetActive(false);
        goSlot.SetActive(true);
        goRank.SetActive(false);
        SetLabelSlotCount();
        if (Managers.FriendRoomData.bIsFrienRoom)
        {
            this.goSell.SetActive(false);
        }
        else
            this.goSell.SetActive(true);

        if (ngAlbumCollection.goJobRank.activeSelf)
            ngAlbumCollection.SetActive_JobRank(false);

        // nCurIndex is still -1 here after Show or AlbumSaveCheckShow, so the first card gets
        // bound.
        if (nCurIndex < 0)
            SetCard(0);

        objNewSlotMsg.SetActive(false);
    }

    public bool IsVisible()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Offers to buy a slot in the SAVEMYCHARACTER mode. Cancel opens Notice2 0.2 seconds later,
    /// and too little ruby opens Notice4.
    /// </summary>
    public void Notice1()
    {
        NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(3506), NGMessageBox.eMessageBoxType.okeycancel, delegate (NGMessageBox.eMessageBoxType param)
        {
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                if (Managers.FamilyData.ruby >= 5)
                {
                    Managers.Packet.sendItemAddMaxEndingSlot(BUYSLOT_SAVEMYCHARACTER);
                }
                else
                {
                    Invoke("Notice4", 0.2f);    // goods 구매 창에서 다시 열리는 문제 있어서..
                }
            }
            else
            {
                Invoke("Notice2", 0.2f);
            }
        });
    }

    /// <summary>
    /// Information box only, with no callback.
    /// </summary>
    public void Notice2()
    {
        NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(3507), NGMessageBox.eMessageBoxType.okey, null);
    }

    /// <summary>
    /// Confirmation built with the card's title label. OK always sends the read-flag update,
    /// whatever AlbumSlotCheck is.
    /// </summary>
    public void Notice3()
    {
        NGMessageBox.Inst.Open(StringDefine.Get(3500), string.Format(StringDefine.Get(3508), albumCardItem.labelTitle.text), NGMessageBox.eMessageBoxType.okeycancel, delegate (NGMessageBox.eMessageBoxType param)
        {
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                Managers.Packet.sendEndingUpdateReadFlag(albumCardItem.daughterName, Managers.FamilyData.child.name);
            }
        });
    }

    /// <summary>
    /// Offers to open the shop on its ruby tab.
    /// </summary>
    public void Notice4()
    {
        NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(1059), NGMessageBox.eMessageBoxType.okeycancel, delegate (NGMessageBox.eMessageBoxType param)
        {
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
            }
        });
    }

    /// <summary>
    /// Confirmation built with the current child's name before leaving the ending flow. Only OK
    /// proceeds to funcNoticeClose.
    /// </summary>
    public void NoticeClose()
    {
        NGMessageBox.Inst.Open(StringDefine.Get(3500), string.Format(StringDefine.Get(3509), Managers.FamilyData.child.name), NGMessageBox.eMessageBoxType.okeycancel, delegate (NGMessageBox.eMessageBoxType param)
        {
            if (param == NGMessageBox.eMessageBoxType.okey)
            {
                funcNoticeClose();
            }
        });
    }


    /// <summary>
    /// Closes the album and ends slot-check mode, then continues with ngEndDirect.Nurture and the
    /// tutorial step. It also re-enables the five buttons that EndingAlbumSaveCheck_2 may have
    /// disabled; without this they would stay locked the next time the album opens.
    /// </summary>
    public void funcNoticeClose()
    {
        Show(false);
        Managers.FamilyData.AlbumSlotCheck = false;
        UIManager.Inst.ngEndDirect.Nurture();
        UIManager.Inst.ngTutorial.Step09Pet();
        goInvite.GetComponent<UIButton>().isEnabled = true;
        goToCollection.GetComponent<UIButton>().isEnabled = true;
        goBtnInfo.GetComponent<UIButton>().isEnabled = true;
        goSell.GetComponent<UIButton>().isEnabled = true;
        goAddSlot.GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// Opens the card view for the ending save check with the navigation and info buttons hidden,
    /// and stores the reply without drawing a card. A slot limit of 300 or more only shows Notice2.
    /// Below that, Notice1 offers a purchase, so 299 slots would still offer one.
    /// </summary>
    public void AlbumSaveCheckShow(revPck_EndingReadAlbum _pckEndingReadAlbum)
    {
        UIManager.Inst.ShowUI(UIManager.NGType.Album, true);
        state = CardType.Album;
        gameObject.SetActive(true);
        albumCardItem.gameObject.SetActive(false);
        ngAlbumCollection.gameObject.SetActive(false);
        goToCollection.SetActive(false);
        goToAlbum.SetActive(false);
        goBtnInfo.SetActive(false);
        nCurIndex = -1;
        SetAlbumData(_pckEndingReadAlbum);

        if (Managers.FamilyData.sEndingSlotCount >= 300)
            Notice2();
        else
            Notice1();
    }

    /// <summary>
    /// Opens the ranking for the first of the first three job-rank entries that has a positive
    /// ending id. If none does, nothing opens. This needs jobRanks to hold at least three entries.
    /// </summary>
    void funcEndRank(GameObject obj)
    {
        Managers.Audio.PushButtonSnd();

        for (int i = 0; i < 3; i++)
        {
            if (ngAlbumCollection.jobRanks[i].endingId > 0)
            {
                UIManager.Inst.ngEndingRank.Show(1, ngAlbumCollection.jobRanks[i].endingId);
                break;
            }
        }
    }

    /// <summary>
    /// Shows the new-collection message at most once per OpenJobCollection, and only during the
    /// ending flow.
    /// </summary>
    public void ShowNewCollectionMessage(string EndingName)
    {
        if (Managers.FamilyData.bIsEndDirect)
        {
            if (newCollection)
            {
                newCollection = false;
                NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(3511), EndingName), NGMessageBox.eMessageBoxType.okey, null);
            }
        }
    }

    /// <summary>
    /// Starts the OPEN_ENDING chain for this user. If the reply arrives while the ending flow is
    /// still active, it ends in OpenJobCollection. The card stays hidden meanwhile.
    /// </summary>
    public void EndingJobCollectionShow()
    {
        this.bSaveAlbum = false;
        SendReadAlbum(Managers.FamilyData.Userid, ReceiveWaitPacket.OPEN_ENDING);
        UIManager.Inst.ShowUI(UIManager.NGType.Album, true);
        gameObject.SetActive(true);
        albumCardItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the collection and ranking for the current child's ending, with both view-switch
    /// buttons hidden.
    /// </summary>
    public void OpenJobCollection()
    {
        albumCardItem.gameObject.SetActive(false);
        ngAlbumCollection.gameObject.SetActive(true);
        ngAlbumCollection.Reposition(false);
        goToCollection.SetActive(false);
        goToAlbum.SetActive(false);
        goSlot.SetActive(false);
        goRank.SetActive(true);
        state = CardType.JobRank;
        ngAlbumCollection.ShowJobCollection(Managers.FamilyData.child.endingid);
        UIManager.Inst.ngEndingRank.Show(1, Managers.FamilyData.child.endingid);
        // The ending counts as new unless the collection already lists it under another name. For
        // example, if ending 42 is listed for a different daughter, no new-collection message is
        // shown, but a listing under the child's own name keeps the flag true.
        newCollection = true;
        // 이미 획득한 엔딩이 있는지
        for (int i = 0; i < pckReadCollection.listCollection.Count; i++)
        {
            if (pckReadCollection.listCollection[i].dwEndingIndex == Managers.FamilyData.child.endingid)
            {
                if (pckReadCollection.listCollection[i].szName != Managers.FamilyData.child.name)
                {
                    newCollection = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Save check in the ending flow. It switches to the card view and finds the current child's
    /// card; with several matches the last one wins, since the loop does not break. If already
    /// saved, it just shows that card, and an index of -1 clamps to card 0. A first find marks the
    /// album saved and locks buttons. No find with the album full turns on slot-check mode after
    /// the box closes.
    /// </summary>
    public void EndingAlbumSaveCheck_2()
    {
        OnToAlbum();
        int index = -1;

        for (int i = 0; i < pckEndingReadAlbum.albumList.Count; i++)
        {
            if (pckEndingReadAlbum.albumList[i].daughterName == Managers.FamilyData.child.name)
            {
                index = i;
            }
        }

        // Invite and collection stay disabled from here until funcNoticeClose re-enables them.
        goInvite.GetComponent<UIButton>().isEnabled = false;
        goToCollection.GetComponent<UIButton>().isEnabled = false;

        if (bSaveAlbum)
        {
            goBtnInfo.GetComponent<UIButton>().isEnabled = false;
            nCurIndex = -1;
            SetCard(index);
        }
        else
        {
            // The index is reset before each SetCard so the card redraws even if it was already on
            // show.
            if (index > -1)
            {
                nCurIndex = -1;
                SetCard(index);
                NGMessageBox.Inst.Open(string.Empty, "앨범 정보가 저장 되었습니다.", NGMessageBox.eMessageBoxType.okey, null);

                bSaveAlbum = true;
                goBtnInfo.GetComponent<UIButton>().isEnabled = false;
                goSell.GetComponent<UIButton>().isEnabled = false;
                goAddSlot.GetComponent<UIButton>().isEnabled = false;
                Managers.FamilyData.AlbumSlotCheck = false;
                objNewSlotMsg.SetActive(false);
            }
            else
            {
                nCurIndex = -1;
                SetCard(0);
                // No card for this child. If the saved count has reached the slot limit (for
                // example 10 of 10), confirming the box turns on slot-check mode and shows the
                // sell and slot controls so a slot can be freed or bought.
                if (pckEndingReadAlbum.albumCount >= Managers.FamilyData.sEndingSlotCount)
                {
                    NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(3510), NGMessageBox.eMessageBoxType.okey, delegate (NGMessageBox.eMessageBoxType param)
                    {
                        if (param == NGMessageBox.eMessageBoxType.okey)
                        {
                            Managers.FamilyData.AlbumSlotCheck = true;
                            objNewSlotMsg.SetActive(true);
                            goSell.SetActive(true);
                            goSlot.SetActive(true);
                        }
                    });
                }
                else
                {
                    NGMessageBox.Inst.Open("Warning!!", "Not Find Album.", NGMessageBox.eMessageBoxType.okey, null);
                }
            }
        }
    }

    /// <summary>
    /// Reads the ending id from the clicked button's AlbumCardItem. In the ending flow it only
    /// reruns the save check. Otherwise it closes the job-rank panel, sorts the list by the clicked
    /// ending and shows card 0, which after the sort is a matching entry when one exists.
    /// </summary>
    public void OnClickJobCollection()
    {
        clickAlbumId = UIButton.current.gameObject.GetComponent<AlbumCardItem>().endingId;
        if (Managers.FamilyData.bIsEndDirect)
        {
            EndingAlbumSaveCheck_2();
        }
        else
        {
            ngAlbumCollection.SetActive_JobRank(false);
            ngAlbumCollection.goCollection.SetActive(true);

            SortCard(clickAlbumId);
            OnToAlbum();
            // OnToAlbum may already have bound card 0 from before the sort, so the index is reset
            // to force a redraw from the sorted list.
            nCurIndex = -1;
            SetCard(0);
        }
    }

    /// <summary>
    /// True when a saved entry has this exact ending id, or an ending that shares its EGroup and
    /// job rank in the ending table. Example: if ending 7 is group 3 rank 1 and a saved entry has
    /// ending 9 with group 3 rank 1, asking for 7 returns true. An empty list returns false.
    /// </summary>
    public static bool IsAlbumInfo(int endingId)
    {
        GameTableStruct.PMO_ENDING_TABLE tblSearch = null;
        if (Managers.table.m_tbl_Ending.TryGetValue(endingId, out tblSearch)) { }

        for (int i = 0; i < pckEndingReadAlbum.albumList.Count; i++)
        {
            if (pckEndingReadAlbum.albumList[i].endingId == endingId)
                return true;

            GameTableStruct.PMO_ENDING_TABLE tblTemp = null;
            if (Managers.table.m_tbl_Ending.TryGetValue(pckEndingReadAlbum.albumList[i].endingId, out tblTemp))
            {
                if (tblSearch.EGroup == tblTemp.EGroup && tblSearch.bJobRank == tblTemp.bJobRank)
                    return true;
            }
        }
        return false;
    }

    bool bLoading;
    /// <summary>
    /// Starts the load coroutine; the returned handle is not kept.
    /// </summary>
    public void StartCoroutineLoadIllust(int nEndIndex,IllustFunction func)
    {
        Coroutine coroutine = StartCoroutine(CoroutineLoadIllust(nEndIndex,func));
    }

    public delegate void IllustFunction(string szFileName);
    /// <summary>
    /// Loads illustrations one at a time, using the shared bLoading flag. A cached name calls func
    /// at once. Otherwise it loads name plus "_png", caches the texture and calls func with the
    /// cache key, so func reads the texture from dicIllust. When the loaded object is not a
    /// Texture, func is not called.
    /// </summary>
    public IEnumerator CoroutineLoadIllust(int nEndIndex, IllustFunction func)
    {
        while (bLoading)
            yield return null;

        GameTableStruct.PMO_ENDING_TABLE tbl = null;
        if (Managers.table.m_tbl_Ending.TryGetValue(nEndIndex, out tbl))
        {
            string sName = TableHelper.GetAtlasName(tbl.szEl);
            if(dicIllust.ContainsKey(sName))
            {
                bLoading = false;
                func(sName);
            }
            else
            {
                bLoading = true;
                AssetBundleManager.ObjectLoader.LoadObject(sName + "_png", delegate (System.Object param1, System.Object param2)
                {
                    bLoading = false;
                    Texture _texture = param1 as Texture;

                    if (_texture != null)
                    {
                        // Because waiting requests resume only after the current load ends, a
                        // later request for the same name finds it cached instead of adding the
                        // key twice, which Dictionary.Add would reject with an exception.
                        dicIllust.Add(sName, _texture);
                        func(sName);                    
                    }
                }, null);
            }
        }
    }

	/// <summary>
    /// 튜토리얼중 앨범 설명을 위해 앨범을 보여줄 때.
	/// </summary>
    public void TutoAlbumShow()
    {
        // Opens the card view without sending a request, showing whatever album reply is already
        // cached in pckEndingReadAlbum.
        UIManager.Inst.ShowUI(UIManager.NGType.Album, true);
        this.goSell.SetActive(false);
        nCurIndex = -1;
        gameObject.SetActive(true);

        OnToAlbum();
	}
}
