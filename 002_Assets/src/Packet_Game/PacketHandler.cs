/*
 * Builds outgoing packets and decodes incoming ones for friends, invites, GPS, store, ranking,
 * quests, events, currency, festival and login features. Each send method creates a sendPacket
 * from a pair of id bytes, then either appends fields one at a time or serializes a whole object
 * with makeSendPacket, and hands the bytes to SendPck. Each inserted string is preceded by a
 * one-byte length from Managers.StrLength. Each Parser method either fills a revPck object through
 * makeClass or reads raw fields in wire order, then writes the values into Managers data stores,
 * QuestManager or UI singletons. Several parsers branch on Managers.Procedure's current state name
 * or cast its current component, so their effect depends on which scene is active.
 */
using System;
using System.Collections;
using UnityEngine;


public partial class PacketHandler : MonoBehaviour
{
        /// <summary>
        /// 로비 초대 룸 리스트 등록
        /// </summary>
        public void SendInviteRoomListInsert(int inviteNum, byte bMydaughter, string account, string familyName, string name, float fPoint1, float fPoint2, byte playAni)
        {
            // The two constructor bytes select the message; every send method in this class passes
            // an id pair this way.
            sendPacket packet = new sendPacket(75, (byte)23);

            InviteDaughterUpdateInfo sendpck = new InviteDaughterUpdateInfo();

            // The sender's own account and daughter name come from FamilyData rather than from the
            // parameters, so FamilyData.child must already be loaded.
            sendpck.strMyAccount = Managers.FamilyData.Userid;
            // Each string field has a matching one-byte length field, so lengths are limited to
            // 0–255 and must be computed after the string is assigned.
            sendpck.bylenMyAccount = (byte)Managers.StrLength(sendpck.strMyAccount);

            sendpck.strMyDaughter = Managers.FamilyData.child.name;
            sendpck.bylenMyDaughter = (byte)Managers.StrLength(sendpck.strMyDaughter);

            // inviteNum is narrowed to a byte, so only its low 8 bits reach the server.
            sendpck.byInviteNum = (byte)inviteNum;
            sendpck.byMyDaughter = bMydaughter;

            sendpck.strAccount = account;
            sendpck.bylenAccount = (byte)Managers.StrLength(sendpck.strAccount);

            sendpck.strFamilyName = familyName;
            sendpck.bylenFamilyName = (byte)Managers.StrLength(sendpck.strFamilyName);

            sendpck.strDaughter = name;
            sendpck.bylenDaughter = (byte)Managers.StrLength(sendpck.strDaughter);

            sendpck.fPoint1 = fPoint1;
            sendpck.fPoint2 = fPoint2;
            sendpck.byPlayAni = playAni;

            // makeSendPacket serializes the filled object into the packet body; the field layout
            // of InviteDaughterUpdateInfo defines the wire format.
            packet.makeSendPacket(sendpck);

            SendPck(packet.Data);
        }

        /// <summary>
        /// 초대 룸 리스트 등록 응답
        /// </summary>
        public void ParserInviteRoomListInsert(revPacket packet)
        {
            // makeClass fills pck from the received bytes, so the class layout must match what the
            // server sends.
            InviteDaughterInsertFeature pck = new InviteDaughterInsertFeature();
            packet.makeClass(pck);

            // Any result other than 1 is dropped silently, with no message to the user.
            if (pck.byResult != 1)
                return;

            // The reply is forwarded only while the GameRoom state is active; in any other state
            // it is parsed and then ignored.
            if (Managers.Procedure.CurrentState.name == "GameRoom")
            {
                GameRoom.Inst.Recv_InviteDaughterInsertFeature(pck);
            }
        }

        /// <summary>
        /// 초대하기 응답
        /// </summary>
        public void ParserRevInvite(revPacket packet)
        {
            // The reply lists the accounts that were invited; dwCount bounds the loop over
            // InviteList.
            revPck_ResultInviteList pck = new revPck_ResultInviteList();
            packet.makeClass(pck);

            // bInviteMsg 초기화
            for (int i = 0; i < pck.dwCount; i++)
            {
                // Accounts missing from dicAppFriendData are skipped, so the indexer below never
                // runs on an absent key.
                if (Managers.FriendsData.dicAppFriendData.ContainsKey(pck.InviteList[i].szAccount))
                    Managers.FriendsData.dicAppFriendData[pck.InviteList[i].szAccount].bInviteMsg = false;
            }

            // 로비 초대 리스트 업데이트
            Managers.FriendsData.SetNoAppData();
        }

        // 베스트 프랜드 리스트
        public void ParserBF(revPacket packet)
        {
            // The best-friend list is stored first, then rank data is rebuilt from it, so these
            // two calls must stay in this order.
            revPck_ResultBFList pck = new revPck_ResultBFList();
            packet.makeClass(pck);
            Managers.FriendsData.RevBFList(pck);

            Managers.FriendsData.SetRankData();
        }

        // 출석
        public void ParserGetPoint(revPacket packet)
        {
            revPck_GetPoint pck = new revPck_GetPoint();
            packet.makeClass(pck);

            // These values are added to the current totals, unlike the ParserUse handlers further
            // down, which overwrite theirs.
            Managers.FamilyData.gold += pck.dwMoney;
            Managers.FamilyData.sociality += pck.dwSocial;
            // dwTiara is cast to short before it is added; for example, dwTiara 3 raises
            // actingPower by 3.
            Managers.FamilyData.child.actingPower += (short)pck.dwTiara;

            // Once the rewards are applied, remainTaskPck continues with whatever work is still
            // pending.
            remainTaskPck();
        }

