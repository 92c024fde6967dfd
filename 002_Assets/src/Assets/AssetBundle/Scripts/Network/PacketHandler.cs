/*
 * Client side of a request/reply network protocol: each Send method builds a packet whose first
 * two bytes are a main ID and a sub ID, appends fields in a fixed order and hands the bytes to
 * SendPck or SendPacket, while each Parser method reads a received revPacket and pushes the result
 * into the Managers data or the UIManager panels. A reply is decoded either with makeClass into a
 * typed revPck object or with direct ReadBYTE/ReadDWORD calls, and the order of those reads and of
 * the Insert calls must match the server layout exactly. Several parsers only update state on a
 * result of 1 but still tell the UI, so panels can react to failure too.
 */
using UnityEngine;
using System.Security.Cryptography;
public partial class PacketHandler : MonoBehaviour
{
    // 킹덤 페스티벌 친구 피처 해상도 체크
    public void Parser_KFFriendFeature(revPacket packet)
    {
        // makeClass fills the typed object from the packet body before any field is read.
        revPck_KFFriendFeature pck = new revPck_KFFriendFeature();
        packet.makeClass(pck);

        // The packet is decoded even while in the GameRoom state; only the forwarding is skipped
        // then. Outside it, the parsed data reaches the kingdom festival code only if a callback
        // is assigned, otherwise it is discarded.
        if(Managers.Procedure.CurrentState.name == "GameRoom")
        {
            // 미니게임중에는 강제 업데이트를 하지 않는다.
        }
        else if(Managers.kingdomFestival.OnRecv_GameFriendFeature != null)
        {
            // 네트웍 처리
			Managers.kingdomFestival.OnRecv_GameFriendFeature(pck);
        }
    }

    //패킷 보내기
    public void SendGameRoomEnter()
    {
        // Header-only request (0x1D/0x45); the string is a label passed to SendPacket, not packet
        // content.
        SendPacket( "SendGameRoomEnter", (byte)0x1D, (byte)0x45 );
    }

    public void SendGameRoomReward( byte byType )
    {
        // Reward claim: header 0x1D/0x46 followed by a single reward-type byte.
        sendPacket packet = new sendPacket( (byte)0x1D, (byte)0x46 );
        packet.InsertBYTE( byType );

        SendPck( packet.Data );

    }

    //패킷받기
    public void ParserGameRoomState( revPacket packet )
    {
        revPck_GameRoomState pck = new revPck_GameRoomState();
        packet.makeClass( pck );

        // 오픈 아웃 체크
        for( int ii=0; ii<pck.dwReward.Length; ii++ )
        {

        }

    }

    public void ParserGameRoomEnter( revPacket packet )
    {
        // The reply is a single result byte: 0 shows the failure box built from strings 1402 and
        // 1403, any other value starts the mini game.
        byte byResult = packet.ReadBYTE();

        // 실패
        if( byResult == 0 )
            NGMessageBox.Inst.Open(StringDefine.Get(1402), StringDefine.Get(1403), NGMessageBox.eMessageBoxType.okey);
        else
            Managers.FamilyData.GoMiniGame();

    }

    public void SendRubyScehdule()
    {
        // Header-only request 0x1D/0x47.
        sendPacket packet = new sendPacket( (byte)0x1D, (byte)0x47 );
        SendPck( packet.Data );

    }

    public void ParserRubySchedule( revPacket packet )
    {
        revPck_RubySchedule pck = new revPck_RubySchedule();
        packet.makeClass( pck );


        if( pck.byResult == 0 )
        {

        }

    }

    public void SendBreakAgeLimit( byte byType )
    {
        // This request goes through the typed sendPck object instead of manual Insert calls, so
        // the body layout comes from that class.
        sendPck_BreakAgeLimit pck = new sendPck_BreakAgeLimit();
        pck.byType = byType;
 
        SendPacket( "SendBreakAgeLimit", (byte)0x1D, (byte)0x48, pck );

    }

