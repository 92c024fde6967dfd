/*
 * Converts between the game's screens and the server's binary packet format. It covers the guest
 * book, pet help and pet food, purchases, pet items, restarts and zone changes, ranking, the
 * kingdom festival, chat and rewards. Send methods tag each packet with a protocol byte and a
 * command byte. Some pass a typed data object to SendPacket; others insert fields one by one into
 * a sendPacket and hand its Data to SendPck. Parser methods fill a typed reply class through
 * makeClass, or read fields in fixed wire order, then forward the values to the current screen, a
 * UI panel or a manager. Deferred work is kept in class fields such as reSendRewardList and the
 * queued schedule packets, and ParserReStart sends it once a restart reply arrives.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using ProtocolCTOS;

public partial class PacketHandler : MonoBehaviour
{
    #region Guest book
    /// <summary>
    /// Guest book replies reach the room only when a current component exists and the current
    /// procedure state is named "GameRoom". In any other state the parsed packet is dropped without
    /// notice.
    /// </summary>
    public void ParserGuestBookText(revPacket packet)
    {
        revPck_GuestBookText pck = new revPck_GuestBookText();
        packet.makeClass(pck);

        var comm = Managers.Procedure.CurrentComponent;
        if (comm != null)
        {
            // The state is matched by its name string and the component is then cast to GameRoom,
            // so the name and the cast must stay in step.
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    ((GameRoom)comm).ParserGuestBookText(pck);
                    break;
            }
        }
    }

    public void SendGuestBookTextList(sendPck_GuestBookTextList data)
    {
        // The load request is a typed data object; SendPacket gets a label string, the FAMILY
        // protocol byte and the guest book load command.
        SendPacket("sendPck_GuestBookTextList", (byte)PROTOCOL.FAMILY, (byte)CTOS.FAMILY_GUEST_BOOK_LOAD_REQ, data);
    }

    public void ParserGuestBookTextList(revPacket packet)
    {
        revPck_GuestBookTextList pck = new revPck_GuestBookTextList();
        packet.makeClass(pck);

        var comm = Managers.Procedure.CurrentComponent;
        if (comm != null)
        {
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    ((GameRoom)comm).ParserGuestBookTextList(pck);
                    break;
            }
        }
    }

    public void SendGuestBookTextDelete(sendPck_GuestBookTextDelete data)
    {
        SendPacket("sendPck_GuestBookTextDelete", (byte)PROTOCOL.FAMILY, (byte)CTOS.FAMILY_GUEST_BOOK_TEXT_DEL_REQ, data);
    }

    /// <summary>
    /// Reads the reply in wire order: a result byte, then the new total message count and a time
    /// value as DWORDs. Each read advances the packet position, so the order has to match the
    /// server's layout.
    /// </summary>
    public void ParserGuestBookTextDelete(revPacket packet)
    {
        byte result = packet.ReadBYTE();
        int dwTotalCount = packet.ReadDWORD();
        int nGuestBookTime = packet.ReadDWORD();

        var comm = Managers.Procedure.CurrentComponent;
        if (comm != null)
        {
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    ((GameRoom)comm).ParserGuestBookTextDelete(dwTotalCount, nGuestBookTime);
                    break;
            }
        }
    }

    /// <summary>
    /// The delete-all request carries no body; the protocol and command bytes alone identify it.
    /// </summary>
    public void SendGuestBookTextDeleteAll()
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.FAMILY, (byte)CTOS.FAMILY_GUEST_BOOK_TEXT_DEL_ALL_REQ);
        SendPck(sendPck.Data);
    }

    public void ParserGuestBookTextDeleteAll(revPacket packet)
    {
        // Here the result byte itself is forwarded to the room, while the single-delete reply
        // forwards the count and time.
        byte result = packet.ReadBYTE();

        var comm = Managers.Procedure.CurrentComponent;
        if (comm != null)
        {
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    ((GameRoom)comm).ParserGuestBookTextDeleteAll(result);
                    break;
            }
        }
    }


    /// <summary>
    /// The notice is written as a one-byte length followed by the string. The byte cast keeps only
    /// the low eight bits of Managers.StrLength, so a length of 300 would go out as 44.
    /// </summary>
    public void SendGuestBookNoticeWrite(string szNotice)
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.FAMILY, (byte)CTOS.FAMILY_GUEST_BOOK_NOTICE_WRITE_REQ);
        sendPck.InsertBYTE((byte)Managers.StrLength(szNotice));
        sendPck.InsertString(szNotice);
        SendPck(sendPck.Data);
    }

    public void ParserGuestBookNoticeWrite(revPacket packet)
    {
        revPck_GuestBookNoticeWrite pck = new revPck_GuestBookNoticeWrite();
        packet.makeClass(pck);

        var comm = Managers.Procedure.CurrentComponent;
        if (comm != null)
        {
            switch (Managers.Procedure.CurrentState.name)
            {
                case "GameRoom":
                    ((GameRoom)comm).ParserGuestBookNoticeWrite(pck);
                    break;
            }
        }
    }

    /// <summary>
    /// Raises the guest book's new-message flag when the server's message total differs from the
    /// last known total. While the in-memory total is still zero, it is first filled from the
    /// PlayerPrefs key "PMMGuestBook_lastCount", so a new session compares against the stored
    /// value.
    /// </summary>
    public void ParserGuestBookVisitorCount(revPacket packet)
    {
        revPck_GuestBookVisitorCount pck = new revPck_GuestBookVisitorCount();
        packet.makeClass(pck);

        // new text check
        if (Managers.FamilyData.dwTotalVisitTextCount == 0)
            Managers.FamilyData.dwTotalVisitTextCount = PlayerPrefs.GetInt("PMMGuestBook_lastCount");

        // Example: a stored total of 12 against a server total of 15 sets bNew, while 12 against
        // 12 leaves it alone. This handler never clears the flag.
        if (Managers.FamilyData.dwTotalVisitTextCount != pck.dwTotalMessageCount)
        {
            // The Unity object test skips the flag when the guest book panel doesn't exist. The
            // visit counts and notice below are saved either way.
            if(UIManager.Inst.ngGuestBook)
                UIManager.Inst.ngGuestBook.bNew = true;
        }

        // save data
        Managers.FamilyData.dwTotalVisitCount = pck.dwTotalCount;
        // The new message total is saved after the comparison, so the next visitor-count packet is
        // compared against this one.
        Managers.FamilyData.dwTodayVisitFriendCount = pck.dwFriendTodayCount;
        Managers.FamilyData.dwTodayVisitGuestCount = pck.dwGuestTodayCount;
        Managers.FamilyData.dwTotalVisitTextCount = pck.dwTotalMessageCount;
        Managers.FamilyData.szGuestBookNotice = pck.szNotice;
    }
    #endregion

    #region Pet Help

    /// <summary>
    /// Replaces the help list in the pet help panel when that panel exists; otherwise the list is
    /// discarded.
    /// </summary>
    public void ParserPetHelpRequestList(revPacket packet)
    {
        revPck_PetHelpRequestList pck = new revPck_PetHelpRequestList();
        packet.makeClass(pck);

        if (UIManager.Inst.ngPetHelpList != null)
            UIManager.Inst.ngPetHelpList.SetHelpList(pck.listPetHelpRequest);
    }

    public void ParserPetHelpRequest(revPacket packet)
    {
        revPck_PetHelpRequest pck = new revPck_PetHelpRequest();
        packet.makeClass(pck);

        // Only a result byte of 1 passes the account to the panel. Other values cause no UI change
        // here.
        if (pck.byResult == 1)
        {
            if (UIManager.Inst.ngPetHelpList != null)
                UIManager.Inst.ngPetHelpList.HelpRequestResult(pck.szAccount);
        }
    }

    /// <summary>
    /// Routes the pet food list by owner. If the packet's account matches the signed-in profile's
    /// user ID, the list goes to the local pet container; any other account sends it to the friend
    /// room data. A null anywhere in the chain ends the handler without action.
    /// </summary>
    public void ParserLoadPetFood(revPacket packet)
    {
        revPck_PetLoadPetFood pck = new revPck_PetLoadPetFood();
        packet.makeClass(pck);

        if (pck != null)
        {
            if (pck.szAccount != null)
            {
                if (KakaoManager.Instance != null)
                {
                    if (KakaoManager.Instance.myProfile != null)
                    {
                        if (KakaoManager.Instance.myProfile.szUserID != null)
                        {
                            // Both sides are upper-cased before comparing, so "user1" and "USER1"
                            // count as the same owner and the list goes to the local container.
                            if (pck.szAccount.ToUpper() == KakaoManager.Instance.myProfile.szUserID.ToUpper())
                            {
                                if (EntityMgr.Instance.petContainer != null)
                                    EntityMgr.Instance.petContainer.SetFoodList(pck.listPetFood);
                            }
                            else
                            {
                                if (Managers.FriendRoomData != null)
                                    Managers.FriendRoomData.SetFoodList(pck.listPetFood);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same owner test as ParserLoadPetFood, sending the help entries either to the local
    /// pet container or to the friend room. The two handlers have to agree on ownership.
    /// </summary>
    public void ParserLoadPetHelp(revPacket packet)
    {
        revPck_PetLoadPetHelp pck = new revPck_PetLoadPetHelp();
        packet.makeClass(pck);

        if (pck != null)
        {
            if (pck.szAccount != null)
            {
                if (KakaoManager.Instance != null)
                {
                    if (KakaoManager.Instance.myProfile != null)
                    {
                        if (KakaoManager.Instance.myProfile.szUserID != null)
                        {
                            if (pck.szAccount.ToUpper() == KakaoManager.Instance.myProfile.szUserID.ToUpper())
                            {
                                if (EntityMgr.Instance.petContainer != null)
                                    EntityMgr.Instance.petContainer.LoadPetHelp(pck.listPetHelp);
                            }
                            else
                            {
                                if (Managers.FriendRoomData != null)
                                    Managers.FriendRoomData.LoadPetHelp(pck.listPetHelp);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passes the result, slot and time to the friend room data whatever the result value is, so
    /// the friend room handles failure codes itself.
    /// </summary>
    public void ParserPetHelp(revPacket packet)
    {
        revPck_PetHelp pck = new revPck_PetHelp();
        packet.makeClass(pck);

        if (Managers.FriendRoomData != null)
            Managers.FriendRoomData.PetHelpResult(pck.byResult, pck.bySlot, pck.dwTime);
    }

    /// <summary>
    /// The slot's food is taken only on a result of 1. InitPetSNG still runs after every reply
    /// while the container exists, including failed ones.
    /// </summary>
    public void ParserPetFoodGet(revPacket packet)
    {
        revPck_PetFoodGet pck = new revPck_PetFoodGet();
        packet.makeClass(pck);

        if (EntityMgr.Instance.petContainer != null)
        {
            if (pck.byResult == 1)
                EntityMgr.Instance.petContainer.PetFoodGet(pck.bySlot);

            EntityMgr.Instance.petContainer.InitPetSNG();
        }
    }

    /// <summary>
    /// Follows the same pattern as the food-get reply: the delete applies only on result 1, and
    /// InitPetSNG runs either way.
    /// </summary>
    public void ParserPetFoodDelete(revPacket packet)
    {
        revPck_PetFoodDelete pck = new revPck_PetFoodDelete();
        packet.makeClass(pck);

        if (EntityMgr.Instance.petContainer != null)
        {
            if (pck.byResult == 1)
                EntityMgr.Instance.petContainer.PetFoodDelete(pck.bySlot);

            EntityMgr.Instance.petContainer.InitPetSNG();
        }
    }

    /// <summary>
    /// Adds the item to the given pet slot only on result 1. Unlike the get and delete handlers, it
    /// doesn't call InitPetSNG afterwards.
    /// </summary>
    public void ParserPetAddPetFood(revPacket packet)
    {
        revPck_PetAddPetFood pck = new revPck_PetAddPetFood();
        packet.makeClass(pck);

        if (pck.byResult == 1)
        {
            if (EntityMgr.Instance.petContainer != null)
                EntityMgr.Instance.petContainer.AddPetFood(pck.byPetSlot, pck.dwItemID);
        }
    }

    /// <summary>
    /// Result, slot and account all go to the pet container unfiltered, so it decides how each
    /// result code is shown.
    /// </summary>
    public void ParserPetHelpCheck(revPacket packet)
    {
        revPck_PetHelpCheck pck = new revPck_PetHelpCheck();
        packet.makeClass(pck);

        if (EntityMgr.Instance.petContainer != null)
            EntityMgr.Instance.petContainer.PetHelpCheck(pck.byResult, pck.bySlot, pck.szAccount);
    }

    /// <summary>
    /// The account travels with a one-byte length from Managers.StrLength, so lengths above 255
    /// wrap in the cast. This request uses the FAMILY protocol, while the other pet commands below
    /// use PET.
    /// </summary>
    public void SendPetHelpRequest(string szAccount)
    {
        sendPck_PetHelpRequest data = new sendPck_PetHelpRequest();
        data.byLen = (byte)Managers.StrLength(szAccount);
        data.szAccount = szAccount;

        SendPacket("SendPetHelpRequest", (byte)PROTOCOL.FAMILY, (byte)CTOS.FAMILY_PET_HELP_REQUEST, data);
    }

    /// <summary>
    /// The helped slot follows the byte-prefixed account in the data object and is sent under the
    /// PET protocol.
    /// </summary>
    public void SendPetHelp(string szAccount, byte bySlot)
    {
        sendPck_PetHelp data = new sendPck_PetHelp();
        data.byLen = (byte)Managers.StrLength(szAccount);
        data.szAccount = szAccount;
        data.bySlot = bySlot;

        SendPacket("SendPetHelp", (byte)PROTOCOL.PET, (byte)CTOS.PET_HELP, data);
    }

    /// <summary>
    /// The ruby amount from the caller is sent unchanged next to the slot.
    /// </summary>
    public void SendPetFoodGet(byte bySlot, int dwRuby)
    {
        sendPck_PetFoodGet data = new sendPck_PetFoodGet();
        data.bySlot = bySlot;
        data.dwUseRuby = dwRuby;

        SendPacket("SendPetFoodGet", (byte)PROTOCOL.PET, (byte)CTOS.PET_FOOD_GET, data);
    }

    public void SendPetFoodDelete(byte bySlot)
    {
        sendPck_PetFoodDelete data = new sendPck_PetFoodDelete();
        data.bySlot = bySlot;

        SendPacket("SendPetFoodDelete", (byte)PROTOCOL.PET, (byte)CTOS.PET_FOOD_DELETE, data);
    }

    /// <summary>
    /// Carries two slot values: bySlot and byPetSlot. The reply handler, ParserPetAddPetFood,
    /// applies the item ID to byPetSlot.
    /// </summary>
    public void SendAddPetFood(byte bySlot, int dwItemID, byte byPetSlot)
    {
        sendPck_AddPetFood data = new sendPck_AddPetFood();
        data.bySlot = bySlot;
        data.dwItemID = dwItemID;
        data.byPetSlot = byPetSlot;

        SendPacket("SendAddPetFood", (byte)PROTOCOL.PET, (byte)CTOS.PET_ADD_PET_FOOD, data);
    }

    /// <summary>
    /// Puts the slot ahead of the byte-prefixed account; the reply returns result, slot and account
    /// to the pet container.
    /// </summary>
    public void SendPetHelpCheck(byte bySlot, string szAccount)
    {
        sendPck_PetHelpCheck data = new sendPck_PetHelpCheck();
        data.bySlot = bySlot;
        data.byLen = (byte)Managers.StrLength(szAccount);
        data.szAccount = szAccount;

        SendPacket("SendPetHelpCheck", (byte)PROTOCOL.PET, (byte)CTOS.PET_HELP_CHECK, data);
    }

    #endregion

    #region Purchase

    /// <summary>
    /// Purchase details are sent as one typed data object under the PURCHASE protocol.
    /// </summary>
    public void SendPurchaseData(sendPck_PurchaseData data)
    {
        SendPacket("sendPck_PurchaseData", (byte)PROTOCOL.PURCHASE, (byte)CTOS.PURCHASE_DATA, data);
    }

    public void ParserPurchaseResult(revPacket packet)
    {
        // The activity view is hidden before the result is read, so it closes on success and on
        // failure alike.
        UIManager.ShowActivityView(false);

        byte result = packet.ReadBYTE();

        // On a present purchase, result 1 sends a message to szPresentAccount, built by formatting
        // string 15036 with the family name; any other result opens a message box. The return
        // keeps the present path from reaching the ordinary purchase boxes.
        if (Managers.FamilyData.bPresentPay)
        {
            if (result == 1)
            {
                // 선물 지급 confirm, request 보내기
                KakaoManager.Instance.CallSendMessage(szPresentAccount, string.Format(StringDefine.Get(15036), Managers.FamilyData.szName), (int)AppInfoInfo.eReqType.PresentSend);
            }
            else
            {
                NGMessageBox.Inst.Open(StringDefine.Get(15008), StringDefine.Get(1080), NGMessageBox.eMessageBoxType.okey, null);
            }
            return;
        }
        else
        {
            // For an ordinary purchase, the message box text depends only on whether the result
            // byte is 1.
            if (result == 1)
            {
                NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1077), NGMessageBox.eMessageBoxType.okey, null);
            }
            else
            {
                NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1075), NGMessageBox.eMessageBoxType.okey, null);
            }
        }
    }

    #endregion

    #region Item

    public void ParserItemEgg(revPacket packet)
    {
        Managers.DebugLog("ParserItemEgg");
        revPck_ItemEgg pck = new revPck_ItemEgg();
        packet.makeClass(pck);

        // The egg's level and experience go straight to the pet panel, then both are logged.
        UIManager.Inst.ngPetPanel.AddEggData(pck.byLevel, pck.dwExp);

        Managers.DebugLog("EggLevel : " + pck.byLevel + ", Egg Exp : " + pck.dwExp);
    }

    public void ParserItemPetUpgrade(revPacket packet)
    {
        Managers.DebugLog("ParserItemPetUpgrade");
        revPck_ItemPetUpgrade pck = new revPck_ItemPetUpgrade();
        packet.makeClass(pck);

        // The enchant outcome is forwarded only when the result is 1 and the current state type is
        // GameRoom; bySuccess carries the outcome itself.
        if (pck.byResult == 1)
        {
            if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
                UIManager.Inst.ngPetPanel.EnchantResult(pck.bySuccess);
        }
    }

    public void ParserItemPetCompose(revPacket packet)
    {
        Managers.DebugLog("ParserItemPetCompose");

        revPck_ItemPetCompose pck = new revPck_ItemPetCompose();
        packet.makeClass(pck);

        // Compose results are shown only while the state type is GameRoom. In any other state the
        // reply has no effect, including the slot reset.
        if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
        {
            UIManager.Inst.ngPetPanel.ComposeResult(pck.byResult);
            if (pck.byResult == 1)
            {
                // RemovePetData receives byEquipPetSlot before the next line overwrites it, so
                // this order has to stay. ParserItemPetSummon later replaces the 100 with the
                // summoned slot.
                UIManager.Inst.ngPetPanel.RemovePetData(Managers.FamilyData.byEquipPetSlot);
                Managers.FamilyData.byEquipPetSlot = 100;

                // The spawned pet entity is disposed only if one exists.
                EntityPet pet = EntityMgr.Instance.GetEntityPet();
                if (pet != null)
                    pet.Dispose();
            }
        }
    }

    public void ParserItemPetAcquirement(revPacket packet)
    {
        Managers.DebugLog("ParserItemPetAcquirement");
        revPck_ItemPetAcquirement pck = new revPck_ItemPetAcquirement();
        packet.makeClass(pck);

  
        // 부화 창 
        if (UIManager.Inst.ngPetPanel)
            UIManager.Inst.ngPetPanel.SetHatchingPet(pck.dwItemID);
    }

    public void ParserItemPetPosition(revPacket packet)
    {
        Managers.DebugLog("ParserItemPetPosition");
        revPck_ItemPetPosition pck = new revPck_ItemPetPosition();
        packet.makeClass(pck);

        // Receiving this reply makes the pet container run InitPetSNG.
        if (EntityMgr.Instance.petContainer != null)
            EntityMgr.Instance.petContainer.InitPetSNG();
    }

    public void ParserItemAddMaxPetSlot(revPacket packet)
    {
        Managers.DebugLog("ParserItemAddMaxPetSlot");
        revPck_ItemAddMaxPetSlot pck = new revPck_ItemAddMaxPetSlot();
        packet.makeClass(pck);

        // The new pet slot capacity is stored first, then the panel's pet count is refreshed if
        // the panel exists.
        Managers.FamilyData.maxPetInvenSlot = pck.byPetSlotCount;

        if (UIManager.Inst.ngPetPanel)
            UIManager.Inst.ngPetPanel.UpdatePetCount();
    }

    public void ParserItemPetSummon(revPacket packet)
    {
        Managers.DebugLog("ParserItemPetSummon");
        revPck_ItemPetSummon pck = new revPck_ItemPetSummon();
        packet.makeClass(pck);

        // On result 1 the summoned slot is recorded before the pet entity is rebuilt, the panel's
        // summon info is updated and the pet positions are updated.
        if (pck.byResult == 1)
        {
            Managers.FamilyData.byEquipPetSlot = pck.bySlot;

            EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();

            // The rebuild is skipped when there is no local entity or it has no pet. The panel and
            // container calls that follow are not guarded.
            if (myself != null && myself.entityPet != null)
                myself.entityPet.EntityBuildPet();

            UIManager.Inst.ngPetPanel.UpdateSummonPetInfo();
            EntityMgr.Instance.petContainer.UpdatePetPosition();
        }
    }

    /// <summary>
    /// Reads the item index and remaining time, then finds the screen the result belongs to. An
    /// open shop item info panel supplies its own item type; otherwise an open appearance-change
    /// window counts as BODY_SKIN. The random box reward opens only for BODY_SKIN or
    /// RANDOM_BOX_MODE.
    /// </summary>
    public void ParserItemSingleRandomResult(revPacket packet)
    {
        int dwItemIndex = packet.ReadDWORD();
        int dwItemRemainTime = packet.ReadDWORD();

        Managers.DebugLog("ParserItemSingleRandomResult " + dwItemIndex.ToString() + " " + dwItemRemainTime.ToString());

        int ItemType = 0;
        bool bShopItemInfo = false;
        if (UIManager.Inst.ngShop)
        {
            if (UIManager.Inst.ngShop.panelItemInfo)
            {
                if (UIManager.Inst.ngShop.panelItemInfo.gameObject.activeSelf == true)
                {
                    ItemType = UIManager.Inst.ngShop.panelItemInfo.ItemType;
                    bShopItemInfo = true;
                }
            }
        }

        // bShopItemInfo gives the shop priority: if both screens are open, the shop's item type is
        // used and the appearance window is ignored.
        if (!bShopItemInfo && UIManager.Inst.ngChangingAppearance)
        {
            if (UIManager.Inst.ngChangingAppearance.ChangeWnd)
            {
                if (UIManager.Inst.ngChangingAppearance.ChangeWnd.activeSelf == true)
                {
                    ItemType = (int)ITEM_SMALL_TYPE.BODY_SKIN;
                }
            }
        }

        if (ItemType == (int)ITEM_SMALL_TYPE.BODY_SKIN ||
            ItemType == (int)ITEM_SMALL_TYPE.RANDOM_BOX_MODE)
        {
            // Example: with the shop panel closed and the appearance window open, ItemType becomes
            // BODY_SKIN, so the box opens with the received index and time.
            UIManager.Inst.ngReward.OpenRandomBox(dwItemIndex, dwItemRemainTime);
            UIManager.Inst.ngReward.ShowReward("보상", UIManager.Inst.ngShop.RandomBoxBuy);
        }

    }

    #endregion

    #region Personal Game
    /// <summary>
    /// Reads the family key, zone ID, X and Z position, and floor in wire order. The floor byte is
    /// last, so it must be read after the floats.
    /// </summary>
    public void ParserReStart(revPacket packet)
    {
        int dwFamilyKeyID = packet.ReadDWORD();
        short wZoneID = packet.ReadWORD();
        float fPosX = packet.ReadFLOAT();
        float fPosZ = packet.ReadFLOAT();

        // 추가 수신 데이터//
        byte byFloorID = packet.ReadBYTE();

        // 가정방으로 이동 OK
        if (Managers.Procedure.sCurZoneID != wZoneID)
        {
            // The packet carries only X and Z, so the stored server position sets Y to 0.
            Managers.evnMgr.servPos = new Vector3(fPosX, 0, fPosZ);
            Managers.Procedure.wZoneID = wZoneID;
            Managers.Procedure.byZoneFloorID = byFloorID;
            // The zone and floor are stored and the audio manager notified before ZoneChange is
            // called with them. A restart into the current zone skips all of this.
            AudioManager.Instance.OnSceneChange();
            Managers.Procedure.ZoneChange(Managers.Procedure.wZoneID, Managers.Procedure.byZoneFloorID);
        }

        // 스케즐 수행 완료후 리스타트시 스케줄 수행 개발
        if (bIsScheduleReqPck)
        {
            // The next schedule is requested only when bIsScheduleReqPck is set, the state is
            // neither GameField nor GameFieldBattle, and FamilyData reports another schedule.
            if (Managers.Procedure.CurrentStateType != typeof(GameField))
            {
                if (Managers.Procedure.CurrentStateType != typeof(GameFieldBattle))
                { 
                    if (Managers.FamilyData.IsNextSchedule())
                    {
                        sendDoNextSchedule();
                    }
                }
            }
        }

        // 게임방에 들어와서 스킬 정리 블럭 수신 안한 상태면
        if (0 < reSendRewardList)
        {
            // reSendRewardList is the index that SendRewardList kept back while the second socket
            // was down. It is sent here and then reset to 0.
            SendRewardList(reSendRewardList);
            reSendRewardList = 0;
        }

        if (rcGField)
        {
            funcRCField();
        }

        // The else-if chain sends at most one queued schedule packet per restart, in the order
        // talk, diet, preaching, pocket money; the rest stay queued. Each sent field is cleared so
        // it isn't sent twice, and all but the talk packet also close the dialog.
        if (pckTalkManData != null)
        {
            sendScheduleTalkManConnection(pckTalkManData);
            pckTalkManData = null;
        }
        else if (pckDietdata != null)
        {
            sendScheduleDiet(pckDietdata);
            pckDietdata = null;
            Managers.uiDialog.Active(false);
        }
        else if (pckPreachingdata != null)
        {
            sendSchedulePreaching(pckPreachingdata);
            pckPreachingdata = null;
            Managers.uiDialog.Active(false);
        }
        else if (pckPocketMoneydata != null)
        {
            sendSchedulePocketMoney(pckPocketMoneydata);
            pckPocketMoneydata = null;
            Managers.uiDialog.Active(false);
        }
    }
    #endregion

    #region Ranking
    /// <summary>
    /// The request for the player's own total rank has no body.
    /// </summary>
    public  void SendReqTotalMyinfo()
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.RANK, (byte)CTOS.RANK_TOTAL_MYINFO);
        SendPck(sendPck.Data);
    }
    
    /// <summary>
    /// The two DWORDs give the start and end positions of the requested rank range.
    /// </summary>
    public  void SendReqTotalUserInfo(int nStartPos , int nEndPos)
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.RANK, (byte)CTOS.RANK_TOTAL_USERINFO);
        sendPck.InsertDWORD(nStartPos);
        sendPck.InsertDWORD(nEndPos);
        SendPck(sendPck.Data);
    }
    
    /// <summary>
    /// Copies the player's order and rank into both the FriendsData summary fields and myData, then
    /// the festival order, rank, scores, names and last-rank values.
    /// </summary>
    public  void ParserReqTotalMyinfo(revPacket packet)
    {
        revPck_TotalRankMyinfo pck = new revPck_TotalRankMyinfo();
        packet.makeClass(pck);

        // 총합 랭킹 순위
        Managers.FriendsData.nMyTotalOrder = pck.dwOrder;

        // 총합랭킹 등급
        Managers.FriendsData.nMyTotalRank = pck.dwRank;

		Managers.FriendsData.myData.nTotalOrder = pck.dwOrder;
		Managers.FriendsData.myData.nTotalRank = pck.dwRank;

        Managers.FriendsData.myData.dwKF_DBTotalOrder = pck.dwKFOrder;
        Managers.FriendsData.myData.dwKF_DBTotalRank = pck.dwKFRank;

        // Game scores and names are stored at indices 1 and 2, one for each game; index 0 isn't
        // written, so these arrays need at least three elements.
        Managers.FriendsData.myData.dwKF_Score[1] = pck.dwKFGame1_Score;
        Managers.FriendsData.myData.dwKF_Score[2] = pck.dwKFGame2_Score;


        Managers.FriendsData.myData.strKF_BestGirlName[1] = pck.strKFGame1DaughterName;
        Managers.FriendsData.myData.strKF_BestGirlName[2] = pck.strKFGame2DaughterName;

        Managers.FriendsData.myData.dwKF_TotalRank = pck.dwKFTotalRank;
        Managers.FriendsData.myData.dwKF_LastTotalRankIndex = pck.dwKFLastRankIndex;
        Managers.FriendsData.myData.dwKF_LastTotalRank = pck.dwKFLastRank;
    }

    public  void ParserReqTotalUserInfo(revPacket packet)
    {
        revPck_TotalRankUserInfo pck = new revPck_TotalRankUserInfo();
        packet.makeClass(pck);

        // 유저 정보 삽입
        Managers.FriendsData.ParserUserTotalRank(pck);
    }
    #endregion

    #region Kingdom Festival

    /// <summary>
    /// Reads a count byte, then for each entry a time DWORD, a WORD length and that many bytes. The
    /// reads stay outside the null check so each entry is consumed even without a log manager.
    /// Entry i fills history slot i.
    /// </summary>
    public void ParserKFSeseseHistory(revPacket packet)
    {
        int cnt = packet.ReadBYTE();

        int nTime = 0;
        int nLength = 0;
        byte[] logData = null;

        for (int i = 0; i < cnt; i++)
        {
            nTime = packet.ReadDWORD();
            nLength = packet.ReadWORD();
            logData = packet.ReadBYTEArray(nLength);

            if (Sesese_LogPlayManager.Inst != null)
                Sesese_LogPlayManager.Inst.SetLogHistory(i, logData);
        }
    }

    public void send_KFSeseseHistory(string id)
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.RANK, (byte)CTOS.RANK_SESESE_HISTORY_DATA_LCS_REQ);
        // The one-byte length prefix here comes from id.Length, while most other senders use
        // Managers.StrLength.
        sendPck.InsertBYTE((byte)id.Length);
        sendPck.InsertString(id);
        SendPck(sendPck.Data);
    }

    public void send_KFSeseseHistorySave(byte[] data)
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.RANK, (byte)CTOS.RANK_SESESE_HISTORY_SAVE);
        // The time field is always sent as 0, followed by a WORD length. The short cast wraps
        // lengths above 32767.
        sendPck.InsertDWORD(0);   //dwtime
        sendPck.InsertWORD((short)data.Length);  //data length
        sendPck.InsertBYTEArray(data);  // history data
        SendPck(sendPck.Data);
    }

    #endregion

    #region Chatting
    public void ParserChatMsg(revPacket packet)
    {
        revPck_chatMsg pck = new revPck_chatMsg();
        packet.makeClass(pck);

        // Name, message, account and sex go to the chat panel without a null check on the panel.
        UIManager.Inst.ngChatting.ParserChatMsg(pck.szName, pck.szMsg, pck.szAccount, pck.bySex);
    }

    public void ParserSecretChat(revPacket packet)
    {
        revPck_chat pck = new revPck_chat();
        packet.makeClass(pck);

        // This reply only updates the chat panel's channel text.
        UIManager.Inst.ngChatting.SetChannelText(pck.dwChannel);
    }

    public void ParserChatIn(revPacket packet)
    {
        revPck_chat pck = new revPck_chat();
        packet.makeClass(pck);

        // The same chat reply class is used for joins and leaves; the boolean passed to ChatInOut
        // tells them apart.
        UIManager.Inst.ngChatting.ChatInOut(true, pck.dwChannel, pck.szName, pck.szAccount);

        // The channel is stored only when the joining account is the local user, so other players'
        // joins don't change the local channel.
        if (Managers.FamilyData.Userid == pck.szAccount)
            Managers.FamilyData.nChannel = pck.dwChannel;
    }

    public void ParserChatOut(revPacket packet)
    {
        revPck_chat pck = new revPck_chat();
        packet.makeClass(pck);

        UIManager.Inst.ngChatting.ChatInOut(false, pck.dwChannel, pck.szName, pck.szAccount);
    }

    public void ParserChatAllMsg(revPacket packet)
    {
        revPck_chatAllMsg pck = new revPck_chatAllMsg();
        packet.makeClass(pck);

        UIManager.Inst.ngChatting.AlarmMsg(pck.byType, pck.dwIndex, pck.szName, pck.szAccount, pck.bySex);
    }

    public void ParserChatErr(revPacket packet)
    {
        revPck_chatErr pck = new revPck_chatErr();
        packet.makeClass(pck);

        UIManager.Inst.ngChatting.SystemErrorMsg(pck.byErrCode);
    }

    public void SendChatMsg(string szMsg)
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.CHAT, (byte)CTOS.CHAT_SEND);
        // The message length goes out as a WORD, where the other string senders use a byte prefix;
        // the short cast still wraps above 32767.
        sendPck.InsertWORD((short)Managers.StrLength(szMsg));       // 메시지의 길이
        sendPck.InsertString(szMsg);            // 메시지
        SendPck(sendPck.Data);
    }

    public void SendChatIn(int nChannel)
    {
        // Joining without a password sends 0 as the password.
        SendChatIn(nChannel, 0);
    }

    public void SendChatIn(int nChannel,int nPass)
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.CHAT, (byte)CTOS.CHAT_CHANNEL_CHANGE);
        sendPck.InsertDWORD(nChannel);
        sendPck.InsertDWORD(nPass);
        SendPck(sendPck.Data);
    }

    public void SendChatSecret(int nPass)
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.CHAT, (byte)CTOS.CHAT_CHANNEL_SECRET_IN);
        sendPck.InsertDWORD(nPass);
        SendPck(sendPck.Data);
    }
    #endregion

    public void SendHopePurposeType(byte byType)
    {
        // The purpose type is one byte under the HOPE protocol.
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.HOPE, (byte)CTOS.HOPE_PURPOSE_TYPE);
        sendPck.InsertBYTE(byType);
        SendPck(sendPck.Data);
    }

    public void ParserRewardList(revPacket packet)
    {
        revPck_RewardList pck = new revPck_RewardList();
        packet.makeClass(pck);

        // Reward list and result replies reach the reward box only when it exists.
        if (UIManager.Inst.ngRewardBox != null)
            UIManager.Inst.ngRewardBox.ParserRewardList(pck);
    }

    public void ParserRewardResult(revPacket packet)
    {
        revPck_RewardResult pck = new revPck_RewardResult();
        packet.makeClass(pck);

        if (UIManager.Inst.ngRewardBox != null)
            UIManager.Inst.ngRewardBox.ParserRewardResult(pck);
    }

 

    public void SendRewardList(int index)
    {
        // If ConnectedSocket2(1) reports no connection, the index is kept in reSendRewardList and
        // nothing is sent; ParserReStart sends it later.
        if (ConnectedSocket2(1) == false)
        {
            reSendRewardList = index;
            return;
        }

        sendPacket sendPck = new sendPacket((byte)PROTOCOL.REWARD, (byte)CTOS.REWARD_LIST);
        sendPck.InsertDWORD(index);
        SendPck(sendPck.Data);
    }

    /// <summary>
    /// The three reward-select requests have no body and differ only in their command byte.
    /// </summary>
    public void SendRewardSelect1()
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.REWARD, (byte)CTOS.REWARD_SELECT1);
        SendPck(sendPck.Data);
    }

    public void SendRewardSelect2()
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.REWARD, (byte)CTOS.REWARD_SELECT2);
        SendPck(sendPck.Data);
    }

    public void SendRewardSelect3()
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.REWARD, (byte)CTOS.REWARD_SELECT3);
        SendPck(sendPck.Data);
    }

    public void Send_KFGameReq(int gameType)
    {
        // Festival game requests use RANK_ command values but go out under the FAMILY protocol
        // byte.
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.FAMILY, (byte)CTOS.RANK_KF_GAME_FIRST_REQ);

        sendPck.InsertDWORD(gameType);
        SendPck(sendPck.Data);
    }

    public void Parser_KFGameReq(revPacket packet)
    {
        // The game type is read before the type byte, but the callback takes them in the other
        // order: type byte first, then game type. It runs only if a handler is assigned.
        int gametype = packet.ReadDWORD();
        byte btype = packet.ReadBYTE();

        if (Managers.kingdomFestival.OnRecv_GameReq != null)
            Managers.kingdomFestival.OnRecv_GameReq(btype, gametype);
    }


    public void send_KFGameRecord(string girlname, int gameType, int score)
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.FAMILY, (byte)CTOS.RANK_KF_GAME_SCORE_SAVE);

        // The daughter's name goes first as a byte-prefixed string, followed by the game type and
        // score as DWORDs.
        sendPck.InsertBYTE((byte)Managers.StrLength(girlname));
        sendPck.InsertString(girlname);

        sendPck.InsertDWORD(gameType);
        sendPck.InsertDWORD(score);

        SendPck(sendPck.Data);
    }


    public void Parser_KFGameRecord(revPacket packet)
    {
        // Reads time, rank, a game type byte and the score in wire order; recvGameRecord receives
        // 1 as its first argument, then type, score and rank.
        int dwtime = packet.ReadDWORD();
        int dwrank = packet.ReadDWORD();

        byte gametype = packet.ReadBYTE();
        int score = packet.ReadDWORD();

        Managers.kingdomFestival.recvGameRecord(1, gametype, score, dwrank);
    }

    public void send_KFGameTotalRank(int dwLow, int dwHigh)
    {
        // The two DWORDs are the low and high bounds of the current festival ranking range.
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.FAMILY, (byte)CTOS.RANK_KF_GAME_TOTAL_RANK_INFO);
        sendPck.InsertDWORD(dwLow);
        sendPck.InsertDWORD(dwHigh);
        SendPck(sendPck.Data);
    }

    public void Parser_KFGameTotalRankList(revPacket packet)
    {
        revPck_KFGameTotalRank pck = new revPck_KFGameTotalRank();
       packet.makeClass(pck);

        // The parsed ranking reaches the festival manager only through its OnRecv_GameTotalRank
        // callback, and only if one is assigned.
        if (Managers.kingdomFestival.OnRecv_GameTotalRank != null)
            Managers.kingdomFestival.OnRecv_GameTotalRank(pck);
    }


    public void Parser_KFLastRankList(revPacket packet)
    {
        revPck_KFLastRank pck = new revPck_KFLastRank();
        packet.makeClass(pck);

        Managers.kingdomFestival.recvLastRankList(pck);
    }


    public void send_KFGameReward_Give(int rewardIndex, string name)
    {
        // The reward index DWORD goes first, followed by the byte-prefixed name.
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.FAMILY, (byte)CTOS.RANK_KF_REWARD_CLAIM_REQ);
        sendPck.InsertDWORD(rewardIndex);

        sendPck.InsertBYTE((byte)Managers.StrLength(name));
        sendPck.InsertString(name);
        SendPck(sendPck.Data);
    }


    public void Parser_KFGameReward_Give(revPacket packet)
    {
        byte result = packet.ReadBYTE();
        int rewardIdx= packet.ReadDWORD();
        // The type byte is read only so the name read that follows starts at the right offset;
        // recvGameRewardGive gets the result, index and name.
        byte type = packet.ReadBYTE();
        string girlName = packet.ReadSTRING_B();

        Managers.kingdomFestival.recvGameRewardGive(result, rewardIdx ,girlName);
    }


    public void send_KFGameMaxPointReward()
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.FAMILY, (byte)CTOS.RANK_KESESE_WIN_CLAIM_REQ);
        SendPck(sendPck.Data);
    }


    public void Parser_KFGameMaxPointReward(revPacket packet)
    {
        // The single result byte is the whole reply and goes straight to the festival manager.
        byte result = packet.ReadBYTE();

        Managers.kingdomFestival.recvGameMaxPointReward(result);
    }


    /// <summary>
    /// Last season's ranking range is sent in the same layout as the current one, under a separate
    /// command.
    /// </summary>
    public void send_KFGameLastTotalRank(int dwLow, int dwHigh)
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.FAMILY, (byte)CTOS.RANK_KF_LAST_GAME_TOTAL_RANK_INFO);
        sendPck.InsertDWORD(dwLow);
        sendPck.InsertDWORD(dwHigh);
        SendPck(sendPck.Data);
    }


    public void Parser_KFGameLastTotalRankList(revPacket packet)
    {
        // Reuses revPck_KFGameTotalRank, so the current and last-season ranking replies share one
        // layout.
        revPck_KFGameTotalRank pck = new revPck_KFGameTotalRank();
        packet.makeClass(pck);

        if (Managers.kingdomFestival.OnRecv_GameLastTotalRank != null)
            Managers.kingdomFestival.OnRecv_GameLastTotalRank(pck);
    }


    /// <summary>
    /// Sends the account and then the name, each preceded by a one-byte length from
    /// Managers.StrLength.
    /// </summary>
    public void send_KFFriendFeature(string strAccount, string strName)
    {
        sendPacket sendPck = new sendPacket((byte)PROTOCOL.FAMILY, (byte)CTOS.RANK_KF_CUS_NET_REQEUST);

        sendPck.InsertBYTE((byte)Managers.StrLength(strAccount));
        sendPck.InsertString(strAccount);

        sendPck.InsertBYTE((byte)Managers.StrLength(strName));
        sendPck.InsertString(strName);
        SendPck(sendPck.Data);
    }
}
