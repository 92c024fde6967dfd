/*
 * Builds outgoing game requests and decodes the server's replies for character creation, items,
 * pets, the store, endings and the monthly schedule. Send methods work in one of two ways. Some
 * fill a typed sendPck_ object and pass it to SendPacket with a code pair. Others write fields one
 * at a time into a raw sendPacket and pass its Data to SendPck. Parser methods decode a revPacket,
 * either with makeClass or with Read calls in wire order. They then write the results into
 * Managers.FamilyData or EntityMgr, or pass them to a UI panel or to the component of the current
 * procedure state. Several replies start another step: ParserCharacterReCreate and
 * ParserEndingScene call sendCharacterLoad, ParserScheduleProgress sends sendMyInfoStateReq, and
 * ParserScheduleProgressCheck goes on to Managers.scheduleDialog.sendPckSchedule.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using System.Collections.Generic;


public partial class PacketHandler : MonoBehaviour
{
	/// <summary>
	/// Copies all ten appearance values into one sendPck_ItemChangeFace and sends it with the pair
	/// 89, 27. The debug line is written only after SendPacket has been called, so it shows what
	/// was already handed off.
	/// </summary>
	public void sendItemChangeFace(byte byHairType, byte byHairColor, byte byEyeColor, byte bySkinColor, byte byTatooType, int nCustomEyeShadow, int nCustomEyelashes, int nCustomBrush, int nCustomLib, int nFaceType)
	{
		sendPck_ItemChangeFace sendPck_ItemChangeFace = new sendPck_ItemChangeFace();
		sendPck_ItemChangeFace.byHairType = byHairType;
		sendPck_ItemChangeFace.byHairColor = byHairColor;
		sendPck_ItemChangeFace.byEyeColor = byEyeColor;
		sendPck_ItemChangeFace.bySkinColor = bySkinColor;
		sendPck_ItemChangeFace.byTatooType = byTatooType;
		sendPck_ItemChangeFace.nCustomEyeShadow = nCustomEyeShadow;
		sendPck_ItemChangeFace.nCustomEyelashes = nCustomEyelashes;
		sendPck_ItemChangeFace.nCustomBrush = nCustomBrush;
		sendPck_ItemChangeFace.nCustomLib = nCustomLib;
		sendPck_ItemChangeFace.nFaceType = nFaceType;
		this.SendPacket("sendItemChangeFace", 89, 27, sendPck_ItemChangeFace);
		Managers.DebugLog("[ChangeFace]hairType : " + byHairType + ", hairColor : " + byHairColor + ", eyeColor : " + byEyeColor + ", skinColor : " + bySkinColor + ", nCustomEyeShadow : " + nCustomEyeShadow + ", nCustomEyelashes : " + nCustomEyelashes + ", nCustomBrush : " + nCustomBrush + ", nCustomLib : " + nCustomLib + ", nFaceType : " + nFaceType);
	}

	/// <summary>
	/// Unlike most labels in this class, the string passed to SendPacket here is built from the
	/// arguments: both slot and item ID pairs and the target type.
	/// </summary>
	public void sendItemChangeOption(short fromSlot, int fromItemID, byte toType, short toSlot, int toItemID)
	{
		sendPck_ItemChangeOption sendPck_ItemChangeOption = new sendPck_ItemChangeOption();
		sendPck_ItemChangeOption.fromSlot = fromSlot;
		sendPck_ItemChangeOption.fromItemID = fromItemID;
		sendPck_ItemChangeOption.toType = toType;
		sendPck_ItemChangeOption.toSlot = toSlot;
		sendPck_ItemChangeOption.toItemID = toItemID;
		this.SendPacket("sendItemChangeOption" + "fromItem : " + fromSlot + ", " + fromItemID + " ToItem :" + toType + ", " + toSlot + ", " + toItemID, 89, 28, sendPck_ItemChangeOption);
	}

	/// <summary>
	/// The request object is sent with no fields set, so the code pair alone carries the request.
	/// </summary>
	public void sendItemBuyGambleCoin()
	{
		sendPck_ItemBuyGambleCoin sendPck_ItemBuyGambleCoin = new sendPck_ItemBuyGambleCoin();
		this.SendPacket("sendItemBuyGambleCoin", 89, 29, sendPck_ItemBuyGambleCoin);
	}

	/// <summary>
	/// byCount is a byte, so a single request can ask for 0 to 255 coins.
	/// </summary>
	public void sendItemBuyRulletCoin(byte byCount)
	{
		sendPck_ItemBuyRulletCoin sendPck_ItemBuyRulletCoin = new sendPck_ItemBuyRulletCoin();
        sendPck_ItemBuyRulletCoin.byCount = byCount ;
		this.SendPacket("sendItemBuyRulletCoin", 89, 32, sendPck_ItemBuyRulletCoin);
	}

	public void sendItemAddMaxInvenSlot(byte type)
	{
		sendPck_ItemBuyAddMaxInvenSlot sendPck_ItemBuyAddMaxInvenSlot = new sendPck_ItemBuyAddMaxInvenSlot();
		sendPck_ItemBuyAddMaxInvenSlot.byType = type;
		this.SendPacket("sendItemAddMaxInvenSlot", 89, 36, sendPck_ItemBuyAddMaxInvenSlot);
	}

	/// <summary>
	/// byAddAlbum defaults to 0, so callers may leave it out.
	/// </summary>
	public void sendItemAddMaxEndingSlot(byte byAddAlbum = 0)
	{
		sendPck_ItemBuyAddMaxEndingSlot sendPck_ItemBuyAddMaxEndingSlot = new sendPck_ItemBuyAddMaxEndingSlot();
		sendPck_ItemBuyAddMaxEndingSlot.byAddAlbum = byAddAlbum;
		this.SendPacket("sendItemAddMaxEndingSlot", 89, 37, sendPck_ItemBuyAddMaxEndingSlot);
	}

	/// <summary>
	/// All three arguments go into the packet object, but byRuby is left out of the label string.
	/// </summary>
	public void sendItemPetUpgrade(byte byStorageType, short wSlot, byte byRuby)
	{
		sendPck_ItemPetUpgrade sendPck_ItemPetUpgrade = new sendPck_ItemPetUpgrade();
		sendPck_ItemPetUpgrade.byStorageType = byStorageType;
        sendPck_ItemPetUpgrade.byRuby = byRuby;
        sendPck_ItemPetUpgrade.wSlot = wSlot ;
		this.SendPacket("sendItemPetUpgrade : type " + byStorageType + ", slot " + wSlot, 89, 58, sendPck_ItemPetUpgrade);
	}

	/// <summary>
	/// Both slots are taken from the one storage type given by byStorageType.
	/// </summary>
	public void sendItemPetCompose(byte byStorageType, short wSlot, short wSlot2)
	{
		sendPck_ItemPetCompose sendPck_ItemPetCompose = new sendPck_ItemPetCompose();
		sendPck_ItemPetCompose.byStorageType = byStorageType;
        sendPck_ItemPetCompose.wSlot = wSlot ;
        sendPck_ItemPetCompose.wSlot2 = wSlot2 ;
		this.SendPacket("sendItemPetCompose : type " + byStorageType + ", slot " + wSlot + ", slot2 " + wSlot2, 89, 59, sendPck_ItemPetCompose);
	}

	/// <summary>
	/// The label string carries the slot and both coordinates, which makes sent positions visible.
	/// </summary>
	public void sendItemPetPosition(byte bySlot, int nPosX, int nPosY)
	{
		sendPck_ItemPetPosition sendPck_ItemPetPosition = new sendPck_ItemPetPosition();
		sendPck_ItemPetPosition.bySlot = bySlot;
        sendPck_ItemPetPosition.nPosX = nPosX ;
        sendPck_ItemPetPosition.nPosY = nPosY ;
		this.SendPacket("sendItemPetPosition : slot " + bySlot + ", x " + nPosX + ", y " + nPosY, 89, 64, sendPck_ItemPetPosition);
	}

	public void sendItemAddPetSlot()
	{
		sendPck_ItemAddPetSlot sendPck_ItemAddPetSlot = new sendPck_ItemAddPetSlot();
		this.SendPacket("sendItemAddPetSlot", 89, 65, sendPck_ItemAddPetSlot);
	}

	/// <summary>
	/// The int item parameter is stored in the packet's dwItem field.
	/// </summary>
	public void sendItemPetSummon(int item, byte slot)
	{
		sendPck_ItemPetSummon sendPck_ItemPetSummon = new sendPck_ItemPetSummon();
		sendPck_ItemPetSummon.dwItem = item;
		sendPck_ItemPetSummon.bySlot = slot;
		this.SendPacket("sendItemPetSummon", 89, 67, sendPck_ItemPetSummon);
	}

	public void sendItemUseAll(byte type)
	{
		sendPck_ItemUseAll sendPck_ItemUseAll = new sendPck_ItemUseAll();
		sendPck_ItemUseAll.byType = type;
		this.SendPacket("sendItemUseAll", 89, 68, sendPck_ItemUseAll);
	}

	/// <summary>
	/// Builds a raw packet with the one-argument sendPacket constructor and a single DWORD. It goes
	/// straight to SendPck instead of through SendPacket.
	/// </summary>
	public void sendReqUserIn(int sid)
	{
		Managers.DebugLog("sendReqUserIn: " + sid.ToString(), 1);
		sendPacket _packet = new sendPacket(35);
		_packet.InsertDWORD(sid);
		SendPck(_packet.Data);
	}

	/// <summary>
	/// The length byte is written exactly as the caller passes it, ahead of the string.
	/// sendCharacterNameCheck differs: it computes the length with Managers.StrLength.
	/// </summary>
	public void sendCharacterDupcheck(byte byLength, string name)
	{
		Managers.DebugLog("sendCharacterDupcheck", 1);
		sendPacket _packet = new sendPacket(1, 30);
		_packet.InsertBYTE(byLength);
		_packet.InsertString(name);
		SendPck(_packet.Data);
	}

	/// <summary>
	/// The reply's single result byte goes to ngCreate.ParserNameDupCheck. The family name check
	/// reply is routed to the same handler.
	/// </summary>
	public void ParserCharacterDupcheck(revPacket packet)
	{
		Managers.DebugLog("ParserCharacterDupcheck", 1);
		UIManager.Inst.ngCreate.ParserNameDupCheck(packet.ReadBYTE());
	}

	public void sendCharacterNameCheck(string name)
	{
		Managers.DebugLog("sendCharacterNameCheck", 1);
		sendPacket _packet = new sendPacket(1, 34);
		// The length comes from Managers.StrLength and is cast to byte, so only its low eight bits
		// are written.
		_packet.InsertBYTE((byte)Managers.StrLength(name));
		_packet.InsertString(name);
		SendPck(_packet.Data);
	}

	public void ParserCharacterNameCheck(revPacket packet)
	{
		Managers.DebugLog("ParserCharacterNameCheck", 1);
		// The result byte is read and discarded. This reply changes no state.
		packet.ReadBYTE();
	}

	/// <summary>
	/// Applies body measurements to whichever player entity matches dwSID. Child stats are applied
	/// only when that ID is the local socket.
	/// </summary>
	public void ParserCharacterStatusUpdate(revPacket packet)
	{
		revPck_CharacterStatusUpdate revPck_CharacterStatusUpdate = new revPck_CharacterStatusUpdate();
		packet.makeClass(revPck_CharacterStatusUpdate);
		EntityPlayer entityPlayer = (EntityPlayer)EntityMgr.Instance.FindSocketID(revPck_CharacterStatusUpdate.dwSID);
		if (entityPlayer != null)
		{
			entityPlayer.nBreastType = revPck_CharacterStatusUpdate.dwBreast;
			entityPlayer.nHipType = revPck_CharacterStatusUpdate.dwHip;
			entityPlayer.nHeight = revPck_CharacterStatusUpdate.dwHeight;
			entityPlayer.nWeight = revPck_CharacterStatusUpdate.dwWeight;
			// Stress is set only for the local player, and only when the entity lookup succeeded.
			if (EntityMgr.Instance.MySocketID == revPck_CharacterStatusUpdate.dwSID)
			{
				Managers.FamilyData.child.ability.SetAbility(AbilityType.Stress, revPck_CharacterStatusUpdate.sStress);
			}
		}
		// This check is separate from the entity lookup. Disease, Misdeed and Love are updated for
		// the local child even when no entity was found.
		if (EntityMgr.Instance.MySocketID == revPck_CharacterStatusUpdate.dwSID)
		{
			Managers.FamilyData.child.Disease = revPck_CharacterStatusUpdate.bySick;
			Managers.FamilyData.child.Misdeed = revPck_CharacterStatusUpdate.byBad;
			Managers.FamilyData.child.Love = revPck_CharacterStatusUpdate.byLove;
			// The character state refresh is skipped while bSaveStatusUpdate is true.
			// ParserScheduleProgressCheck sets that flag for schedule type 3.
			if (entityPlayer != null && !entityPlayer.bSaveStatusUpdate)
			{
				entityPlayer.SetCharacterState();
				entityPlayer.OnCharacterStateChanged();
			}
		}
	}

	/// <summary>
	/// Overwrites the family point, sociality and rank with the server values.
	/// </summary>
	public void ParserCharacterFamilyPoint(revPacket packet)
	{
		revPck_CharacterFamilyPoint revPck_CharacterFamilyPoint = new revPck_CharacterFamilyPoint();
		packet.makeClass(revPck_CharacterFamilyPoint);
		Managers.FamilyData.familyPoint = revPck_CharacterFamilyPoint.fFamilyPoint;
		Managers.FamilyData.sociality = revPck_CharacterFamilyPoint.fSociality;
		Managers.FamilyData.FamilyRank = revPck_CharacterFamilyPoint.byFamilyRank;
	}

	public void ParserCharacterLeave(revPacket packet)
	{
		revPck_CharacterLeave revPck_CharacterLeave = new revPck_CharacterLeave();
		// The reply is decoded into an object that is then dropped, so this handler changes no
		// state.
		packet.makeClass(revPck_CharacterLeave);
	}

	public void ParserCharacterReCreate(revPacket packet)
	{
		revPck_CharacterReCreate revPck_CharacterReCreate = new revPck_CharacterReCreate();
		packet.makeClass(revPck_CharacterReCreate);
		Managers.DebugLog("Ucid : " + revPck_CharacterReCreate.dwUcid);
		// The new ucid is stored before sendCharacterLoad is called, so that request runs with the
		// recreated child's ID.
		Managers.FamilyData.child.ucid = revPck_CharacterReCreate.dwUcid;
		this.sendCharacterLoad();
	}

	public void sendPckCharacterLeave()
	{
		// An empty object array is passed, so the request has no body.
		this.SendPacket("sendPckCharacterLeave", 1, 40, new object[0]);
	}

	public void sendPckCharacterReCreate(sendPck_CharacterReCreate data)
	{
		this.SendPacket("sendPckCharacterReCreate", 1, 41, data);
	}

	public void sendFamilyDupCheck(byte byLength, string name)
	{
		Managers.DebugLog("sendFamilyDupCheck", 1);
		// Built the same way as sendCharacterDupcheck, but with the code pair 1, 32. The caller
		// supplies the length byte.
		sendPacket _packet = new sendPacket(1, 32);
		_packet.InsertBYTE(byLength);
		_packet.InsertString(name);
		SendPck(_packet.Data);
	}

	public void ParserFamilyDupCheck(revPacket packet)
	{
		Managers.DebugLog("ParserFamilyDupCheck", 1);
		UIManager.Inst.ngCreate.ParserNameDupCheck(packet.ReadBYTE());
	}

	/// <summary>
	/// Has an empty body: the packet is accepted and nothing is read from it.
	/// </summary>
	public void ParserEnding(revPacket packet)
	{
	}

	/// <summary>
	/// Resets the client after an ending: room objects, quest and family flags, month data,
	/// entities, the scene and dialogs, in that order.
	/// </summary>
	public void ParserEndingScene(revPacket packet)
	{
		Managers.evnMgr.SettingRoomObject();
		Managers.DebugLog("ParserEndingScene", 1);
		// An empty acknowledgement packet with the pair 96, 2 is sent before any local teardown.
		sendPacket _packet = new sendPacket(96, 2);
		SendPck(_packet.Data);
		QuestManager.Instans.IsEnding = false;
		Managers.FamilyData.bFirstLogin = true;
		Managers.FamilyData.bEndingMode = false;
		// monthData is passed by ref, so Clear can reset or replace the child's field itself.
		MonthData.Clear(ref Managers.FamilyData.child.monthData);
		EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
		if (entityMySelf != null && entityMySelf.entityGO != null)
		{
			// Only the player's GameObject is destroyed here. The entity list itself is emptied
			// further down by Mgr.Clear.
			UnityEngine.Object.Destroy(entityMySelf.entityGO);
		}
		EntityPet entityPet = EntityMgr.Instance.GetEntityPet();
		if (entityPet != null)
		{
			entityPet.Dispose();
		}
		EntityMgr.Instance.Mgr.Clear();
		// This uses Unity's object truth test, so a panel that was destroyed counts as absent and
		// is skipped.
		if (UIManager.Inst.ngOption)
		{
			UIManager.Inst.ngOption.ClearLastSchedlue();
		}
		// The start scene load is issued before sendCharacterLoad. The dialog, zoom and room input
		// are reset after both.
		AssetBundleManager.Instance.LoadScene("PMO_Start");
		this.sendCharacterLoad();
		Managers.uiDialog.active = false;
		Managers.uiDialog.EndDialog();
		ConAnimation.nZoom = 0;
		NGRoomInput.roomInput = false;
	}

	public void ParserEndingSchedule(revPacket packet)
	{
		Managers.DebugLog("ParserEndingSchedule", 1);
		// While tutorial 10 applies, the ending sequence is not entered and bEndingMode stays
		// unchanged.
		if (Managers.FamilyData.IsTutorial(10))
		{
			return;
		}
		Managers.FamilyData.bEndingMode = true;
		// The panel is loaded from preload first. If ngEndingSeq is still null afterwards,
		// EndingReady is not called, but bEndingMode has already been set.
		UIManager.Inst.LoadFromPreLoad("NGEndingSeq");
		if (UIManager.Inst.ngEndingSeq)
		{
			UIManager.Inst.ngEndingSeq.EndingReady();
		}
	}

	/// <summary>
	/// Stores every ending score on the child, sets IsEnding, and starts the ending only when the
	/// room state is active.
	/// </summary>
	public void ParserTempEndingStart(revPacket packet)
	{
		Managers.DebugLog("ParserTempEndingStart", 1);
		revPck_Ending revPck_Ending = new revPck_Ending();
		packet.makeClass(revPck_Ending);
		Managers.FamilyData.child.endingid = revPck_Ending.wEndingId;
		Managers.FamilyData.child.weddingid = revPck_Ending.wWeddingId;
		Managers.FamilyData.child.nBasicScore = revPck_Ending.nBasicScore;
		Managers.FamilyData.child.nWeddingScore = revPck_Ending.nWeddingScore;
		Managers.FamilyData.child.nJobScore = revPck_Ending.nJobScore;
		Managers.FamilyData.child.nSuccessScore = revPck_Ending.nSuccessScore;
		Managers.FamilyData.child.nTotalScore = revPck_Ending.nTotalScore;
		Managers.FamilyData.child.nFirstEndingScore = revPck_Ending.nFirstEndingScore;
		Managers.FamilyData.child.nDaughterScore = revPck_Ending.nDaughterScore;
		Managers.FamilyData.child.nItemEndingScore = revPck_Ending.nItemScore;
		// Exactly 18 detail scores are copied, so both DetailScore and nDetailscore must hold at
		// least 18 entries.
		for (int i = 0; i < 18; i++)
		{
			Managers.FamilyData.child.nDetailscore[i] = revPck_Ending.DetailScore[i];
		}
		QuestManager.Instans.IsEnding = true;
		// In any state other than GameRoom, the scores are stored and IsEnding is set, but no
		// ending is started here.
		if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
		{
			// If events are still queued, the ending is deferred. Communication.EndingAfterEvent
			// is stored as the AfterEventFlush callback instead of calling EndingStart now.
			if (Managers.eventMgr.m_EventReadyQueue.Count != 0)
			{
				EventMgr.AfterEventFlush = delegate
				{
					Communication.EndingAfterEvent();
				};
			}
			else
			{
				GameRoom gameRoom = Managers.Procedure.CurrentComponent as GameRoom;
				// The as-cast relies on the state type check above, so CurrentComponent is
				// expected to be a GameRoom here.
				gameRoom.EndingStart();
			}
		}
	}

	public void sendEndingStart()
	{
		// This and the next two requests send an empty object array; only the code pair differs.
		this.SendPacket("sendEndingStart", 30, 1, new object[0]);
	}

	public void sendEndingScene()
	{
		this.SendPacket("sendEndingScene", 30, 2, new object[0]);
	}

	public void sendTempEnding_Start()
	{
		this.SendPacket("sendTempEnding_Start", 30, 5, new object[0]);
	}

	/// <summary>
	/// Wraps the three arguments into a sendPck_StoreTranBuy, with byTabType written to
	/// byStoreType, and hands it to sendStoreTranBuy.
	/// </summary>
	public void SendStoreBuy(byte byTabType, int dwItemID, short wCount)
	{
		sendPck_StoreTranBuy sendPck_StoreTranBuy = new sendPck_StoreTranBuy();
		sendPck_StoreTranBuy.byStoreType = byTabType;
		sendPck_StoreTranBuy.dwItemID = dwItemID;
		sendPck_StoreTranBuy.wCount = wCount;
		this.sendStoreTranBuy(sendPck_StoreTranBuy);
	}

	public void sendStoreTranBuy(sendPck_StoreTranBuy data)
	{
		this.SendPacket("sendStoreTranBuy", 99, 2, data);
	}

	public void ParserStoreTranBuy(revPacket packet)
	{
		Managers.DebugLog("ParserStoreTranBuy", 1);
		revdPck_StoreBuyResult revdPck_StoreBuyResult = new revdPck_StoreBuyResult();
		packet.makeClass(revdPck_StoreBuyResult);
		// Only the result byte is forwarded to the shop panel.
		UIManager.Inst.ngShop.ParserStoreTranBuy(revdPck_StoreBuyResult.byResult);
	}

	/// <summary>
	/// With a null list nothing is sent. Otherwise the list's Count is cast to byte and written to
	/// byCount.
	/// </summary>
	public void sendStoreTranSell(List<StoreSellItem> storeSellList)
	{
		sendPck_StoreTranSell sendPck_StoreTranSell = new sendPck_StoreTranSell();
		if (storeSellList != null)
		{
			sendPck_StoreTranSell.byCount = (byte)storeSellList.Count;
			sendPck_StoreTranSell.storeSellList = storeSellList;
			this.SendPacket("sendStoreTranSell", 99, 3, sendPck_StoreTranSell);
		}
	}

	public void ParserStoreTranSell(revPacket packet)
	{
		Managers.DebugLog("ParserStoreTranSell", 1);
		// Only a result of 0 shows a message box, using string table entries 9002 and 1078. Any
		// other result is silently accepted.
		if (packet.ReadBYTE() == 0)
		{
			NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1078), NGMessageBox.eMessageBoxType.okey, null);
		}
	}

	/// <summary>
	/// Field order: account length byte, account string, store type, item ID, then a constant byte
	/// of 1. The account is kept in szPresentAccount after sending.
	/// </summary>
	public void sendStoreTranPresent(string szAccount, byte byStoreType, int dwItemID)
	{
		sendPacket _packet = new sendPacket(99, 5);
        _packet.InsertBYTE((byte)Managers.StrLength(szAccount)) ;
		_packet.InsertString(szAccount);
		_packet.InsertBYTE(byStoreType);
        _packet.InsertDWORD(dwItemID) ;
		_packet.InsertBYTE(1);
		SendPck(_packet.Data);
		szPresentAccount = szAccount;
	}

	public void ParserStoreTranPresent(revPacket packet)
	{
		// Decodes the reply and keeps nothing from it.
		revdPck_StoreTranPresent revdPck_StoreTranPresent = new revdPck_StoreTranPresent();
		packet.makeClass(revdPck_StoreTranPresent);
	}

	public void sendStoreTranBuyRandomBox(int dwItemID, byte byPurchaseType, byte byAbilityType)
	{
		sendPacket _packet = new sendPacket(99, 6);
        _packet.InsertDWORD(dwItemID) ;
		_packet.InsertBYTE(byPurchaseType);
		_packet.InsertBYTE(byAbilityType);
		SendPck(_packet.Data);
	}

	/// <summary>
	/// The four reads follow the reply's field order: item ID, result byte, then two DWORDs. Only
	/// the first three values are passed on to the shop panel.
	/// </summary>
	public void ParserStoreTranBuyRandomBox(revPacket packet)
	{
		int dwItemID = packet.ReadDWORD();
		byte byResult = packet.ReadBYTE();
		int dwRet = packet.ReadDWORD();
		int dwRestCash = packet.ReadDWORD();
		UIManager.Inst.ngShop.ParserStoreTranBuyRandomBox(byResult, dwItemID, dwRet);
	}

	public void sendReqSchedule(sendPck_ProgressReq data)
	{
		this.SendPacket("sendReqSchedule", 29, 52, data);
	}

	public void sendDayIndex(sendPck_DayIndex data)
	{
		this.SendPacket("sendDayIndex", 29, 3, data);
	}

	public void ParserActingPower(revPacket packet)
	{
		revPck_ScheduleActPower revPck_ScheduleActPower = new revPck_ScheduleActPower();
		packet.makeClass(revPck_ScheduleActPower);
		// While roulette mode is on, acting power updates are ignored completely, both in the
		// status display and in the child data.
		if (!Managers.FamilyData.child.bRouletteMode)
		{
			NGStatus.SetActingPower(revPck_ScheduleActPower.wActingPower, revPck_ScheduleActPower.wMaxActingPower, revPck_ScheduleActPower.wRemainSec);
			Managers.FamilyData.child.actingPower = revPck_ScheduleActPower.wActingPower;
			// The storage panel is refreshed only when it is active, so a hidden panel keeps stale
			// values until it is opened again.
			if (UIManager.Inst.ngStorage.gameObject.activeSelf)
			{
				UIManager.Inst.ngStorage.UpdateInfo();
			}
		}
	}

	public void ParserDayIndex(revPacket packet)
	{
		// The main quest flag is cleared on every day change, before any table lookup.
		Managers.FamilyData.bMainQuestIC = false;
		revPck_DayIndex revPck_DayIndex = new revPck_DayIndex();
		packet.makeClass(revPck_DayIndex);
		DateTime curDate = Managers.FamilyData.child.curDate;
		GameTableStruct.CALENDAR_TABLE value = null;
		// Once an ending index is set, the day index is reduced modulo 10000 and mapped to a
		// calendar key. For example, 20005 gives num 5 and key 3013 + 50 = 3063.
		if (Managers.FamilyData.dwEndingIndex > 0)
		{
			int num = revPck_DayIndex.dwDayIndex;
			num %= 10000;
			int key = 3013 + 10 * num;
			if (Managers.table.m_tbl_Calendar.TryGetValue(key, out value))
			{
				Managers.FamilyData.child.curDate = new DateTime((int)value.wYear, (int)value.byMonth, (int)value.byDay);
			}
			// This early return skips the monthly flag updates and the man-talk checks while an
			// ending is active.
			return;
		}
		// If the key is not in the calendar table, curDate keeps its previous value and the checks
		// below run against it.
		if (Managers.table.m_tbl_Calendar.TryGetValue(revPck_DayIndex.dwDayIndex, out value))
		{
			Managers.FamilyData.child.curDate = new DateTime((int)value.wYear, (int)value.byMonth, (int)value.byDay);
		}
		// The first day of any month sets the man-talk flag. The February check runs only on the
		// other days of February.
		if (Managers.FamilyData.child.curDate.Day == 1)
		{
			MenuMgr.SetManTalkFlag();
		}
		else if (Managers.FamilyData.child.curDate.Month == 2)
		{
			MenuMgr.Check2MonthManTalkFlag();
		}
		// Each flag below is true while curDate is still before the month after the stored date.
		// For example, a stored date in March 2020 with curDate in March gives 24244 > 24243, so
		// the flag is true. On any day in April the comparison is 24244 > 24244, so the flag is
		// false.
		DateTime dateTime = Managers.FamilyData.child.communicationDate.AddMonths(1);
		Managers.FamilyData.child.bCommunication = (Managers.FamilyData.child.communicationDate.Year >= Managers.FamilyData.child.curDate.Year && dateTime.Year * 12 + dateTime.Month > Managers.FamilyData.child.curDate.Year * 12 + Managers.FamilyData.child.curDate.Month);
		dateTime = Managers.FamilyData.child.moneyDate.AddMonths(1);
		Managers.FamilyData.child.bPocketMoney = (Managers.FamilyData.child.moneyDate.Year >= Managers.FamilyData.child.curDate.Year && dateTime.Year * 12 + dateTime.Month > Managers.FamilyData.child.curDate.Year * 12 + Managers.FamilyData.child.curDate.Month);
		dateTime = Managers.FamilyData.child.preachingDate.AddMonths(1);
		Managers.FamilyData.child.bPreaching = (Managers.FamilyData.child.preachingDate.Year >= Managers.FamilyData.child.curDate.Year && dateTime.Year * 12 + dateTime.Month > Managers.FamilyData.child.curDate.Year * 12 + Managers.FamilyData.child.curDate.Month);
		dateTime = Managers.FamilyData.child.manConnectionDate.AddMonths(1);
		Managers.FamilyData.child.bManConnection = (Managers.FamilyData.child.manConnectionDate.Year >= Managers.FamilyData.child.curDate.Year && dateTime.Year * 12 + dateTime.Month > Managers.FamilyData.child.curDate.Year * 12 + Managers.FamilyData.child.curDate.Month);
	}

	public void ParserScheduleProgress(revPacket packet)
	{
		// Clears bIsScheduleReqPck as soon as any progress reply arrives, before the reply is
		// decoded.
		this.bIsScheduleReqPck = false;
		revPck_ScheduleProgress revPck_ScheduleProgress = new revPck_ScheduleProgress();
		packet.makeClass(revPck_ScheduleProgress);
		// nCost is added both to the family gold and to the month's gold record. The result then
		// goes to the schedule dialog, and a fresh state request is sent.
		Managers.FamilyData.gold += revPck_ScheduleProgress.nCost;
		Managers.FamilyData.child.monthData.AddGold(revPck_ScheduleProgress.nCost);
		Managers.scheduleDialog.parserScheduleSet(revPck_ScheduleProgress);
		Managers.Packet.sendMyInfoStateReq();
	}

	public void ParserScheduleProgressCheck(revPacket packet)
	{
		Managers.DebugLog("ParserScheduleProgressCheck", 1);
		revPck_ScheduleProgressCheck revPck_ScheduleProgressCheck = new revPck_ScheduleProgressCheck();
		packet.makeClass(revPck_ScheduleProgressCheck);
		// Nothing happens unless byResult is 1. Otherwise the monthly stats are kept and no
		// schedule is sent.
		if (revPck_ScheduleProgressCheck.byResult == 1)
		{
			Managers.FamilyData.child.monthlyStatContainer.Clear();
			Component currentComponent = Managers.Procedure.CurrentComponent;
			if (currentComponent != null)
			{
				// For type 3, bSaveStatusUpdate is set before the schedule is sent. This makes
				// ParserCharacterStatusUpdate skip its state refresh.
				if (revPck_ScheduleProgressCheck.byType == 3)
				{
					EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
					if (entityMySelf != null)
					{
						entityMySelf.bSaveStatusUpdate = true;
					}
				}
				Managers.scheduleDialog.sendPckSchedule(revPck_ScheduleProgressCheck.byType, revPck_ScheduleProgressCheck.byKind, revPck_ScheduleProgressCheck.byKind2);
			}
		}
	}

	public void ParserScheduleUpdateAbility(revPacket packet)
	{
		revPck_UpdateAbility revPck_UpdateAbility = new revPck_UpdateAbility();
		packet.makeClass(revPck_UpdateAbility);
		// Types 1 and 2 skip the local ability additions. The packet is still forwarded to the
		// room or schedule state below.
		if (revPck_UpdateAbility.byType != 1 && revPck_UpdateAbility.byType != 2)
		{
			// byCount sets how many UpdateAbilityList entries are read, so the list must hold at
			// least that many.
			for (int i = 0; i < (int)revPck_UpdateAbility.byCount; i++)
			{
				Managers.FamilyData.child.ability.AddAbility(revPck_UpdateAbility.UpdateAbilityList[i].byAbilityIndex, revPck_UpdateAbility.UpdateAbilityList[i].sValue);
			}
		}
		Component currentComponent = Managers.Procedure.CurrentComponent;
		if (currentComponent != null)
		{
			string name = Managers.Procedure.CurrentState.name;
			if (name != null)
			{
				// Only GameRoom and GameSchedule receive the update. In any other state the
				// additions above still apply, but nothing is shown.
				switch (name)
				{
				case "GameRoom":
					((GameRoom)currentComponent).parserUpdateAblity(revPck_UpdateAbility);
					return;
				case "GameSchedule":
					((GameSchedule)currentComponent).parserUpdateAblity(revPck_UpdateAbility);
					return;
				}
			}
		}
	}

	public void ParserScheduleUpdateAge(revPacket packet)
	{
		// The age is stored unconditionally. The age-up flag is raised only above 10 and only
		// while no ending index is set.
		Managers.FamilyData.child.age = packet.ReadBYTE();
		if (Managers.FamilyData.child.age > 10)
		{
			if (Managers.FamilyData.dwEndingIndex == 0)
			{
				Managers.FamilyData.child.bAgeUpDirty = true;
			}
		}
	}

	/// <summary>
	/// Callback for a message box: the okey choice deletes the saved GuestAccount key and restarts.
	/// Other choices do nothing.
	/// </summary>
	public void funGeust(NGMessageBox.eMessageBoxType param)
	{
		if (param == NGMessageBox.eMessageBoxType.okey)
		{
			PlayerPrefs.DeleteKey("GuestAccount");
			Managers.reStart();
		}
	}

	public void sendScheduleProgressCheck(sendPck_ScheduleProgressCheck data)
	{
		this.SendPacket("sendScheduleProgressCheck", 29, 32, data);
	}

	public void sendScheduleEnd(sendPck_ScheduleEnd data)
	{
		this.SendPacket("sendScheduleEnd", 29, 42, data);
	}

	public void sendMyInfoStateReq()
	{
		// Requests the player's state with an empty body. ParserScheduleProgress calls this after
		// every progress reply.
		this.SendPacket("sendMyInfoStateReq", 8, 4, new object[0]);
	}

	/// <summary>
	/// Builds the packet directly with makeSendPacket and SendPck, not through SendPacket.
	/// </summary>
	public void sendScheduleWarp(int dwIndex)
	{
		Managers.DebugLog("sendScheduleWarp", 1);
		sendPck_ScheduleWarp sendPck_ScheduleWarp = new sendPck_ScheduleWarp();
		sendPck_ScheduleWarp.dwIndex = dwIndex;
		sendPacket _packet = new sendPacket(29, 48);
		_packet.makeSendPacket(sendPck_ScheduleWarp);
		SendPck(_packet.Data);
	}

	public void ParserScheduleBattleTrainingStart(revPacket packet)
	{
		revPck_BattleTrainingStart revPck_BattleTrainingStart = new revPck_BattleTrainingStart();
		packet.makeClass(revPck_BattleTrainingStart);
		// This handler and the next four decode their packet and pass it unchanged to the event or
		// entity manager; they keep no state here.
		Managers.evnMgr.ParserScheduleBattleTrainingStart(revPck_BattleTrainingStart);
	}

	public void ParserScheduleBattleTrainingMenu(revPacket packet)
	{
		revPck_BattleTrainingMenu revPck_BattleTrainingMenu = new revPck_BattleTrainingMenu();
		packet.makeClass(revPck_BattleTrainingMenu);
		Managers.eventMgr.ParserBattleTranningMenu(revPck_BattleTrainingMenu);
	}

	public void ParserScheduleBattleTrainingReady(revPacket packet)
	{
		revPck_BattleTrainingReady revPck_BattleTrainingReady = new revPck_BattleTrainingReady();
		packet.makeClass(revPck_BattleTrainingReady);
		EventScript.ParserScheduleBattleTrainingReady(revPck_BattleTrainingReady);
	}

	public void ParserScheduleBattleTrainingState(revPacket packet)
	{
		revPck_BattleTrainingState revPck_BattleTrainingState = new revPck_BattleTrainingState();
		packet.makeClass(revPck_BattleTrainingState);
		Managers.evnMgr.parseBattleTrainingState(revPck_BattleTrainingState);
	}

	public void ParserScheduleFirstTalk(revPacket packet)
	{
		revPck_First_Talk revPck_First_Talk = new revPck_First_Talk();
		packet.makeClass(revPck_First_Talk);
		Managers.evnMgr.parseFirstTalk(revPck_First_Talk);
	}

	public void ParserScheduleBodyUp(revPacket packet)
	{
		revPck_ScheduleBodyUp revPck_ScheduleBodyUp = new revPck_ScheduleBodyUp();
		packet.makeClass(revPck_ScheduleBodyUp);
		EntityMgr.Instance.parserEntityBodyUp(revPck_ScheduleBodyUp);
	}

	/// <summary>
	/// Like the schedule handlers that follow, this dispatches on the current state's name. A
	/// packet that arrives in any other state is decoded and then dropped.
	/// </summary>
	public void ParserScheduleSpeedUp(revPacket packet)
	{
		revPck_ScheduleSpeedUp revPck_ScheduleSpeedUp = new revPck_ScheduleSpeedUp();
		packet.makeClass(revPck_ScheduleSpeedUp);
		Component currentComponent = Managers.Procedure.CurrentComponent;
		if (currentComponent != null)
		{
			string name = Managers.Procedure.CurrentState.name;
			if (name != null)
			{
				switch (name)
				{
				case "GameSchedule":
					((GameSchedule)currentComponent).parserScheduleSpeedUp(revPck_ScheduleSpeedUp);
					break;
				}
			}
		}
	}

	public void ParserScheduleResultMiniGame(revPacket packet)
	{
		revPck_ScheduleResultMiniGame revPck_ScheduleResultMiniGame = new revPck_ScheduleResultMiniGame();
		packet.makeClass(revPck_ScheduleResultMiniGame);
		Component currentComponent = Managers.Procedure.CurrentComponent;
		if (currentComponent != null)
		{
			string name = Managers.Procedure.CurrentState.name;
			if (name != null)
			{
				switch (name)
				{
				case "GameSchedule":
					((GameSchedule)currentComponent).parserScheduleResultMiniGame(revPck_ScheduleResultMiniGame);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Only the GameField state handles tents.
	/// </summary>
	public void ParserScheduleTent(revPacket packet)
	{
		revPck_Tent revPck_Tent = new revPck_Tent();
		packet.makeClass(revPck_Tent);
		Component currentComponent = Managers.Procedure.CurrentComponent;
		if (currentComponent != null)
		{
			string name = Managers.Procedure.CurrentState.name;
			if (name != null)
			{
				switch (name)
				{
				case "GameField":
					((GameField)currentComponent).ParserScheduleTent(revPck_Tent);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Only GameRoom receives this packet. A null state name or another state returns without
	/// acting.
	/// </summary>
	public void ParserScheduleEnterManConnection(revPacket packet)
	{
		revPck_EnterManConnection revPck_EnterManConnection = new revPck_EnterManConnection();
		packet.makeClass(revPck_EnterManConnection);
		Component currentComponent = Managers.Procedure.CurrentComponent;
		if (currentComponent != null)
		{
			string name = Managers.Procedure.CurrentState.name;
			if (name == null)
			{
				return;
			}
			if (name == "GameRoom")
			{
				((GameRoom)currentComponent).parserEnterManConnection(revPck_EnterManConnection);
				return;
			}
		}
	}

	public void ParserScheduleTalkManConnection(revPacket packet)
	{
		revPck_TalkManConnection revPck_TalkManConnection = new revPck_TalkManConnection();
		packet.makeClass(revPck_TalkManConnection);
		Component currentComponent = Managers.Procedure.CurrentComponent;
		if (currentComponent != null)
		{
			string name = Managers.Procedure.CurrentState.name;
			if (name != null)
			{
				switch (name)
				{
				case "GameRoom":
					((GameRoom)currentComponent).parserTalkManConnection(revPck_TalkManConnection);
					break;
				}
			}
		}
	}

	public void ParserScheduleCure(revPacket packet)
	{
		revPck_Cure revPck_Cure = new revPck_Cure();
		packet.makeClass(revPck_Cure);
		Component currentComponent = Managers.Procedure.CurrentComponent;
		if (currentComponent != null)
		{
			string name = Managers.Procedure.CurrentState.name;
			if (name != null)
			{
				switch (name)
				{
				case "GameRoom":
					((GameRoom)currentComponent).parserCure(revPck_Cure);
					break;
				}
			}
		}
	}

	public void ParserScheduleDiet(revPacket packet)
	{
		revPck_Diet revPck_Diet = new revPck_Diet();
		packet.makeClass(revPck_Diet);
		// The diet type is stored on the child in every state. Only forwarding to GameRoom depends
		// on the current state.
		Managers.FamilyData.child.byDietType = revPck_Diet.byDietType;
		Component currentComponent = Managers.Procedure.CurrentComponent;
		if (currentComponent != null)
		{
			string name = Managers.Procedure.CurrentState.name;
			if (name != null)
			{
				switch (name)
				{
				case "GameRoom":
					((GameRoom)currentComponent).parserDiet(revPck_Diet);
					break;
				}
			}
		}
	}
}