    public void ParserBreakAgeLimit( revPacket packet )
    {
        revPck_BreakAgeLimit pck = new revPck_BreakAgeLimit();
        packet.makeClass( pck );


        // Only a result of 1 stores the new age-limit flag; the schedule panel is updated only if
        // it currently exists, using the type echoed back in the reply.
        if( pck != null && pck.byResult == 1 )
        {
            Managers.FamilyData.dwBreakAgeFlag = pck.dwFlagValue;

            if( UIManager.Inst.ngMonthlySchedule != null )
                UIManager.Inst.ngMonthlySchedule.BreakAgeLimit( pck.byType );
        }
    }

    public void SendReadCollection( string szAccount )
    {
        // Strings go on the wire as a one-byte length from Managers.StrLength followed by the
        // string; the byte cast keeps only the low 8 bits of that length, e.g. 300 becomes 44.
        sendPacket packet = new sendPacket( (byte)0x20, (byte)0x08 );

        packet.InsertBYTE( (byte)Managers.StrLength(szAccount) );
        packet.InsertString( szAccount );

        SendPck( packet.Data );
    }

    public void ParserReadCollection( revPacket packet )
    {
        revPck_ReadCollection pck = new revPck_ReadCollection();
        packet.makeClass( pck );

        // Collection data is stored first so the album panel's ReceiveReadCollection can read it
        // when it refreshes.
        NGAlbum.SetCollectionData( pck );

        UIManager.Inst.ngAlbum.ReceiveReadCollection();
    }

    public void SendSwapAlbumCharacter( string szName )
    {
        sendPacket packet = new sendPacket( (byte)0x20, (byte)0x09 );

        packet.InsertBYTE( (byte)Managers.StrLength(szName) );
        packet.InsertString( szName );

        SendPck( packet.Data );
    }

    public void ParserCharacterSwap( revPacket packet )
    {
        // The result DWORD is read off the packet, but the character is reloaded through
        // sendCharacterLoad whatever its value.
        int dwResult = packet.ReadDWORD();

		// 캐릭터 스왑 캐릭터 오류 수정
		sendCharacterLoad();
    }

    public void SendSwapGrowing()
    {
        // Header-only request 0x20/0x0A.
        sendPacket packet = new sendPacket( (byte)0x20, (byte)0x0A );

        SendPck( packet.Data );
    }

    public void SendImeEnding()
    {
        SendPacket( "sendPck_PurchaseData", (byte)0x1E, (byte)0x04 );
    }

    public void ParserImeEnding( revPacket packet )
    {
        byte result = packet.ReadBYTE();

        if( result == 1 )
        {
        }
        else
        {
        }

    }

    public void SendEndingRank( byte byEndingGroup )
    {
        // Ending-rank request: header 0x5E/0x25 plus the ending group byte; the reply is handed to
        // the ending rank panel by ParserEndingRank.
        sendPacket packet = new sendPacket( (byte)0x5E, (byte)0x25 );
            packet.InsertBYTE( byEndingGroup );

        SendPck( packet.Data );
    }
        
    public void ParserEndingRank( revPacket packet )
    {
        revPck_EndingRank pck = new revPck_EndingRank();
        packet.makeClass( pck );
        
        UIManager.Inst.ngEndingRank.ParserEndingRank( pck );
    }

    public void SendItemChangeAppearance( byte bySlot, int dwItemID )
    {
        // Body is a fixed 0x14 byte, the slot byte and the 4-byte item ID, in that order.
        sendPacket packet = new sendPacket( (byte)0x59, (byte)0x48 );

        packet.InsertBYTE( (byte)0x14 ); 
        packet.InsertBYTE( bySlot );
        packet.InsertDWORD( dwItemID );

        SendPck( packet.Data );
    }

    public void ParserItemChangeAppearance( revPacket packet )
    {
        revPck_ChangeAppearance pck = new revPck_ChangeAppearance();
        packet.makeClass( pck );
        
        // Both appearance replies end in the same panel call, which only receives whether byResult
        // equals 1.
        UIManager.Inst.ngChangingAppearance.ParserChangeAppearance( pck.byResult == 1 );
    }

