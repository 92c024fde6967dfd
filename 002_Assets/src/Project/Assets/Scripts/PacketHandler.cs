/*
 * Handles one side of the game's network traffic: it decodes incoming battle, festival,
 * ending/album, friend and invite packets and builds the matching outgoing requests. Most receive
 * handlers fill a revPck_* object with packet.makeClass. They then branch on
 * Managers.Procedure.CurrentState.name and forward the result to the current component, to a
 * GameBattle object found by name, or to a UIManager panel. Send methods create a sendPacket from
 * a protocol byte and a subtype, append their fields in wire order and pass pck.Data to SendPck,
 * or use the SendPacket helper when there is no body. State is shared through static or global
 * holders: Managers.evnMgr middle-start flags, Managers.FamilyData, Managers.FriendsData,
 * Managers.FriendRoomData, FestivalData and NGMail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class PacketHandler : MonoBehaviour
{
    #region Battle Packet

    /// <summary>
    /// Decodes the result byte and forwards it to whichever battle logic owns the current state. In
    /// GameFestival the battle lives on a separate GameObject named "GameBattle" rather than on the
    /// current component, and the festival UI also receives the result. A null component, a null
    /// state name or any other state (for example GameField) drops the packet.
    /// </summary>
    public void ParserBattleEnd(revPacket packet)				// BYTE byResult:1
    {
        Managers.DebugLog("ParserBattleEnd", 1);
        revPck_BattleEnd pck = new revPck_BattleEnd();
        packet.makeClass(pck);

        // The state name alone decides which cast is used below. The component must really be of
        // the type that name implies, because a direct cast throws InvalidCastException on a
        // mismatch.
        Component curcomponent = Managers.Procedure.CurrentComponent;

        if ((curcomponent != null))
        {
            string s_name = Managers.Procedure.CurrentState.name;

            if (s_name != null)
            {
                if (s_name == "GameFestival")
                {
                    // GameObject.Find only sees active objects and returns null when none has this
                    // name. The null check on the next line then skips the battle call, but the
                    // festival UI is still updated.
                    GameObject goBattle = GameObject.Find("GameBattle");
                    GameBattle Inst_Battle = goBattle != null ? (GameBattle)(goBattle.GetComponent(typeof(GameBattle))) : null;
                    if (Inst_Battle != null)
                        Inst_Battle.ParserBattleEnd(pck.byResult);
                    // Unity's implicit bool on an Object is false for both null and destroyed
                    // objects, so a torn-down festival panel is skipped.
                    if (UIManager.Inst.ngFestival)
                    {
                        UIManager.Inst.ngFestival.ParserFestivalBattleEnd(pck.byResult);
                    }
                }
                else if (s_name == "GameBattle")
                {
                    ((GameBattle)curcomponent).ParserBattleEnd(pck.byResult);
                }
                else if (s_name == "GameFieldBattle")
                {
                    ((GameFieldBattle)curcomponent).ParserBattleEnd(pck.byResult);
                }
            }
        }
    }

    /// <summary>
    /// Unlike the other battle dispatchers, this one also handles GameField. There no battle scene
    /// exists, so only the player's stored HP and MP are refreshed from the packet.
    /// </summary>
    public void ParserBattleItemUse(revPacket packet)								// BYTE byTurnActionIndex BYTE byTurnActionType	BYTE byResult byResult:1 :: startcheck
    {
        Managers.DebugLog("ParserBattleItemUse", 1);
        revPck_BattleItemUse pck = new revPck_BattleItemUse();
        packet.makeClass(pck);

        Component curcomponent = Managers.Procedure.CurrentComponent;

        if ((curcomponent != null))
        {
            string s_name = Managers.Procedure.CurrentState.name;

            if (s_name != null)
            {
                if (s_name == "GameField")
                {
                    // Entry 0 of battleArr is written straight into the family child's current HP
                    // and MP, replacing the old values, so the array must hold at least one unit.
                    Managers.FamilyData.child.dwHP = pck.battleArr[0].dwCurHP;
                    Managers.FamilyData.child.dwMP = pck.battleArr[0].dwCurMP;
                }
                else if (s_name == "GameBattle")
                {
                    ((GameBattle)(Managers.Procedure.CurrentComponent)).ParserBattleItemUse(pck);
                }
                else if (s_name == "GameFieldBattle")
                {
                    ((GameFieldBattle)(Managers.Procedure.CurrentComponent)).ParserBattleItemUse(pck);
                }
                else if (s_name == "GameFestival")
                {
                    GameObject goBattle = GameObject.Find("GameBattle");
                    GameBattle Inst_Battle = goBattle != null ? (GameBattle)(goBattle.GetComponent(typeof(GameBattle))) : null;
                    if (Inst_Battle != null)
                        Inst_Battle.ParserBattleItemUse(pck);
                }
            }
        }
    }

    /// <summary>
    /// AttackType is supplied by the caller rather than read from the packet body, and is forwarded
    /// unchanged to every battle target. GameField is not listed here, so action packets arriving
    /// in field state are dropped.
    /// </summary>
    public void ParserBattleAction(revPacket packet, byte AttackType)			// BYTE byTurnActionIndex BYTE byTurnActionType	BYTE byResult byResult:1 :: startcheck
    {
        Managers.DebugLog("ParserBattleAction", 1);
        revPck_BattleAction pck = new revPck_BattleAction();
        packet.makeClass(pck);

        Component curcomponent = Managers.Procedure.CurrentComponent;

        if ((curcomponent != null))
        {
            string s_name = Managers.Procedure.CurrentState.name;

            if (s_name != null)
            {
                if (s_name == "GameBattle")
                {
                    ((GameBattle)curcomponent).ParserBattleAction(pck, AttackType);
                }
                else if (s_name == "GameFieldBattle")
                {
                    ((GameFieldBattle)curcomponent).ParserBattleAction(pck, AttackType);
                }
                else if (s_name == "GameFestival")
                {
                    GameObject goBattle = GameObject.Find("GameBattle");
                    GameBattle Inst_Battle = goBattle != null ? (GameBattle)(goBattle.GetComponent(typeof(GameBattle))) : null;
                    if (Inst_Battle != null)
                        Inst_Battle.ParserBattleAction(pck, AttackType);
                }
            }
        }
    }

    /// <summary>
    /// The attack type takes the subtype position that the other C2W_BATTLE requests fill with a
    /// BATTLE_TYPE value, followed by one byte each for turn index and battle type. For example,
    /// attack 3 on turn 1 gives the appended bytes 3, 1 and then the battle type.
    /// </summary>
    public void sendBattleAction(byte attackType, byte turnIndex, byte battleType)
    {
        Managers.DebugLog("sendBattleAction", 1);
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_BATTLE, attackType);		//BYTE AttackType; - 어떤 공격을 수행할 지  l , BYTE turnIndex; - 자신의 몇 번째 턴 num , BYTE battleType; - 아군 몬스터와의 전투인지, 적군 몬스터와의 전투인지
        pck.InsertBYTE(turnIndex);
        pck.InsertBYTE(battleType);

        SendPck(pck.Data);
    }

    /// <summary>
    /// Field widths must match the server layout: turn and battle type as single bytes, the
    /// inventory slot as a WORD and the item id as a DWORD, in that order.
    /// </summary>
    public void sendBattleItemUse(byte turnidx, byte battletype, short wslotidx, int itemid)
    {
        Managers.DebugLog("sendBattleItemUse", 1);
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_BATTLE, (byte)BATTLE_TYPE.ITEM);
        pck.InsertBYTE(turnidx);
        pck.InsertBYTE(battletype);
        pck.InsertWORD(wslotidx);
        pck.InsertDWORD(itemid);
        SendPck(pck.Data);
    }

    /// <summary>
    /// Runs regardless of the current state and hands battle type, NPC id and zone straight to
    /// evnMgr.ChangeBattleScene. The cast to short keeps only the low 16 bits of the zone id.
    /// </summary>
    public void ParserBattleMeet(revPacket packet)							 // BYTE dbBattleType; // BYTE battleType; // 몬스터인지, NPC인지 DWORD dbNpcId;	//실제 NPC의 ID , WORD dwZoneID;
    {
        revPck_BattleMeet pck = new revPck_BattleMeet();
        packet.makeClass(pck);

        Managers.evnMgr.ChangeBattleScene(pck.byBattleType, pck.dwNpcID, (short)pck.dwZoneID);
    }

    public void ParserBattleMiddleStart(revPacket packet)//BYTE byBattleType, BYTE byRound, BYTE byBattleState
    {
        Managers.DebugLog("ParserBattleMiddleStart", 1);
        // These three fields are read directly rather than through makeClass, so the order of the
        // ReadBYTE calls is the wire order.
        byte byBattleType = packet.ReadBYTE();
        byte byRound = packet.ReadBYTE();
        byte byBattleState = packet.ReadBYTE(); // BYTE byResult; ::: 1 전투중(게임배틀], 2 전투 종료(필드)
        Managers.DebugLog("byBattleType: " + byBattleType + "  byRound: " + byRound + "  byBattleState: " + byBattleState);

        // bMiddleStart is raised for every battle type. The festival-specific fields are only
        // filled when byBattleType is 2.
        Managers.evnMgr.bMiddleStart = true;
        if (byBattleType == 2)
        {
            //festival middle start
            Managers.evnMgr.byMiddleStartBattleType = byBattleType;
            Managers.FamilyData.child.festivalType = 1;
            // The festival round is kept in byAbnormalEnd, the same field ParserBattleNewState
            // fills from byFestivalRound.
            Managers.evnMgr.byAbnormalEnd = byRound;
            // Only a state of exactly 1 maps to true; 2 or any other value maps to false.
            Managers.evnMgr.bBattleState = (byBattleState == 1) ? true : false;
        }

        // Called after the evnMgr fields are set, so anything it reads already sees this packet's
        // values.
        BattleReConnect();
    }

    /// <summary>
    /// Routes a fresh battle snapshot to the active battle, or stores it for later when no battle
    /// scene exists yet. In GameField it can also start a field battle or request a return to the
    /// zone.
    /// </summary>
    public void ParserBattleNewState(revPacket packet) //BYTE byBattleType;BYTE byFestivalRound;BYTE byFestivalState;BYTE byBattleState;	//1:전투중 2:전투종료:BATTLE_NEW_UNIT battleArr[2]
    {
        revPck_BattleNewState pck = new revPck_BattleNewState();
        packet.makeClass(pck);

        Component curcomponent = Managers.Procedure.CurrentComponent;

        if ((curcomponent != null))
        {
            string s_name = Managers.Procedure.CurrentState.name;

            if (s_name != null)
            {
                if (s_name == "GameFestival")
                {
                    // When the festival's battle object is already loaded, the battle is reset
                    // before the new state is applied, so the snapshot lands on cleared units
                    // instead of being merged into the old ones.
                    GameObject inst_Battle = GameObject.Find("GameBattle");

                    if (inst_Battle != null)
                    {
                        GameBattle Inst_Battle = (GameBattle)(inst_Battle.GetComponent(typeof(GameBattle)));

                        if (Inst_Battle != null)
                        {
                            Inst_Battle.ResetBattle();
                            Inst_Battle.ParserBattleNewState(pck);
                        }
                    }
                    else
                    {
                        // Without a loaded battle object, the same middle-start fields as in
                        // ParserBattleMiddleStart are filled so the festival can rebuild the
                        // battle once its scene exists.
                        Managers.evnMgr.bMiddleStart = true;
                        Managers.evnMgr.byMiddleStartBattleType = pck.byBattleType;
                        Managers.FamilyData.child.festivalType = 1;
                        Managers.evnMgr.byAbnormalEnd = pck.byFestivalRound;

                        // A festival state of 2 sends the festival-end request and then a
                        // schedule-end request built from a default sendPck_ScheduleEnd. It then
                        // returns before SaveBattleNewState, so nothing is stored.
                        if (pck.byFestivalState == 2)//2 전체종료시(축제종료, 토너먼트 끝
                        {
                            sendFestivalEnd();
                            sendPck_ScheduleEnd sch_endpck = new sendPck_ScheduleEnd();
                            sendScheduleEnd(sch_endpck);
                            return;
                        }

                        // A battle counts as running when either unit has a nonzero dwSid. For
                        // example, sids 0 and 0 give false, while 0 and 15 give true.
                        if (pck.battleArr[0].dwSid == 0 && pck.battleArr[1].dwSid == 0)
                        {

                            Managers.evnMgr.bBattleState = false;
                        }
                        else
                        {
                            Managers.evnMgr.bBattleState = true;
                        }

                        ((GameFestival)curcomponent).SaveBattleNewState(pck);
                    }
                }
                else if (s_name == "GameBattle")
                {
                    ((GameBattle)curcomponent).ParserBattleNewState(pck);
                }
                else if (s_name == "GameFieldBattle")
                {
                    ((GameFieldBattle)curcomponent).ParserBattleNewState(pck);
                }
                else if (s_name == "GameField")
                {
                    // Field state only reacts while the field itself reports State.None; in any
                    // other field state the packet is ignored.
                    if (((GameField)curcomponent).GetState() != GameField.State.None)
                        return;

                    if (pck.byBattleState == 1)
                    {
                        // SetState switches the procedure first, so the packet is forwarded to the
                        // newly created GameFieldBattle. The as-cast yields null if SetState
                        // returns something else, and the packet is then dropped.
                        Component battle = Managers.Procedure.SetState(typeof(GameFieldBattle));
                        AudioManager.Instance.ChangeBGM("Music/BG_Battle");
                        GameFieldBattle gameFieldBattle = battle as GameFieldBattle;
                        if (gameFieldBattle != null)
                        {
                            gameFieldBattle.ParserBattleNewState(pck);
                        }
                    }
                    else
                    {
                        // With a non-running state, the static bGameBattleFlag suppresses any
                        // action. Otherwise a return-zone request is sent only when both servPos.x
                        // and servPos.z equal 1, using EntityMgr's current BattleType.
                        if (GameFieldBattle.bGameBattleFlag)
                        {
                            //<전투 중입니다>
                        }
                        else
                        {
                            if (Managers.evnMgr.servPos.x == 1)
                            {
                                if (Managers.evnMgr.servPos.z == 1)
                                    Managers.Packet.sendBattleReturnZone(EntityMgr.Instance.BattleType);
							
                            }
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Carries HP and MP values that are forwarded to the active battle. In festival state without
    /// a loaded battle object, the handler returns without storing them.
    /// </summary>
    public void ParserBattleRestore(revPacket packet)// DWORD dwHP, DWORD dwMP		// 회복받은 HP, MP
    {
        revPck_BattleRestore pck = new revPck_BattleRestore();
        packet.makeClass(pck);

        Component currcomponent = Managers.Procedure.CurrentComponent;

        if ((currcomponent != null))
        {
            string s_name = Managers.Procedure.CurrentState.name;

            if (s_name != null)
            {
                if (s_name == "GameFestival")
                {
                    GameObject inst_Battle = GameObject.Find("GameBattle");
                    if (inst_Battle != null)
                    {
                        GameBattle Inst_Battle = (GameBattle)(inst_Battle.GetComponent(typeof(GameBattle)));
                        if (Inst_Battle != null)
                        {
                            Inst_Battle.ParserBattleRestore(pck.dwHP, pck.dwMP);
                        }
                    }
                    else
                        return;
                }
                else if (s_name == "GameBattle")
                {
                    ((GameBattle)currcomponent).ParserBattleRestore(pck.dwHP, pck.dwMP);
                }
                else if (s_name == "GameFieldBattle")
                {
                    ((GameFieldBattle)currcomponent).ParserBattleRestore(pck.dwHP, pck.dwMP);
                }
                else if (s_name == "GameField")
                {
                    // In field state the values are assigned as the child's current HP and MP, not
                    // added to them.
                    Managers.FamilyData.child.dwHP = pck.dwHP;
                    Managers.FamilyData.child.dwMP = pck.dwMP;
                }
            }
        }
    }

    /// <summary>
    /// This and the other SendPacket calls below pass only a log name, a protocol byte and a
    /// subtype, so these requests carry no body.
    /// </summary>
    public void SendBattleRestore()
    {
        SendPacket("SendBattleRestore", (byte)ePROTOCOL.C2W_BATTLE, (byte)BATTLE_TYPE.RESTORE);
    }

    public void BattleReConnect()
    {

    }

    public void sendBattleMiddleStart()
    {
        SendPacket("sendBattleMiddleStart", (byte)ePROTOCOL.C2W_BATTLE, (byte)BATTLE_TYPE.NEW_START);
    }

    public void sendBattleNpcOut()
    {
        SendPacket("sendBattleNpcOut", (byte)ePROTOCOL.C2W_BATTLE, (byte)BATTLE_TYPE.NPC_OUT);
    }

    /// <summary>
    /// Sends the subtype RETURN_ZONE plus one type byte; ParserBattleNewState calls it with
    /// EntityMgr.Instance.BattleType.
    /// </summary>
    public void sendBattleReturnZone(byte byType)		///< 돌아가기?
    {
        Managers.DebugLog("sendBattleReturnZone", 1);
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_BATTLE, (byte)BATTLE_TYPE.RETURN_ZONE);
        pck.InsertBYTE(byType);

        SendPck(pck.Data);
    }

    /// <summary>
    /// Same turn index and battle type bytes as sendBattleAction, but with the fixed subtype
    /// AUTO_ACT instead of an attack type.
    /// </summary>
    public void sendBattleAutoAct(byte turnidx, byte battletype)
    {
        Managers.DebugLog("sendBattleAutoAct", 1);
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_BATTLE, (byte)BATTLE_TYPE.AUTO_ACT);
        pck.InsertBYTE(turnidx);
        pck.InsertBYTE(battletype);
        SendPck(pck.Data);
    }
    #endregion

    /// <summary>
    /// Only festival state 1 acts, and only when the festival UI exists. Any other state value is
    /// read and ignored.
    /// </summary>
    public void ParserFestivalStart(revPacket packet)//BYTE byFestivalState:1[프레임워크 로딩 해주세요], 2, 3, 4[예선대회를 하는 시간] 5[본선대회를 하는 시간], 6[결승대회를 하는 시간], 7[대회 종료]
    {
        Managers.DebugLog("ParserFestivalStart", 1);
        byte byFestivalState = packet.ReadBYTE();
        if (byFestivalState == 1 && UIManager.Inst.ngFestival != null)   // 축제 틀: 축제 상태로, 고른 종목을 연다
        {
            // The procedure switches to GameFestival before the UI starts, and the UI is fed
            // FestivalData.savedPck, which must already hold the festival data.
            Managers.Procedure.SetState(typeof(GameFestival));
            UIManager.Inst.ngFestival.FestivalStart(FestivalData.savedPck);
        }
    }

    public void sendFestivalSelEvent(byte byEventType)
    {
        Managers.DebugLog("sendFestivalSelEvent", 1);
        // Subtype SELEVENT_INFO followed by the chosen event type as a single byte.
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_FESTIVAL, (byte)FESTIVAL_TYPE.SELEVENT_INFO);
        pck.InsertBYTE(byEventType);
        SendPck(pck.Data);
    }

    public void sendFestivalEventStart(byte byEventType)
    {
        // Here the event type itself is sent in the subtype position, so the request carries no
        // body.
        SendPacket("sendFestivalEventStart", (byte)ePROTOCOL.C2W_FESTIVAL, byEventType);
    }

    public void sendFestivalFightRun()
    {
        SendPacket("sendFestivalFightRun", (byte)ePROTOCOL.C2W_FESTIVAL, (byte)FESTIVAL_TYPE.RUN);
    }

    /// <summary>
    /// Stores the match list in FestivalData. The first time no face texture exists, it starts the
    /// capture coroutine on this MonoBehaviour, so the capture stops if this component is disabled
    /// or destroyed.
    /// </summary>
    public void ParserFestivalMatchList(revPacket packet)
    {
        Managers.DebugLog("ParserFestivalMatchList", 1);
        revPck_FestivalMatchList pck = new revPck_FestivalMatchList();
        packet.makeClass(pck);

        FestivalData.SetMatchList(pck);

        if (FestivalData.myFaceTex == null)
            StartCoroutine(FestivalData.saveTextureMyCharacter());
    }

    /// <summary>
    /// Same flow as the match list, but for the result ranking; either packet can trigger the
    /// one-time face capture.
    /// </summary>
    public void ParserFestivalRank(revPacket packet)
    {
        Managers.DebugLog("ParserFestivalRank", 1);
        revPck_FestivalRank pck = new revPck_FestivalRank();
        packet.makeClass(pck);

        FestivalData.SetResultAthletes(pck);

        if (FestivalData.myFaceTex == null)
            StartCoroutine(FestivalData.saveTextureMyCharacter());
    }

    public void sendFestivalEnd()
    {
        SendPacket("sendFestivalEnd", (byte)ePROTOCOL.C2W_FESTIVAL, (byte)FESTIVAL_TYPE.END);
    }

    /// <summary>
    /// Only logs; the packet body is left unread.
    /// </summary>
    public void ParserFestivalActStart(revPacket packet)// byActStart
    {
        Managers.DebugLog("ParserFestivalActStart", 1);
    }

    public void ParserFestivalError(revPacket packet)
    {

    }

    public void sendEndingReadBrowse(string szAccount)
    {
    }

    /// <summary>
    /// Strings go out length-prefixed: one byte from Managers.StrLength, then the string. The byte
    /// cast keeps only the low 8 bits, so a length of 300 would be sent as 44.
    /// </summary>
    public void sendEndingReadAlbum(string szAccount)
    {
        Managers.DebugLog("sendEndingReadAlbum", 1);
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_ENDING, (byte)ENDING_TYPE.READ_ALBUM);
        pck.InsertBYTE((byte)Managers.StrLength(szAccount)); // -->Size +1 CHAR szAccount[1];
        pck.InsertString(szAccount);
        SendPck(pck.Data);
    }

    /// <summary>
    /// Two length-prefixed strings, account first and daughter name second, matching the server's
    /// read order.
    /// </summary>
    public void sendEndingReadSingleEnding(string szAccount, string szDaughterName)
    {
        Managers.DebugLog("sendEndingReadSingleEnding", 1);
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_ENDING, (byte)ENDING_TYPE.READ_SINGLE);
        pck.InsertBYTE((byte)Managers.StrLength(szAccount)); // -->Size +1 CHAR szAccount[1];
        pck.InsertString(szAccount);
        pck.InsertBYTE((byte)Managers.StrLength(szDaughterName)); // -->Size +1 CHAR szDaughterName[1];
        pck.InsertString(szDaughterName);
        SendPck(pck.Data);
    }

    /// <summary>
    /// The account to deactivate is written before the one to activate; swapping the arguments
    /// swaps their roles on the server.
    /// </summary>
    public void sendEndingUpdateReadFlag(string szDeActiveAccount, string szActiveAccount)
    {
        Managers.DebugLog("sendEndingUpdateReadFlag", 1);
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_ENDING, (byte)ENDING_TYPE.UPDATE_READ_FLAG);
        pck.InsertBYTE((byte)Managers.StrLength(szDeActiveAccount)); // -->Size +1 CHAR szAccount[1];
        pck.InsertString(szDeActiveAccount);
        pck.InsertBYTE((byte)Managers.StrLength(szActiveAccount)); // -->Size +1 CHAR szAccount[1];
        pck.InsertString(szActiveAccount);
        SendPck(pck.Data);
        Managers.DebugLog("비 활성화 시킬 딸 : " + szDeActiveAccount);
        Managers.DebugLog("활성화 시킬 딸 : " + szActiveAccount);
    }

    public void sendCloseEndingSlot(string szDeActiveAccount)
    {
        Managers.DebugLog("sendCloseEndingSlot", 1);
        // Sends one length-prefixed account naming the slot to close.
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_ENDING, (byte)ENDING_TYPE.CLOSE_SLOT);
        pck.InsertBYTE((byte)Managers.StrLength(szDeActiveAccount)); // -->Size +1 CHAR szAccount[1];
        pck.InsertString(szDeActiveAccount);
        SendPck(pck.Data);

        Managers.DebugLog("비 활성화 시킬 딸 : " + szDeActiveAccount);
    }

    public void ParserCloseEndingSlot(revPacket packet)   /// (byte)ePROTOCOL.W2C_ENDING, (byte)ENDING_TYPE.CLOSE_SLOT
    {
        Managers.DebugLog("ParserCloseEndingSlot", 1);
        // Type byte, account string and result byte are read in wire order. The result is only
        // logged, and the album UI is notified whether it is 1 or 0.
        byte type = packet.ReadBYTE();					                //              1
        string szActiveAccount = packet.ReadSTRING_B();	                //              szActiveAccount
        byte result = packet.ReadBYTE();				                //              1
        Managers.DebugLog("앨범 비활성화 결과(1성공 0실패) : " + result);
        Managers.DebugLog("비활성화 딸 : " + szActiveAccount);

        UIManager.Inst.ngAlbum.ParserCloseEndingSlot();
    }

    /// <summary>
    /// Chooses between opening one ending and opening the full list. It opens one ending only when
    /// the ending was requested directly and AlbumSlotCheck is false.
    /// </summary>
    public void ParserReadBrowse(revPacket packet)
    {
        Managers.DebugLog("ParserReadBrowse", 1);
        revPck_EndingHighScores pck = new revPck_EndingHighScores();
        packet.makeClass(pck);

        Managers.DebugLog("pck.szAccount : " + pck.szAccount);
        Managers.DebugLog("pck.byTopCount : " + pck.byTopCount);
        Managers.DebugLog("Managers.FamilyData.byEndingSlotCount : " + Managers.FamilyData.sEndingSlotCount);
        Managers.DebugLog("Managers.FamilyData.endingDaughterCount : " + Managers.FamilyData.endingDaughterCount);

        // The single-ending branch uses entry 0 of topRankList, so that list must be non-empty
        // whenever this branch is taken.
        if (Managers.FamilyData.bIsEndDirect == true//엔딩 직접 요청이고 
            && (Managers.FamilyData.AlbumSlotCheck == false)//새로 추가된 딸도 아니고
            )
        {
            //특정엔딩 요청
            UIManager.Inst.ngEndingResult.OpenEndResult((int)pck.topRankList[0].endingIdex);

        }
        else
        {
            //전부요청
            UIManager.Inst.ngEndingResult.OpenEndResult(pck);
        }
    }

    /// <summary>
    /// The decoded album is stored through the static NGAlbum.SetAlbumData before the UI instance
    /// is told, so ReceiveReadAlbum runs after the data is stored.
    /// </summary>
    public void ParserReadAlbum(revPacket packet)
    {
        Managers.DebugLog("ParserReadAlbum", 1);
        revPck_EndingReadAlbum pck = new revPck_EndingReadAlbum();
        packet.makeClass(pck);
        NGAlbum.SetAlbumData(pck);
        UIManager.Inst.ngAlbum.ReceiveReadAlbum();
    }

    public void ParserUpdateReadFlag(revPacket packet)
    {
        Managers.DebugLog("ParserUpdateReadFlag", 1);
        revPck_EndingUpdateReadFlag pck = new revPck_EndingUpdateReadFlag();
        packet.makeClass(pck);
        // The result, deactivated and activated accounts are only logged; the album UI is notified
        // regardless of success.
        Managers.DebugLog("열람 플래그 값 바꾸기 결과(1성공 0실패) : " + pck.byResult);
        Managers.DebugLog("비활성화 딸 : " + pck.szDeactive);
        Managers.DebugLog("활성화 딸 : " + pck.szActive);
        UIManager.Inst.ngAlbum.ParserUpdateReadFlag();
    }


    public void sendAlbumItemCount()
    {
        SendPacket("sendAlbumItemCount", (byte)ePROTOCOL.C2W_ENDING, (byte)ENDING_TYPE.READ_COUNT);
    }

    /// <summary>
    /// Compares the server's album item count with the last known count and marks the album as new
    /// when they differ.
    /// </summary>
    public void parserAlbumItemCount(revPacket packet)
    {
        byte bCount = packet.ReadBYTE();

        // A zero in memory is treated as unknown and replaced by the stored PlayerPrefs value,
        // which is 0 if the key was never saved.
        if (Managers.FamilyData.nAlbumItemCount == 0)
        {
            Managers.FamilyData.nAlbumItemCount = PlayerPrefs.GetInt("PMMAlbum_lastCount");
        }

        // For example, a stored count of 5 and a received count of 6 set bNew, and the next packet
        // carrying 6 leaves it untouched. This method only updates the in-memory count and never
        // writes PlayerPrefs.
        if (Managers.FamilyData.nAlbumItemCount != (int)bCount)
        {
            if (UIManager.Inst.ngAlbum)
                UIManager.Inst.ngAlbum.bNew = true;
        }
        Managers.FamilyData.nAlbumItemCount = (int)bCount;
    }

    #region Friend Packet


    /* ***(byte)ePROTOCOL.C2W_SYSTEM , SYSTEM_TYPE.ALIVE
    byte type				(byte)ePROTOCOL.C2W_SYSTEM	
    byte subType			SYSTEM_TYPE.ALIVE		

   ***(byte)ePROTOCOL.C2W_FRIEND , FRIEND_TYPE.SEND_TIARA
    byte type				(byte)ePROTOCOL.C2W_FRIEND
    byte subType			FRIEND_TYPE.SEND_TIARA	
    byte szAccount			받은 티아라 유저 어카운트

    ***(byte)ePROTOCOL.C2W_FRIEND , FRIEND_TYPE.REV_TIARA
    byte type				(byte)ePROTOCOL.C2W_FRIEND
    byte subType			FRIEND_TYPE.REV_TIARA
    DWORD ufId				받은 티아라 유저

    ***(byte)ePROTOCOL.C2W_FRIEND , FRIEND_TYPE.SEND_HELP
    byte type				(byte)ePROTOCOL.C2W_FRIEND	
    byte type				eHELP_TYPE.DAUGHTER_ACC
    byte szAccount			받은 Help 유저 어카운트

    ***(byte)ePROTOCOL.C2W_FRIEND, FRIEND_TYPE.ADD_BF
    byte type				(byte)ePROTOCOL.C2W_FRIEND 	
    byte type				FRIEND_TYPE.ADD_BF
    byte szAccount			받을 베프 유저 어카운트	

    ***(byte)ePROTOCOL.C2W_FRIEND, FRIEND_TYPE.REMOVE_BF
    byte type				(byte)ePROTOCOL.C2W_FRIEND 	
    byte type				FRIEND_TYPE.REMOVE_BF
    byte szAccount			받을 베프 유저 어카운트	

    ***(byte)ePROTOCOL.C2W_FRIEND , FRIEND_TYPE.SEND_LETTER
    byte type				(byte)ePROTOCOL.C2W_FRIEND	
    byte subType			FRIEND_TYPE.SEND_LETTER		
    byte szAccount			어카운트
    byte szFamilyName		D 패밀리 이름
    byte szMsg              보낼 글자(한글 25 split)

    ***(byte)ePROTOCOL.C2W_FRIEND , FRIEND_TYPE.LOAD_LETTER
    byte type				(byte)ePROTOCOL.C2W_FRIEND	
    byte subType			FRIEND_TYPE.LOAD_LETTER		
	
    ***(byte)ePROTOCOL.C2W_FRIEND , FRIEND_TYPE.DEL_LETTER
    byte type				(byte)ePROTOCOL.C2W_FRIEND	
    byte subType			FRIEND_TYPE.DEL_LETTER		
    WORD count;          //몇명 이냐
    DWORD delMailId;     //보낸 쪽지 id


    */

    public void sendSystemAlive()
    {
        // Keep-alive request: only the C2W_SYSTEM protocol byte and subtype ALIVE, with no body.
        SendPacket("sendSystemAlive", (byte)ePROTOCOL.C2W_SYSTEM, (byte)SYSTEM_TYPE.ALIVE);
    }

    public void sendSendTiara(string userAccount)
    {
        // One length-prefixed account naming the receiver.
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_FRIEND, (byte)FRIEND_TYPE.SEND_TIARA);
        pck.InsertBYTE((byte)Managers.StrLength(userAccount));								//byte szAccount
        pck.InsertString(userAccount);

        SendPck(pck.Data);
    }

    /// <summary>
    /// The result is only shown in GameRoom, with the friend info UI open and the account present
    /// in dicAppFriendData. It goes to the panel that matches the friend's type, and other friend
    /// types are ignored.
    /// </summary>
    public void ParserSendTiara(revPacket packet)    // byte type, byte subType, byte result, DWORD ufId, char szAccount size -> szNickName size -> szCharfaceImageUrl
    {
        revPck_Tiara pck = new revPck_Tiara();
        packet.makeClass(pck);

        if ((Managers.Procedure.CurrentComponent != null))
        {

            if (Managers.Procedure.CurrentState.name == "GameRoom")
            {
                if (UIManager.Inst.ngFriendInfo != null)
                {
                    if (Managers.FriendsData.dicAppFriendData.ContainsKey(pck.strAccount) == true)
                    {
                        if (Managers.FriendsData.dicAppFriendData[pck.strAccount].friendType == (int)TYPE_FRIEND.KAKAO)
                        {
                            UIManager.Inst.ngFriendInfo.panelMyFriendKakao.SendTiaraResult(pck);
                        }
                        else if (Managers.FriendsData.dicAppFriendData[pck.strAccount].friendType == (int)TYPE_FRIEND.GAME)
                        {
                            UIManager.Inst.ngFriendInfo.panelMyFriendGame.SendTiaraResult(pck);
                        }
                    }
                }
            }
        }
    }

    public void sendRevTiara(int ufid)
    {
        // Identifies the sender by numeric ufId as a DWORD, unlike the send request, which uses an
        // account string.
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_FRIEND, (byte)FRIEND_TYPE.REV_TIARA);
        pck.InsertDWORD(ufid);	                                                        //DWORD ufId

        SendPck(pck.Data);
    }

    /// <summary>
    /// Decodes the reply without any further action.
    /// </summary>
    public void ParserRevTiara(revPacket packet)    // byte type, byte subType, byte result, DWORD ufId, char szAccount size -> szNickName size -> szCharfaceImageUrl
    {
        revPck_Tiara pck = new revPck_Tiara();
        packet.makeClass(pck);
    }

    public void sendSendHelp(string userAccount, byte type)
    {
        // Account first, then the help type byte; the server reads them in this order.
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_FRIEND, (byte)FRIEND_TYPE.SEND_HELP);
        pck.InsertBYTE((byte)Managers.StrLength(userAccount));								//byte szAccount
        pck.InsertString(userAccount);
        pck.InsertBYTE(type);														//byte type

        SendPck(pck.Data);
    }

    public void sendAddBF(string userAccount)
    {
        // Add and remove best-friend requests share the same body: one length-prefixed account.
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_FRIEND, (byte)FRIEND_TYPE.ADD_BF);
        pck.InsertBYTE((byte)Managers.StrLength(userAccount));					//byte szAccount
        pck.InsertString(userAccount);
        SendPck(pck.Data);
    }

    /// <summary>
    /// A result of 1 updates the local best-friend data with the add flag. Any other result shows
    /// an OK message box with localized string 15034 and leaves the data unchanged.
    /// </summary>
    public void ParserAddBF(revPacket packet)
    {
        revPck_BF pck = new revPck_BF();
        packet.makeClass(pck);

        if (pck.byResult == 1)
        {
            Managers.FriendsData.sendAddDelBF(pck.strAccount, true);
        }
        else
        {
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(15034), NGMessageBox.eMessageBoxType.okey, null);
        }
    }

    public void sendRemoveBF(string userAccount)
    {
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_FRIEND, (byte)FRIEND_TYPE.REMOVE_BF);
        pck.InsertBYTE((byte)Managers.StrLength(userAccount));					//byte szAccount
        pck.InsertString(userAccount);
        SendPck(pck.Data);
    }

    /// <summary>
    /// Only a result of 1 removes the best friend locally; other results are ignored without a
    /// message.
    /// </summary>
    public void ParserRemoveBF(revPacket packet)
    {
        revPck_BF pck = new revPck_BF();
        packet.makeClass(pck);

        if (pck.byResult == 1)
        {
            Managers.FriendsData.sendAddDelBF(pck.strAccount, false);
        }
    }

    /// <summary>
    /// Three length-prefixed strings, written in the order account, target family name and message
    /// text.
    /// </summary>
    public void sendSendLetter(string userAccount, string targetFName, string strMsg)
    {
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_FRIEND, (byte)FRIEND_TYPE.SEND_LETTER);
        pck.InsertBYTE((byte)Managers.StrLength(userAccount));
        pck.InsertString(userAccount);

        pck.InsertBYTE((byte)Managers.StrLength(targetFName));
        pck.InsertString(targetFName);

        pck.InsertBYTE((byte)Managers.StrLength(strMsg));
        pck.InsertString(strMsg);

        SendPck(pck.Data);
    }

    /// <summary>
    /// Decodes the reply without any further action.
    /// </summary>
    public void ParserSendLetter(revPacket packet)
    {
        revPck_SendLetter pck = new revPck_SendLetter();
        packet.makeClass(pck);
    }

    /// <summary>
    /// Rate-limits letter reloads: a call within 2 seconds of the last send is dropped. For
    /// example, after a send at Time.time 10.0, a call at 11.5 returns early and one at 12.0 goes
    /// out. refreshTime is static on NGMail and shared by every caller, including
    /// ParserMsgBroadcasting.
    /// </summary>
    public void sendLoadLetter()
    {
        if ((Time.time - NGMail.refreshTime) < 2f)
        {
            return;
        }

        NGMail.refreshTime = Time.time;

        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_FRIEND, (byte)FRIEND_TYPE.LOAD_LETTER);
        SendPck(pck.Data);
    }

    /// <summary>
    /// Replaces any earlier letter packet held in NGMail.pckLetter with this one.
    /// </summary>
    public void ParserLoadLetter(revPacket packet)
    {
        revPck_LoadLetter pck = new revPck_LoadLetter();
        packet.makeClass(pck);
        NGMail.pckLetter = pck;
    }

    /// <summary>
    /// Best-friend notices update friend data, craft and ending notices queue a display line, and
    /// any other notice type triggers a throttled letter reload.
    /// </summary>
    public void ParserMsgBroadcasting(revPacket packet)
    {
        revPck_MsgBroadcasting pck = new revPck_MsgBroadcasting();
        packet.makeClass(pck);

        if (pck.byType == (byte)eNOTICE_TYPE.REGIST_BF || pck.byType == (byte)eNOTICE_TYPE.REMOVE_BF)
        {
            Managers.FriendsData.revAddDelBF(pck.strAccount, pck.byType);
            return;
        }

        if (pck.byType == (byte)eNOTICE_TYPE.NOTICE_CRAFT)
        {
            string addString = StringDefine.Get(15042) + " ";
            string sendFin = string.Empty;


            GameTableStruct.ITEM_TABLE e;
            // If the item id is not in the item table, no line is queued.
            if (Managers.table.m_tbl_Item.TryGetValue(pck.dwValue, out e))
            {
                addString += e.szName;
                // The sender's account must be present in dicFriendData, because the indexer
                // throws KeyNotFoundException otherwise. The same holds for the ending notice
                // below.
                sendFin = string.Format(StringDefine.Get(15040), Managers.FriendsData.dicFriendData[pck.strAccount].familyName, addString);
                // Adjusts the formatted text in place through ref before it is queued.
                UICommon.Postposition(ref sendFin);
                Managers.FamilyData.listDisplay.Add(sendFin);
            }

            return;
        }

        if (pck.byType == (byte)eNOTICE_TYPE.NOTICE_ENDING)
        {
            Managers.FamilyData.listDisplay.Add(string.Format(StringDefine.Get(15041), Managers.FriendsData.dicFriendData[pck.strAccount].familyName, TableHelper.GetEndingJobName(pck.dwValue)));
            return;
        }

        sendLoadLetter();

    }

    /// <summary>
    /// An empty list sends nothing. Otherwise the count goes out as a WORD followed by one DWORD
    /// per id; for example, ids 5 and 9 give count 2, then 5, then 9. The short cast wraps counts
    /// above 32767.
    /// </summary>
    public void sendDeleteLetter(List<int> listMailID)
    {
        if (listMailID.Count == 0)
        {
            return;
        }

        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_FRIEND, (byte)FRIEND_TYPE.DEL_LETTER);

        pck.InsertWORD((short)listMailID.Count);

        foreach (int mailId in listMailID)
        {
            pck.InsertDWORD(mailId);
        }

        SendPck(pck.Data);
    }

    /// <summary>
    /// Decodes the reply without any further action.
    /// </summary>
    public void ParserDeleteLetter(revPacket packet)
    {
        revPck_DeleteLetter pck = new revPck_DeleteLetter();
        packet.makeClass(pck);
    }

    public void ParserRevTiaraList(revPacket packet) //	(byte)ePROTOCOL.W2C_FRIEND , FRIEND_TYPE.RECV_TIARA_LIST
    {
        revPck_RevTiaraList pck = new revPck_RevTiaraList();
        packet.makeClass(pck);

        for (int i = 0; i < pck.dwCount; i++)
        {

        }
    }

    public void SendSendTiaraList()
    {

        // Request with no body asking for the list of tiaras already sent.
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_FRIEND, (byte)FRIEND_TYPE.SENDT_TIARA_LIST);
        SendPck(pck.Data);
    }

    /// <summary>
    /// For each sent-tiara entry whose sender account is a known app friend, this sets bSendTiara
    /// and copies the send time; unknown accounts are skipped. dwCount must not exceed the length
    /// of SendTiaraList.
    /// </summary>
    public void ParserSendTiaraList(revPacket packet) //	(byte)ePROTOCOL.W2C_FRIEND , FRIEND_TYPE.SENDT_TIARA_LIST
    {
        revPck_ResSendTiaraList pck = new revPck_ResSendTiaraList();
        packet.makeClass(pck);

        for (int i = 0; i < pck.dwCount; i++)
        {
            if (Managers.FriendsData.dicAppFriendData.ContainsKey(pck.SendTiaraList[i].strSenderAccount) == true)
            {
                Managers.FriendsData.dicAppFriendData[pck.SendTiaraList[i].strSenderAccount].bSendTiara = true;
                Managers.FriendsData.dicAppFriendData[pck.SendTiaraList[i].strSenderAccount].dwSendTiaraTime = pck.SendTiaraList[i].dwTime;
            }
        }
        // Rank data is rebuilt once, after every entry has been applied, rather than once per
        // entry.
        Managers.FriendsData.SetRankData();
    }

    /// <summary>
    /// Received and sent help lists share one packet type. The bool passed to ParserHelpList tells
    /// them apart: false here, true in ParserSendHelpList.
    /// </summary>
    public void ParserRevHelpList(revPacket packet) //	(byte)ePROTOCOL.W2C_FRIEND , FRIEND_TYPE.RECV_HELP_LIST
    {
        revPck_ResultHelpList pck = new revPck_ResultHelpList();
        packet.makeClass(pck);

        Managers.FriendRoomData.ParserHelpList(pck, false);
    }

    public void ParserSendHelpList(revPacket packet) // (byte)ePROTOCOL.W2C_FRIEND , FRIEND_TYPE.SENDT_HELP_LIST
    {
        revPck_ResultHelpList pck = new revPck_ResultHelpList();
        packet.makeClass(pck);

        Managers.FriendRoomData.ParserHelpList(pck, true);
    }

    public void sendRevHelp(string userAccount, byte type)
    {
        // Same body as sendSendHelp, length-prefixed account then type byte, but with subtype
        // REV_HELP.
        sendPacket pck = new sendPacket((byte)ePROTOCOL.C2W_FRIEND, (byte)FRIEND_TYPE.REV_HELP);
        pck.InsertBYTE((byte)Managers.StrLength(userAccount));								//byte szAccount
        pck.InsertString(userAccount);
        pck.InsertBYTE(type);														//byte type

        SendPck(pck.Data);
    }

    /// <summary>
    /// On result 1, the help is recorded in the sent list before the UI starts its result display;
    /// other results do nothing.
    /// </summary>
    public void ParserSendHelp(revPacket packet)
    {
        revPck_HelpOut pck = new revPck_HelpOut();
        packet.makeClass(pck);

        if (pck.byResult == 1)
        {
            Managers.FriendRoomData.AddSendHelpList(pck.strAccount, pck.byType);
            UIManager.Inst.ngHelpOut.ResultHelpOutStart(pck);
        }
    }
    // 도움 결과
    public void ParserRevHelp(revPacket packet)
    {
        // Mirrors ParserSendHelp: on result 1, the received-help entry is updated before the UI
        // shows the result.
        revPck_BeHelp pck = new revPck_BeHelp();
        packet.makeClass(pck);

        if (pck.byResult == 1)
        {
            Managers.FriendRoomData.UpdateRevHelpList(pck.strAccount, pck.byType);
            UIManager.Inst.ngHelpOut.ResultBeHelpStart(pck);
        }
    }
    // 도움 요청
    public void ParserSendHelpBroad(revPacket packet)
    {
        // Read manually in wire order. The unnamed second byte is read and discarded only to move
        // past it before the account string.
        byte _byType = packet.ReadBYTE();//eSEND_HELP_TYPE t 
        packet.ReadBYTE();
        string _szAccount = packet.ReadSTRING_B();// 
        byte _byExpRand = packet.ReadBYTE();// 경험치에서 거는 랜덤 넘버

        // The entry is added regardless of the type byte read above.
        Managers.FriendRoomData.AddRevHelpList(_szAccount, _byExpRand);

        // The help panel is only told to leave friend-room mode when the player is not currently
        // in a friend room and the panel exists.
        if (!Managers.FriendRoomData.bIsFrienRoom)
        {
            if (UIManager.Inst.ngHelpOut)
                UIManager.Inst.ngHelpOut.SetFriendRoom(false);
        }
    }

    #endregion Friend Accept
    #region 지목해제

    public void SendInviteRoomList(string szAccount, string szDaughterName)
    {
        // The protocol byte is written as the literal 75 rather than an ePROTOCOL value. The body
        // is the account and daughter name, each length-prefixed.
        sendPacket pck = new sendPacket((byte)75, (byte)FRIEND_TYPE.INVITE_LIST);

        pck.InsertBYTE((byte)Managers.StrLength(szAccount));				//	byte szAccountSize;
        pck.InsertString(szAccount);										//	CHAR szAccount[szAccountSize];

        pck.InsertBYTE((byte)Managers.StrLength(szDaughterName));			//	byte szDaughterNameSize;
        pck.InsertString(szDaughterName);									//	CHAR szDaughterName[szDaughterName];

        SendPck(pck.Data);
    }

    /// <summary>
    /// Only GameRoom shows the list; in any other state the decoded packet is dropped. The state
    /// name is checked without the null check on CurrentComponent used elsewhere.
    /// </summary>
    public void ParserInviteRoomList(revPacket packet)	//	FRIEND_TYPE.INVITE_LIST
    {
        revPck_InviteDaughterList pck = new revPck_InviteDaughterList();
        packet.makeClass(pck);
        if (Managers.Procedure.CurrentState.name == "GameRoom")
        {
            GameRoom.Inst.RecvInviteRoomList(pck);
        }

    }

    public void SendInviteRoomListUpdate(InviteDaughterUpdateInfo data)
    {
        sendPacket pck = new sendPacket((byte)75, (byte)FRIEND_TYPE.INVITE_UPDATE);


        // Fills the length fields on the caller's object before serializing, so makeSendPacket
        // writes lengths that match the strings. This changes the passed data object itself.
        data.bylenMyAccount = (byte)Managers.StrLength(data.strMyAccount);
        data.bylenMyDaughter = (byte)Managers.StrLength(data.strMyDaughter);
        data.bylenAccount = (byte)Managers.StrLength(data.strAccount);
        data.bylenFamilyName = (byte)Managers.StrLength(data.strFamilyName);
        data.bylenDaughter = (byte)Managers.StrLength(data.strDaughter);

        pck.makeSendPacket(data);

        SendPck(pck.Data);
    }

    public void SendInviteRoomListDelete(int inviteNum, string szAccount, string szDaughterName)
    {
        sendPacket pck = new sendPacket((byte)75, (byte)FRIEND_TYPE.INVITE_DELETE);

        pck.InsertBYTE((byte)Managers.StrLength(szAccount));				//	byte szAccountSize;
        pck.InsertString(szAccount);										//	CHAR szAccount[szAccountSize];

        pck.InsertBYTE((byte)Managers.StrLength(szDaughterName));			//	byte szDaughterNameSize;
        pck.InsertString(szDaughterName);									//	CHAR szDaughterName[szDaughterName];

        // The invite number is appended last as a single byte, after both length-prefixed strings.
        pck.InsertBYTE((byte)inviteNum);									//	BYTE inviteNum;

        SendPck(pck.Data);
    }

    /// <summary>
    /// Same GameRoom-only delivery as ParserInviteRoomList, but for the invitee's feature data.
    /// </summary>
    public void ParserInviteRoomListFeature(revPacket packet)	//	FRIEND_TYPE.INVITE_FEATURES
    {
        revPck_InviteDaughterFeature pck = new revPck_InviteDaughterFeature();
        packet.makeClass(pck);
        if (Managers.Procedure.CurrentState.name == "GameRoom")
        {
            GameRoom.Inst.RecvInviteRoomListFeature(pck);
        }
    }
    #endregion 지목해제
}