        public void sendKakaoFriendClear()
        {

            // This packet has no body; only the id pair is sent.
            sendPacket packet = new sendPacket(0x4A, 0x41); //0x4A, 0x41
            SendPck(packet.Data);
        }
        public void sendKakaoAppFriend(sendPck_KakaoFriend data) //함수명 : sendKakaoFriend
        {
            sendPacket packet = new sendPacket(0x4A, 0x42); //0x4A, 0x42
            // The whole sendPck_KakaoFriend object is serialized as the body.
            packet.makeSendPacket(data);

            SendPck(packet.Data);
        }
        public void sendFriendListReq()
        {
            // Local friend data is cleared before the request goes out, so the lists stay empty
            // until ParserFriendList fills them again.
            Managers.FriendsData.ClearFriendData();
            sendPacket packet = new sendPacket((byte)0x4A, (byte)103);
            SendPck(packet.Data);
        }
        public void sendFriendVisit(string userAccount) //함수명 : UserVisit
        {
            // An empty account sends nothing; null is not checked here and is passed on to
            // StrLength.
            if (userAccount == "")
            {
                return;
            }
            sendPacket packet = new sendPacket(0x4A, 0x43); //0x4A, 0x43
            
            // The body is a length byte followed by the account string; the server reads them in
            // this order.
            packet.InsertBYTE((byte)Managers.StrLength(userAccount)); //len
            packet.InsertString(userAccount);

            SendPck(packet.Data);
        }
        public void ParserFriendVisit(revPacket packet) //함수명 : Recv_UserVisit
        {
            revPck_FriendVisit pck = new revPck_FriendVisit();
            packet.makeClass(pck);
            // All handling is done by FriendRoomData; this method only decodes the packet.
            Managers.FriendRoomData.ParserFriendVisit(pck);
        }
        public void sendFriendInvitation(string userAccount) //함수명 : UserInvitation
        {
            sendPacket packet = new sendPacket(0x4A, 0x44); //0x4A, 0x44

            // Same layout as sendFriendVisit: a length byte, then the account string.
            packet.InsertBYTE((byte)Managers.StrLength(userAccount)); //len
            packet.InsertString(userAccount);

            SendPck(packet.Data);
        }