    public void SendItemChangeAppearanceWall( byte bySlot, int dwPattIndex, int dwPattColor, int dwTableIdx, int dwWallColor )
    {
        // Wall variant body: fixed 0x14, slot, pattern index narrowed to one byte, pattern colour,
        // table index, a constant 1 byte, then wall colour; the mixed byte/DWORD widths must match
        // the server layout.
        sendPacket packet = new sendPacket( (byte)0x59, (byte)0x4C );

        packet.InsertBYTE( (byte)0x14 ); 
        packet.InsertBYTE( bySlot );
        packet.InsertBYTE( (byte)dwPattIndex );
        packet.InsertDWORD( dwPattColor );
        packet.InsertDWORD( dwTableIdx );
        packet.InsertBYTE( (byte)1 );
        packet.InsertDWORD( dwWallColor );

        SendPck( packet.Data );
    }

    public void ParserItemChangeAppearanceWall( revPacket packet )
    {
        revPck_ChangeAppearanceWall pck = new revPck_ChangeAppearanceWall();
        packet.makeClass( pck );
        
        UIManager.Inst.ngChangingAppearance.ParserChangeAppearance( pck.byResult == 1 );
    }

    // 인벤토리 정렬
    public void SendInvenSort()
    {
        // Header-only request 0x59/0x49 for inventory sorting.
        sendPacket packet = new sendPacket( (byte)0x59, (byte)0x49 );
        
        SendPck( packet.Data );
    }

    public void CompleteTutorialStep( byte byIndex )
    {
        // Reports one finished tutorial step by index under header 0x65/0x12.
        sendPacket packet = new sendPacket( (byte)0x65, (byte)0x12 );
        packet.InsertBYTE( byIndex );
        
        SendPck( packet.Data );
    }

    public void ParserTutorialStepResult( revPacket packet )
    {
        revPck_TutorialStepResult pck = new revPck_TutorialStepResult();
        packet.makeClass( pck );
    }

    /////////////////////////////
    //
    // Reward : SC_NOTIFY_NUMOF_TUTORIAL_COMPLETED
    //
    /////////////////////////////
    public void ParserTutorialReward( revPacket packet )
    {
        // Each reward kind is added only when positive, and ShowReward runs after all adds so the
        // popup lists everything granted; the ADBrix event is sent after the popup call.
        revPck_TutorialReward pck = new revPck_TutorialReward();
        packet.makeClass( pck );

        if( pck.byRuby > 0 )
            UIManager.Inst.ngReward.AddRuby( pck.byRuby );
        
        if( pck.byTiara > 0 )
            UIManager.Inst.ngReward.AddTiara( pck.byTiara );

        if( pck.dwMoney > 0 )
            UIManager.Inst.ngReward.AddGold( pck.dwMoney );
        
		UIManager.Inst.ngReward.ShowReward( "튜토리얼보상", Managers.uiDialog.NextData );

        KakaoManager.Instance.ADBrixFirstTimeExperience( "TutorialComplete" );
    }

    //////////////////////
    // 카카오 메세지 받기 설정
    //////////////////////
    public void SendKakaoMsgRevSet( byte byValue )
    {
        // One-byte setting under header 0x4B/0x0A.
        sendPacket packet = new sendPacket( (byte)0x4B, (byte)0x0A );
        packet.InsertBYTE( byValue );

        SendPck( packet.Data );
    }

    public void ParserKakaoMsgRevSet( revPacket packet )
    {
        byte byResult = packet.ReadBYTE();
    }

    /////////////////////
    // 카카오 메세지 체크
    /////////////////////
    public void SendKakaoMsgRevCheck( string szAccount, int nMsgType )
    {
        // Body is the length-prefixed account followed by the message type as a DWORD.
        sendPacket packet = new sendPacket( (byte)0x4B, (byte)0x0B );
        packet.InsertBYTE( (byte)Managers.StrLength(szAccount) );
        packet.InsertString( szAccount );
        packet.InsertDWORD( nMsgType );

        SendPck( packet.Data );
    }

