/*
 * Routes each received packet to a named public handler method. Two static tables list (ID, SubID,
 * method name) triples, one for the session connection and one for the game connection. On the
 * first PacketParser call they become dictionaries of delegates bound to this instance, keyed by
 * ParserKey. PacketParser drains both sockets' queues and tries an ID-only entry before reading a
 * SubID. It then passes ID and SubID to reqPck.ResponsePckDel and calls the handler. The login
 * handlers chain: ParserCharacterVersion requests the character list, and ParserCharacterLoad
 * either selects a living daughter or switches to character creation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using ProtocolCTOS;

// 받은 패킷을 ID / Sub ID 로 Parser 함수에 넘긴다. 서버 대역도 이 표의 ID 로 응답한다.
// 요청에 대한 응답은 요청과 같은 Sub ID 로 온다 (C2W_FRIEND -> W2C_FRIEND, C2W_ENDING -> W2C_ENDING).
public partial class PacketHandler
{
	/// <summary>
	/// ParserKey puts -1 below every real sub ID. For ID 0x24 it gives 36*512 = 18432, while sub 0
	/// would give 18433.
	/// </summary>
	public const int NO_SUB = -1;		// Sub ID 없이 [ID][값...] 으로 오는 패킷

	// 세션 서버 (socket[SESSION])
	public static readonly (byte ID, int SubID, string Parser)[] SessionParserTable =
	{
		(0x01, 0x01, nameof(ParserSessionLoginUserInfo)),
		(0x01, 0x02, nameof(ParserSessionLoginServerlist)),
		(0x01, 0x03, nameof(ParserSessionLoginGameserver)),
		(0x01, 0x04, nameof(ParserReqGuestLogin)),
	};

	// 게임 서버 (socket[GAME])
	public static readonly (byte ID, int SubID, string Parser)[] GameParserTable =
	{
		// 캐릭터
		((byte)CG.CHARACTER, 0x01, nameof(ParserCharacterVersion)),
		((byte)CG.CHARACTER, 0x02, nameof(ParserCharacterLoad)),
		((byte)CG.CHARACTER, 0x03, nameof(ParserCharacterCreate)),
		((byte)CG.CHARACTER, 0x04, nameof(ParserCharacterDelete)),
		((byte)CG.CHARACTER, 0x05, nameof(ParserCharacterSelect)),
		((byte)CG.CHARACTER, 0x1E, nameof(ParserCharacterDupcheck)),
		((byte)CG.CHARACTER, 0x20, nameof(ParserFamilyDupCheck)),
		((byte)CG.CHARACTER, 0x22, nameof(ParserCharacterNameCheck)),
		((byte)CG.CHARACTER, 0x28, nameof(ParserCharacterLeave)),
		((byte)CG.CHARACTER, 0x29, nameof(ParserCharacterReCreate)),
		((byte)CG.CHARACTER, 0x2B, nameof(ParserReqCharaterSID)),
		((byte)CG.CHARACTER, (int)CG_CHARACTER.BLOCK_ACCOUNT, nameof(ParserBlockAccount)),
		(0x02, 0x04, nameof(ParserCharacterStatusUpdate)),
		(0x02, 0x05, nameof(ParserCharacterFamilyPoint)),

		// 내 정보
		(0x08, 0x01, nameof(parserMyInfoCharacter)),
		(0x08, 0x03, nameof(parserMyInfoPetInventory)),
		(0x08, 0x04, nameof(parserMyInfoState)),
		(0x08, 0x05, nameof(parserMyInfoBuff)),
		(0x08, 0x06, nameof(ParserUseRuby1)),
		(0x08, 0x07, nameof(ParserUseRuby2)),
		(0x08, 0x08, nameof(ParserUseTiara1)),
		(0x08, 0x09, nameof(ParserUseTiara2)),
		(0x08, 0x0A, nameof(ParserSociality)),
		(0x24, NO_SUB, nameof(parserUserWarp)),
		(0x73, NO_SUB, nameof(ParserReStart)),

		// 스케줄 / 게임방
		(0x1D, 3, nameof(ParserDayIndex)),
		(0x1D, 4, nameof(ParserScheduleForcedDayIndex)),
		(0x1D, 5, nameof(ParserActingPower)),
		(0x1D, 6, nameof(ParserScheduleUpdateAbility)),
		(0x1D, 7, nameof(ParserScheduleUpdateAge)),
		(0x1D, 8, nameof(ParserMonsterKillCount)),
		(0x1D, 9, nameof(ParserPierroCount)),
		(0x1D, 10, nameof(ParserScheduleState)),
		(0x1D, 11, nameof(ParserScheduleFamilyRank)),
		(0x1D, 12, nameof(ParserScheduleMonthlyStamina)),
		(0x1D, 13, nameof(ParserScheduleEnterManConnection)),
		(0x1D, 14, nameof(ParserScheduleEndingGradeCount)),
		(0x1D, 15, nameof(ParserScheduleObject)),
		(0x1D, 16, nameof(ParserScheduleTalkManConnection)),
		(0x1D, 17, nameof(ParserScheduleCure)),
		(0x1D, 18, nameof(ParserScheduleDiet)),
		(0x1D, 19, nameof(ParserSchedulePocketMoney)),
		(0x1D, 20, nameof(ParserSchedulePreaching)),
		(0x1D, 21, nameof(ParserScheduleTalk)),
		(0x1D, 22, nameof(ParserBattleTrainingFlag)),
		(0x1D, 23, nameof(ParserScheduleBattleTrainingState)),
		(0x1D, 24, nameof(ParserScheduleBattleTrainingMenu)),
		(0x1D, 25, nameof(ParserScheduleFirstTalk)),
		(0x1D, 26, nameof(ParserScheduleTent)),
		(0x1D, 28, nameof(ParserScheduleLove)),
		(0x1D, 29, nameof(ParserScheduleBattleTrainingStart)),
		(0x1D, 32, nameof(ParserScheduleProgressCheck)),
		(0x1D, 34, nameof(ParserScheduleBattleTrainingReady)),
		(0x1D, 36, nameof(ParserScheduleRestMenu)),
		(0x1D, 39, nameof(ParserSchedulePrince)),
		(0x1D, 40, nameof(ParserScheduleSalary)),
		(0x1D, 41, nameof(ParserScheduleBodyUp)),
		(0x1D, 43, nameof(ParserScheduleSpeedUp)),
		(0x1D, 44, nameof(ParserScheduleResultMiniGame)),
		(0x1D, 49, nameof(ParserScheduleContribution)),
		(0x1D, 52, nameof(ParserScheduleProgress)),
		(0x1D, 54, nameof(ParserScheduleAutoLoad)),
		(0x1D, 55, nameof(ParserScheduleAuto)),
		(0x1D, 57, nameof(ParserScheduleLoveResult)),
		(0x1D, 61, nameof(ParserScheduleMeetMonster)),
		(0x1D, 63, nameof(ParserMonthlySchedule)),
		(0x1D, 64, nameof(ParserMonthlyScheduleResult)),
		(0x1D, 65, nameof(ParserDoNextSchedule)),
		(0x1D, 0x45, nameof(ParserGameRoomEnter)),
		(0x1D, 0x46, nameof(ParserGameRoomState)),
		(0x1D, 0x47, nameof(ParserRubySchedule)),
		(0x1D, 0x48, nameof(ParserBreakAgeLimit)),
		(0x1D, 0x4A, nameof(ParserMonthlyRewardBox)),
		(0x21, 0x01, nameof(ParserScheduleHelpList)),

		// 엔딩 / 앨범
		((byte)ePROTOCOL.W2C_ENDING, 1, nameof(ParserEnding)),
		((byte)ePROTOCOL.W2C_ENDING, 2, nameof(ParserEndingScene)),
		((byte)ePROTOCOL.W2C_ENDING, 3, nameof(ParserEndingSchedule)),
		((byte)ePROTOCOL.W2C_ENDING, 4, nameof(ParserImeEnding)),
		((byte)ePROTOCOL.W2C_ENDING, 5, nameof(ParserTempEndingStart)),
		((byte)ePROTOCOL.W2C_ENDING, (int)ENDING_TYPE.READ_ALBUM, nameof(ParserReadAlbum)),
		((byte)ePROTOCOL.W2C_ENDING, (int)ENDING_TYPE.READ_SINGLE, nameof(ParserReadBrowse)),
		((byte)ePROTOCOL.W2C_ENDING, (int)ENDING_TYPE.UPDATE_READ_FLAG, nameof(ParserUpdateReadFlag)),
		((byte)ePROTOCOL.W2C_ENDING, (int)ENDING_TYPE.CLOSE_SLOT, nameof(ParserCloseEndingSlot)),
		((byte)ePROTOCOL.W2C_ENDING, (int)ENDING_TYPE.READ_COUNT, nameof(parserAlbumItemCount)),
		(0x20, 0x08, nameof(ParserReadCollection)),
		(0x20, 0x09, nameof(ParserCharacterSwap)),

		// 친구 / 메시지 (0x4A)
		(0x4A, 0x43, nameof(ParserFriendVisit)),
		(0x4A, 0x44, nameof(ParserFriendInvitation)),
		(0x4A, 0x46, nameof(ParserGpsLoad)),
		(0x4A, 0x48, nameof(ParserRevInvite)),
		(0x4A, 0x49, nameof(ParserBF)),
		(0x4A, 0x4C, nameof(ParserGetPoint)),
		(0x4A, 0x4D, nameof(ParserGPSCoin)),
		(0x4A, 0x4E, nameof(ParserReqPesterList)),
		(0x4A, 0x4F, nameof(ParserInvitationCount)),
		(0x4A, 89, nameof(ParserScheduleHelpInfo)),
		(0x4A, 90, nameof(ParserGuestBookText)),
		(0x4A, 96, nameof(ParserFriendInvite)),
		(0x4A, 97, nameof(ParserFriendInviteBoard)),
		(0x4A, 98, nameof(ParserFriendAccept)),
		(0x4A, 99, nameof(ParserFriendAcceptBoard)),
		(0x4A, 100, nameof(ParserFriendDelete)),
		(0x4A, 101, nameof(ParserFriendDeleteBoard)),
		(0x4A, 102, nameof(ParserFriendInviteList)),
		(0x4A, 103, nameof(ParserFriendList)),
		(0x4A, 104, nameof(ParserFriendResetHelp)),

		// 친구 (C2W_FRIEND 요청의 응답)
		((byte)ePROTOCOL.W2C_FRIEND, 0x0A, nameof(ParserKakaoMsgRevSet)),
		((byte)ePROTOCOL.W2C_FRIEND, 0x0B, nameof(ParserKakaoMsgRevCheck)),
		((byte)ePROTOCOL.W2C_FRIEND, 0x0D, nameof(ParserFriendDBInfoAll)),
		((byte)ePROTOCOL.W2C_FRIEND, 0x11, nameof(ParserFriendAwakeList)),
		((byte)ePROTOCOL.W2C_FRIEND, 0x12, nameof(ParserFriendAwakeSend)),
		((byte)ePROTOCOL.W2C_FRIEND, 23, nameof(ParserInviteRoomListInsert)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.SEND_TIARA, nameof(ParserSendTiara)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.REV_TIARA, nameof(ParserRevTiara)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.SEND_HELP, nameof(ParserSendHelp)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.REV_HELP, nameof(ParserRevHelp)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.ADD_BF, nameof(ParserAddBF)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.REMOVE_BF, nameof(ParserRemoveBF)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.SEND_LETTER, nameof(ParserSendLetter)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.LOAD_LETTER, nameof(ParserLoadLetter)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.DEL_LETTER, nameof(ParserDeleteLetter)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.RECV_TIARA_LIST, nameof(ParserRevTiaraList)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.SENDT_TIARA_LIST, nameof(ParserSendTiaraList)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.RECV_HELP_LIST, nameof(ParserRevHelpList)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.SENDT_HELP_LIST, nameof(ParserSendHelpList)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.INVITE_LIST, nameof(ParserInviteRoomList)),
		((byte)ePROTOCOL.W2C_FRIEND, (int)FRIEND_TYPE.INVITE_FEATURES, nameof(ParserInviteRoomListFeature)),
		((byte)ePROTOCOL.W2C_FRIEND, 0x40, nameof(ParserSendHelpBroad)),
		((byte)ePROTOCOL.W2C_FRIEND, 0x41, nameof(ParserMsgBroadcasting)),
		((byte)ePROTOCOL.W2C_FRIEND, 0x42, nameof(ParserFriendNewLetterCheck)),

		// 이벤트
		(0x57, 1, nameof(ParserEventFirstLogin)),
		(0x57, 2, nameof(ParserEventPicture)),
		(0x57, 3, nameof(ParserEventAttendInfo)),
		(0x57, 4, nameof(ParserEventAttendInfoNew)),
		(0x57, 8, nameof(ParserEventStart)),
		(0x57, 9, nameof(ParserEventEnd)),
		(0x57, 10, nameof(ParserEventChoice)),
		(0x57, 17, nameof(ParserEventReview)),

		// 아이템 (0x59)
		(0x59, 1, nameof(ParserItemMove)),
		(0x59, 2, nameof(ParserItemUse)),
		(0x59, 3, nameof(parserMyInfoInventory)),
		(0x59, 5, nameof(ParserItemDropResult)),
		(0x59, 6, nameof(ParserItemAutoUse)),
		(0x59, 23, nameof(ParserItemRullet)),
		(0x59, 27, nameof(ParserItemChangeFace)),
		(0x59, 28, nameof(ParserItemChangeOption)),
		(0x59, 29, nameof(ParserItemBuyGambleCoin)),
		(0x59, 32, nameof(ParserItemBuyRulletCoin)),
		(0x59, 33, nameof(ParserChestUp)),
		(0x59, 36, nameof(ParserItemAddMaxInvenSlot)),
		(0x59, 37, nameof(ParserItemAddMaxEndingSlot)),
		(0x59, 38, nameof(ParserBuyItemPay)),
		(0x59, 39, nameof(ParserItemGacha)),
		(0x59, 49, nameof(ParserAutoSchedule)),
		(0x59, 50, nameof(ParserAutoRollBack)),
		(0x59, 58, nameof(ParserItemPetUpgrade)),
		(0x59, 59, nameof(ParserItemPetCompose)),
		(0x59, 60, nameof(ParserItemEgg)),
		(0x59, 61, nameof(ParserItemPetAcquirement)),
		(0x59, 62, nameof(ParserItemSingleRandomResult)),
		(0x59, 64, nameof(ParserItemPetPosition)),
		(0x59, 65, nameof(ParserItemAddMaxPetSlot)),
		(0x59, 67, nameof(ParserItemPetSummon)),
		(0x59, 0x45, nameof(ParserFBuffList)),
		(0x59, 0x46, nameof(ParserFBuffAdd)),
		(0x59, 0x47, nameof(ParserFBuffRemove)),
		(0x59, 0x48, nameof(ParserItemChangeAppearance)),
		(0x59, 0x4C, nameof(ParserItemChangeAppearanceWall)),
		(0x59, 0x4E, nameof(ParserAniRepeatSlot)),
		(0x59, 0x50, nameof(ParserAniRepeatSet)),
		(0x59, 0x52, nameof(ParserAniRepeatPlay)),
		(0x59, 0x5C, nameof(ParserChangeStress)),
		(0x59, 91, nameof(ParserItemMoney)),

		// 랭킹 (0x5E)
		(0x5E, 0x12, nameof(ParserRankScore)),
		(0x5E, 0x13, nameof(ParserInitWeekPoint)),
		(0x5E, 0x14, nameof(ParserRankMyPoint)),
		(0x5E, 0x15, nameof(ParserLastWeekPoint)),
		(0x5E, 0x16, nameof(ParserLastWeekPointEnd)),
		(0x5E, 0x18, nameof(ParserLastWeekReword)),
		(0x5E, 0x25, nameof(ParserEndingRank)),

		// 상점 (0x63)
		(0x63, 2, nameof(ParserStoreTranBuy)),
		(0x63, 3, nameof(ParserStoreTranSell)),
		(0x63, 5, nameof(ParserStoreTranPresent)),
		(0x63, 6, nameof(ParserStoreTranBuyRandomBox)),

		// 퀘스트 / 튜토리얼 (0x65)
		(0x65, 0x02, nameof(ParserCurrQuest)),
		(0x65, 0x03, nameof(ParserCompletedQuest)),
		(0x65, 0x04, nameof(ParserEventList)),
		(0x65, 0x05, nameof(ParserSystemEventNew)),
		(0x65, 0x07, nameof(ParserSystemEventEnd)),
		(0x65, 0x08, nameof(ParserEventLoadComplete)),
		(0x65, 0x0C, nameof(ParserEventComplete)),
		(0x65, 0x0D, nameof(ParserTutorialSkip)),
		(0x65, 0x12, nameof(ParserTutorialStepResult)),
		(0x65, 0x13, nameof(ParserTutorialReward)),
		(0x65, 0x21, nameof(ParserMainQuestInfo)),

		// NPC (0x68)
		(0x68, 1, nameof(ParserObejctStatusChange)),
		(0x68, 2, nameof(ParserNpcIn)),
		(0x68, 3, nameof(ParserNpcOut)),

		// 시스템 (0x72)
		((byte)ePROTOCOL.C2W_SYSTEM, 0x25, nameof(ParserpckState)),
		((byte)ePROTOCOL.C2W_SYSTEM, 0x35, nameof(ParserEventAttendReword)),
		((byte)ePROTOCOL.C2W_SYSTEM, 0x3D, nameof(ParserApplicationQuit)),

		// 전투 (1~3 은 공격 종류)
		((byte)ePROTOCOL.C2W_BATTLE, 1, nameof(ParserBattleAction)),
		((byte)ePROTOCOL.C2W_BATTLE, 2, nameof(ParserBattleAction)),
		((byte)ePROTOCOL.C2W_BATTLE, 3, nameof(ParserBattleAction)),
		((byte)ePROTOCOL.C2W_BATTLE, (int)BATTLE_TYPE.ITEM, nameof(ParserBattleItemUse)),
		((byte)ePROTOCOL.C2W_BATTLE, 5, nameof(ParserBattleStart)),
		((byte)ePROTOCOL.C2W_BATTLE, (int)BATTLE_TYPE.RESTORE, nameof(ParserBattleRestore)),
		((byte)ePROTOCOL.C2W_BATTLE, (int)BATTLE_TYPE.NEW_START, nameof(ParserBattleMiddleStart)),
		((byte)ePROTOCOL.C2W_BATTLE, 0x0B, nameof(ParserBattleEnd)),
		((byte)ePROTOCOL.C2W_BATTLE, 0x0C, nameof(ParserBattleMeet)),
		((byte)ePROTOCOL.C2W_BATTLE, 0x0D, nameof(ParserBattleNewState)),

		// 축제
		((byte)ePROTOCOL.C2W_FESTIVAL, (int)FESTIVAL_TYPE.SELEVENT_INFO, nameof(ParserFestivalMatchList)),
		((byte)ePROTOCOL.C2W_FESTIVAL, (int)FESTIVAL_TYPE.RUN, nameof(ParserFestivalActStart)),
		((byte)ePROTOCOL.C2W_FESTIVAL, 0x08, nameof(ParserFestivalStart)),
		((byte)ePROTOCOL.C2W_FESTIVAL, 0x09, nameof(ParserFestivalRank)),
		((byte)ePROTOCOL.C2W_FESTIVAL, 0x0A, nameof(ParserFestivalError)),
		((byte)ePROTOCOL.C2W_FESTIVAL, 0x10, nameof(ParserTgRivalChoice)),
		((byte)ePROTOCOL.C2W_FESTIVAL, 0x11, nameof(ParserTgReward)),
		((byte)ePROTOCOL.C2W_FESTIVAL, 0x12, nameof(ParserTgCheck)),
		((byte)ePROTOCOL.C2W_FESTIVAL, 0x13, nameof(ParserRivalType)),

		// PROTOCOL 패킷 (요청과 같은 CTOS Sub ID, 0x40~ 은 서버가 먼저 보낸다)
		((byte)PROTOCOL.FAMILY, (int)CTOS.FAMILY_GUEST_BOOK_LOAD_REQ, nameof(ParserGuestBookTextList)),
		((byte)PROTOCOL.FAMILY, (int)CTOS.FAMILY_GUEST_BOOK_TEXT_DEL_REQ, nameof(ParserGuestBookTextDelete)),
		((byte)PROTOCOL.FAMILY, (int)CTOS.FAMILY_GUEST_BOOK_TEXT_DEL_ALL_REQ, nameof(ParserGuestBookTextDeleteAll)),
		((byte)PROTOCOL.FAMILY, (int)CTOS.FAMILY_GUEST_BOOK_NOTICE_WRITE_REQ, nameof(ParserGuestBookNoticeWrite)),
		((byte)PROTOCOL.FAMILY, (int)CTOS.FAMILY_PET_HELP_REQUEST, nameof(ParserPetHelpRequest)),
		((byte)PROTOCOL.FAMILY, (int)CTOS.RANK_KF_GAME_FIRST_REQ, nameof(Parser_KFGameReq)),
		((byte)PROTOCOL.FAMILY, (int)CTOS.RANK_KF_GAME_SCORE_SAVE, nameof(Parser_KFGameRecord)),
		((byte)PROTOCOL.FAMILY, (int)CTOS.RANK_KF_GAME_TOTAL_RANK_INFO, nameof(Parser_KFGameTotalRankList)),
		((byte)PROTOCOL.FAMILY, (int)CTOS.RANK_KF_LAST_GAME_TOTAL_RANK_INFO, nameof(Parser_KFGameLastTotalRankList)),
		((byte)PROTOCOL.FAMILY, (int)CTOS.RANK_KF_REWARD_CLAIM_REQ, nameof(Parser_KFGameReward_Give)),
		((byte)PROTOCOL.FAMILY, (int)CTOS.RANK_KESESE_WIN_CLAIM_REQ, nameof(Parser_KFGameMaxPointReward)),
		((byte)PROTOCOL.FAMILY, (int)CTOS.RANK_KF_CUS_NET_REQEUST, nameof(Parser_KFFriendFeature)),
		((byte)PROTOCOL.FAMILY, 0x40, nameof(ParserGuestBookVisitorCount)),
		((byte)PROTOCOL.FAMILY, 0x41, nameof(ParserPetHelpRequestList)),
		((byte)PROTOCOL.FAMILY, 0x42, nameof(Parser_KFLastRankList)),
		((byte)PROTOCOL.PET, (int)CTOS.PET_HELP, nameof(ParserPetHelp)),
		((byte)PROTOCOL.PET, (int)CTOS.PET_FOOD_GET, nameof(ParserPetFoodGet)),
		((byte)PROTOCOL.PET, (int)CTOS.PET_FOOD_DELETE, nameof(ParserPetFoodDelete)),
		((byte)PROTOCOL.PET, (int)CTOS.PET_ADD_PET_FOOD, nameof(ParserPetAddPetFood)),
		((byte)PROTOCOL.PET, (int)CTOS.PET_HELP_CHECK, nameof(ParserPetHelpCheck)),
		((byte)PROTOCOL.PET, 0x40, nameof(ParserLoadPetFood)),
		((byte)PROTOCOL.PET, 0x41, nameof(ParserLoadPetHelp)),
		((byte)PROTOCOL.PURCHASE, (int)CTOS.PURCHASE_DATA, nameof(ParserPurchaseResult)),
		((byte)PROTOCOL.PURCHASE, 0x40, nameof(ParserSpecialPurchase)),
		((byte)PROTOCOL.RANK, (int)CTOS.RANK_TOTAL_MYINFO, nameof(ParserReqTotalMyinfo)),
		((byte)PROTOCOL.RANK, (int)CTOS.RANK_TOTAL_USERINFO, nameof(ParserReqTotalUserInfo)),
		((byte)PROTOCOL.RANK, (int)CTOS.RANK_SESESE_HISTORY_DATA_LCS_REQ, nameof(ParserKFSeseseHistory)),
		((byte)PROTOCOL.CHAT, (int)CTOS.CHAT_SEND, nameof(ParserChatMsg)),
		((byte)PROTOCOL.CHAT, (int)CTOS.CHAT_CHANNEL_CHANGE, nameof(ParserChatIn)),
		((byte)PROTOCOL.CHAT, (int)CTOS.CHAT_CHANNEL_SECRET_IN, nameof(ParserSecretChat)),
		((byte)PROTOCOL.CHAT, 0x40, nameof(ParserChatOut)),
		((byte)PROTOCOL.CHAT, 0x41, nameof(ParserChatAllMsg)),
		((byte)PROTOCOL.CHAT, 0x42, nameof(ParserChatErr)),
		((byte)PROTOCOL.CHAT, 0x43, nameof(ParserChatNotice)),
		((byte)PROTOCOL.REWARD, (int)CTOS.REWARD_LIST, nameof(ParserRewardList)),
		((byte)PROTOCOL.REWARD, (int)CTOS.REWARD_SELECT1, nameof(ParserRewardResult)),
		((byte)PROTOCOL.REWARD, (int)CTOS.REWARD_SELECT2, nameof(ParserRewardResult)),
		((byte)PROTOCOL.REWARD, (int)CTOS.REWARD_SELECT3, nameof(ParserRewardResult)),
	};

	/// <summary>
	/// Index 0 holds session handlers and index 1 holds game handlers. The array is null until the
	/// first PacketParser call.
	/// </summary>
	Dictionary<int, Action<revPacket>>[] parsers;

	static int ParserKey(int id, int subID)
	{
		// Each ID owns a block of 512 keys. Sub IDs -1 to 255 land on offsets 0 to 256, so
		// different IDs never collide. Example: ID 0x1D, sub 3 gives 29*512 + 3 + 1 = 14852.
		return id * 512 + subID + 1;
	}

	// FixedUpdate: 두 소켓에 받아 둔 패킷을 차례로 처리한다 (에셋 로딩 중에는 멈춘다)
	void PacketParser()
	{
		// While paused, nothing is dequeued, and packets wait in the sockets' queues.
		if (pauseParser)
			return;

		// If any table name fails to resolve, BuildParsers throws before the assignment. The field
		// then stays null and the next call tries again.
		if (parsers == null)
			parsers = new Dictionary<int, Action<revPacket>>[] { BuildParsers(SessionParserTable), BuildParsers(GameParserTable) };

		// The session queue is fully drained before the game queue. This assumes SESSION and GAME
		// are 0 and 1, the order of the parsers array.
		for (int type = SESSION; type <= GAME; type++)
		{
			byte[] buffer;
			// The pause flag and the socket are checked before every packet. A handler that sets
			// pauseParser therefore stops the drain at once, and the remaining packets stay
			// queued.
			while (!pauseParser && socket[type] != null && (buffer = socket[type].GetPacket()) != null)
			{
				revPacket packet = new revPacket(buffer);
				Action<revPacket> parser;
				// IDs with a NO_SUB entry, such as 0x24 and 0x73, never have a sub ID read. The
				// byte after the ID stays part of their values.
				if (!parsers[type].TryGetValue(ParserKey(packet.ID, NO_SUB), out parser))
				{
					// The sub ID is stored on the packet so that two-parameter handlers and
					// ResponsePckDel can read it.
					packet.SubID = packet.readSubID();
					// A miss here leaves `parser` null.
					parsers[type].TryGetValue(ParserKey(packet.ID, packet.SubID), out parser);
				}

				// This runs before the handler and also for packets with no handler, so every
				// received ID and SubID pair reaches reqPck.
				reqPck.ResponsePckDel(packet.ID, packet.SubID);

				// A packet with no handler is only logged and then discarded.
				if (parser != null)
					parser(packet);
				else
					Managers.DebugLog("Unknown packet " + packet.ToString());
			}
		}
	}

	Dictionary<int, Action<revPacket>> BuildParsers((byte ID, int SubID, string Parser)[] table)
	{
		Dictionary<int, Action<revPacket>> result = new Dictionary<int, Action<revPacket>>();
		foreach (var entry in table)
		{
			// Type.GetMethod(string) finds public methods only. A non-public or misspelled handler
			// returns null and fails on the next line, and an overloaded name throws
			// AmbiguousMatchException.
			MethodInfo method = GetType().GetMethod(entry.Parser);
			// One-parameter handlers become direct delegates, which requires the signature
			// (revPacket) returning void. Dictionary.Add throws if the same ID and SubID pair
			// appears twice in one table.
			if (method.GetParameters().Length == 1)
				result.Add(ParserKey(entry.ID, entry.SubID), (Action<revPacket>)Delegate.CreateDelegate(typeof(Action<revPacket>), this, method));
			else	// ParserBattleAction(packet, 공격 종류 = Sub ID)
				result.Add(ParserKey(entry.ID, entry.SubID), packet => method.Invoke(this, new object[] { packet, packet.SubID }));
		}
		return result;
	}

	// 세션 서버: 로그인 결과 (OTP)
	public void ParserSessionLoginUserInfo(revPacket packet)
	{
		revPck_SessionLoginUserInfo pck = new revPck_SessionLoginUserInfo();
		// makeClass reads the packet's values into the fields of pck.
		packet.makeClass(pck);

		SessionLogin sessionLogin = Managers.Procedure.CurrentComponent as SessionLogin;
		// The login strings are used only while SessionLogin is the current procedure component.
		// Otherwise the reply is dropped.
		if (sessionLogin != null)
			sessionLogin.parserUser(pck.strOPT, pck.strWebOPT, pck.strCOPT);
	}

	// 세션 서버: 서버 목록 -> 고른 서버 (Managers.nServerSelect) 의 게임 서버 주소 요청
	public void ParserSessionLoginServerlist(revPacket packet)
	{
		revPck_SessionLoginServerlist pck = new revPck_SessionLoginServerlist();
		packet.makeClass(pck);

		// A nonzero maintenance flag shows an OK-only message box and ends the login chain here.
		if (pck.byMaintenance != 0)
		{
			NGMessageBox.Inst.Open(string.Empty, "서버 점검중입니다.", NGMessageBox.eMessageBoxType.okey, null);
			return;
		}
		// The only field examined is byMaintenance. Continuing is left to the static
		// ServerSelect.LoginGameserver.
		ServerSelect.LoginGameserver();
	}

	// 세션 서버: 게임 서버 주소 -> 접속
	public void ParserSessionLoginGameserver(revPacket packet)
	{
		revPck_SessionLoginGameServer pck = new revPck_SessionLoginGameServer();
		packet.makeClass(pck);

		ServerSelect serverSelect = Managers.Procedure.CurrentComponent as ServerSelect;
		// The index, IP and port go to the ServerSelect screen only if it is current. Otherwise
		// the address is dropped.
		if (serverSelect != null)
			serverSelect.parserLoginGameserver(pck.byServerIndex, pck.strIP, pck.nPort);
	}

	// 게임 서버: 버전 확인 -> 캐릭터 목록 요청
	public void ParserCharacterVersion(revPacket packet)
	{
		revPck_CharacterVersion pck = new revPck_CharacterVersion();
		packet.makeClass(pck);

		// The reply to this request comes back as CG.CHARACTER sub 0x02 and is handled by
		// ParserCharacterLoad.
		sendCharacterLoad();
	}

	// 게임 서버: 캐릭터 목록 -> 살아 있는 딸을 고르거나 캐릭터 생성. 고른 딸은 (접속, 엔딩, 새 딸, 앨범의 딸과 바꾸기 뒤) 방에 들 때 워프해 온다
	public void ParserCharacterLoad(revPacket packet)
	{
		revPck_Characterload pck = new revPck_Characterload();
		packet.makeClass(pck);

		// Any nonzero error code shows a message that includes the code, and neither selection nor
		// creation follows.
		if (pck.sError != 0)
		{
			NGMessageBox.Inst.Open(string.Empty, "게임 서버에 접속할 수 없습니다. (" + pck.sError + ")", NGMessageBox.eMessageBoxType.okey, null);
			return;
		}

		// Find returns the first daughter with a zone and no death state. Example: for [zone 0
		// alive, zone 5 dead, zone 3 alive] the third is chosen. With byIsFamily 0 the list is not
		// searched.
		Daughter daughter = pck.byIsFamily == 0 ? null : pck.DaughterList.Find(d => d.sZoneID != 0 && d.byDeathState == 0);
		// When no daughter qualifies, the client moves to the character creation procedure.
		if (daughter == null)
			Managers.Procedure.SetState(typeof(GameCreate));
		else
		{
			// The flag is set before the request goes out, so it is already true when the select
			// reply (sub 0x05) is handled.
			Managers.FamilyData.bFirstCharLoad = true;
			sendCharacterSelect(daughter.sUID);
		}
	}

	// 계정 삭제 (옵션)
	public void sendBlockAccount()
	{
		// This sends ID 0x01 with sub 0x2D. The server's reply carries the same sub and is routed
		// to ParserBlockAccount by the game table.
		SendPacket("sendBlockAccount", (byte)CG.CHARACTER, (byte)CG_CHARACTER.BLOCK_ACCOUNT);
	}

	// 서버가 계정을 지웠다: 카카오에서도 탈퇴한다 (다음 실행은 새 사용자)
	public void ParserBlockAccount(revPacket packet)
	{
		// The packet's values are not read. Its arrival alone triggers
		// KakaoManager.Instance.CallUnregister.
		KakaoManager.Instance.CallUnregister();
	}
}