        public void ParserFriendInvitation(revPacket packet) //함수명 : Recv_UserInvitation
        {
            revPck_FriendInvitation pck = new revPck_FriendInvitation();
            packet.makeClass(pck);

            // Result 1 triggers no action; results 2 and 3 each show an error box, and any other
            // value is ignored.
            if (pck.byResult == 1)
            {

            }
            else if (pck.byResult == 2)
            {
                NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(200209), NGMessageBox.eMessageBoxType.okey, null);
            }
            else if (pck.byResult == 3)
            {
                NGMessageBox.Inst.Open(StringDefine.Get(3500), "한달 친구 초대 횟수 40회를 초과하였습니다.", NGMessageBox.eMessageBoxType.okey, null);
            }
        }
        public void sendGpsUpdate(sendPck_GpsUpdate data) //함수명 : UserGpsUpdate
        {
            sendPacket packet = new sendPacket(0x4A, 0x45); //0x4A, 0x45
            // The whole sendPck_GpsUpdate object forms the body.
            packet.makeSendPacket(data);

            SendPck(packet.Data);
        }
        public void sendGpsLoad(byte byGpsOn) //함수명 : UserGpsLoad
        {
            //		BYTE	bySchedule
            //		BYTE	byGpsOn					// On 한 친구만 : 0 , 전부 : 1
            sendPacket packet = new sendPacket(0x4A, 0x46); //0x4A, 0x46

            // The first byte is always sent as 0 for the bySchedule field named in the comment
            // above; only byGpsOn varies.
            packet.InsertBYTE(0);
            packet.InsertBYTE(byGpsOn);

            SendPck(packet.Data);
        }

        //. 이름으로 친구 찾기
        public void SendGpsFindFriend(string szName)
        {
            sendPacket packet = new sendPacket(0x4A, 0x46); //0x4A, 0x46

			// The body is the length byte of the name followed by the name itself.
			packet.InsertBYTE((byte)Managers.StrLength(szName)); //len
			packet.InsertString(szName);

            SendPck(packet.Data);
        }

        public void ParserGpsLoad(revPacket packet) //함수명 : Recv_UserGpsLoad
        {
            revPck_GpsLoad pck = new revPck_GpsLoad();
            packet.makeClass(pck);

            // The data store is updated first, so the panel refresh below reads the new data.
            Managers.FriendsData.ParserGpsLoad(pck);

            // The recommendation list is refreshed only when the friend-info UI exists and is
            // visible; otherwise the data is simply stored.
            if(UIManager.Inst.ngFriendInfo != null)
            {
                if(UIManager.Inst.ngFriendInfo.IsShow())
                {
                    UIManager.Inst.ngFriendInfo.panelRecommendFriend.UpdateRecommendFriendList();
                }
            }
        }

		public void sendGiftRequest(string szAccount, int dwID) //함수명 : UserGiftItem
		{
			sendPacket packet = new sendPacket(0x4A, 0x47); //0x4A, 0x47

			// Layout: account length byte, account string, then a 4-byte item id.
			packet.InsertBYTE((byte)Managers.StrLength(szAccount)); //len
			packet.InsertString(szAccount);
			
			packet.InsertDWORD(dwID);
			
			SendPck(packet.Data);
		}

		
		//. Store

        public void sendBuyItemPay(int payindex) //0x59,0x26  
        {
            // The id byte is written in decimal here; the trailing comment gives the same pair in
            // hex.
            sendPacket packet = new sendPacket(0x59, 38);
            packet.InsertDWORD(payindex);
            SendPck(packet.Data);
        }

        public void ParserBuyItemPay(revPacket packet)
        {
            revPck_BuyItemPay pck = new revPck_BuyItemPay();
            packet.makeClass(pck);
            // Only the result byte is passed on, and the shop UI decides what to show.
            UIManager.Inst.ngShop.ParserStoreTranBuy(pck.byResult);
        }
		
		//. 물건 상자
        public void sendItemGacha(short sSlot) // 0x59,0x27
        {
			Managers.DebugLog("sendItemGacha");
            sendPacket packet = new sendPacket(0x59, 39);
            // The slot goes out as a 2-byte WORD.
            packet.InsertWORD(sSlot);
            SendPck(packet.Data);
        }
		
        public void ParserItemGacha(revPacket packet)// 0x59,0x27
        {
			Managers.DebugLog("ParserItemGacha");
			
			revPck_ItemGacha pck = new revPck_ItemGacha();
			packet.makeClass(pck);
			
            // The effect object is reused if it already exists in the scene; otherwise it is
            // created with a UIGachaEffect component, so the GetComponent call below always finds
            // one.
            GameObject go = GameObject.Find("UIGachaEffect");
            if (go == null)
			    go = new GameObject("UIGachaEffect", typeof(UIGachaEffect));

            Component c = Managers.Procedure.CurrentComponent;
            // Reward items are queued only when there is a current component and the state is
            // GameRoom or GameField; in any other state the list is skipped, but the effect still
            // plays.
            if (c != null)
            {
                switch (Managers.Procedure.CurrentState.name)
                {
                    case "GameRoom":
                        foreach (var item in pck.gachaItemList)
                        {
                            UIManager.Inst.ngReward.AddItem(item.dwItemID);
                        }
                        break;
                    case "GameField":
                        foreach (var item in pck.gachaItemList)
                        {
                            UIManager.Inst.ngReward.AddItem(item.dwItemID);
                        }
                        break; 
                }
            }

			// The flag is cleared before the effect starts, in every branch.
			DelayItem.CatchItem = false;
            go.GetComponent<UIGachaEffect>().StartEffect();
        }

		
		//. Rank System
		
		//RankScorePacket
        public void sendReqRankScore() // 0x5E, 0x10 
        {
            // This request has no body.
            sendPacket packet = new sendPacket(0x5E, 16);
            SendPck(packet.Data);
        }

        public void ParserRankScore(revPacket packet)
        {
            revPck_RankScore pck = new revPck_RankScore();
            packet.makeClass(pck);

            // 친구들의 패밀리 랭크
            Managers.FriendsData.ParserRankScore(pck);

            // The timer is reset only after the friends' scores have been applied.
            KakaoManager.fRankTimer = 600;// NEW랭킹10분마다 갱신
        }

        public void ParserInitWeekPoint(revPacket packet)//Pck_Sid_RankScore,Pck_Sid2_InitWeekPoint
        {
        }

        public void ParserRankMyPoint(revPacket packet)
        {
            revPck_RankMyScore pck = new revPck_RankMyScore();
            packet.makeClass(pck);

            // 자기 자신 정보 갱신
            Managers.FamilyData.WeeklyScore = pck.dwWeeklyScore;
            // These values overwrite the stored ones, and UpdateMyPoint then recomputes from the
            // new values.
            Managers.FamilyData.FamilyRank = pck.byGrade;
            Managers.FriendsData.rankRefreshRemainDay = pck.byRankRefreshRemainDay;
            Managers.FriendsData.UpdateMyPoint();
        }
		
        public void ParserLastWeekPoint(revPacket packet)
        {
            revPck_LastWeekPoint pck = new revPck_LastWeekPoint();
            packet.makeClass(pck);

            // Entries for last week are collected here; ParserLastWeekPointEnd marks the end of
            // the sequence.
            Managers.FriendsData.ParserLastWeekPoint(pck);
        }

        public void ParserLastWeekPointEnd(revPacket packet)
        {
            // The end signal does not act right away; it starts a delayed coroutine.
            StartCoroutine(LastWeekReword());
        }

        IEnumerator LastWeekReword()
        {
            // 달성 보상이 있는지 응답을 기다림.
            yield return new WaitForSeconds(1.5f);

            // 달성 보상 처리
            sendLoadLetter();

			// The message uses dwLastWeekRank, which sendLastWeekReword sets before it sends, so
			// that call must come first for the right rank to appear.
			NGMessageBox.Inst.Open("", string.Format(StringDefine.Get(15044), Managers.FamilyData.dwLastWeekRank),NGMessageBox.eMessageBoxType.okey);
        }

        public void ParserLastWeekReword(revPacket packet)
        {
            // A single 4-byte amount is read; the letter reload and the message happen only when
            // it is positive.
            int gold = packet.ReadDWORD();

            if(gold > 0)
            {
                sendLoadLetter();

				// This is the same reload and message as in LastWeekReword, so both paths can show
				// this box.
				NGMessageBox.Inst.Open("", string.Format(StringDefine.Get(15044), Managers.FamilyData.dwLastWeekRank), NGMessageBox.eMessageBoxType.okey);
            }
        }

        public void sendLastWeekReword(int dwRank, int dwCount)
        {

            // The rank is saved locally before sending, so that the later messages can format it.
            Managers.FamilyData.dwLastWeekRank = dwRank;

            sendPacket packet = new sendPacket(0x5E, 24);

            packet.InsertDWORD(dwRank);
            packet.InsertDWORD(dwCount);

            SendPck(packet.Data);
        }
		

		
		//. Ping/State
		
		public void sendpckPing()//Pck_Sid_Ping,Pck_Sid2_Ping
		{
			// While a reconnect is in progress, no ping is sent.
			if(!IsReConnect)
			{
   				sendPacket packet = new sendPacket(0x72, 0x24);
				SendPck(packet.Data);
			}
		}
		
		IEnumerator SendPing()
		{
	        // The coroutine sends one ping and ends after one frame; it does not repeat.
	        sendpckPing();
	
	        yield return null;
		}
		
		public void sendpckState()//Pck_Sid_State,Pck_Sid2_State
		{
			// This is a body-less request; ParserpckState takes no action on the reply.
			sendPacket packet = new sendPacket(0x72, 0x25);
			SendPck(packet.Data);
		}
		
		public void ParserpckState(revPacket packet)//Pck_Sid_State,Pck_Sid2_State
		{
		}
		

		//. Quest
		
		//CurQuestPacket
        public void ParserCurrQuest(revPacket packet)//Pck_Sid_CurrQuest,Pck_Sid2_CurrQuest
		{
            revPck_CurrQuest pck = new revPck_CurrQuest();
            packet.makeClass(pck);

            // Each quest parser only decodes the packet and hands the object to QuestManager,
            // which owns the quest state.
            QuestManager.ParserCurrQuest(pck);
		}
		
		//Pck_Sid_CompletedQuest
        public void ParserCompletedQuest(revPacket packet)//Pck_Sid_CompletedQuest,Pck_Sid2_CompletedQuest
		{
            revPck_CompletedQuest pck = new revPck_CompletedQuest();
            packet.makeClass(pck);

            QuestManager.ParserCompletedQuest(pck);
		}
        public void ParserMainQuestInfo(revPacket packet)
        {
            revPck_MainQuestInfo pck = new revPck_MainQuestInfo();
            packet.makeClass(pck);

            QuestManager.ParserMainQuest(pck);
        }

        public void sendQuestDataClick(int dwIdx)//65,09
        {
            // 0x65, 0x09
            sendPacket packet = new sendPacket(0x65, 0x09);
            // The quest index is the only field, written as a 4-byte DWORD.
            packet.InsertDWORD(dwIdx);
            SendPck(packet.Data);
        }
		
		public void sendMainQuestEnding(int dwIdx)//65,0x20
		{
			// The id 32 in decimal matches the 0x20 in the trailing comment.
			sendPacket packet = new sendPacket(0x65, 32);
			packet.InsertDWORD(dwIdx);
			SendPck(packet.Data);
		}
		
		public void sendMainQuestReq()//Pck_Sid_Quest,Pck_Sid2_MainQuestReq
		{
            sendPacket packet = new sendPacket(0x65, 0x21);
            SendPck(packet.Data);
		}

        public void sendMainQuestCompleteReward() //0x23
        {
            // The main-quest items are removed from the UI before the request is sent, so the UI
            // is cleared whatever the server replies.
            UIManager.Inst.ngQuest.DeleteMainQuestItemAll();

            sendPacket packet = new sendPacket(0x65, 0x23);
            SendPck(packet.Data);
        }
        public void sendMainQuestImmediateComplete(byte bySlot) //0x24
        {
            sendPacket packet = new sendPacket(0x65, 0x24);
            // The slot is a single byte here, unlike the WORD slots used by the item packets.
            packet.InsertBYTE(bySlot);
            SendPck(packet.Data);
        }
		
		//Pck_Sid_Quest,Pck_Sid2_QuestDataImmediateClick
        public void sendQuestDataImmediateClick(int dwIdx, int subId)//65,06
        {
            // 0x65, 0x06
            sendPacket packet = new sendPacket(0x65, 0x06);
            // There are two DWORDs in this order: the quest index, then the sub id.
            packet.InsertDWORD(dwIdx);
            packet.InsertDWORD(subId);
            SendPck(packet.Data);
        }

        public void sendQuestActive(int dwIdx)//65,0B
        {
            // 0x65, 0x0B
            sendPacket packet = new sendPacket(0x65, 0x0B);
            // The body is a single DWORD holding the quest index.
            packet.InsertDWORD(dwIdx);
            SendPck(packet.Data);
        }

		//RewardComplete
		public void sendQuestComfirmReward(int dwIdx)
		{
			//0x65, 0x0A
            sendPacket packet = new sendPacket(0x65, 0x0A);
			// The index is sent as a single DWORD.
			packet.InsertDWORD(dwIdx);
			SendPck(packet.Data);
		}
		//Pck_Sid_Quest,Pck_Sid2_TutorialQuestComplete
		public void sendTutorialQuestComplete(int dwIdx)//65,01
		{
			sendPacket packet = new sendPacket(0x65, 1);
			// The index is sent as a single DWORD.
			packet.InsertDWORD(dwIdx);
			SendPck(packet.Data);
		}
        public void sendSkipTutorial()
        {
            Managers.DebugLog("sendSkipTutorial");
            // This request has no body.
            sendPacket packet = new sendPacket(0x65, 0x0D);
            SendPck(packet.Data);
        }

        #region Quest/Event Packet Parsing

        public void ParserEventList(revPacket packet)
        {
			// When dwEndingIndex is positive, the event list is not even parsed, and QuestManager
			// keeps its previous events.
			if(Managers.FamilyData.dwEndingIndex > 0)
				return;
				
            revPck_SystemEventList pck = new revPck_SystemEventList();
            packet.makeClass(pck);

            // As in the other handlers in this region, decoding happens here and all state changes
            // happen in QuestManager.
            QuestManager.ParserEventList(pck);
        }

        public void ParserSystemEventNew(revPacket packet)
        {
            revPck_SystemEventNew pck = new revPck_SystemEventNew();
            packet.makeClass(pck);

            // The new event is passed to QuestManager unchanged.
            QuestManager.ParserSystemEventNew(pck);
        }

        public void ParserSystemEventEnd(revPacket packet)
        {
            revPck_SystemEventEnd pck = new revPck_SystemEventEnd();
            packet.makeClass(pck);

            // The end notice is passed to QuestManager unchanged.
            QuestManager.ParserSystemEventEnd(pck);
        }

        public void ParserEventLoadComplete(revPacket packet)
        {
            revPck_SystemEventLoadComplete pck = new revPck_SystemEventLoadComplete();
            packet.makeClass(pck);

            // The load-complete signal is passed to QuestManager unchanged.
            QuestManager.ParserEventLoadComplete(pck);
        }
        public void ParserEventComplete(revPacket packet)
        {
            revPck_SystemEventComplete pck = new revPck_SystemEventComplete();
            packet.makeClass(pck);

            // The completion notice is passed to QuestManager unchanged.
            QuestManager.ParserEventComplete(pck);
        }
        #endregion

        #region 유저 재화 갱신

        public void ParserUseRuby1(revPacket packet)
        {
            revPck_UseRuby1 pck = new revPck_UseRuby1();
            packet.makeClass(pck);

            // Each handler in this region replaces the stored counter with the server's value
            // rather than adding to it.
            Managers.FamilyData.dwUseRuby1 = pck.dwRuby1;
        }

        public void ParserUseRuby2(revPacket packet)
        {
            revPck_UseRuby2 pck = new revPck_UseRuby2();
            packet.makeClass(pck);

            // The stored value is replaced, not added to.
            Managers.FamilyData.dwUseRuby2 = pck.dwRuby2;
        }

        public void ParserUseTiara1(revPacket packet)
        {
            revPck_UseTiara1 pck = new revPck_UseTiara1();
            packet.makeClass(pck);

            // The stored value is replaced, not added to.
            Managers.FamilyData.dwUseTiara1 = pck.dwTiara1;
        }

        public void ParserUseTiara2(revPacket packet)
        {
            revPck_UseTiara2 pck = new revPck_UseTiara2();
            packet.makeClass(pck);

            // The stored value is replaced, not added to.
            Managers.FamilyData.dwUseTiara2 = pck.dwTiara2;
        }

        public void ParserSociality(revPacket packet)
        {
            revPck_Sociality pck = new revPck_Sociality();
            packet.makeClass(pck);

            // The stored value is replaced, not added to.
            Managers.FamilyData.dwEventSociality = pck.dwEventSociality;
        }

        #endregion
        
		//Pck_Sid_Quest,Pck_Sid2_TutorialAfterEvent
        public void sendTutorialAfterEvent()
        {
            // This request has no body.
            sendPacket packet = new sendPacket(0x57, 16);
            SendPck(packet.Data);
        }


		
		
		
        public void ParserChestUp(revPacket packet)//Pck_Sid_ItemChestUp,Pck_Sid2_ChestUp
        {
            revPck_ItemChestUp pck = new revPck_ItemChestUp();
            packet.makeClass(pck);

            // Only result 1 applies the change; any other value shows a failure box and leaves the
            // local state untouched.
            if (pck.byResult == 1)
            {

                AudioManager.Instance.PlayItemUseSound(pck.dwItem);
                // The use counter goes up by one for each successful reply.
                Managers.FamilyData.child.byBreastUpCnt++;

                EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
                if (myself != null)
                {
                    // A new EntityBrestUp component is added on each success and initialized with
                    // the previous and new values from the reply.
                    EntityBrestUp ebu = myself.entityGO.AddComponent<EntityBrestUp>();
                    ebu.Init(myself, (int)pck.dwPreBrest, (int)pck.dwBrest);
                    myself.nBreastType = pck.dwBrest;
                }

                // The ability value is updated even when the player entity is absent, so the data
                // stays in line with the server.
                Managers.FamilyData.child.ability.SetAbility((int)AbilityType.Breast, (int)pck.dwBrest);
                // The storage UI is hidden after a successful use.
                UIManager.Inst.ngStorage.Show(false);
            }
            else
            {
                NGMessageBox.Inst.Open("", "풍류환 사용에 실패 했습니다.", NGMessageBox.eMessageBoxType.okey, null);
            }
        }

        public void sendChestUp(short sSlot, int dwItem)//Pck_Sid_Item,Pck_Sid2_ChestUp
        {
            sendPacket packet = new sendPacket(0x59, 0x21);
            // Layout: a 2-byte slot followed by a 4-byte item id.
            packet.InsertWORD(sSlot);
			packet.InsertDWORD(dwItem);
            SendPck(packet.Data);
        }


		//Pck_Sid_Chat,Pck_Sid2_ChatNotice
        public void ParserChatNotice(revPacket packet)
        {
            Managers.DebugLog("ParserChatNotice");
            revPck_ChatNotice pck = new revPck_ChatNotice();
            packet.makeClass(pck);

            // The notice text from the server is shown as it arrives.
            NGMessageBox.Inst.Open("공지", pck.strChat, NGMessageBox.eMessageBoxType.okey, null);
        }

		
		public void sendSetSex(byte bySex)
		{
            sendPacket packet = new sendPacket(1, 42);
            // The body is the one byte passed in.
            packet.InsertBYTE(bySex);
            SendPck(packet.Data);
        }
		
		//. GpsFlag
        public void sendGpsFlag(byte byType)//Pck_Sid_SetGpsFlag,Pck_Sid2_SetGpsFlag
		{
            //전체보기 On : 0, 친구만 보기 On : 1
            sendPacket packet = new sendPacket((byte)0x4A, (byte)74);

            // Per the comment above, 0 and 1 select the two visibility modes.
            packet.InsertBYTE(byType);
            SendPck(packet.Data);

			// The flag is stored locally right after sending, without waiting for a reply.
			Managers.FamilyData.GpsFlag = byType;
		}

        public void sendTiaraFlag(byte byType)
        {
            sendPacket packet = new sendPacket((byte)0x4A, (byte)75);

            // The body is the one byte passed in.
            packet.InsertBYTE(byType);
            SendPck(packet.Data);
        }

        public void sendItemPresent(int nIndex, string szAccount)
        {
            sendPacket packet = new sendPacket(0x59, 0x28);
            // Layout: a DWORD index, then the recipient's length byte and account string.
            packet.InsertDWORD(nIndex);
            packet.InsertBYTE((byte)Managers.StrLength(szAccount));
            packet.InsertString(szAccount);
            SendPck(packet.Data);

            // After sending, a message formatted with the player's family name is sent to the same
            // account through KakaoManager.
            KakaoManager.Instance.CallSendMessage(szAccount, string.Format(StringDefine.Get(15035), Managers.FamilyData.szName), 4);
        }
		
		//. Packet
        public void sendReqPacket(byte byPckType)
        {
            sendPacket packet = new sendPacket(0x72, 0x30);
            // The single byte chooses which packet type is requested.
            packet.InsertBYTE(byPckType);
            SendPck(packet.Data);
        }

        public void ParserGPSCoin(revPacket packet)
        {
            // The one DWORD in this packet is stored as dwMailCount.
            Managers.FamilyData.dwMailCount = packet.ReadDWORD();
        }
		
        public void ParserAutoSchedule(revPacket packet)
        {
            byte bDoItem = packet.ReadBYTE();
        }

        public void ParserAutoRollBack(revPacket packet)
        {
            byte byResult = packet.ReadBYTE();
        }

        public void SendPrivateProfile()//Pck_Sid_SetPrivateProfile,Pck_Sid2_SetPrivateProfile
        {
            // The byte is the inverse of the flag: a private profile sends 0, a public one sends
            // 1.
            byte byType = Managers.FamilyData.privateProfile ? (byte)0 : (byte)1;
                       
			sendPacket packet = new sendPacket((byte)0x4A, (byte)82);
            packet.InsertBYTE(byType);
            SendPck(packet.Data);
        }



        //Pck_Festival_Sid
        //function RivalChoice()
        public void SendTgRivalChoice(byte byTGType, byte byType)
        {
            sendPacket packet = new sendPacket(0xA9, 0x10); //0xA9, 0x10 
            // Two bytes are sent in parameter order.
            packet.InsertBYTE(byTGType);
            packet.InsertBYTE(byType);
            SendPck(packet.Data);
        }

        //function Recv_RivalChoice(packet)
        public void ParserTgRivalChoice(revPacket packet)
        {
            byte byResult = packet.ReadBYTE();
            // Only result 0 reaches the festival UI, and it requires the current component to be a
            // GameRoom for the cast.
            if (byResult == 0)
            {
                Component c = Managers.Procedure.CurrentComponent;
                if (c != null)
                {
                    ((GameRoom)c).uiFestival.funcFestival();
                }
            }
        }

        //function Recv_TgReward(pckTG) {
        public void ParserTgReward(revPacket packet)
        {
            revPck_TgReward pck = new revPck_TgReward();
            packet.makeClass(pck);
            // Unlike the other festival handlers, this one casts the current component to
            // GameFestival, so it expects that scene to be active.
            Component c = Managers.Procedure.CurrentComponent;
            if (c != null)
            {
                ((GameFestival)c).uiFestival.Reward(pck);
            }

        }

        //Pck_Festival_Sid
        //function FestivalStateCheck
        public void SendTgCheck(byte byType)
        {
            sendPacket packet = new sendPacket(0xA9, 0x12); //0xA9, 0x12
            packet.InsertBYTE(byType);
            SendPck(packet.Data);
        }

        //function Recv_FestivalStateCheck(packet)
        public void ParserTgCheck(revPacket packet)
        {
            // The type byte comes before the result byte, and both are passed on to the GameRoom
            // festival UI.
            byte byType = packet.ReadBYTE();
            byte byResult = packet.ReadBYTE();

            Component c = Managers.Procedure.CurrentComponent;
            if (c != null)
            {
                ((GameRoom)c).uiFestival.SendRunFestivalPck(byType, byResult);
            }
        }

        //Pck_Festival_Sid
        //function FestivalChallangeRivalInform
        public void SendTgRivalType()
        {
            // This request has no body.
            sendPacket packet = new sendPacket(0xA9, 0x13); //0xA9, 0x13
            SendPck(packet.Data);
        }

        //function Recv_FestivalChallangeRivalInform(packet)
        public void ParserRivalType(revPacket packet)
        {
            byte type = packet.ReadBYTE();
            // The same byte is stored twice: as a FestivalType enum in FestivalData and as a raw
            // byte on the child.
            FestivalData.festivalTypeRival = (FestivalType)type;
            Managers.FamilyData.child.festivalTypeRival = type;
        }

        public void SendDebugLog(byte byType, string szMsg)
        {
            sendPacket packet = new sendPacket((byte)0x4A, (byte)83);

            // Layout: type byte, message length byte, then the message string.
            packet.InsertBYTE(byType);
            packet.InsertBYTE((byte)Managers.StrLength(szMsg));
            packet.InsertString(szMsg);
            SendPck(packet.Data);
        }

        public void SendReuseDaughterName()
        {
            // This request has no body.
            sendPacket packet = new sendPacket(9, 41);
            SendPck(packet.Data);
        }

        #region 캐릭터 접속
        public void SendReqCharaterSID()
        {
            // This request has no body.
            sendPacket packet = new sendPacket(1, 43);
            SendPck(packet.Data);
        }

        public void ParserReqCharaterSID(revPacket packet)
        {
            // The only field is the new socket id.
            int n = packet.ReadDWORD();//SocketID

            // SocketID가 기존의 것과 교환되는 현상 무시
            int nMySocketID = EntityMgr.Instance.MySocketID;
            // A negative stored id makes the handler return before any change is made.
            if (nMySocketID < 0)
                return;
			
            EntityMyself entity = EntityMgr.Instance.GetEntityMySelf();
            if (entity != null)
            {
                // The entry is re-keyed in order: the old key is removed, the entity and
                // MySocketID both take the new id, and the entity is stored under it. For example,
                // old 5 and new 9 leave the entity only at key 9.
                EntityMgr.Instance.Mgr.Remove(nMySocketID);
                entity.m_dwSocketID = EntityMgr.Instance.MySocketID = n;
                EntityMgr.Instance.Mgr[EntityMgr.Instance.MySocketID] = entity;
            }
            else
            {
                // With no local player entity there is nothing to re-key, so a warp request is
                // sent instead.
                sendUserWarp();
            }
        }
		
        public void SendReqGuestLogin()
        {
            sendPacket packet = new sendPacket(1, 4);
            SendPck(packet.Data);
        }

        public void ParserReqGuestLogin(revPacket packet)
        {
            // The result byte is read first to advance the read position, then the string that
            // follows is passed to the login scene.
            byte byResult = packet.ReadBYTE();

            // The current component is expected to be the SessionLogin scene; the as-cast gives
            // null in any other state.
            SessionLogin sessionLogin = Managers.Procedure.CurrentComponent as SessionLogin;

            sessionLogin.ParseGuestLogin(packet.ReadSTRING_B());
        }

        #endregion

        #region 베프리스트, 생일인친구, 한달 친구 초대 횟수

        public void ParserReqPesterList(revPacket packet)
        {
            revPck_PesterList p = new revPck_PesterList();
            // The list is decoded here and stored by FriendsData.
            packet.makeClass(p);
            Managers.FriendsData.ParserReqPesterList(p);
        }

        /// <summary>
        /// 친구 초대 횟수
        /// </summary>
        public void ParserInvitationCount(revPacket packet)
        {
            // The count arrives as a 2-byte WORD.
            short n = packet.ReadWORD();
            Managers.FriendsData.SetInviteCount(n);
        }

        /// <summary>
        /// 스케줄 도와준 친구 리스트
        /// </summary>
        public void ParserScheduleHelpList(revPacket packet)
        {
            revPck_SchedlueFriendHelpList pck = new revPck_SchedlueFriendHelpList();
            packet.makeClass(pck);

            // Both lists are rebuilt from scratch on every reply.
            Managers.FriendsData.listScheduleHelp.Clear();
            Managers.FriendsData.listScheduleHelped.Clear();

            Managers.FriendsData.listScheduleHelped.AddRange(pck.helpFriendList);

            //도와 준 친구 목록에 자기자신도 포함시킴
            revPck_SchedlueFriendHelpList.FriendInfo myInform = new revPck_SchedlueFriendHelpList.FriendInfo();
            myInform.fname = KakaoManager.Instance.myProfile.szUserID;
            Managers.FriendsData.listScheduleHelped.Add(myInform);

            // The help list starts as every friend and is then reduced. For example, friends A, B
            // and C with helper B leave A and C to help, while the helped list holds B and the
            // player.
            Managers.FriendsData.listScheduleHelp.AddRange(Managers.FriendsData.listFriendData);

            //도와준 친구 목록을 제거함.
            foreach (var _fd in pck.helpFriendList)
            {
                // Find returns the first friend whose account matches the helper's fname, and
                // Remove takes out that one reference.
                FriendData fd = Managers.FriendsData.listScheduleHelp.Find(item => item.szAccount == _fd.fname);
                if (fd != null)
                {
                    bool tf = Managers.FriendsData.listScheduleHelp.Remove(fd);
                }
            }
        }

        public void ParserScheduleHelpInfo(revPacket packet)
        {
            // The fields are read in wire order: length byte, account string, rank byte.
            byte len = packet.ReadBYTE();
            string szAccount = packet.ReadSTRING_B();
            byte byRank = packet.ReadBYTE();

            //받은 리스트에 없으면 추가
            revPck_SchedlueFriendHelpList.FriendInfo friendInfo = Managers.FriendsData.listScheduleHelped.Find(item => item.fname == szAccount);
            if (friendInfo == null)
            {
                friendInfo = new revPck_SchedlueFriendHelpList.FriendInfo();
                friendInfo.fname = szAccount;
                friendInfo.fnamelen = len;

                DateTime dt = new DateTime(1970, 1, 1, 9, 0, 0);
                // dwTime holds the whole seconds elapsed from the fixed reference moment above to
                // the local clock; the int cast drops any fraction.
                TimeSpan ts = DateTime.Now - dt;
                friendInfo.dwTime = (int)ts.TotalSeconds;

                Managers.FriendsData.listScheduleHelped.Add(friendInfo);
            }

            //도와준 친구 목록을 제거함.
            FriendData fd = Managers.FriendsData.listFriendData.Find(item => item.szAccount == szAccount);
            if (fd != null)
            {
                bool tf = Managers.FriendsData.listScheduleHelp.Remove(fd);
            }

            // curHelpFriend is null when the account is not a friend, but curHelpFriendId is
            // always set.
            Managers.FriendsData.curHelpFriend = fd;
            Managers.FriendsData.curHelpFriendId = szAccount;
        }

        public void SendScheduleHelpInfo(string szAccount, byte byRank)
        {
            // 0x4A, 0x59

            sendPacket packet = new sendPacket((byte)0x4A, (byte)89);

            // Layout: account length byte, account string, then the rank byte.
            packet.InsertBYTE((byte)Managers.StrLength(szAccount));
            packet.InsertString(szAccount);
            packet.InsertBYTE(byRank);

            SendPck(packet.Data);
        }



        #endregion


        #region 이웃/친구목록

        /// <summary>
        /// 이웃/친구 초대
        /// </summary>
        /// <param name="szAccount"></param>
        /// <param name="szfamilyName"></param>
        public void SendFriendInvite(string szAccount, string szfamilyName)
        {
            // 0x4A, 0x60

            sendPacket packet = new sendPacket((byte)0x4A, (byte)96);

            // Each string is preceded by its own length byte: account first, then family name.
            packet.InsertBYTE((byte)Managers.StrLength(szAccount));
            packet.InsertString(szAccount);
            packet.InsertBYTE((byte)Managers.StrLength(szfamilyName));
            packet.InsertString(szfamilyName);

            SendPck(packet.Data);
        }

        public void ParserFriendInvite(revPacket packet)
        {
            revPck_FriendInvite pck = new revPck_FriendInvite();
            packet.makeClass(pck);

            // On success the account is removed from the recommendation panel, if that UI exists;
            // any other result shows a message with the target's family name.
            if (pck.result == 1)
            {
                if(UIManager.Inst.ngFriendInfo != null )
                    UIManager.Inst.ngFriendInfo.panelRecommendFriend.DelRecommendFriendItem(pck.strAccount);
            }
            else
            {
                NGMessageBox.Inst.Open("", string.Format(StringDefine.Get(20080), pck.strFamilyName), NGMessageBox.eMessageBoxType.okey, null);
            }
        }

        public void ParserFriendInviteBoard(revPacket packet)
        {
            revPck_FriendInviteBroad pck = new revPck_FriendInviteBroad();
            packet.makeClass(pck);

            // Incoming friend requests are handed to FriendsData.
            Managers.FriendsData.ParserInviteBoard(pck);
        }

        public void SendFriendAccept(byte choice, string szAccount, string szfamilyName)
        {
            // 0x4A, 0x62
			//1 = 친구신청 허락 Chocice = "Y"
			//2 = 친구거절 Chocice = "N"
            sendPacket packet = new sendPacket((byte)0x4A, (byte)98);

            // The choice byte goes first, before the two length-prefixed strings.
            packet.InsertBYTE(choice);
            packet.InsertBYTE((byte)Managers.StrLength(szAccount));
            packet.InsertString(szAccount);
            packet.InsertBYTE((byte)Managers.StrLength(szfamilyName));
            packet.InsertString(szfamilyName);

            SendPck(packet.Data);
        }

        public void ParserFriendAccept(revPacket packet)
        {
            revPck_FriendAccept pck = new revPck_FriendAccept();
            packet.makeClass(pck);

            // If the friend-info UI has not been created, the reply is parsed and has no further
            // effect.
            if(UIManager.Inst.ngFriendInfo != null )
                UIManager.Inst.ngFriendInfo.panelRecommendFriend.InviteDel(pck.strAccount);
        }

        public void ParserFriendAcceptBoard(revPacket packet)
        {
            revPck_FriendAcceptBoard pck = new revPck_FriendAcceptBoard();
            packet.makeClass(pck);
        }

        public void SendFriendDelete(string szAccount)
        {
            // 0x4A, 0x64

            sendPacket packet = new sendPacket((byte)0x4A, (byte)100);

            // The body is the account's length byte followed by the account string.
            packet.InsertBYTE((byte)Managers.StrLength(szAccount));
            packet.InsertString(szAccount);

            SendPck(packet.Data);
        }

        public void ParserFriendDelete(revPacket packet)
        {
            revPck_FriendDelete pck = new revPck_FriendDelete();
            packet.makeClass(pck);

            // Both this reply and the board notice below end in the same FriendsData removal.
            Managers.FriendsData.ParserFriendDelete(pck.strAccount);
        }

        public void ParserFriendDeleteBoard(revPacket packet)
        {
            revPck_FriendDeleteBoard pck = new revPck_FriendDeleteBoard();
            packet.makeClass(pck);

            // This is the same removal as ParserFriendDelete, triggered by a notice instead of a
            // reply.
            Managers.FriendsData.ParserFriendDelete(pck.strAccount);
        }

        /// <summary>
        /// 친구 신청 목록
        /// </summary>
        /// <param name="packet"></param>
        public void ParserFriendInviteList(revPacket packet)
        {
            revPck_FriendInviteList pck = new revPck_FriendInviteList();
            packet.makeClass(pck);

            // The request list is handed to FriendsData.
            Managers.FriendsData.ParserInviteList(pck);
        }

        /// <summary>
        /// 친구 목록 ..
        /// </summary>
        public void ParserFriendList(revPacket packet)
        {
            revPck_FriendList pck = new revPck_FriendList();
            packet.makeClass(pck);

            // The friend list is stored first, then a follow-up request is sent through
            // Managers.Packet.
            Managers.FriendsData.ParserFriendList(pck);

            Managers.Packet.SendSendTiaraList();
        }

        public void ParserFriendResetHelp(revPacket packet)
        {
            revPck_SchedlueFriendResetHelp pck = new revPck_SchedlueFriendResetHelp();
            packet.makeClass(pck);

            // The reset is handled entirely by FriendsData.
            Managers.FriendsData.ParserFriendResetHelp(pck);
        }
        public void SendGuestBookTextWrite(string szAccount, string szMessage)
        {
            // 0x4A, 0x5A

            sendPacket packet = new sendPacket((byte)0x4A, (byte)90);

            // Layout: target account length and string, then message length and string; because
            // the message length is a single byte, it is limited to 0–255.
            packet.InsertBYTE((byte)Managers.StrLength(szAccount));
            packet.InsertString(szAccount);
            packet.InsertBYTE((byte)Managers.StrLength(szMessage));
            packet.InsertString(szMessage);

            SendPck(packet.Data);
        }

		#endregion
}
