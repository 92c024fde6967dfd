/*
 * Keeps the client's quest state: quest entries built from the quest and normal-event tables, the
 * set of completed quests and endings, and queues of pending rewards and tutorial dialogs. Server
 * packets come in through the static Parser methods, which create, update, complete or remove
 * entries. Completions are queued as QuestRewardInfo and drained by Update, one step per call.
 * CheckQuestList and CheckBattleTranningQuestList scan the quest table and test each row's start
 * conditions by invoking, via reflection, the CheckN method named by its start type. They ask the
 * server to activate quests whose conditions all pass. The static accessors resolve to the
 * instance at Managers.eventMgr.m_QusetMgr, so static parsers and instance methods work on one
 * shared state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

/// <summary>
/// 이벤트는 퀘스트도 가지고 있음
/// 퀘스트는 내용이 바뀔 뿐 구조는 동일함
/// </summary>
public class QuestManager
{
    /// <summary>
    /// Set to true by CheckTutorialQuest when a quest of table type 1 is seen.
    /// CheckAndShowResultMessageBox reads it to decide whether the head reward needs the tutorial
    /// return-home handling.
    /// </summary>
    public bool IsTutorial;

    /// <summary>
    /// While true, CheckQuestList returns at once and requests no new quests.
    /// </summary>
    public bool IsEnding;

    /// <summary>
    /// Holds table quests, main quests and normal events together. An entry is identified by
    /// dwQuestID plus bNormalEvent, so a quest and an event may share an id.
    /// </summary>
    public List<QuestData> questData = new List<QuestData>();
    // 끝난 
    public HashSet<int> completedQuest = new HashSet<int>();
    /// <summary>
    /// Ending ids rebuilt from the completed-ending bit fields; Check4 reads them.
    /// </summary>
    public List<int> completedEnding = new List<int>();

    // 튜토리얼
    private string szTutorial;

    /// <summary>
    /// One pending reward for a completed quest or event, keyed by idx. It waits in a queue until
    /// CheckAndShowResultMessageBox pays it out.
    /// </summary>
    public class QuestRewardInfo
    {
        public int idx;
        /// <summary>
        /// Filled from the quest table in CompleteQuest. RemoveQuest keeps entries whose value is 5
        /// even when their idx matches.
        /// </summary>
        public int dwQuestType;
        /// <summary>
        /// Starts false. The first pass of CheckAndShowResultMessageBox shows the completion notice
        /// and sets it to true; a later pass dequeues the entry and shows the rewards.
        /// </summary>
        public bool bShow;
        public QuestRewardInfo(int idx)
        {
            this.idx = idx;
            this.bShow = false;
        }
    }

    /// <summary>
    /// Marks a quest id whose activation request has just been sent, so that CheckQuestList does
    /// not send it again while the server is still answering.
    /// </summary>
    public class QuestDelayInfo
    {
        public int dwIndex;
        public float fTime;

        public QuestDelayInfo(int dwIndex)
        {
            this.dwIndex = dwIndex;
            // Uses Unity game time at creation; UpdateQuestDelayList drops the entry once more
            // than 5 seconds have passed since this moment.
            this.fTime = Time.time;
        }
    }

    /// <summary>
    /// 퀘스트 목록
    /// </summary>
    public Queue<QuestRewardInfo> questRewardQueue = new Queue<QuestRewardInfo>();
    /// <summary>
    /// Rewards for table quest type 5. CompleteQuest routes them here, and they can be paid in
    /// GameField as well as GameRoom.
    /// </summary>
    public Queue<QuestRewardInfo> battleQuestRewardQueue = new Queue<QuestRewardInfo>();
    /// <summary>
    /// Completed normal events, filled by ParserEventComplete. Rewards are paid only in GameRoom
    /// and read from the normal-event table.
    /// </summary>
    public Queue<QuestRewardInfo> normalQuestRewardQueue = new Queue<QuestRewardInfo>();
    /// <summary>
    /// Dialog ids of the form "Tutorial_&lt;quest id&gt;". Duplicates are skipped on enqueue, and
    /// PlucshTutorialEventDialog plays at most one per frame.
    /// </summary>
    public Queue<string> tutorialQuestQueue = new Queue<string>();

    public QuestSortcut questSortcut = new QuestSortcut();
    public List<QuestDelayInfo> questDelayList = new List<QuestDelayInfo>();

    /// <summary>
    /// This and the next three static accessors all read the instance under
    /// Managers.eventMgr.m_QusetMgr, so that manager must be set before any static parser or check
    /// runs.
    /// </summary>
    public static List<QuestData> questDataList
    {
        get
        {
            return Managers.eventMgr.m_QusetMgr.questData;
        }
    }

    public static List<QuestManager.QuestDelayInfo> questDelayDataList
    {
        get
        {
            return Managers.eventMgr.m_QusetMgr.questDelayList;
        }
    }

    public static HashSet<int> completedQuestDataList
    {
        get
        {
            return Managers.eventMgr.m_QusetMgr.completedQuest;
        }
    }

    public static QuestManager Instans
    {
        get
        {
            return Managers.eventMgr.m_QusetMgr;
        }
    }

    /// <summary>
    /// Start condition: true when the quest id in value2 is already in the completed set. value1 is
    /// not used.
    /// </summary>
    public bool Check1(int value1, int value2)
    {
        if(QuestManager.completedQuestDataList.Contains(value2))
            return true;

        return false;
    }
    
    /// <summary>
    /// Start condition: true only when the family's endingDaughterCount equals value2 exactly.
    /// </summary>
    public bool Check2(int value1, int value2)
    {
        if(Managers.FamilyData.endingDaughterCount == value2)
            return true;

        return false;
    }

    /// <summary>
    /// Start condition on the current child's ending group. A group of 0 never matches, even when
    /// value2 is 0.
    /// </summary>
    public bool Check3(int value1 , int value2)
    {
        byte endingGrup = TableHelper.GetEndingGrop(Managers.FamilyData.child.endingid);
        
        if(endingGrup != 0)
        {
            if(endingGrup == value2)
                return true;
        }
        
        return false;
    }

    /// <summary>
    /// True as soon as any completed ending has a grade of value2 or lower. With no completed
    /// endings the loop never runs and the result is false.
    /// </summary>
    public bool Check4(int value1 , int value2)
    {
        foreach(var endingId in completedEnding)
        {
            var grade = TableHelper.GetEndingGradeType(endingId);
            if (grade <= value2)
                return true;
        }

        return false;
    }

    /// <summary>
    /// True once the child's age has reached value2 or more.
    /// </summary>
    public bool Check5(int value1, int value2)
    {
        if(Managers.FamilyData.child.age >= value2)
            return true;
        
        return false;
    }

    /// <summary>
    /// Ability checks: value1 picks the ability and value2 is the threshold. The ability must exist
    /// (non-null) and is compared after a cast to short. This one and the next need equality,
    /// Check8 needs at least value2, and Check9 needs at most value2.
    /// </summary>
    public bool Check6(int value1, int value2)
    {
        if (null != Managers.FamilyData.child.ability.GetAbility(value1))
        {
            if((short)Managers.FamilyData.child.ability.GetAbility(value1) == value2)
                return true;
        }

        return false;
    }

    public bool Check7(int value1, int value2)
    {
        if (null != Managers.FamilyData.child.ability.GetAbility(value1))
        {
            if ((short)Managers.FamilyData.child.ability.GetAbility(value1) == value2)
                return true;
        }

        return false;
    }

    public bool Check8(int value1, int value2)
    {
        if (null != Managers.FamilyData.child.ability.GetAbility(value1))
        {
            if ((short)Managers.FamilyData.child.ability.GetAbility(value1) >= value2)
                return true;
        }

        return false;
    }

    public bool Check9(int value1, int value2)
    {
        if (null != Managers.FamilyData.child.ability.GetAbility(value1))
        {
            if ((short)Managers.FamilyData.child.ability.GetAbility(value1) <= value2)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Zone checks Check10 to Check21 split sCurZoneID into a thousands digit (zoneType) and a
    /// hundreds digit (zoneIdx). Example: 1203 gives 1203/1000 = 1 and 1203%1000/100 = 2, so only
    /// Check19 returns true. Check10 to 13 need zoneIdx 0 with types 0 to 3, Check14 to 17 need
    /// zoneIdx 1, and Check18 to 21 need zoneIdx 2. Both parameters are ignored.
    /// </summary>
    public bool Check10(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 0)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 0)
                return true;
        }

        return false;
    }

    public bool Check11(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 1)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 0)
                return true;
        }

        return false;
    }

    public bool Check12(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 2)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 0)
                return true;
        }

        return false;
    }

    public bool Check13(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 3)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 0)
                return true;
        }

        return false;
    }


    public bool Check14(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 0)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 1)
                return true;
        }

        return false;
    }

    public bool Check15(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 1)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 1)
                return true;
        }

        return false;
    }

    public bool Check16(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 2)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 1)
                return true;
        }

        return false;
    }

    public bool Check17(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 3)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 1)
                return true;
        }

        return false;
    }

    public bool Check18(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 0)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 2)
                return true;
        }

        return false;
    }

    public bool Check19(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 1)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 2)
                return true;
        }

        return false;
    }

    public bool Check20(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 2)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 2)
                return true;
        }

        return false;
    }

    public bool Check21(int value1, int value2)
    {
        int zoneType = Managers.Procedure.sCurZoneID / 1000;
        if (zoneType == 3)
        {
            int zoneIdx = Managers.Procedure.sCurZoneID % 1000 / 100;
            if (zoneIdx == 2)
                return true;
        }

        return false;
    }

    /// <summary>
    /// True when the family rank is value2 or higher.
    /// </summary>
    public bool Check22(int value1, int value2)
    {
        if (Managers.FamilyData.FamilyRank >= value2)
            return true;

        return false;
    }

    /// <summary>
    /// Start type 23 always fails, so any quest that uses it never reaches current == cnt in the
    /// list scans.
    /// </summary>
    public bool Check23(int value1 , int value2)
    {
        return false;
    }

    /// <summary>
    /// 새로운 이벤트 퀘스트
    /// </summary>
    public void AddNewNormalEvent(int idx, DateTime startDate, DateTime endDate)
    {
        // Only entries flagged as normal events are matched, so a table quest with the same id
        // does not stop the event from being added.
        var qd = questData.Find(_qd=>_qd.dwQuestID == idx && _qd.bNormalEvent);

        if (qd == null)
        {
            qd = new QuestData();
            qd.dwQuestID = idx;
            qd.bNormalEvent = true;

            // NormalEventReadTable returns false for special event types and for missing rows, so
            // those never become entries.
            if (NormalEventReadTable(idx, ref qd, startDate, endDate))
            {
                // Inserted at the front, so events come before the quests added with Add.
                questData.Insert(0, qd);
            }
        }
    }

    public void RemoveNormalEvent(int idx)
    {
        // Find yields null when nothing matches, and List.Remove(null) then finds nothing and
        // leaves the list as it is.
        var qd = questData.Find(_qd => (_qd.dwQuestID == idx) && (_qd.bNormalEvent == true));

        questData.Remove(qd);
    }

    private bool NormalEventReadTable(int idx, ref QuestData qd, DateTime startDate, DateTime endDate)
    {
        // Fills qd from the normal-event row for idx and returns whether an entry should be kept.
        // qd is a reference type, so ref only lets the method replace the caller's variable; it
        // does not do so here.
        GameTableStruct.NORMALEVENT_TABLE info;
        if (Managers.table.m_tbl_NormalEvent.TryGetValue(idx, out info) == true)
        {
            //------------------------------------------------------
            // 각종 특수 이벤트들이 들어옴(ex. 끝냥깍)
            // 각 특수 이벤트들 정보를 세팅해줘야 함
            //------------------------------------------------------
            if (info.bEventType1 == 10 || info.bEventType1 == 11)
            {
                // 이벤트 정보를 배열에 넣어 두면 된다
                if (info.bEventType1 == 10)
                {
                    MEventSalesPromotion.SetEvent(startDate, endDate, info);
                }

                if( info.bEventType1 == 11 )
                {
                    MEventEnding.SetEvent();
                }

                return false;
            }

            // Each of the three reward slots is added only when its type is non-zero. The values
            // are cast to the byte and int fields of RewardData.
            if (info.dERType1 != 0)
                qd.rewardData.Add(new QuestData.RewardData((byte)info.dERType1, (int)info.dEReword1, (int)info.dERCount1));

            if (info.dERType2 != 0)
                qd.rewardData.Add(new QuestData.RewardData((byte)info.dERType2, (int)info.dEReword2, (int)info.dERCount2));

            if (info.dERType3 != 0)
                qd.rewardData.Add(new QuestData.RewardData((byte)info.dERType3, (int)info.dEReword3, (int)info.dERCount3));

            qd.name = info.szEventName;
            qd.bNew = true;
            qd.dwRuby = 0;
            qd.byQuestType = 0;           

            // A normal event always has exactly one sub-entry. Its progress limit comes from
            // wEventCount, and the event's type codes are copied onto it.
            var subData = new QuestData.QuestSubData();
			subData.name = "1. " + info.szEventName;
            // Shortens the "1. " prefixed name with the 14-character overload. A 20-character name
            // keeps 15 characters plus "...".
            subData.name = ConvertName(subData.name, 14);
			subData.dwEventIndex	= idx;
			subData.bNormalEvent	= true;
			subData.szExplainPurpose = info.szEInfo;
            subData.dwEventType1    = info.bEventType1;
            subData.dwEventType2    = info.bEventType2;
            subData.bImmediateComplete = false;
			subData.MaxValue		= info.wEventCount;
            qd.questSubData.Add(subData);
            return true;
        }
        else
            Managers.DebugLog(idx + " Quest is  not exist");
        return false;
    }

    public static void ParserEventList(revPck_SystemEventList pck)
    {
        foreach (var val in pck.systemEventInfoDate)
        {
            // new DateTime() is DateTime.MinValue. It stays that way when the packet's year is 0,
            // which stands for no start or end date.
            DateTime startDate = new DateTime();
            DateTime endDate = new DateTime();

            if (val.startYear != 0)
                startDate = new DateTime(val.startYear, val.startMonth, val.startDay);

            if (val.endYear != 0)
                endDate = new DateTime(val.endYear, val.endMonth, val.endDay );

            Instans.AddNewNormalEvent((int)val.dwIndex, startDate, endDate);
            // The quest panel is refreshed once per event in the packet, not once at the end.
            UIManager.Inst.ngQuest.UpdateQuest(0);               
        }
    }

    /// <summary>
    /// The dates are passed as default(DateTime), which is the same MinValue used for a missing
    /// date in ParserEventList.
    /// </summary>
    public static void ParserSystemEventNew(revPck_SystemEventNew pck)
    {
        // 기간 날짜 체크는 패스
        Instans.AddNewNormalEvent((int)pck.dwIndex, default(DateTime), default(DateTime));
    }

    public static void ParserSystemEventEnd(revPck_SystemEventEnd pck)
    {
        Instans.RemoveNormalEvent((int)pck.dwIndex);
    }

    /// <summary>
    /// Drops every event listed in the load-complete packet from questData.
    /// </summary>
    public static void ParserEventLoadComplete(revPck_SystemEventLoadComplete pck)
    {
        foreach (SystemEventInfo data in pck.systemEventList)
        {
            Instans.RemoveNormalEvent((int)data.dwIndex);
        }
    }

    public static void ParserEventComplete(revPck_SystemEventComplete pck)
    {
        // The reward is queued before the entry is removed. Payout later reads the normal-event
        // table by idx, so it does not need the entry.
        var pcd = new QuestManager.QuestRewardInfo((int)pck.dwIndex);

        Instans.normalQuestRewardQueue.Enqueue(pcd);

        Instans.RemoveNormalEvent((int)pck.dwIndex);

    }

    /// <summary>
    /// Creates or updates the main-quest entry for a slot. byType 1 to 5 choose the title text, and
    /// byType 0 only queues a UI delete for the slot without touching questData.
    /// </summary>
    public void AddNewMainQuest(revPck_MainQuestInfo data)
    {
        if (data.byType == 0)
        {
            UIManager.Inst.ngQuest.AddMQDeleteItem(data.bySlot);
            return;
        }

        // The slot number is used as dwQuestID, and normal events are skipped. The entry can
        // therefore share an id with a table quest, which AddNewQuest would then find instead of
        // creating its own.
        var qd = this.questData.Find(x => (x.dwQuestID == data.bySlot && x.bNormalEvent == false));
        if (qd == null)
        {
            qd = new QuestData();
            qd.dwQuestID = data.bySlot;

            qd.bMainQuest = true;
            this.questData.Add(qd);
        }

        // Cleared on every update so that PlushMainQuestReward can pay this slot again once
        // dwCurCnt reaches dwTargetCnt.
        qd.bSendReword = false;

        if (data.byType == 2)
        {
            var data2 = TableHelper.GetScheduleNameEX(data.dwTargetIndex);
            qd.name = string.Format("{0} 교육을 진행 하세요", data2.szName);
            qd.szStat = data2.szStat;
        }
        else if (data.byType == 1)
        {
            var data2 = TableHelper.GetScheduleNameEX(data.dwTargetIndex);
            qd.name = string.Format("{0} 아르바이트를 진행 하세요", data2.szName);
            qd.szStat = data2.szStat;
        }
        else if (data.byType == 3)
        {
            var data2 = TableHelper.GetScheduleNameEX(data.dwTargetIndex);
            qd.name = string.Format("{0} 휴식을 진행 하세요", data2.szName);
            qd.szStat = string.Format("{0} 휴식을 진행 하세요", data2.szName);
        }
        else if (data.byType == 4)
        { 
            var data2 = TableHelper.GetScheduleNameEX(data.dwTargetIndex);
            qd.name = string.Format("{0} 무사 수행을 진행 하세요", data2.szName);
            qd.szStat = string.Format("{0} 무사 수행을 진행 하세요", data2.szName);
        }
        else if (data.byType == 5)
        {
            var data2 = TableHelper.GetScheduleNameEX(data.dwTargetIndex);
            // For type 5 the target index names an ability, and szStat keeps its previous value.
            qd.name = string.Format("{0} 수치를 증가 시키세요", Ability.GetAbilityString((int)data.dwTargetIndex));
        }

        // These counters and reward fields are what PlushMainQuestReward checks and pays.
        qd.dwCurCnt = data.dwCurCnt;
        qd.dwTargetCnt = data.dwTargetCnt;
        qd.byQuestType = data.byType;
        qd.byRewordType = data.byRewordType ;
        qd.dwRewordIdx = data.dwRewordIndx ;
        qd.dwRewordCnt = data.dwRewordCnt ;
        qd.dwTargetIndex = (int)data.dwTargetIndex;
    }

    /// <summary>
    /// 새로운 퀘스트
    /// </summary>
    public void AddNewQuest(int idx)
    {
        // Builds a new entry from the quest table only when no non-event entry with this id
        // exists. An existing entry is left for MotifyQuest to update.
        var qd = this.questData.Find(_qd=>_qd.dwQuestID == idx && _qd.bNormalEvent == false);
        if(qd == null)
        {
            qd = new QuestData();
            qd.dwQuestID = idx;

            if (ReadTable(idx, ref qd))
            {
                this.questData.Add(qd);
            }
        }
    }

    /// <summary>
    /// Sets a sub-entry's starting value when a quest is inserted. Attain type 1 uses the child's
    /// age unless that age is 0. Types 12 and 13 use the ability selected by dwAttainTypeValue,
    /// cast to short. All other types, and a missing ability, use the packet value dwDefalut.
    /// </summary>
    private void InsertQuestInit(QuestData.QuestSubData data, int dwDefalut)
    {
        if (data.byAttainType == 1)
        {
            if(Managers.FamilyData.child.age == 0)
                data.currValue = dwDefalut;
            else
                data.currValue = Managers.FamilyData.child.age;
        }
        else if(data.byAttainType == 12 || data.byAttainType == 13)
        {
            var ability = Managers.FamilyData.child.ability.GetAbility(data.dwAttainTypeValue);
            if(ability == null)
            {
                data.currValue = dwDefalut;
            }
            else
            {
                data.currValue = (short)ability;
            }
        }
        else
        {
            data.currValue = dwDefalut;
        }
    }

    /// <summary>
    /// 완료 된 퀘스틜 수정
    /// </summary>
    public void MotifyCompleteQuest(revPck_CurrQuest pck)
    {
        // Applies a completion packet to the quest's sub-entries without calling CompleteQuest.
        // ParserCurrQuest calls CompleteQuest right after this.
        var qd = questDataList.Find(_qd => (_qd.dwQuestID == pck.dwQuestIdx) && (_qd.bNormalEvent == false));

        int nCompleteCount = 0;

        if(qd != null)
        {
            // byState 1 marks the quest as new. Any other state clears bNew and hides its notice.
            qd.bNew = pck.byState == 1 ? true : false;

            if (!qd.bNew)
            {
                qd.bShowNotice = false;
            }

            // A sub-state of 0 leaves that slot alone, and 3 means complete. Slots beyond
            // questSubData.Count are ignored, so a packet can carry up to five slots for a quest
            // with fewer.
            if (pck.byState1 != 0)
            {
                if (qd.questSubData.Count > 0)
                {
                    qd.questSubData[0].Complete = pck.byState1 == 3 ? true : false;
                    if (qd.questSubData[0].Complete) nCompleteCount++;
                    qd.questSubData[0].currValue = pck.dwValue1;
                }
            }
            
            if (pck.byState2 != 0)
            {
                if (qd.questSubData.Count > 1)
                {
                    qd.questSubData[1].Complete = pck.byState2 == 3 ? true : false;
                    if (qd.questSubData[1].Complete) nCompleteCount++;
                    qd.questSubData[1].currValue = pck.dwValue2;
                }
            }
            
            if (pck.byState3 != 0)
            {
                if (qd.questSubData.Count > 2)
                {
                    qd.questSubData[2].Complete = pck.byState3 == 3 ? true : false;
                    if (qd.questSubData[2].Complete) nCompleteCount++;
                    qd.questSubData[2].currValue = pck.dwValue3;
                }
            }
            
            if (pck.byState4 != 0)
            {
                if (qd.questSubData.Count > 3)
                {
                    qd.questSubData[3].Complete = pck.byState4 == 3 ? true : false;
                    if (qd.questSubData[3].Complete) nCompleteCount++;
                    qd.questSubData[3].currValue = pck.dwValue4;
                }
            }
            
            if (pck.byState5 != 0)
            {
                if (qd.questSubData.Count > 4)
                {
                    qd.questSubData[4].Complete = pck.byState5 == 3 ? true : false;
                    if (qd.questSubData[4].Complete) nCompleteCount++;
                    qd.questSubData[4].currValue = pck.dwValue5;
                }
            }

            // CheckTutorialQuest is only reached when the first two tests pass. Only then does it
            // enqueue a tutorial dialog and set IsTutorial as side effects.
            if (nCompleteCount != qd.questSubData.Count && pck.byState != 3 && Instans.CheckTutorialQuest(pck))
            {
                qd.bShowNotice = false;
            }
        }
    }

    /// <summary>
    /// 퀘스트 수정
    /// </summary>
    public void MotifyQuest(revPck_CurrQuest pck, bool bInsert)
    {
        // Works on the list reached through the static accessor, which is the same instance's
        // questData.
        var qd = questDataList.Find(_qd => (_qd.dwQuestID == pck.dwQuestIdx) && (_qd.bNormalEvent == false));
        int nCompleteCount = 0;

        if (qd != null)
        {
            qd.bNew = pck.byState == 1 ? true : false;

            if (!qd.bNew)
            {
                qd.bShowNotice = false;
            }

            if (pck.byState1 != 0)
            {
                if (qd.questSubData.Count > 0)
                {
                    qd.questSubData[0].Complete = pck.byState1 == 3 ? true : false;
                    if (qd.questSubData[0].Complete) nCompleteCount++;

                    if (bInsert)
                        InsertQuestInit(qd.questSubData[0], pck.dwValue1);
                    else
                        qd.questSubData[0].currValue = pck.dwValue1;
                        
                }
            }

            if (pck.byState2 != 0)
            {
                if (qd.questSubData.Count > 1)
                {
                    qd.questSubData[1].Complete = pck.byState2 == 3 ? true : false;
                    if (qd.questSubData[1].Complete) nCompleteCount++;

                    if (bInsert)
                        InsertQuestInit(qd.questSubData[1], pck.dwValue2);
                    else
                        qd.questSubData[1].currValue = pck.dwValue2;
                }
            }

            if (pck.byState3 != 0)
            {
                if (qd.questSubData.Count > 2)
                {
                    qd.questSubData[2].Complete = pck.byState3 == 3 ? true : false;
                    if (qd.questSubData[2].Complete) nCompleteCount++;

                    if (bInsert)
                        InsertQuestInit(qd.questSubData[2], pck.dwValue3);
                    else
                        qd.questSubData[2].currValue = pck.dwValue3;
                }
            }

            if (pck.byState4 != 0)
            {
                if (qd.questSubData.Count > 3)
                {
                    qd.questSubData[3].Complete = pck.byState4 == 3 ? true : false;
                    if (qd.questSubData[3].Complete) nCompleteCount++;

                    if (bInsert)
                        InsertQuestInit(qd.questSubData[3], pck.dwValue4);
                    else
                        qd.questSubData[3].currValue = pck.dwValue4;
                }
            }

            if (pck.byState5 != 0)
            {
                if (qd.questSubData.Count > 4)
                {
                    qd.questSubData[4].Complete = pck.byState5 == 3 ? true : false;
                    if (qd.questSubData[4].Complete) nCompleteCount++;

                    if (bInsert)
                        InsertQuestInit(qd.questSubData[4], pck.dwValue5);
                    else
                        qd.questSubData[4].currValue = pck.dwValue5;
                }
            }

            // The count is compared with questSubData.Count. A quest with no sub-entries has 0 ==
            // 0 and so is completed by any packet. A quest with three sub-entries, two reported
            // complete, stays open unless byState is 3.
            if (nCompleteCount == qd.questSubData.Count || pck.byState == 3)
            {
                CompleteQuest((int)qd.dwQuestID);
            }
            else if (Instans.CheckTutorialQuest(pck))
            {
                qd.bShowNotice = false;
            }
        }
    }

    /// <summary>
    /// Records the quest as completed and queues its reward. Table quest type 5 goes to
    /// battleQuestRewardQueue, and all other types go to questRewardQueue.
    /// </summary>
    public void CompleteQuest(int idx)
    {
        Managers.DebugLog("CompleteQuest : " + idx);

        // HashSet.Add ignores duplicates anyway. The set is what stops CheckQuestList from
        // activating this quest again.
        if(completedQuest.Contains(idx) == false)
        {
            completedQuest.Add(idx);
        }

        var pcd = new QuestManager.QuestRewardInfo(idx);
        if (Managers.table.m_tbl_Quest.TryGetValue(idx, out var qd))
        {
            pcd.dwQuestType = qd.bQuestType;
        }

        if (qd.bQuestType == 5)
        {
            battleQuestRewardQueue.Enqueue(pcd);
        }
        else
        {
            questRewardQueue.Enqueue(pcd);
        }
    }

    /// <summary>
    /// Per-frame driver. It pays queued rewards first, then plays a waiting tutorial dialog, then
    /// expires delay entries. The tutorial step itself waits while questRewardQueue or
    /// normalQuestRewardQueue still holds entries.
    /// </summary>
    public void Update()
    {
        CheckAndShowResultMessageBox();

        ShowNewQuestNotice();

        PlucshTutorialEventDialog();

        UpdateQuestDelayList();
    }

    /// <summary>
    /// Removes at most one expired entry per call. The break is needed because removing from the
    /// list it is enumerating would make the next MoveNext throw.
    /// </summary>
    private void UpdateQuestDelayList()
    {
        foreach (var d in questDelayDataList)
        {
            if(Time.time - d.fTime > 5)
            {
                questDelayDataList.Remove(d);
                break;
            }
        }
    }

    /// <summary>
    /// Returns true for quests of table type 1. It queues the matching "Tutorial_&lt;id&gt;" dialog
    /// once and sets IsTutorial.
    /// </summary>
    public bool CheckTutorialQuest(revPck_CurrQuest data)
    {
        if(Managers.table.m_tbl_Quest.TryGetValue(data.dwQuestIdx , out var tutorialData))
        {
            if(tutorialData.bQuestType == 1)
            {
                string szQuestDialogID = string.Format("Tutorial_{0}", data.dwQuestIdx);
                if(tutorialQuestQueue.Contains(szQuestDialogID) == false)
                {
                    tutorialQuestQueue.Enqueue(szQuestDialogID);
                }
                this.IsTutorial = true;
                return true;
            }
        }

        return false;
    }

    private void ShowNewQuestNotice()
    {
    }

    /// <summary>
    /// Starts the next tutorial dialog only in the GameRoom state with no event running
    /// (dwEventStateFlag 0). It waits while the reward panel is open or any quest or normal-event
    /// reward is still queued.
    /// </summary>
    private void PlucshTutorialEventDialog()
    {
        if(Managers.Procedure.CurrentStateType == typeof(GameRoom))
        {
            if(Managers.eventMgr.m_Excuter.dwEventStateFlag == 0)
            {
                if(tutorialQuestQueue.Count > 0)
                {
                    var c = Managers.Procedure.CurrentComponent;

                    if(c != null)
                    {
                        switch(Managers.Procedure.CurrentState.name)
                        {
                            case "GameRoom" :
                            {
                                if(UIManager.Inst.ngReward.gameObject.activeSelf == true)
                                    return;
                                break;
                            }
                        }
                    }

                    if(questRewardQueue.Count==0 && normalQuestRewardQueue.Count == 0)
                    {
                        // Dequeued only after every wait condition has passed, so a dialog that
                        // was held back stays at the head of the queue for a later frame.
                        szTutorial = tutorialQuestQueue.Dequeue();
                        Managers.uiDialog.SetDialog(szTutorial, DialogExcuteType.AddExcute);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passed as the close callback of the battle reward panel. It gives the player control back in
    /// GameField and then tries to activate the next battle quest.
    /// </summary>
    void funcBattleReward()
    {
        var c = Managers.Procedure.CurrentComponent;
        if(c != null)
        {
            switch(Managers.Procedure.CurrentState.name)
            {
                case "GameField" :
                {
                    ((GameField)c).funcEnablePlayerAction();
                    break;
                }
            }
        }

        CheckBattleTranningQuestList();
    }

    /// <summary>
    /// Pays main quests whose count has reached the target, but only in GameRoom and only when all
    /// three schedule slots are 0. Each reward type from 1 to 6 maps to one panel call, other types
    /// add nothing, and every matching quest is marked as paid. The panel is shown once for all of
    /// them.
    /// </summary>
    public void PlushMainQuestReward()
    {
        if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
        {
            if(Managers.FamilyData.dwSchedule1 == 0 && 
                Managers.FamilyData.dwSchedule2 == 0 && 
                Managers.FamilyData.dwSchedule3 == 0)
            {
                bool bComplete = false ;
                foreach( var qd in questData )
                {
                    // 메인 퀘스트이고, 보상을 주지 않은 것,
                    if (qd.bMainQuest && qd.bSendReword == false && qd.dwCurCnt >= qd.dwTargetCnt )
                    {
                        bComplete = true;
                        if (qd.byRewordType == 1)
                        {
                            UIManager.Inst.ngReward.AddTiara(qd.dwRewordCnt);
                        }
                        else if (qd.byRewordType == 2)
                        {
                            UIManager.Inst.ngReward.AddGold(qd.dwRewordCnt);
                        }
                        else if (qd.byRewordType == 3)
                        {
                            UIManager.Inst.ngReward.AddAbility((int)qd.dwRewordIdx, qd.dwRewordCnt);
                        }
                        else if (qd.byRewordType == 4)
                        {
                            UIManager.Inst.ngReward.AddSociality(qd.dwRewordCnt);
                        }
                        else if (qd.byRewordType == 5)
                        {
                            UIManager.Inst.ngReward.AddItem((int)qd.dwRewordIdx);
                        }
                        else if (qd.byRewordType == 6)
                        {
                            UIManager.Inst.ngReward.AddRuby(qd.dwRewordCnt);
                        }
                        // Marked even when byRewordType matched no branch, so such a quest is not
                        // checked again until AddNewMainQuest or ParserMainQuest clears the flag.
                        qd.bSendReword = true;
                    }
                }
                if(bComplete)
                    UIManager.Inst.ngReward.ShowReward(StringDefine.Get(114));
            }
        }
    }    

    /// <summary>
    /// Runs one reward step per call and returns early while the reward panel is missing or open.
    /// The quest and battle queues are checked first, then normal events, and PlushMainQuestReward
    /// only runs when neither of those returned.
    /// </summary>
    private void CheckAndShowResultMessageBox()
    {
        var c = Managers.Procedure.CurrentComponent;

        if (UIManager.Inst.ngReward == null || UIManager.Inst.ngReward.gameObject.activeSelf)
            return;

        if(questRewardQueue.Count != 0 || battleQuestRewardQueue.Count != 0)
        {
            // 튜토리얼이면 보고 
            if (IsTutorial && questRewardQueue.Count != 0)
            {
                QuestManager.QuestRewardInfo tutorial_retInfo = questRewardQueue.Peek();
                if( tutorial_retInfo.idx == 6 )
                {
                    if(Managers.Procedure.sCurZoneID != 2)
                    {
                        Managers.evnMgr.bForeceReturnHome = true;
                            sendPck_BattleTrainingEnd data1 = new sendPck_BattleTrainingEnd();
                            Managers.Packet.sendScheduleBattleTrainingEnd(data1);
                            sendPck_DayIndex data2 = new sendPck_DayIndex();
                            Managers.Packet.sendDayIndex(data2);
                        return;
                    }
                }
            }

            // In GameRoom the regular queue is served first and the battle queue after it. In
            // GameField only the battle queue is served. The Dequeue below picks its queue by the
            // same test, so it takes the entry that was peeked.
            if (Managers.Procedure.CurrentStateType == typeof(GameRoom) || Managers.Procedure.CurrentStateType == typeof(GameField))
            {
                QuestManager.QuestRewardInfo retInfo = null;
                if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
                {
                    if (questRewardQueue.Count != 0)
                        retInfo = questRewardQueue.Peek();
                }

                if (retInfo == null && battleQuestRewardQueue.Count != 0)
                    retInfo = battleQuestRewardQueue.Peek();

                if (retInfo != null)
                {
                    // Two-phase payout: the first call hides the quest panel, shows a one-second
                    // notice and returns. A later call dequeues the entry and pays it.
                    if (retInfo.bShow == false)
                    {
                        UIManager.Inst.ngQuest.Show(false);
                        retInfo.bShow = true;
                        UIMessageBox.sNotice("퀘스트가 완료 되었습니다.", 1.0f);
                        return;
                    }
                }
                else
                    return;

                QuestManager.QuestRewardInfo info;
                if (Managers.Procedure.CurrentStateType == typeof(GameRoom) && questRewardQueue.Count != 0)
                {
                    info = questRewardQueue.Dequeue();
                }
                else
                {
                    info = battleQuestRewardQueue.Dequeue();
                }

                // When the quest row is missing, the entry is still dequeued but nothing is paid
                // or confirmed, and control falls through to the normal-event and main-quest
                // steps.
                if (Managers.table.m_tbl_Quest.TryGetValue(info.idx, out var questData))
                {
                    if (UIManager.Inst.ngReward != null)
                    {
                        if (questData.bDropType01 != 0)
                        {
                            AddReward(questData.bDropType01, questData.dDropValue01, questData.nRate1);
                        }

                        if (questData.bDropType02 != 0)
                        {
                            AddReward(questData.bDropType02, questData.dDropValue02, questData.nRate2);
                        }

                        if (questData.bDropType03 != 0)
                        {
                            AddReward(questData.bDropType03, questData.dDropValue03, questData.nRate3);
                        }

                        if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
                        {
                            UIManager.Inst.ngReward.ShowReward(StringDefine.Get(114));
                        }
                        else
                        {
                            // In GameField a dialog is started and the field action state is set
                            // before the panel opens. funcBattleReward then runs when the panel
                            // closes.
                            if (c != null)
                            {
                                switch (Managers.Procedure.CurrentState.name)
                                {
                                    case "GameField":
                                        {
                                            EventScript.DialogStart();
                                            GameField.EnableActionState(0);    // 전투 보상 안내
                                            break;
                                        }
                                }
                            }

                            UIManager.Inst.ngReward.ShowReward(StringDefine.Get(114), funcBattleReward);
                        }
                    }

                    AudioManager.Instance.Play("UI_Quest_end_1");
                    // Sends the server a confirmation for the paid quest, including rows where the
                    // reward panel was null.
                    Managers.Packet.sendQuestComfirmReward(info.idx);
                    return;
                }
            }                    
        }

        if(normalQuestRewardQueue.Count != 0)            
        {
            // Normal-event rewards are only dequeued in GameRoom. Elsewhere they stay queued and
            // main-quest rewards are checked instead.
            if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
            {
                QuestManager.QuestRewardInfo info = normalQuestRewardQueue.Dequeue();                

                if (Managers.table.m_tbl_NormalEvent.TryGetValue(info.idx, out var normalEventData))
                {
                    if (UIManager.Inst.ngReward != null)
                    {
                        if (normalEventData.dERType1 != 0)
                        {
                            // Counts are cast to ushort to match AddReward. Values above 65535
                            // wrap.
                            AddReward(
                                (byte)normalEventData.dERType1,
                                normalEventData.dEReword1,
                                (ushort)normalEventData.dERCount1);
                        }

                        if (normalEventData.dERType2 != 0)
                        {
                            AddReward((byte)normalEventData.dERType2,
                                normalEventData.dEReword2,
                                (ushort)normalEventData.dERCount2);
                        }

                        if (normalEventData.dERType3 != 0)
                        {
                            AddReward((byte)normalEventData.dERType3,
                                normalEventData.dEReword3,
                                (ushort)normalEventData.dERCount3);
                        }

                        UIManager.Inst.ngReward.ShowReward(StringDefine.Get(114));
                    }

                    UIManager.Inst.ngQuest.Show(false);
                    AudioManager.Instance.Play("UI_Quest_end_1");
                    return;
                }
            }
        }
        PlushMainQuestReward();
    }

    /// <summary>
    /// Maps a reward type code to one panel call. dwValue1 is used only as the ability index for
    /// type 3 and the item id for type 5, and wValeu2 is the amount. Codes outside 1 to 7 add
    /// nothing.
    /// </summary>
    void AddReward(byte idx, uint dwValue1, ushort wValeu2)
    {
        if (idx == 1) // 엽전
        {
            UIManager.Inst.ngReward.AddTiara(wValeu2);
        }
        else if (idx == 2) // 관전
        {
            UIManager.Inst.ngReward.AddGold(wValeu2);
        }
        else if (idx == 3) // 능력치
        {
            UIManager.Inst.ngReward.AddAbility((int)dwValue1, wValeu2);
        }
        else if (idx == 4) // 매력
        {
            UIManager.Inst.ngReward.AddSociality(wValeu2);
        }
        else if (idx == 5) // 아이템
        {
            UIManager.Inst.ngReward.AddItem((int)dwValue1);
        }
        else if (idx == 6) // 루비
        {
            UIManager.Inst.ngReward.AddRuby(wValeu2);
        }
        else if (idx == 7) // 돌림판 코인
        {
            UIManager.Inst.ngReward.AddRouletteCoin(wValeu2);
        }
    }
    
    /// <summary>
    /// Removes a table quest and drops its pending regular reward, then looks for newly eligible
    /// quests.
    /// </summary>
    public void RemoveQuest(int idx)
    {
        Managers.DebugLog("++++++++++++++++++++++++++++++RemoveQuest : " + idx);

        var qd = questDataList.Find(_qd => (_qd.dwQuestID == idx) && (_qd.bNormalEvent == false));
        if(qd != null)
        {
            var result = questData.Remove(qd);
        }

        // The queue is copied, cleared and refilled, which keeps the order of the entries that
        // stay. Entries with other ids, or of type 5, are kept.
        if(Instans.questRewardQueue.Count > 0)
        {
            var arrData = Instans.questRewardQueue.ToArray();
            Instans.questRewardQueue.Clear();

            foreach(var info in arrData)
            {
                if (info.idx != idx || info.dwQuestType == 5)
                {
                    Instans.questRewardQueue.Enqueue(info);
                }
            }
        }

        // Called after removal, so the removed quest no longer blocks its own id in the activation
        // scan.
        CheckQuestList();
    }

    /// <summary>
    /// Returns the first prefix whose measured width in style is greater than length, followed by
    /// "...". If no prefix is wider, the source is returned unchanged, and null is returned as is.
    /// </summary>
    public static string ConvertName(string szSrc, GUIStyle style, int length)
    {
        if (szSrc != null)
        {
            for (int i = 0; i < szSrc.Length; i++)
            {
                if (style.CalcSize(new GUIContent(szSrc.Substring(0, i))).x > length)
                {
                    return szSrc.Substring(0, i) + "...";
                }
            }
        }
        return szSrc;
    }

    /// <summary>
    /// Builds a multi-line string from the "sub" style of skin. Characters are counted into a
    /// segment, and when the segment's measured width passes length it is appended with a line
    /// break and the count restarts. The remaining text is appended at the end.
    /// </summary>
    public static string ConvertNameInfo(string szSrc, GUISkin skin, int length)
    {
        string szDes = string.Empty;
        int preSrc = 0, nextSrc = 0;
        for (int i = 0; i < szSrc.Length; i++)
        {
            nextSrc++;
            if (skin.GetStyle("sub").CalcSize(new GUIContent(szSrc.Substring(preSrc, nextSrc))).x > length)
            {//글자길이가 크면
                szDes = szDes + szSrc.Substring(preSrc, nextSrc) + "\n";
                preSrc = nextSrc;
                nextSrc = 0;
            }
        }
        szDes += szSrc.Substring(preSrc);
        return szDes;
    }    

    /// <summary>
    /// Counts characters, not width. Names no longer than length are returned unchanged. A longer
    /// name keeps indices 0 through length, because the loop stops only when index exceeds length:
    /// with length 14 that is 15 characters plus "...".
    /// </summary>
    public static string ConvertName(string szSrc, int length)
    {
        if (szSrc.Length > length)
        { 
            string szStr = string.Empty;
            int index = 0;

            while(index < szSrc.Length)
            {
                if (index > length)
                {
                    szStr += "...";
                    return szStr;
                }
                else
                {
                    szStr += szSrc[index];
                    index++;
                }
            }
            return szStr;

        }// 장단점 전용
        return szSrc; 
    }

    /// <summary>
    /// Fills qd from the quest table in the same way as ReadTable and returns false with a log
    /// message when the id is missing.
    /// </summary>
    private bool ReadMainQuestTable(int idx, ref QuestData qd)
    {
        if (Managers.table.m_tbl_Quest.TryGetValue(idx , out var info))
        {
            qd.name = info.szName;
            qd.bNew = true;
            qd.dwRuby = info.bCompletion;
            qd.byQuestType = info.bQuestType;

            if (info.bDropType01 != 0)
                qd.rewardData.Add(new QuestData.RewardData(info.bDropType01, (int)info.dDropValue01, info.nRate1));

            if (info.bDropType02 != 0)
                qd.rewardData.Add(new QuestData.RewardData(info.bDropType02, (int)info.dDropValue02, info.nRate2));

            if (info.bDropType03 != 0)
                qd.rewardData.Add(new QuestData.RewardData(info.bDropType03, (int)info.dDropValue03, info.nRate3));

            AddSubQuestData(qd, info.sAttainName01, info.sExplainPurpose01, info.bAttainType01Value02, info.bAttainType01, (int)info.bAttainType01Value01, info.bQuestShortcut01, info);
            AddSubQuestData(qd, info.sAttainName02, info.sExplainPurpose02, info.bAttainType02Value02, info.bAttainType02, (int)info.bAttainType02Value01, info.bQuestShortcut02, info);
            AddSubQuestData(qd, info.sAttainName03, info.sExplainPurpose03, info.bAttainType03Value02, info.bAttainType03, (int)info.bAttainType03Value01, info.bQuestShortcut03, info);
            AddSubQuestData(qd, info.sAttainName04, info.sExplainPurpose04, info.bAttainType04Value02, info.bAttainType04, (int)info.bAttainType04Value01, info.bQuestShortcut04, info);
            AddSubQuestData(qd, info.sAttainName05, info.sExplainPurpose05, info.bAttainType05Value02, info.bAttainType05, (int)info.bAttainType05Value01, info.bQuestShortcut05, info);

            return true;
        }
        else
            Managers.DebugLog(idx + " Quest is  not exist");
        return false;
    }
    
    /// <summary>
    /// Fills qd from the quest table row: name, the bCompletion value as dwRuby, quest type,
    /// non-zero reward slots and up to five sub-entries. byQuestType must be set before
    /// AddSubQuestData, because each sub-entry copies it.
    /// </summary>
    private bool ReadTable(int idx, ref QuestData qd)
    {
        if (Managers.table.m_tbl_Quest.TryGetValue(idx , out var info))
        {
            qd.name = info.szName;
            qd.bNew = true;
            qd.dwRuby = info.bCompletion;
            qd.byQuestType = info.bQuestType;

            if (info.bDropType01 != 0)
                qd.rewardData.Add(new QuestData.RewardData(info.bDropType01, (int)info.dDropValue01, info.nRate1));

            if (info.bDropType02 != 0)
                qd.rewardData.Add(new QuestData.RewardData(info.bDropType02, (int)info.dDropValue02, info.nRate2));

            if (info.bDropType03 != 0)
                qd.rewardData.Add(new QuestData.RewardData(info.bDropType03, (int)info.dDropValue03, info.nRate3));

            AddSubQuestData(qd, info.sAttainName01, info.sExplainPurpose01, info.bAttainType01Value02, info.bAttainType01, (int)info.bAttainType01Value01, info.bQuestShortcut01, info);
            AddSubQuestData(qd, info.sAttainName02, info.sExplainPurpose02, info.bAttainType02Value02, info.bAttainType02, (int)info.bAttainType02Value01, info.bQuestShortcut02, info);
            AddSubQuestData(qd, info.sAttainName03, info.sExplainPurpose03, info.bAttainType03Value02, info.bAttainType03, (int)info.bAttainType03Value01, info.bQuestShortcut03, info);
            AddSubQuestData(qd, info.sAttainName04, info.sExplainPurpose04, info.bAttainType04Value02, info.bAttainType04, (int)info.bAttainType04Value01, info.bQuestShortcut04, info);
            AddSubQuestData(qd, info.sAttainName05, info.sExplainPurpose05, info.bAttainType05Value02, info.bAttainType05, (int)info.bAttainType05Value01, info.bQuestShortcut05, info);

            return true;
        }
        else
            Managers.DebugLog(idx + " Quest is  not exist");
        return false;
    }
    
    /// <summary>
    /// The text "0" as attain name marks an unused slot, which is skipped. The quest is immediately
    /// completable when the row's bCompletion is non-zero.
    /// </summary>
    private void AddSubQuestData(QuestData qd, string szAttainName, string szExplainPurpose, ushort MaxValue,  byte byAttainType, int dwAttainValue, byte byShortcut, GameTableStruct.QUEST_TABLE _data)
    {
        if (szAttainName != "0")
        {
            var subData = new QuestData.QuestSubData();
            subData.name = szAttainName ;
            subData.szExplainPurpose = szExplainPurpose;
            subData.byShortcut = byShortcut;
            subData.bImmediateComplete = ( _data.bCompletion != 0 );
            subData.questType = qd.byQuestType;

            subData.MaxValue = MaxValue;
            subData.byAttainType = byAttainType;
            subData.dwAttainTypeValue = dwAttainValue;
            qd.questSubData.Add(subData);
        }

    }

    /// <summary>
    /// Handles main-quest packets. State 0 is ignored, state 3 completes the quest in the matching
    /// slot, and any other state creates or updates it.
    /// </summary>
    public static void ParserMainQuest(revPck_MainQuestInfo data)
    {
        if (data.byState == 0)
        {
            return;
        }
        else if (data.byState ==3)   // 방어 메인 퀘스트 완료
        {
            // 방학 가능 여부 20130806            
            if (!Managers.FamilyData.IsTutorial(10))
            {
                // The month data is refreshed only when FamilyData.IsTutorial(10) returns false.
                MonthData.CurrentMonthData(ref Managers.FamilyData.child.monthData);
            }

            // 메인 퀘스트 완료 정보를 바꿔 준다
            for (int i = 0; i < Instans.questData.Count; i++)
            {
                // The slot is matched by id alone, without the normal-event filter that
                // AddNewMainQuest uses.
                if (Instans.questData[i].dwQuestID == data.bySlot)
                {
                    // 퀘스트 진행도를 바꿔 준다
                    Instans.questData[i].dwCurCnt = data.dwTargetCnt;  // 메인품은 목표치가 달성 할 경우
                    Instans.questData[i].bSendReword = false;           // 보상을 주려면 이곳도 초기화 시켜 줘야 함

                    // 20131007  즉시 완료하면 여기서 보상 해줌. 
                    if(NGPanelQuest.bImmediateCompleted)
                    {
                        NGPanelQuest.bImmediateCompleted = false;
                        Instans.PlushMainQuestReward();
                    }
                    UIManager.Inst.ngQuest.SetlabelQuestReword(data.byCompleteQuestCont); // 퀘스트 완료 카운트 세팅 

                    // 보상 멘트를 위해서 메인 퀘스트 성공 여부를 따로 갖고 있음 
                    if(Managers.FamilyData.child.curDate.Day > 20)
                    {
                        Managers.FamilyData.bMainQuestIC = true;
                        Managers.FamilyData.child.monthlyStatContainer.Clear();
                        UIManager.Inst.ngQuest.Show(false);
                        EventMgr.ExcuteAfterScheduleNoticeDialog();
                    }

                    // Returns before the label update at the end. A state 3 packet with no
                    // matching slot falls through and only updates that label.
                    return;
                }
            }
        }
        else  // 삽입 || 수정
        {
            Instans.AddNewMainQuest(data);
            UIManager.Inst.ngQuest.UpdateMainQuest();
        }

        // 20130802 메인 퀘스트 완료 갯수 추가. 여기서 패킷을 받는다
        UIManager.Inst.ngQuest.SetlabelQuestReword(data.byCompleteQuestCont);
    }

    /// <summary>
    /// 현재 퀘스트
    /// </summary>
    public static void ParserCurrQuest(revPck_CurrQuest data)
    {
        // Quest index 1 is dropped before the type switch, so no entry or panel refresh results
        // from it.
        if (data.dwQuestIdx == 1)
        {
            // 강제 종료 퀘스트
            return;
        }
        else if (data.byType == 1) // 삽입
        {
            // The entry is created first so that MotifyQuest can find it and set starting values
            // with bInsert true. Without the table row, MotifyQuest finds nothing.
            Instans.AddNewQuest((int)data.dwQuestIdx);
            Instans.MotifyQuest(data, true);
        }
        else if (data.byType == 2) // 수정
        {
            Instans.MotifyQuest(data, false);
        }
        else if (data.byType == 3) // 완료
        {
            Instans.MotifyCompleteQuest(data);
            Instans.CompleteQuest((int)data.dwQuestIdx);
        }
        else if (data.byType == 4) // 삭제
        {
            // The UI delete is queued before the data is removed. RemoveQuest also runs
            // CheckQuestList.
            UIManager.Inst.ngQuest.AddDeleteItem((int)data.dwQuestIdx);
            Instans.RemoveQuest((int)data.dwQuestIdx);
        }

        UIManager.Inst.ngQuest.UpdateQuest(data.byType);
    }

    /// <summary>
    /// 완료된 퀘스트
    /// </summary>
    public static void ParserCompletedQuest(revPck_CompletedQuest data)
    {
        // Both sets are rebuilt from scratch. The list is read from its last element to its first,
        // and questId carries on across words, so the last word covers ids 1 to 32 and the one
        // before it ids 33 to 64.
        Instans.completedQuest.Clear();
        int questId = 1;
        for (int i = data.completedQuestList.Count - 1; i >= 0 ; --i)
        {
            Instans.InsertCompletedQuest(ref questId, data.completedQuestList[i].dwBitField);
        }

        Instans.completedEnding.Clear();
        questId = 1;
        for (int i = data.completedEndingList.Count - 1; i >= 0; --i)
        {
            Instans.InsertCompletedEnding(ref questId, data.completedEndingList[i].dwBitField);
        }
    }

    /// <summary>
    /// Adds one quest id for each set bit of one 32-bit word and moves questId on by 32. Example:
    /// questId 1 with field 5 (bits 0 and 2) adds 1 and 3 and leaves questId at 33. A zero word
    /// skips the 32 ids at once.
    /// </summary>
    public void InsertCompletedQuest(ref int questId, int dwBitField)
    {
        if (dwBitField != 0)
        {
            for (int bitOffset = 0; bitOffset < sizeof(int) * 8; ++bitOffset)
            {
                // Bit 31 gives a negative int, but a test against zero still finds it, so all 32
                // bits are read.
                if ((dwBitField & (0x01 << bitOffset)) != 0)
                {
                    if(completedQuest.Contains(questId) == false)
                    {
                        completedQuest.Add(questId);
                    }
                }
                questId++;
            }
        }
        else
        {
            questId += sizeof(int) * 8;
        }
    }

    public void InsertCompletedEnding(ref int endingId, int dwBitField)
    {
        if (dwBitField != 0)
        {
            for (int bitOffset = 0; bitOffset < sizeof(int) * 8; ++bitOffset)
            {
                if ((dwBitField & (0x01 << bitOffset)) != 0)
                {
                    int ending = endingId;
                    // List<int>.Find returns 0 when nothing matches, so the id is added only when
                    // this lookup gives 0.
                    var index = completedEnding.Find( dwEndingId=>dwEndingId == ending);
                    if(index == 0)
                    {
                        completedEnding.Add(endingId);
                    }
                }
                endingId++;
            }
        }
        else
        {
            endingId += sizeof(int) * 8;
        }
    }

    /// <summary>
    /// Scans the quest table for quests that are not completed and not of battle type 5. Each
    /// non-zero start type calls the public method "Check" plus that number with the row's ability
    /// and value, so every start type in the table must have a matching CheckN method. Otherwise
    /// GetMethod returns null and Invoke throws.
    /// </summary>
    public static void CheckQuestList()
    {
        if (Instans.IsEnding)
            return;

        var t = typeof(QuestManager);

        foreach (var _info in Managers.table.m_tbl_Quest)
        {
            // The completed set is checked with the table key, while the active and pending
            // lookups below use dServerIndex.
            if (completedQuestDataList.Contains(_info.Key))
                continue;
            
            if (_info.Value.bQuestType == 5)
                continue;

            int current = 0;
            int cnt = 0;

            if (_info.Value.bQuestStartType01 != 0)
            {
                string method = "Check" + _info.Value.bQuestStartType01.ToString();
                if ((bool)t.GetMethod(method).Invoke(Managers.eventMgr.m_QusetMgr, new object[] { (int)_info.Value.dValueability01, (int)_info.Value.wQuestValue01 }))
                {
                    current++;
                }
                cnt++;
            }

            if (_info.Value.bQuestStartType02 != 0)
            {
                string method = "Check" + _info.Value.bQuestStartType02.ToString();
                if ((bool)t.GetMethod(method).Invoke(Managers.eventMgr.m_QusetMgr, new object[] { (int)_info.Value.dValueability02, (int)_info.Value.wQuestValue02 }))
                {
                    current++;
                }
                cnt++;
            }

            if (_info.Value.bQuestStartType03 != 0)
            {
                string method = "Check" + _info.Value.bQuestStartType03.ToString();
                if ((bool)t.GetMethod(method).Invoke(Managers.eventMgr.m_QusetMgr, new object[] { (int)_info.Value.dValueability03, (int)_info.Value.wQuestValue03 }))
                {
                    current++;
                }
                cnt++;
            }

            // A row with no start conditions has cnt 0 and is never activated. Otherwise every
            // condition must pass: with two conditions and one passing, current is 1 and cnt is 2,
            // so nothing is sent.
            if (current != 0 && current == cnt)                
            {
                var info = _info;
                if (null == questDataList.Find(_qd => (_qd.dwQuestID == info.Value.dServerIndex && !_qd.bNormalEvent)))
                {
                    // 딜레이 리스트에게 퀘스트 삭제 & 발급이 완료되기 전까지 끼어들 여유를 주지 않음
                    if(questDelayDataList.Find( _qdInfo => _qdInfo.dwIndex == info.Value.dServerIndex ) == null)
                    {
                        // The delay entry added with the request blocks a second request for 5
                        // seconds, until the server has created the quest or UpdateQuestDelayList
                        // expires the entry.
                        Managers.Packet.sendQuestActive((int)_info.Value.dServerIndex);
                        var qdInfo = new QuestManager.QuestDelayInfo((int)_info.Value.dServerIndex);
                        questDelayDataList.Add(qdInfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Activates at most one battle quest (type 5) per call, and none while any quest of type 5 or
    /// 1 is in questData. Unlike CheckQuestList it adds no delay entry.
    /// </summary>
    public static void CheckBattleTranningQuestList()
    {
        // 전투 퀘스트는 전투퀘스트 하나와 튜토리얼만 들어 있으면,
        if(questDataList.Find(_qd=>_qd.byQuestType == 5 || _qd.byQuestType == 1) != null)
        {
            return;
        }

        var t = typeof(QuestManager);

        List<int> arrItem = new List<int>();

        foreach (var _info in Managers.table.m_tbl_Quest)
        {
            if (_info.Value.bQuestType == 5)
            {
                if (completedQuestDataList.Contains(_info.Key))
                    continue;
                
                int current = 0;
                int cnt = 0;

                if (_info.Value.bQuestStartType01 != 0)
                {
                    string method = "Check" + _info.Value.bQuestStartType01.ToString();
                    if ((bool)t.GetMethod(method).Invoke(Managers.eventMgr.m_QusetMgr, new object[] { (int)_info.Value.dValueability01, (int)_info.Value.wQuestValue01 }))
                    {
                        current++;
                    }
                    cnt++;
                }

                if (_info.Value.bQuestStartType02 != 0)
                {
                    string method = "Check" + _info.Value.bQuestStartType02.ToString();
                    if ((bool)t.GetMethod(method).Invoke(Managers.eventMgr.m_QusetMgr, new object[] { (int)_info.Value.dValueability02, (int)_info.Value.wQuestValue02 }))
                    {
                        current++;
                    }
                    cnt++;
                }

                if (_info.Value.bQuestStartType03 != 0)
                {
                    string method = "Check" + _info.Value.bQuestStartType03.ToString();
                    if ((bool)t.GetMethod(method).Invoke(Managers.eventMgr.m_QusetMgr, new object[] { (int)_info.Value.dValueability03, (int)_info.Value.wQuestValue03 }))
                    {
                        current++;
                    }
                    cnt++;
                }

                // The same all-conditions rule as CheckQuestList. Eligible server indexes are
                // collected rather than sent.
                if (current != 0 && current == cnt)
                {
                    arrItem.Add((int)_info.Value.dServerIndex);
                }
            }
        }

        if(arrItem.Count != 0)
        {
            // Random.Range with int bounds excludes the maximum, so tmp is a valid index. With
            // three candidates it is 0, 1 or 2.
            int tmp = UnityEngine.Random.Range(0, arrItem.Count);
            Managers.Packet.sendQuestActive(arrItem[tmp]);            
        }
    }
}