    public void ParserKakaoMsgRevCheck( revPacket packet )
    {
        revPck_KakaoMessageCheck pck = new revPck_KakaoMessageCheck();
        packet.makeClass( pck );
        
        // A receive state of 0 lets the Kakao message be sent to that account; any other value
        // shows the blocked-message notice instead.
        if( pck.byRevState == 0 )
            KakaoManager.Instance.KakaoCallSendMessage( pck.szAccount, pck.nMsgType );
        else
            KakaoManager.Instance.OtherUserBlockMsg( pck.szAccount, pck.nMsgType );
    }

    public void ParserFriendNewLetterCheck( revPacket packet )
    {
		// 친구 편지 받기 패킷 수정
		sendLoadLetter();
    }

    public void ParserFBuffList( revPacket packet )
    {
        revPck_FBuffList pck = new revPck_FBuffList();
        packet.makeClass( pck );
        
        // Each entry overwrites a preallocated item in FBuffList, so that list must hold at least
        // as many items as the packet has entries. Slots are numbered from 29, e.g. entry 2 lands
        // in slot 31, and every item goes into inventory tab 20.
        for( int ii=0; ii< pck.listFBuffData.Length; ii++ )
        {
            EquipItem item = EntityMgr.Instance.playerInventory.FBuffList[ii];
            item.sSlot       = (short)(29+(short)ii);
            item.dwItemID    = pck.listFBuffData[ii].dwItemID;
            // The remaining count and the ability values arrive as wider integers and are narrowed
            // to short here.
            item.sItemCount  = (short)pck.listFBuffData[ii].dwRemainCount;
            item.byItemState = 0;
            item.byLevel     = 0;
            item.dwExp       = 0;
            item.dwPosEnchant = 0;
            item.byAbilIndex1= pck.listFBuffData[ii].byOption1;
            item.sAblity1    = (short)pck.listFBuffData[ii].nValue1;
            item.byAbilIndex2= pck.listFBuffData[ii].byOption2;
            item.sAblity2    = (short)pck.listFBuffData[ii].nValue2;
            item.byAbilIndex3= pck.listFBuffData[ii].byOption3;
            item.sAblity3    = (short)pck.listFBuffData[ii].nValue3;
            item.byAbilIndex4= pck.listFBuffData[ii].byOption4;
            item.sAblity4    = (short)pck.listFBuffData[ii].nValue4;
            EntityMgr.Instance.playerInventory.AddSlot( 20, item );
            
            // The storage slot is redrawn only while the storage panel is active.
            if( UIManager.Inst.ngStorage.gameObject.activeSelf )
                UIManager.Inst.ngStorage.UpdateInventorySlot( (byte)20, (short)item.sSlot);
        }
    }

    public void SendFBuffAdd( byte bySlot )
    {
        // Adds the item in the given slot as a friend buff, header 0x59/0x46.
        sendPacket packet = new sendPacket( (byte)0x59, (byte)0x46 );
        packet.InsertBYTE( bySlot );
        
        SendPck( packet.Data );
    }

    public void ParserFBuffAdd( revPacket packet )
    {
        byte result = packet.ReadBYTE();

        // 결과가 성공이라도 이걸로 뭘할수는 없다.
        // 통신 성공을 대기후 오브젝트상태가 바뀌어서 통신이 넘어온다.
    }

    public void SendFBuffRemove( byte bySlot )
    {
        // Removal uses the same single slot byte under header 0x59/0x47.
        sendPacket packet = new sendPacket( (byte)0x59, (byte)0x47 );
        packet.InsertBYTE( bySlot );
        
        SendPck( packet.Data );
    }

    public void ParserFBuffRemove( revPacket packet )
    {
        byte result = packet.ReadBYTE();
    }

    public void SendChangeStress( int abilityType )
    {
        sendPacket packet = new sendPacket( (byte)0x59, (byte)0x5C );
        // The ability type is written as a 4-byte DWORD.
        packet.InsertDWORD( abilityType );
        
        SendPck( packet.Data );
    }

    public void ParserChangeStress( revPacket packet )
    {
        byte result = packet.ReadBYTE();
    }

