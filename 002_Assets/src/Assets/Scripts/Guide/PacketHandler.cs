/*
 * Handles the client's side of the server conversation for login, character selection, game start,
 * own-character info, warps and item commands. Each Parser method turns a received revPacket into
 * a typed packet object with makeClass. It then writes the values into Managers.FamilyData or
 * EntityMgr, or forwards the object to the component of the current procedure state, chosen by the
 * state's name. Each send method fills a sendPck object and passes it to SendPacket with two
 * numeric codes, or builds a raw sendPacket and calls SendPck. Login runs as a chain: a
 * character-create reply triggers sendCharacterLoad, a character-select reply leads to
 * sendGameStart, and the my-info character packet fills FamilyData and triggers the zone change.
 * Shared flags such as IsReConnect, IsRCGameStart and nTokenCheckCount carry state between these
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

public partial class PacketHandler : MonoBehaviour {
    /// <summary>
    /// Parses a drop result and hands it to whichever battle or field component is running. In
    /// GameFestival it goes to a GameBattle component found on a separate object. In any state not
    /// listed, or with no current component, the result is parsed and logged but not forwarded.
    /// </summary>
    public void ParserItemDropResult(revPacket packet) {
        Managers.DebugLog("ParserItemDropResult");
        revPck_ItemDropResult pck = new revPck_ItemDropResult();
        packet.makeClass(pck);
        // Only a byInvenState of 1 posts system chat string 11060; any other value posts nothing.
        if (pck.byInvenState == 1) {
            UIManager.Inst.ngChatting.SysMessage(StringDefine.Get(11060));
        }

        Managers.DebugLog("pck.nMoney : " + pck.nMoney + " pck.nItem : " + pck.nItem);
        Component currentComponent = Managers.Procedure.CurrentComponent;
        if (currentComponent != null) {
            // The cast in each case assumes the current component's type matches the state name. A
            // mismatch throws InvalidCastException.
            switch (Managers.Procedure.CurrentState.name) {
            case "GameField":
                ((GameField)currentComponent).parserItemDropResult(pck);
                break;
            case "GameBattle":
                ((GameBattle)currentComponent).parserItemDropResult(pck);
                break;
            case "GameFieldBattle":
                ((GameFieldBattle)currentComponent).parserItemDropResult(pck);
                break;
            case "GameFestival":
                // In the festival state the battle logic lives on a scene object named
                // "GameBattle". If no such object exists, the result is silently dropped.
                GameObject goBattle = GameObject.Find("GameBattle");
                if (goBattle == null)
                    break;
                GameBattle GameBattle = (GameBattle)goBattle.GetComponent(typeof(GameBattle));
                GameBattle.parserItemDropResult(pck);
                break;
            }
        }
    }

    public void ParserItemUse(revPacket packet) {
        Managers.DebugLog("ParserItemUse");
        revPck_ItemUse pck = new revPck_ItemUse();
        packet.makeClass(pck);
        // The use sound plays only for a byResult of 1, and only when IsPetSlot with inventory
        // type 0 reports that the slot is not a pet slot.
        if (pck.byResult == 1 &&
            false == EntityMgr.Instance.playerInventory.IsPetSlot(0, pck.sSlot, pck.nItemID))
        {
            AudioManager.Instance.PlayItemUseSound(pck.nItemID);
        }

        Component currentComponent = Managers.Procedure.CurrentComponent;
        if (currentComponent != null) {
            // Unlike drop results, item-use results are also forwarded to GameRoom.
            switch (Managers.Procedure.CurrentState.name) {
            case "GameBattle":
                ((GameBattle)currentComponent).parserItemUse(pck);
                break;
            case "GameField":
                ((GameField)currentComponent).parserItemUse(pck);
                break;
            case "GameFieldBattle":
                ((GameFieldBattle)currentComponent).parserItemUse(pck);
                break;
            case "GameRoom":
                ((GameRoom)currentComponent).parserItemUse(pck);
                break;
            case "GameFestival":
                GameObject goBattle = GameObject.Find("GameBattle");
                if (goBattle == null)
                    break;
                GameBattle GameBattle = (GameBattle)goBattle.GetComponent(typeof(GameBattle));
                GameBattle.parserItemUse(pck);
                break;
            }
        }
    }

    /// <summary>
    /// The parsed item ID is only logged; no game state changes.
    /// </summary>
    public void ParserItemAutoUse(revPacket packet) {
        Managers.DebugLog("ParserItemAutoUse");
        revPck_ItemAutoUse pck = new revPck_ItemAutoUse();
        packet.makeClass(pck);
        Managers.DebugLog("pck.dwItemID : " + pck.dwItemID);
    }

    public void ParserItemChangeFace(revPacket packet) {
        Managers.DebugLog("ParserItemChangeFace");
        revPck_ItemChangeFace pck = new revPck_ItemChangeFace();
        packet.makeClass(pck);
        Managers.DebugLog("[ParserItemChangeFace]pck.byHairType : " + pck.byHairType
                          + ", pck.byHairColor : " + pck.byHairColor
                          + ", pck.byEyeColor : " + pck.byEyeColor
                          + ", pck.bySkinColor : " + pck.bySkinColor
                          + ", pck.nCustomEyeShadow : " + pck.nCustomEyeShadow
                          + ", pck.nCustomEyelashes : " + pck.nCustomEyelashes
                          + ", pck.nCustomBrush : " + pck.nCustomBrush
                          + ", pck.nCustomLib : " + pck.nCustomLib
                          + ", pck.nFaceType : " + pck.nFaceType);
        // On a byResult of 1, the new appearance is copied into FamilyData.child and onto the
        // player entity. The customizing panel is closed, and the client reloads through the
        // "Empty" scene into the GameRoom state. Any other result leaves the data untouched and
        // only shows message 1227.
        if (pck.byResult == 1) {
            UIManager.Inst.ngCustomizing.gameObject.SetActive(false);
            Managers.FamilyData.child.hairType = pck.byHairType;
            Managers.FamilyData.child.hairColor = pck.byHairColor;
            Managers.FamilyData.child.eyeColor = pck.byEyeColor;
            Managers.FamilyData.child.skinColor = pck.bySkinColor;
            Managers.FamilyData.child.TatooType = pck.byTatooType;
            Managers.FamilyData.child.nCustomEyeShadow = pck.nCustomEyeShadow;
            Managers.FamilyData.child.nCustomEyelashes = pck.nCustomEyelashes;
            Managers.FamilyData.child.nCustomBrush = pck.nCustomBrush;
            Managers.FamilyData.child.nCustomLib = pck.nCustomLib;
            Managers.FamilyData.child.nCustomFace = pck.nFaceType;
            // nFaceType is stored in FamilyData as is, but the entity field takes it cast to a
            // byte.
            EntityMgr.Instance.GetEntityMySelf().byFaceType = (byte)pck.nFaceType;
            // UpdateChardata runs after every field is written, so the rebuilt character uses the
            // complete new appearance.
            EntityMgr.Instance.GetEntityMySelf().gen.UpdateChardata();

            AssetBundleManager.Instance.LoadScene("Empty");
            Component component = Managers.Procedure.SetState(typeof(GameRoom));
        }
        else {
            // The box has no callback, so dismissing it does nothing further.
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1227), NGMessageBox.eMessageBoxType.okey, null);
        }
    }

    public void ParserItemChangeOption(revPacket packet) {
        Managers.DebugLog("ParserItemChangeOption");
        revPck_ItemChangeOption pck = new revPck_ItemChangeOption();
        packet.makeClass(pck);
        Managers.DebugLog("pck.sSlot : " + pck.sSlot + ", pck.dwItemID : " + pck.dwItemID + ", pck.bySuccess : " +
                          pck.bySuccess);
        Component currentComponent = Managers.Procedure.CurrentComponent;
        if (currentComponent != null) {
            string name = Managers.Procedure.CurrentState.name;
            // The result reaches the pet panel only in GameRoom while that panel exists and is
            // active. In every other case it is logged and discarded.
            if (name != null) {
                if (name == "GameRoom" && UIManager.Inst.ngPetPanel != null && UIManager.Inst.ngPetPanel.gameObject.activeSelf)
                    UIManager.Inst.ngPetPanel.OptionChangeResult(pck.bySuccess);	// 펫 창의 옵션 변경
            }
        }
    }

    public void ParserItemBuyGambleCoin(revPacket packet) {
        Managers.DebugLog("ParserItemBuyGambleCoin");
        revPck_ItemBuyGambleCoin pck = new revPck_ItemBuyGambleCoin();
        packet.makeClass(pck);
        Managers.DebugLog("pck.bySuccess : " + pck.bySuccess);
    }

    public void ParserItemBuyRulletCoin(revPacket packet) {
        Managers.DebugLog("ParserItemBuyRulletCoin");
        revPck_ItemBuyRulletCoin pck = new revPck_ItemBuyRulletCoin();
        packet.makeClass(pck);
        Managers.DebugLog("pck.bySuccess : " + pck.bySuccess);
    }

    public void sendSessionLoginUserInfo(sendPck_SessionLoginUserInfo data) {
        // The pair 1,1 is also used by sendCharacterVersion.
        SendPacket("sendSessinLoginUserInfo", 1, 1, data);
    }

    /// <summary>
    /// Reports the asset download directory number as the client version: the iOS value on iPhone,
    /// the Android value on Android, and 0 on any other platform.
    /// </summary>
    public void sendSessionLoginServerlist() {
        sendPck_SessionLoginServerlist data = new sendPck_SessionLoginServerlist();
        data.dwVersion = 0;
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            data.dwVersion = AssetBundleManager.Instance.iDownloadDirIOS;
        }
        else if (Application.platform == RuntimePlatform.Android) {
            data.dwVersion = AssetBundleManager.Instance.iDownloadDirAndroid;
        }

        // Saving the version in SessionLogin.gamever lets sendCharacterLoad send it later as _ver.
        // This call must therefore come first, or _ver carries whatever gamever held before.
        SessionLogin.gamever = data.dwVersion;
        SendPacket("sendSessinLoginServerlist", 1, 2, data);
    }

    public void sendSessionLoginGameserver(sendPck_SessionLoginGameserver data) {
        SendPacket("sendSessinLoginGameserver", 1, 3, data);
    }

    public void sendCharacterVersion(sendPck_CharacterVersion data) {
        SendPacket("sendCharacterVersion", 1, 1, data);
    }

    /// <summary>
    /// Sends the login credentials and session values kept in SessionLogin, each string preceded by
    /// its length in characters. Convert.ToByte throws OverflowException for a string longer than
    /// 255 characters, and a null ID, password or pcroomid throws before anything is sent.
    /// </summary>
    public void sendCharacterLoad() {
        sendPck_CharacterLoad data = new sendPck_CharacterLoad();
        data._accountidLength = Convert.ToByte(SessionLogin.ID.Length);
        data._accountid = SessionLogin.ID;
        data._passLength = Convert.ToByte(SessionLogin.Password.Length);
        data._pass = SessionLogin.Password;
        data._pcroomidLength = Convert.ToByte(SessionLogin.pcroomid.Length);
        data._pcroomid = SessionLogin.pcroomid;
        data._sflag = SessionLogin.sflag;
        data._sgroup = SessionLogin.sergroup;
        data._ver = SessionLogin.gamever;
        SendPacket("sendCharacterLoad", 1, 2, data);
    }

    public void sendCharacterCreate(sendPck_CharacterCreate data) {
        SendPacket("sendCharacterCreate", 1, 3, data);
    }

    /// <summary>
    /// The create reply is deserialized, but none of its fields are used. The handler just requests
    /// the character list again through sendCharacterLoad.
    /// </summary>
    public void ParserCharacterCreate(revPacket packet) {
        Managers.DebugLog("ParserCharacterCreate");
        revPck_CharacterCreate pck = new revPck_CharacterCreate();
        packet.makeClass(pck);
        sendCharacterLoad();
    }

    /// <summary>
    /// Builds the raw packet directly, code 1,4 with the character ID as a DWORD, and sends it with
    /// SendPck instead of going through SendPacket.
    /// </summary>
    public void sendCharacterDelete(int ucid) {
        Managers.DebugLog("sendCharacterDelete");
        sendPacket pck = new sendPacket(1, 4);
        pck.InsertDWORD(ucid);
        SendPck(pck.Data);
    }

    /// <summary>
    /// Only logs; nothing is read from the packet and no state changes.
    /// </summary>
    public void ParserCharacterDelete(revPacket packet) {
        Managers.DebugLog("ParserCharacterDelete");
    }

    public void sendCharacterSelect(int ucid) {
        Managers.DebugLog("sendCharacterSelect" + 5, 1);
        // Same raw pattern as delete: code 1,5 followed by the character ID.
        sendPacket pck = new sendPacket(1, 5);
        pck.InsertDWORD(ucid);
        SendPck(pck.Data);
    }

    /// <summary>
    /// Clears IsReConnect first, so a later select reply follows the normal start path. The packet
    /// carries a device-type byte (1 Android, 2 iPhone, 0 otherwise), then the device ID length as
    /// a byte, then the device ID. The friend list is sent straight after.
    /// </summary>
    public void sendReStartGame() {
        IsReConnect = false;
        sendPacket pck = new sendPacket(10);
        switch (Application.platform) {
        case RuntimePlatform.Android:
            pck.InsertBYTE(1);
            break;
        case RuntimePlatform.IPhonePlayer:
            pck.InsertBYTE(2);
            break;
        default:
            pck.InsertBYTE(0);
            break;
        }

        pck.InsertBYTE((byte)Managers.StrLength(KakaoManager.Instance.szDeviceID));
        pck.InsertString(KakaoManager.Instance.szDeviceID);
        SendPck(pck.Data);
        KakaoManager.Instance.SendFriendList();
    }

    /// <summary>
    /// Room invites are cleared on every select reply, before any early exit. The checks then run
    /// in a fixed order: skip-create does nothing more, swap starts a swap, and reconnect restarts
    /// the game. In those three cases the packet body is never read.
    /// </summary>
    public void ParserCharacterSelect(revPacket packet) {
        Managers.FamilyData.child.roomInvite.Clear();
        if (Managers.FamilyData.bSkipCharacterCreate) {
            return;
        }

        if (Managers.FamilyData.bSwapChar) {
            sendSwapStart();
            return;
        }

        if (IsReConnect) {
            sendReStartGame();
            return;
        }

        Managers.DebugLog("ParserCharacterSelect");
        // The first WORD is read into num only to move past it; zone ID, room ID and floor byte
        // follow in that order. Reading them out of order would shift every value.
        short num = packet.ReadWORD();
        Managers.Procedure.wZoneID = packet.ReadWORD();
        Managers.Procedure.wRoomID = packet.ReadWORD();
        Managers.Procedure.byZoneFloorID = packet.ReadBYTE();
        Managers.Packet.sendGameStart();
    }

    /// <summary>
    /// A token is required on Android always, and on iPhone unless KakaoManager.bGuest is set;
    /// other platforms send without one. When a required token is empty, the method asks for a
    /// token check, counts the attempt and returns without sending. IsRCGameStart is already true
    /// at that point.
    /// </summary>
    public void sendGameStart() {
        bool flag = false;
        IsRCGameStart = true;
        sendPacket pck = new sendPacket(7);
        sendPck_GameStart data = new sendPck_GameStart();
        switch (Application.platform) {
        case RuntimePlatform.Android:
            data.byDeviceType = 1;
            flag = true;
            break;
        case RuntimePlatform.IPhonePlayer:
            data.byDeviceType = 2;
            if (!KakaoManager.bGuest) {
                flag = true;
            }

            break;
        default:
            data.byDeviceType = 0;
            break;
        }

        if (flag) {
            // The warning only opens a message box and does not stop the retry below. From a count
            // of 0, calls one to four raise the count to 4 silently, and the fifth call shows the
            // box while still counting to 5 and requesting another token check.
            if (nTokenCheckCount > 3) {
                NGMessageBox.Inst.Open(string.Empty, "유효 하지 않은 토큰값 입니다.",
                                       NGMessageBox.eMessageBoxType.okey, s => Managers.DisposeMessage());
            }

            if (Managers.StrLength(KakaoManager.Instance.szToken) < 1) {
                nTokenCheckCount++;
                KakaoManager.Instance.CallTokenCheck();
                return;
            }
        }

        // The count resets once a token is present or not required. Every length below is
        // StrLength cast to a short or a byte.
        nTokenCheckCount = 0;
        data.sTokenLen = (short)Managers.StrLength(KakaoManager.Instance.szToken);
        data.szToken = KakaoManager.Instance.szToken;
        data.byUserIdLen = (byte)Managers.StrLength(Managers.FamilyData.Userid);
        data.szUserId = Managers.FamilyData.Userid;
        data.nClientId = KakaoManager.Instance.nClientId;
        data.byVerLen = (byte)Managers.StrLength(KakaoManager.Instance.szSdkver);
        data.szVer = KakaoManager.Instance.szSdkver;
        data.byDeviceLength = (byte)Managers.StrLength(KakaoManager.Instance.szDeviceID);
        data.szDeviceID = KakaoManager.Instance.szDeviceID;
        pck.makeSendPacket(data);
        SendPck(pck.Data);
        // During a character swap the friend list is not resent.
        if (!Managers.FamilyData.bSwapChar) {
            KakaoManager.Instance.SendFriendList();
        }
    }

    public void sendSwapStart() {
        SendPacket("sendSwapStart", 11);
    }

    /// <summary>
    /// Fills FamilyData and the player entity from the full character info. When the character is
    /// not being swapped, it then drives the zone change.
    /// </summary>
    public void parserMyInfoCharacter(revPacket packet) {
        Managers.DebugLog("parserMyInfoCharacter");
        revPck_MyInfoCharacter pck = new revPck_MyInfoCharacter();
        packet.makeClass(pck);
        // DateTime rejects month 0 and day 0 with ArgumentOutOfRangeException, so a zero month or
        // day is replaced by 1 before any DateTime is built. Only zero is corrected this way.
        if (pck.parentM == 0) {
            pck.parentM = 1;
        }

        if (pck.parentD == 0) {
            pck.parentD = 1;
        }

        if (pck.childM == 0) {
            pck.childM = 1;
        }

        if (pck.childD == 0) {
            pck.childD = 1;
        }

        if (pck.growupM == 0) {
            pck.growupM = 1;
        }

        if (pck.growupD == 0) {
            pck.growupD = 1;
        }

        GameTableStruct.CALENDAR_TABLE value = null;
        Managers.FamilyData.parent.name = pck.parentName;
        Managers.FamilyData.parent.age = pck.parentAge;
        // The parent's birth year is 1200 plus the parent's age; an age of 35 gives year 1235. The
        // child's year is fixed at 1200.
        Managers.FamilyData.parent.birthday = new DateTime(1200 + pck.parentAge, pck.parentM, pck.parentD);
        Managers.FamilyData.child.sid = pck.sid;
        Managers.FamilyData.child.ucid = pck.ucid;
        Managers.FamilyData.child.name = pck.childName;
        Managers.FamilyData.child.age = pck.childAge;
        Managers.FamilyData.child.birthday = new DateTime(1200, pck.childM, pck.childD);
        Managers.FamilyData.child.blood = pck.blood;
        Managers.FamilyData.child.horoscope = pck.horoscope;
        Managers.FamilyData.child.faceType = pck.faceType;
        Managers.FamilyData.child.hairType = pck.hairType;
        Managers.FamilyData.child.hairColor = pck.hairColor;
        Managers.FamilyData.child.skinColor = pck.skinColor;
        Managers.FamilyData.child.eyeColor = pck.eyeColor;
        Managers.FamilyData.child.TatooType = pck.byTatooType;
        Managers.FamilyData.child.nCustomEyeShadow = pck.nCustomEyeShadow;
        Managers.FamilyData.child.nCustomEyelashes = pck.nCustomEyelashes;
        Managers.FamilyData.child.nCustomBrush = pck.nCustomBrush;
        Managers.FamilyData.child.nCustomLib = pck.nCustomLib;
        Managers.FamilyData.child.nCustomFace = pck.nFaceType;
        Managers.FamilyData.child.endingid = pck.endingid;
        Managers.FamilyData.child.targetEndingid = pck.nTargetEnding;
        Managers.FamilyData.child.zoneid = pck.zoneid;
        Managers.FamilyData.child.roomid = pck.roomid;
        Managers.FamilyData.child.position = new Vector3(pck.fx, pck.fy, pck.fz);
        Managers.FamilyData.child.itemCount = pck.itemcount;
        Managers.FamilyData.child.EquipList = pck.EquipList;
        Managers.FamilyData.child.byBreastType = pck.byBreastType;
        Managers.FamilyData.child.byHipType = pck.byHipType;
        Managers.FamilyData.child.byDietType = pck.byDietType;
        // An endingid of 49999 sets bCharacterLeave; this method never clears that flag.
        if (Managers.FamilyData.child.endingid == 49999) {
            Managers.FamilyData.bCharacterLeave = true;
        }

        // Each calendar-based date is set only when the key is found and is nonzero. Otherwise the
        // previous date stays in FamilyData. The same value variable is reused for every lookup.
        if (Managers.table.m_tbl_Calendar.TryGetValue(pck.nMoneyDate, out value) && 0 != pck.nMoneyDate) {
            Managers.FamilyData.child.moneyDate = new DateTime(value.wYear, value.byMonth, value.byDay);
        }

        if (Managers.table.m_tbl_Calendar.TryGetValue(pck.nCommunicationDate, out value) &&
            0 != pck.nCommunicationDate) {
            Managers.FamilyData.child.communicationDate = new DateTime(value.wYear, value.byMonth, value.byDay);
        }

        if (Managers.table.m_tbl_Calendar.TryGetValue(pck.nPreachingDate, out value) && 0 != pck.nPreachingDate) {
            Managers.FamilyData.child.preachingDate = new DateTime(value.wYear, value.byMonth, value.byDay);
        }

        if (Managers.table.m_tbl_Calendar.TryGetValue(pck.nManConnectionDate, out value) &&
            0 != pck.nManConnectionDate) {
            Managers.FamilyData.child.manConnectionDate = new DateTime(value.wYear, value.byMonth, value.byDay);
        }

        Managers.FamilyData.child.pierroCount = pck.sPierroCount;
        Managers.FamilyData.ufid = pck.ufid;
        Managers.FamilyData.ruby = pck.dwRuby;
        Managers.FamilyData.familyPoint = pck.fFamilyPoint;
        Managers.FamilyData.sociality = pck.fSociality;
        Managers.FamilyData.FamilyRank = pck.byFamilyRanking;
        Managers.FamilyData.maxInvenSlot = pck.byMaxInvenSlot;
        Managers.FamilyData.maxPetInvenSlot = pck.byPetInvenSlot;
        if (Managers.table.m_tbl_Calendar.TryGetValue(pck.dwDonationDate, out value) && 0 != pck.dwDonationDate) {
            Managers.FamilyData.child.donationDate = new DateTime(value.wYear, value.byMonth, value.byDay);
        }

        Managers.FamilyData.gambleCoin = pck.byGambleCoin;
        Managers.FamilyData.rulletCoin = pck.byRulletCoin;
        Managers.FamilyData.Sex = pck.bySex;
        Managers.FamilyData.sEndingSlotCount = pck.sEndingSlotCount;
        Managers.FamilyData.endingDaughterCount = pck.endingDaughterCount;
        // When endingDaughterCount is zero, both ending menu flags are reset.
        if (Managers.FamilyData.endingDaughterCount == 0) {
            MenuMgr.ResetMenuFlag(MenuNewShift.Ending1);
            MenuMgr.ResetMenuFlag(MenuNewShift.Ending2);
        }

        Managers.FamilyData.dwUseRuby1 = pck.dwUseRuby1;
        Managers.FamilyData.dwUseRuby2 = pck.dwUseRuby2;
        Managers.FamilyData.dwUseTiara1 = pck.dwUseTiara1;
        Managers.FamilyData.dwUseTiara2 = pck.dwUseTiara2;
        Managers.FamilyData.dwEventSociality = pck.dwEventSociality;
        Managers.FamilyData.GpsFlag = pck.byGpsFlag;
        Managers.FamilyData.child.byBreastUpCnt = pck.byBreastUpCnt;
        Managers.FamilyData.TiaraFlag = pck.byTiaraFlag;
        Managers.FamilyData.dwMailCount = pck.dwMailCount;

        // GPS 공개비공개 정보
        Managers.FamilyData.privateProfile = pck.byGpsSearch == 1 ? false : true;
        Managers.FamilyData.byPrefer = pck.byPrefer;

        // PUI #1387 캐릭터 희망직업 진행 퀘스트 가이드
        Managers.FamilyData.dwEndingIndex = pck.dwEndingIndex;
        // sendDayIndex goes out while FamilyData is still partly filled; fields assigned further
        // down are not yet updated when it is sent.
        sendDayIndex(null);
        if (null != UIManager.Inst.ngRoomMenu)
            UIManager.Inst.ngRoomMenu.HopeGuideEnable(pck.dwEndingIndex);

        GameTableStruct.PMO_FAMILY_TABLE value2 = null;
        // Alba and education ranks change only when the family ranking exists in the family table;
        // otherwise they keep their old values.
        if (Managers.table.m_tbl_Family.TryGetValue(pck.byFamilyRanking, out value2)) {
            Managers.FamilyData.albaRank = value2.bJobGrade;
            Managers.FamilyData.eduRank = value2.bEduGrade;
        }

        // MySocketID must be set before user-warp packets arrive. parserUserWarp uses it to decide
        // which incoming user becomes EntityMyself.
        EntityMgr.Instance.MySocketID = pck.sid;
        Managers.evnMgr.servPos = new Vector3(pck.fx, pck.fy, pck.fz);
        // The zone and floor used here are the ones read by ParserCharacterSelect, not pck.zoneid.
        // Zone 40 is redirected to zone 2 before ZoneChange. A swap skips the album, rank and zone
        // requests and goes straight to the GameRoom state.
        if (!Managers.FamilyData.bSwapChar) {
            sendAlbumItemCount();
            Managers.Packet.sendReqRankScore();
            if (Managers.Procedure.wZoneID == 40) {
                Managers.Procedure.wZoneID = 2;
            }

            Managers.Procedure.ZoneChange(Managers.Procedure.wZoneID, Managers.Procedure.byZoneFloorID);
        }
        else {
            Component component = Managers.Procedure.SetState(typeof(GameRoom));
        }
        
        // These fields are assigned after ZoneChange or SetState has been called. Anything those
        // calls read synchronously still sees the old values.
        Managers.FriendsData.InvitedCount = pck.byInviteCount;
        Managers.FamilyData.child.byHopeSelect = pck.byHopeSelect;
        Managers.FamilyData.neckRate2 = pck.byNeckRate2;
        Managers.FamilyData.neckRate3 = pck.byNeckRate3;
        Managers.FamilyData.neckRate4 = pck.byNeckRate4;
        Managers.FamilyData.ringRate2 = pck.byRingRate2;
        Managers.FamilyData.ringRate3 = pck.byRingRate3;
        Managers.FamilyData.ringRate4 = pck.byRingRate4;
        nGamereConnectState = 1;
        Managers.FamilyData.byAdmin = pck.byAdminFlag;
        Managers.FamilyData.FamilyName = pck.szCFamilyName;
        Managers.FamilyData.byEquipPetSlot = pck.byEquipPetSlot;
        Managers.FamilyData.dwBreakAgeFlag = pck.dwBreakAgeFlag;
        Managers.FamilyData.byScheduleDoingFlag = pck.byScheduleDoingFlag;
        // The tutorial step is stored one higher than the packet value: a packet value of 0
        // becomes step 1.
        Managers.FamilyData.nTutorialStep = pck.byTutorialStep + 1;

        if (Managers.FamilyData.IsTutorial(11)) {
            NGMarketingEvent.eventFirst = false;
        }

        // 반복재생 PUI-1572
        Managers.FamilyData.child.byAniRepeatSlotCount = pck.byAniRepeatSlotCnt;
        // byAniRepeat must have at least five elements, or these writes throw
        // IndexOutOfRangeException.
        Managers.FamilyData.child.byAniRepeat[0] = pck.byAniRepeat1;
        Managers.FamilyData.child.byAniRepeat[1] = pck.byAniRepeat2;
        Managers.FamilyData.child.byAniRepeat[2] = pck.byAniRepeat3;
        Managers.FamilyData.child.byAniRepeat[3] = pck.byAniRepeat4;
        Managers.FamilyData.child.byAniRepeat[4] = pck.byAniRepeat5;
        Managers.FamilyData.child.bAniRepeatPlayFlag = pck.byAniRepeatPlayFlag == 1 ? true : false;
    }

    /// <summary>
    /// Spreads the packed state arrays over ability IDs. The first arState4.Length entries of
    /// arState go to abilityBase, the rest of arState except its last entry go to ability, and
    /// arState4 then sets the current values for IDs starting at 1. For example, with 10 arState4
    /// entries and 20 arState entries, arState[0..9] become base IDs 1..10, arState[10..18] become
    /// IDs 11..19, and arState[19] becomes PersonalConnection.
    /// </summary>
    public void parserMyInfoState(revPacket packet) {
        Managers.DebugLog("parserMyInfoState");
        revPck_MyInfoState pck = new revPck_MyInfoState();
        packet.makeClass(pck);
        for (int i = 0; i < pck.arState.Length - 1; i++) {
            if (i < pck.arState4.Length) {
                Managers.FamilyData.child.abilityBase.SetAbility(i + 1, pck.arState[i]);
            }
            else {
                Managers.FamilyData.child.ability.SetAbility(i + 1, pck.arState[i]);
            }
        }

        // arState2 maps to IDs from 71. Its first four entries are read back below as breast type
        // (71), hip type (72), the height stat (73) and weight (74).
        for (int i = 0; i < pck.arState2.Length; i++) {
            Managers.FamilyData.child.ability.SetAbility(i + 71, pck.arState2[i]);
        }

        // The first 15 arState3 entries fill IDs 31 to 45, and any further entries continue from
        // ID 61. arState3 must hold at least 15 entries, or this loop throws.
        for (int i = 0; i < 15; i++) {
            Managers.FamilyData.child.ability.SetAbility(i + 31, pck.arState3[i]);
        }

        for (int i = 15; i < pck.arState3.Length; i++) {
            Managers.FamilyData.child.ability.SetAbility(i + 46, pck.arState3[i]);
        }

        Managers.FamilyData.child.ability.SetAbility(AbilityType.PersonalConnection, pck.arState[pck.arState.Length - 1]);
        for (int i = 0; i < pck.arState4.Length; i++) {
            Managers.FamilyData.child.ability.SetAbility(i + 1, pck.arState4[i]);
        }

        Managers.FamilyData.child.ability.SetAbility(AbilityType.Obesity, pck.byObesity);
        Managers.FamilyData.child.Disease = pck.byDisease;
        Managers.FamilyData.child.Misdeed = pck.byMisdeed;
        Managers.FamilyData.child.Love = pck.byLove;
        // The entity is updated only when it exists; the ability values above are stored either
        // way.
        EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
        if (entityMySelf != null) {
            int stat = (int)Managers.FamilyData.child.ability.GetAbility(73);
            entityMySelf.nWeight = (int)Managers.FamilyData.child.ability.GetAbility(74);
            entityMySelf.nBreastType = (int)Managers.FamilyData.child.ability.GetAbility(71);
            entityMySelf.nHipType = (int)Managers.FamilyData.child.ability.GetAbility(72);
            CharacterScale.SCALE_STATE entityScaleState =
                EntityPlayer.GetEntityScaleState(stat, entityMySelf.nWeight);
            // eScaleState is updated even in GameSchedule and GameFestival, where InitBodyType is
            // skipped. A later packet with the same scale then finds no change and does not
            // rebuild the body there either.
            if (entityMySelf.eScaleState != entityScaleState) {
                entityMySelf.eScaleState = entityScaleState;
                if (Managers.Procedure.CurrentStateType != typeof(GameSchedule)) {
                    if (Managers.Procedure.CurrentStateType != typeof(GameFestival)) {
                        entityMySelf.InitBodyType();
                    }
                }
            }

            // Character state is refreshed and its change event raised only while
            // bSaveStatusUpdate is false.
            if (!entityMySelf.bSaveStatusUpdate) {
                entityMySelf.SetCharacterState();
                entityMySelf.OnCharacterStateChanged();
            }

            if (Managers.Procedure.CurrentStateType != typeof(GameSchedule)) {
                if (Managers.Procedure.CurrentStateType != typeof(GameFestival)) {
                    entityMySelf.SetHeight(stat);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the pet inventory: the existing list is cleared, then every non-null entry is added
    /// as slot type 1. The pet panel reloads only if it exists.
    /// </summary>
    public void parserMyInfoPetInventory(revPacket packet) {
        Managers.DebugLog("parserMyInfoPetInventory");
        revPck_PetInventory pck = new revPck_PetInventory();
        packet.makeClass(pck);
        if (EntityMgr.Instance.playerInventory != null) {
            if (EntityMgr.Instance.playerInventory.PetItemList != null) {
                EntityMgr.Instance.playerInventory.PetItemList.Clear();
            }
        }

        if (pck != null && pck.EquipList != null && EntityMgr.Instance.playerInventory != null) {
            for (int i = 0; i < pck.EquipList.Count; i++) {
                if (pck.EquipList[i] != null) {
                    EntityMgr.Instance.playerInventory.AddSlot(1, pck.EquipList[i]);
                }
            }
        }

        if (UIManager.Inst.ngPetPanel != null) {
            UIManager.Inst.ngPetPanel.InitPetData();
        }
    }

    /// <summary>
    /// Replaces the main inventory as slot type 0. InvenCount comes from sItemCount, not from the
    /// number of entries added. This path assumes playerInventory and the storage panel exist.
    /// </summary>
    public void parserMyInfoInventory(revPacket packet) {
        Managers.DebugLog("parserMyInfoInventory");
        revPck_Inventory pck = new revPck_Inventory();
        packet.makeClass(pck);
        EntityMgr.Instance.playerInventory.InvenList.Clear();
        EntityMgr.Instance.playerInventory.InvenCount = pck.sItemCount;
        MenuMgr.ClearItemSlots(pck.EquipList);
        for (int i = 0; i < pck.EquipList.Count; i++) {
            if (pck.EquipList[i] != null) {
                EntityMgr.Instance.playerInventory.AddSlot(0, pck.EquipList[i]);
            }
        }

        UIManager.Inst.ngStorage.panelInven.InitItems();
    }

    /// <summary>
    /// A byType of 1 adds a buff and re-sorts the icons. A byType of 2 updates the count of the
    /// first buff with that ID, and 3 removes that first match. Any other type is ignored. Adding
    /// an ID that is already present creates a duplicate, which types 2 and 3 never reach.
    /// </summary>
    public void parserMyInfoBuff(revPacket packet) {
        Managers.DebugLog("parserMyInfoBuff");
        revPck_MyInfoBuff pck = new revPck_MyInfoBuff();
        packet.makeClass(pck);
        if (pck.byType == 1) {
            Managers.FamilyData.child.buffList.Add(new buffData((int)pck.byCnt, pck.dwBuffID));
            Managers.FamilyData.child.buffList.Sort(new BuffIconComparer());
            return;
        }

        if (pck.byType == 2) {
            buffData buffData = Managers.FamilyData.child.buffList.Find(data => data.index == pck.dwBuffID);
            if (buffData != null) buffData.data = pck.byCnt;
            return;
        }

        if (pck.byType == 3) {
            buffData buffData = Managers.FamilyData.child.buffList.Find(data => data.index == pck.dwBuffID);
            if (buffData != null) Managers.FamilyData.child.buffList.Remove(buffData);
        }
    }

    /// <summary>
    /// Creates entities only for socket IDs not yet known, so repeated users are skipped. The user
    /// whose sid equals MySocketID becomes EntityMyself; any other user becomes an EntityPlayer.
    /// </summary>
    public void parserUserWarp(revPacket packet) {
        Managers.DebugLog("parserUserWarp");
        revPck_UserIn pck = new revPck_UserIn();
        packet.makeClass(pck);
        foreach (UserIn user in pck.UserInList) {
            if (EntityMgr.Instance.FindSocketID(user.sid) != null) continue;
            EntityPlayer player = user.sid == EntityMgr.Instance.MySocketID ? new EntityMyself() : new EntityPlayer();
            player.EntityCharBuild(user);
            EntityMgr.Instance.InsertEntity(player);
        }
    }

    public void sendUserWarp() {
        SendPacket("sendUserWarp", 36);
    }

    public void sendUserRegion(sendPck_userRegion data) {
        SendPacket("sendUserRegion", 39, 0, data);
    }

    public void sendUserMove(sendPck_userMove data) {
        // Movement is sent with an empty label, unlike the other senders.
        SendPacket(string.Empty, 34, 0, data);
    }

    public void sendWarpRequest(sendPck_warpRequest data) {
        SendPacket("sendWarpRequest", 117, 0, data);
    }

    public void sendChatCommand(sendPck_chatCommand data) {
        SendPacket("sendChatCommand", 113, 9, data);
    }

    public void sendItemMoney() {
        // Every item command in this file uses first code 89; the second code selects the action,
        // here 91.
        SendPacket("sendItemMoney", 89, 91);
    }

    /// <summary>
    /// Sends through Managers.Packet rather than this instance, and sends nothing when it is null.
    /// </summary>
    public void SendItemPckMove(byte fType, short fSlot, int fItemID, byte tType, short tSlot, int tItemID) {
        sendPck_ItemMove data = new sendPck_ItemMove();
        data.fromType = fType;
        data.fromSlot = fSlot;
        data.fromItemID = fItemID;
        data.toType = tType;
        data.toSlot = tSlot;
        data.toItemID = tItemID;
        if (Managers.Packet != null) {
            Managers.Packet.sendItemMove(data);
        }
    }

    public void sendItemMove(sendPck_ItemMove data) {
        // Item move uses code 89,1, and the source and target type, slot and item ID all appear in
        // the log label.
        SendPacket("sendChatCommand: From : " + data.fromType + "," + data.fromSlot + "," + data.fromItemID +
                   " To : " + data.toType + "," + data.toSlot + "," + data.toItemID, 89, 1, data);
    }

    public void sendItemBreak(sendPck_ItemBreak data) {
        // Item break uses code 89,4.
        SendPacket("sendItemBreaksSlot : " + data.sSlot + ", nItemID : " + data.nItemID + ", sCount : " + data.sCount +
                   ", byType : " + data.byType, 89, 4, data);
    }

    /// <summary>
    /// Item use uses code 89,2; the reply is handled by ParserItemUse.
    /// </summary>
    public void sendItemUse(short slot, int itemID) {
        sendPck_ItemUse data = new sendPck_ItemUse();
        data.sSlot = slot;
        data.nItemID = itemID;
        SendPacket("sendItemUse", 89, 2, data);
    }

    /// <summary>
    /// Gamble uses code 89,19 with the type and level.
    /// </summary>
    public void sendItemGamble(byte byType, byte byLevel) {
        sendPck_ItemGamble data = new sendPck_ItemGamble();
        data.byGambleType = byType;
        data.byLevel = byLevel;
        SendPacket("sendItemGamble", 89, 19, data);
    }

    /// <summary>
    /// Roulette uses code 89,23 with a new payload whose fields are not set here.
    /// </summary>
    public void sendItemRullet() {
        sendPck_ItemRullet data = new sendPck_ItemRullet();
        SendPacket("sendItemRullet", 89, 23, data);
    }
}