    public void SendFriendDBInfoAll( string strAccount, string strDaughterName )
    {
        // Two length-prefixed strings, account first and daughter name second.
        sendPacket packet = new sendPacket( (byte)0x4B, (byte)0x0D );
        packet.InsertBYTE( (byte)Managers.StrLength(strAccount) );
        packet.InsertString( strAccount );
        packet.InsertBYTE( (byte)Managers.StrLength(strDaughterName) );
        packet.InsertString( strDaughterName );
        
        SendPck( packet.Data );
    }

    public void ParserFriendDBInfoAll( revPacket packet )
    {
        revPck_FriendDBInfoAll pck = new revPck_FriendDBInfoAll();
        packet.makeClass( pck );
        
        Managers.FriendRoomData.ParserFriendVisitInAlbum( pck );
    }

    public void SendFriendAwakeListReq()
    {
        // Header-only request 0x4B/0x11; the reply is forwarded to FriendsData by
        // ParserFriendAwakeList.
        SendPacket( "SendFriendAwakeList", (byte)0x4B, (byte)0x11 );
    }

    public void ParserFriendAwakeList( revPacket packet )
    {
        revPck_FriendAwakeList pck = new revPck_FriendAwakeList();
        packet.makeClass( pck );
        
        Managers.FriendsData.ParserFriendAwakeList( pck );
    }

    public void SendFriendAwake( string strAccount )
    {
        sendPacket packet = new sendPacket( (byte)0x4B, (byte)0x12 );
        packet.InsertBYTE( (byte)Managers.StrLength(strAccount) );
        packet.InsertString( strAccount );
        
        SendPck( packet.Data );
    }

    public void ParserFriendAwakeSend( revPacket packet )
    {
        revPck_FriendAwake pck = new revPck_FriendAwake();
        packet.makeClass( pck );
        
        if( pck.byResult == 1 )
        {
            // On success, a friend found in the dictionary gets a reset wake-up timer, and the
            // Kakao or game friend panel is refreshed for friendType 1 or 2. Other types are not
            // redrawn.
            if( Managers.FriendsData.dicFriendData.ContainsKey( pck.szAccount ) )
            {
                Managers.FriendsData.dicFriendData[pck.szAccount].dwWakeupTime = KakaoManager.GetInitRemainTime();
                
                if( UIManager.Inst.ngFriendInfo != null )
                {
                    if (Managers.FriendsData.dicFriendData[pck.szAccount].friendType == 1)
	                    UIManager.Inst.ngFriendInfo.panelMyFriendKakao.UpdateFriend( Managers.FriendsData.dicFriendData[pck.szAccount] );
                    else if( Managers.FriendsData.dicFriendData[pck.szAccount].friendType == 2 )
		                UIManager.Inst.ngFriendInfo.panelMyFriendGame.UpdateFriend( Managers.FriendsData.dicFriendData[pck.szAccount] );
                }
            }

            // The confirmation box appears on every success, even if the account was not in the
            // friend dictionary.
            NGMessageBox.Inst.Open( string.Empty, StringDefine.Get(34002), NGMessageBox.eMessageBoxType.okey );
        }
    }

    public void ParserSpecialPurchase( revPacket packet )
    {
        // The raw step byte is stored as is.
        Managers.FamilyData.bySpecialPurchaseStep = packet.ReadBYTE();
    }

    public void NotifyDisConnect()
    {
        // Header-only notice 0x72/0x3C.
        sendPacket packet = new sendPacket( (byte)0x72, (byte)0x3C );
        
        SendPck( packet.Data );
    }

    public void ParserMonthlyRewardBox( revPacket packet )
    {
        // Only a byte of exactly 1 counts as true.
        Managers.FamilyData.MonthlyRewardBox = packet.ReadBYTE() == 1;
    }

    public void ParserAniRepeatSlot( revPacket packet )
    {
        revPck_AniRepeatSlot pck = new revPck_AniRepeatSlot();
        packet.makeClass( pck );
        
        // The slot count changes only on success, but the panel is called either way with the
        // success flag.
        if( pck.byResult == 1 )
            Managers.FamilyData.child.byAniRepeatSlotCount = pck.bySlotCount;
        
        UIManager.Inst.ngAniRepeatPlayer.SlotExtend( pck.byResult == 1 );
    }

    public void SendAniRepeatSlot()
    {
        sendPacket packet = new sendPacket( (byte)0x59, (byte)0x4E );

        SendPck( packet.Data );
    }

    public void ParserAniRepeatSet( revPacket packet )
    {
        revPck_AniRepeatSet pck = new revPck_AniRepeatSet();
        packet.makeClass( pck );

        if( pck.byResult == 1 )
        {
            // All five slot values are stored, but only the first byAniRepeatSlotCount are
            // replayed below, and a zero ID means an empty slot. For example, with a count of 3
            // and slots {5,0,7,9,2}, only 5 and 7 are added.
            Managers.FamilyData.child.byAniRepeat[0] = pck.bySlot1;
            Managers.FamilyData.child.byAniRepeat[1] = pck.bySlot2;
            Managers.FamilyData.child.byAniRepeat[2] = pck.bySlot3;
            Managers.FamilyData.child.byAniRepeat[3] = pck.bySlot4;
            Managers.FamilyData.child.byAniRepeat[4] = pck.bySlot5;
                
            EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
            // The entity's list is cleared first so stale animations from earlier settings are not
            // kept.
            myself.AniRepeatClear();

            for( int ii=0; ii<Managers.FamilyData.child.byAniRepeatSlotCount; ii++ )
            {
                int dwAnimationID = Managers.FamilyData.child.byAniRepeat[ii];
                
                if( dwAnimationID > 0 )
                    myself.AddAniRepeat( dwAnimationID );
            }
        }

        UIManager.Inst.ngAniRepeatPlayer.Apply( pck.byResult == 1 );
    }

    public void SendAniRepeatSet( byte[] slot )
    {
        sendPacket packet = new sendPacket( (byte)0x59, (byte)0x50 );
        // Exactly five slot bytes are sent, so the array must have at least five entries, in the
        // order read back as bySlot1..bySlot5.
        packet.InsertBYTE( slot[0] );
        packet.InsertBYTE( slot[1] );
        packet.InsertBYTE( slot[2] );
        packet.InsertBYTE( slot[3] );
        packet.InsertBYTE( slot[4] );

        SendPck( packet.Data );
    }

    public void ParserTutorialSkip( revPacket packet )
    {
        // 튜토리얼 종료로 간주하고 강제로 캐릭터 리로드시킴
        sendPacket packetTut = new sendPacket( (byte)0x60, (byte)0x02 );
        
        // Sends header 0x60/0x02 before the character reload requested below.
        SendPck( packetTut.Data );

		// 튜토리얼 스킵 / 넘어도 바로 야외로 갈수 없는 판
		sendCharacterLoad();
    }

    public void SendAniRepeatPlay( byte bPlay )
    {
        // Play flag byte under header 0x59/0x52.
        sendPacket packet = new sendPacket( (byte)0x59, (byte)0x52 );
        packet.InsertBYTE( bPlay );

        SendPck( packet.Data );
    }

    public void ParserAniRepeatPlay( revPacket packet )
    {
    }

    public void ParserApplicationQuit( revPacket packet )
    {
        // The flag is set before the quit call.
        bApplicationQuit = true;
        Managers.AppicationQuit();
    }

    /// <summary>
    /// Message-box callback: only the okey button stops the threads and quits, and ThreadKill runs
    /// before Application.Quit; any other button leaves the app running.
    /// </summary>
    static void NGAppicationQuit(NGMessageBox.eMessageBoxType param)
    {
        if (param == NGMessageBox.eMessageBoxType.okey)
        {
            Managers.ThreadKill();
            Application.Quit();
        }
    }

    /// <summary>
    /// Same quit behaviour as NGAppicationQuit, used as the callback for the network exit message
    /// box.
    /// </summary>
    static void NGNetworkExitOpenCallBack( NGMessageBox.eMessageBoxType param )
    {
		if (param == NGMessageBox.eMessageBoxType.okey)
        {
            Managers.ThreadKill();
            Application.Quit();
        }
    }
}
