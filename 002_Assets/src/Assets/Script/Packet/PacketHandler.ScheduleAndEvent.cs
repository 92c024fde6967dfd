/*
 * Handles the network traffic for schedules, events, NPC objects and battle start. Each incoming
 * handler reads a packet, either through makeClass into a revPck object or by reading fields in a
 * fixed order, and then does one of three things. It writes the values into Managers.FamilyData or
 * the child entity, forwards them to the GameRoom component, or hands them to an event or entity
 * manager. Outgoing requests are built from two numeric codes plus an optional payload and sent
 * through SendPacket or sendPacket and SendPck. The monthly schedule runs as a loop: a result of 1
 * triggers sendDoNextSchedule, and the reply stores the next schedule in slot 1 to 3 and starts
 * the scene-info fade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
public partial class PacketHandler : MonoBehaviour
{
	#region Schedule
	/// <summary>
	/// Reads the packet fully before routing it, so the stream is consumed even when nothing uses
	/// it. The data reaches GameRoom.parserPocketMoney only while the current procedure state is
	/// named "GameRoom". With no current component, or in any other state, it is dropped.
	/// </summary>
	public void ParserSchedulePocketMoney(revPacket packet)
	{
		revPck_PocketMoney pck = new revPck_PocketMoney();
		packet.makeClass(pck);
		
		var currentcomponent = Managers.Procedure.CurrentComponent;
		if (currentcomponent != null)
		{
			// The cast assumes the component of the "GameRoom" state is a GameRoom. Any other
			// component type there would throw InvalidCastException.
			switch (Managers.Procedure.CurrentState.name)
			{
			case "GameRoom":
				((GameRoom)currentcomponent).parserPocketMoney(pck);
				break;
			}
		}
	}

	/// <summary>
	/// Uses the same state-gated routing as the pocket money handler and forwards to
	/// parserPreaching.
	/// </summary>
	public void ParserSchedulePreaching(revPacket packet)
	{
		revPck_Preaching pck = new revPck_Preaching();
		packet.makeClass(pck);
		
		var currentcomponent = Managers.Procedure.CurrentComponent;
		if (currentcomponent != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case "GameRoom":
					((GameRoom)currentcomponent).parserPreaching(pck);
					break;
			}
		}
	}
	
	/// <summary>
	/// Uses the same "GameRoom"-only routing and forwards to parserTalk.
	/// </summary>
	public void ParserScheduleTalk(revPacket packet)
	{
		revPck_Talk pck = new revPck_Talk();
		packet.makeClass(pck);
		
		var currentcomponent = Managers.Procedure.CurrentComponent;
		if (currentcomponent != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case "GameRoom":
					((GameRoom)currentcomponent).parserTalk(pck);
					break;
			}
		}
	}
	
	/// <summary>
	/// Stores the kill count as a child ability. The short cast keeps only the low 16 bits in the
	/// default unchecked context, so 40000 becomes -25536.
	/// </summary>
	public void ParserMonsterKillCount(revPacket packet)
	{
		revPck_MonsterKillCount pck = new revPck_MonsterKillCount();
		packet.makeClass(pck);
		Managers.DebugLog("Monster Kill Count : " + pck.dwCount.ToString());
		Managers.FamilyData.child.ability.SetAbility(EntityAbility.enumAbilityPoint.MonsterKillCount, (short)pck.dwCount);
	}
	
	/// <summary>
	/// Uses the same "GameRoom"-only routing and forwards to parserLove.
	/// </summary>
	public void ParserScheduleLove(revPacket packet)
	{
		revPck_Love pck = new revPck_Love();
		packet.makeClass(pck);
		
		var currentcomponent = Managers.Procedure.CurrentComponent;
		if (currentcomponent != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case "GameRoom":
					((GameRoom)currentcomponent).parserLove(pck);
					break;
			}
		}
	}
	
	/// <summary>
	/// Returns before reading the packet once an ending index is set. Otherwise it maps the day
	/// index to a calendar row and recomputes four availability flags against the new current date.
	/// </summary>
	public void ParserScheduleForcedDayIndex(revPacket packet)
	{
		// 아동엔딩 디버그 스킵시 게임종료가 안되는 버그수정
		if (Managers.FamilyData.dwEndingIndex > 0)
			return;
		
		revPck_DayIndex pck = new revPck_DayIndex();
		packet.makeClass(pck);
		
		var prevDate = Managers.FamilyData.child.curDate;
		
		GameTableStruct.CALENDAR_TABLE record = null;
		// When the day index has no calendar row, curDate keeps its previous value and the flags
		// below are computed against it.
		if(Managers.table.m_tbl_Calendar.TryGetValue((int)pck.dwDayIndex, out record))
		{
			Managers.FamilyData.child.curDate =  new DateTime( (int)record.wYear, (int)record.byMonth, (int)record.byDay);
		}
		
		// 소통
		DateTime dt = Managers.FamilyData.child.communicationDate.AddMonths(1);
		// Sets the flag to false when the stored date lies in an earlier year, or when one month
		// after it falls in the current year at or before the current month; otherwise it is true.
		// A stored month 3 with a current month 4 of the same year gives false. Both in month 3
		// gives true. A stored month 12 with the next year current is caught by the year test.
		Managers.FamilyData.child.bCommunication = (Managers.FamilyData.child.communicationDate.Year < Managers.FamilyData.child.curDate.Year || (dt.Year == Managers.FamilyData.child.curDate.Year && dt.Month <= Managers.FamilyData.child.curDate.Month)) ? false : true;

		// 용돈
		dt = Managers.FamilyData.child.moneyDate.AddMonths(1);	
		// Applies the same month rule to pocket money, using moneyDate.
		Managers.FamilyData.child.bPocketMoney = (Managers.FamilyData.child.moneyDate.Year < Managers.FamilyData.child.curDate.Year || (dt.Year == Managers.FamilyData.child.curDate.Year && dt.Month <= Managers.FamilyData.child.curDate.Month)) ? false : true;
		
		// 설교
		dt = Managers.FamilyData.child.preachingDate.AddMonths(1);
		// Applies the same month rule to preaching, using preachingDate.
		Managers.FamilyData.child.bPreaching = (Managers.FamilyData.child.preachingDate.Year < Managers.FamilyData.child.curDate.Year || (dt.Year == Managers.FamilyData.child.curDate.Year && dt.Month <= Managers.FamilyData.child.curDate.Month)) ? false : true;
		
		// 좌담회
		dt = Managers.FamilyData.child.manConnectionDate.AddMonths(1);
		// Applies the same month rule to manConnection, using manConnectionDate.
		Managers.FamilyData.child.bManConnection = (Managers.FamilyData.child.manConnectionDate.Year < Managers.FamilyData.child.curDate.Year || (dt.Year == Managers.FamilyData.child.curDate.Year && dt.Month <= Managers.FamilyData.child.curDate.Month)) ? false : true;
	}
	
	/// <summary>
	/// Uses the same "GameRoom"-only routing and forwards to parserScheduleRest.
	/// </summary>
	public void ParserScheduleRestMenu(revPacket packet)
	{
		revPck_RestMenu pck = new revPck_RestMenu();
		packet.makeClass(pck);

		var currentcomponent = Managers.Procedure.CurrentComponent;
		if (currentcomponent != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case "GameRoom":
					((GameRoom)currentcomponent).parserScheduleRest(pck);
					break;
			}
		}
	}
	
	/// <summary>
	/// Overwrites the child's pierroCount with the server value.
	/// </summary>
	public void ParserPierroCount(revPacket packet)
	{
		Managers.DebugLog("ParserPierroCount");
		
		revPck_PierroCount pck = new revPck_PierroCount();
		packet.makeClass(pck);
		
		Managers.FamilyData.child.pierroCount = pck.sPierroCount;
	}

	/// <summary>
	/// Copies the sick, bad and love state bytes onto the child. It refreshes the buff UI if that
	/// UI exists, then reapplies the local character's state.
	/// </summary>
	public void ParserScheduleState(revPacket packet)
	{
		Managers.DebugLog("ParserScheduleState");
		
		revPck_ScheduleState pck = new revPck_ScheduleState();
		packet.makeClass(pck);
		
		Managers.FamilyData.child.Disease = pck.bySickState;
		Managers.FamilyData.child.Misdeed = pck.byBadState;
		Managers.FamilyData.child.Love = pck.byLoveState;
		if (UIManager.Inst.ngBuff != null)
			UIManager.Inst.ngBuff.Refresh();
		
		EntityMyself myselfEntity = EntityMgr.Instance.GetEntityMySelf();
		if (myselfEntity != null)
		{
			// While bSaveStatusUpdate is true, the entity's visible state is not rebuilt, though
			// the three values above are already stored. When it runs, SetCharacterState is called
			// before the change notification.
			if (false == myselfEntity.bSaveStatusUpdate)
			{
				myselfEntity.SetCharacterState();
				myselfEntity.OnCharacterStateChanged();
			}
		}
	}
	
	/// <summary>
	/// Uses the same "GameRoom"-only routing and forwards to parserPrince.
	/// </summary>
	public void ParserSchedulePrince(revPacket packet)
	{
		Managers.DebugLog("ParserSchedulePrince");
		
		revPck_Prince pck = new revPck_Prince();
		packet.makeClass(pck);
		
		var currentcomponent= Managers.Procedure.CurrentComponent;
		if (currentcomponent != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case "GameRoom":
					((GameRoom)currentcomponent).parserPrince(pck);
					break;
			}
		}
	}
	
	/// <summary>
	/// Uses the same "GameRoom"-only routing and forwards to parserSalary.
	/// </summary>
	public void ParserScheduleSalary(revPacket packet)
	{
		Managers.DebugLog("ParserScheduleSalary");
		revPck_Salary pck = new revPck_Salary();
		packet.makeClass(pck);
		
		var currentcomponent = Managers.Procedure.CurrentComponent;
		if (currentcomponent != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case "GameRoom":
					((GameRoom)currentcomponent).parserSalary(pck);
					break;
			}
		}
	}
	
	/// <summary>
	/// Uses the same "GameRoom"-only routing and forwards to parserContribution.
	/// </summary>
	public void ParserScheduleContribution(revPacket packet)
	{
		Managers.DebugLog("ParserScheduleContribution");
		revPck_ScheduleContribution pck = new revPck_ScheduleContribution();
		packet.makeClass(pck);
		
		var currentcomponent = Managers.Procedure.CurrentComponent;
		if (currentcomponent != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case "GameRoom":
					((GameRoom)currentcomponent).parserContribution(pck);
					break;
			}
		}
	}
	
	/// <summary>
	/// Acts only when the rank differs from the stored one. The rank, job grade and education grade
	/// are updated together, and only if the family table has a row for the new rank.
	/// </summary>
	public void ParserScheduleFamilyRank(revPacket packet)
	{
		Managers.DebugLog("ParserScheduleFamilyRank");
		revPck_ScheduleFamilyRank pck = new revPck_ScheduleFamilyRank ();
		packet.makeClass(pck);
		
		Managers.DebugLog("현재 가문랭킹 : " + pck.byRank);
		
		if (Managers.FamilyData.FamilyRank != pck.byRank)
	    {
	    	GameTableStruct.PMO_FAMILY_TABLE record = null;
			if(Managers.table.m_tbl_Family.TryGetValue((int)pck.byRank, out record))
			{		
				Managers.FamilyData.FamilyRank = pck.byRank;
				Managers.FamilyData.albaRank = record.bJobGrade;
				Managers.FamilyData.eduRank = record.bEduGrade;
			}
		
			// Set whenever the rank differed, even when no table row was found. In that case
			// FamilyRank keeps its old value, so a repeat of the same packet sets the flag again.
			Managers.FamilyData.bFamilyRankUp = true;
		}
	}

	/// <summary>
	/// Records the month's stamina change as the only Stamina entry of the child's monthly stat
	/// container.
	/// </summary>
	public void ParserScheduleMonthlyStamina(revPacket packet)
	{
		Managers.DebugLog("ParserScheduleMonthlyStamina");
		revPck_ScheduleMonthlyStamina pck = new revPck_ScheduleMonthlyStamina();
		packet.makeClass(pck);
		
		Managers.DebugLog("월간 체력변화량 : " + pck.nValue);
		
		// A zero change leaves the container untouched, so any earlier Stamina entry stays in
		// place.
		if (pck.nValue != 0)
		{
			List<MonthlyStat> statList = new List<MonthlyStat>();
			statList.Add(new MonthlyStat(1, (Int16)pck.nValue)); //dwTableID=1은 체력!
			
			// Adds the entry when the key is absent and replaces the whole list when it is
			// present, so at most one stamina record is kept.
			if (Managers.FamilyData.child.monthlyStatContainer.ContainsKey(MonthlyStatType.Stamina) == false) {
				Managers.FamilyData.child.monthlyStatContainer.Add(MonthlyStatType.Stamina, statList);
			} else {
				Managers.FamilyData.child.monthlyStatContainer[MonthlyStatType.Stamina] = statList;
			}
		}
	}
	
	/// <summary>
	/// Only logs. The packet body is not read.
	/// </summary>
	public void ParserScheduleAuto(revPacket packet) 
	{
		Managers.DebugLog("ParserScheduleAuto");   
	}

	/// <summary>
	/// Only logs. The packet body is not read.
	/// </summary>
	public void ParserScheduleAutoLoad(revPacket packet) 
	{
	    Managers.DebugLog("ParserScheduleAutoLoad");   
	}
	
	/// <summary>
	/// Uses the same "GameRoom"-only routing and passes only the result byte to parserLoveResult.
	/// </summary>
	public void ParserScheduleLoveResult(revPacket packet)
	{
		Managers.DebugLog("ParserScheduleLoveResult");  
		revPck_ScheduleLoveResult pck = new revPck_ScheduleLoveResult ();
		packet.makeClass(pck);
		
		var currentcomponent = Managers.Procedure.CurrentComponent;
		if(currentcomponent != null)
		{
			switch(Managers.Procedure.CurrentState.name)
			{
				case "GameRoom":
					((GameRoom)currentcomponent).parserLoveResult(pck.byResult);
					break;
			}
		}
	}
	
	/// <summary>
	/// Copies the ending grade statistics and the best ending record from the packet into
	/// FamilyData field by field.
	/// </summary>
	public void ParserScheduleEndingGradeCount(revPacket packet)
	{
		Managers.DebugLog("ParserScheduleEndingGradeCount");
		revPck_ScheduleEndingGradeCount pck = new revPck_ScheduleEndingGradeCount ();
		packet.makeClass(pck);
		
		Managers.FamilyData.dwBonusStat = pck.dwBounsStat;
		Managers.FamilyData.wCountS = pck.wCountS;
		Managers.FamilyData.wCountA = pck.wCountA;
		Managers.FamilyData.wCountB = pck.wCountB;
		Managers.FamilyData.wCountC = pck.wCountC;
		Managers.FamilyData.wCountD = pck.wCountD;
		Managers.FamilyData.highistEndingGrade = pck.byEndingGrade;
		Managers.FamilyData.highistEndingIndex = pck.dwEndingIndex;
		Managers.FamilyData.highistEndingScore = pck.dwScore;
	}
	
	/// <summary>
	/// Reads the world ID, position ID and state in that order, which must match the packet layout.
	/// </summary>
	public void ParserScheduleObject(revPacket packet)
	{
		int WorldID = packet.ReadDWORD();
		int dwPosID = packet.ReadDWORD();
		byte state = packet.ReadBYTE();
		
		// A known world ID gets its NPC status set at once. An unknown one is queued in
		// readyNpcList with all three values.
		if(EntityMgr.Instance.ObjectMgr.ContainsKey(WorldID) == true)
		{
			// The as cast gives null for objects that are not EntityNpc, and null fails the is
			// check, so those objects are skipped without an error.
			var obj = EntityMgr.Instance.ObjectMgr[WorldID] as EntityNpc;
			if (obj is Entity)
			{
				obj.SetNpcObjStatus(state);
			}
		}
		else
		{
			EntityMgr.Instance.readyNpcList.Add(new EntityMgr.ObjectNpcInfo(WorldID, dwPosID, state));
		}
	}
	
	/// <summary>
	/// Result 0 ends the current event dialog. Any other result is ignored.
	/// </summary>
	public void ParserScheduleMeetMonster(revPacket packet)
	{
		byte resultCode = packet.ReadBYTE();
		
		if (resultCode == 0)
		{
			EventScript.DialogEnd();
		}
	}
	
	/// <summary>
	/// Does nothing during tutorial step 10 while its battle flag is set. Otherwise it sends the
	/// table ID as one DWORD.
	/// </summary>
	public void sendScheduleMeetMonster(int dwTableID)
	{
		if (Managers.FamilyData.IsTutorial(10) && Managers.FamilyData.IsTutorialBattle)
			return;
		
		sendPacket sendpck = new sendPacket(29, 61);
		sendpck.InsertDWORD(dwTableID);
		SendPck(sendpck.Data);
	}
	#endregion
	
	#region Schedule_New
	/// <summary>
	/// Stores the three monthly schedule slots, overwriting any earlier ones.
	/// </summary>
	public void ParserMonthlySchedule(revPacket packet)
	{
		Managers.DebugLog("ParserMonthlySchedule");
		revPck_MonthlySchedule pck = new revPck_MonthlySchedule();
		packet.makeClass(pck);
		
		Managers.FamilyData.dwSchedule1 = pck.dwSchedule1;
		Managers.FamilyData.dwSchedule2 = pck.dwSchedule2;
		Managers.FamilyData.dwSchedule3 = pck.dwSchedule3;
		
		Managers.DebugLog("dwSchedule 1 : " + pck.dwSchedule1);
		Managers.DebugLog("dwSchedule 2 : " + pck.dwSchedule2);
		Managers.DebugLog("dwSchedule 3 : " + pck.dwSchedule3);
	}

	/// <summary>
	/// Writes the after value into the slot chosen by byIndex and into dwCurSchedule. Values other
	/// than 1 to 3 change no slot.
	/// </summary>
	public void ParserDoNextSchedule(revPacket packet)
	{
		Managers.DebugLog("ParserDoNextSchedule");
		revPck_DoNextSchedule pck = new revPck_DoNextSchedule();
		packet.makeClass(pck);
		
		// The fade below starts after every packet, whichever case matched.
		switch (pck.byIndex)
		{
			case 1:
				Managers.FamilyData.dwSchedule1 = pck.dwScheduleAfter;
				Managers.FamilyData.dwCurSchedule = pck.dwScheduleAfter;
				Managers.DebugLog("dwSchedule 1 (Before) : " + pck.dwScheduleBefore);
				Managers.DebugLog("dwSchedule 1 (After) : " + pck.dwScheduleAfter);
			break;
			
			case 2:
				Managers.FamilyData.dwSchedule2 = pck.dwScheduleAfter;
				Managers.FamilyData.dwCurSchedule = pck.dwScheduleAfter;
				Managers.DebugLog("dwSchedule 2 (Before) : " + pck.dwScheduleBefore);
				Managers.DebugLog("dwSchedule 2 (After) : " + pck.dwScheduleAfter);
			break;
			
			case 3:
				Managers.FamilyData.dwSchedule3 = pck.dwScheduleAfter;
				Managers.FamilyData.dwCurSchedule = pck.dwScheduleAfter;
				Managers.DebugLog("dwSchedule 3 (Before) : " + pck.dwScheduleBefore);
				Managers.DebugLog("dwSchedule 3 (After) : " + pck.dwScheduleAfter);
			break;
		}
		//스케쥴 하나 떨어질때 마다 진행.
		UIManager.Inst.ngEventFade.SceneInfoStart();
	}
	
	/// <summary>
	/// Result 1 requests the next schedule and then refreshes the child's monthData by ref. Any
	/// other result only logs an error.
	/// </summary>
	public void ParserMonthlyScheduleResult(revPacket packet)
	{
		Managers.DebugLog("ParserMonthlyScheduleResult");
		revPck_MonthlyScheduleResult pck = new revPck_MonthlyScheduleResult();
		packet.makeClass(pck);
		
		Managers.DebugLog("pck.byResult(월간스케쥴) : " + pck.byResult);
		
		if (pck.byResult == 1)
		{
			// The request goes out before monthData is refreshed.
			sendDoNextSchedule();
			
			MonthData.CurrentMonthData(ref Managers.FamilyData.child.monthData);
		}
		else
		{
			Managers.DebugLogError("Monyhly Schedule Error");
		}
	}
	#endregion
	
	#region Schedule_Battle
	/// <summary>
	/// Reads six bytes in fixed order: five stage values, then byMaxArea.
	/// </summary>
	public void ParserBattleTrainingFlag(revPacket packet)
	{
		Managers.FamilyData.byStage1 = packet.ReadBYTE();
		Managers.FamilyData.byStage2 = packet.ReadBYTE();
		Managers.FamilyData.byStage3 = packet.ReadBYTE();
		Managers.FamilyData.byStage4 = packet.ReadBYTE();
		Managers.FamilyData.byStage5 = packet.ReadBYTE();
		Managers.FamilyData.byMaxArea = packet.ReadBYTE();
	}
	#endregion
	
	#region Schedule_Send
	/// <summary>
	/// Each send below passes a log label, two numeric codes and an optional payload to SendPacket.
	/// </summary>
	public void sendScheduleEnterManConnection(sendPck_EnterManConnection data)
	{
		SendPacket("sendScheduleEnterManConnection", 29, 13, data);
	}
	
	/// <summary>
	/// When ConnectedSocket2(1) is false, nothing is sent and the data is kept in pckTalkManData. A
	/// later call overwrites it, so only the latest request is held.
	/// </summary>
	public void sendScheduleTalkManConnection(sendPck_TalkManConnection data)
	{
		if (ConnectedSocket2(1) == false)
		{
			pckTalkManData = data;
			return;
		}
		
		SendPacket("sendScheduleTalkManConnection", 29, 16, data);
	}
	
	public void sendScheduleCure()
	{
		SendPacket("sendScheduleCure", 29, 17);
	}
	
	public void sendScheduleContribution()
	{
		SendPacket("sendScheduleContribution", 29, 49);
	}
	
	/// <summary>
	/// Uses the same hold-when-not-connected rule as above, keeping the data in pckDietdata. The
	/// log label includes the diet type.
	/// </summary>
	public void sendScheduleDiet(sendPck_Diet data)
	{
		if (ConnectedSocket2(1) == false)
		{
			pckDietdata = data;
			return;
		}
		
		SendPacket("sendScheduleDiet: Diet Type : " + data.byDietType, 29, 18, data);
	}
	
	/// <summary>
	/// Uses the same hold rule, keeping the data in pckPocketMoneydata.
	/// </summary>
	public void sendSchedulePocketMoney(sendPck_PocketMoney data)
	{
		if (ConnectedSocket2(1) == false)
		{
			pckPocketMoneydata = data;
			return;
		}
		
		SendPacket("sendSchedulePocketMoney", 29, 19, data);
	}
	
	/// <summary>
	/// Uses the same hold rule, keeping the data in pckPreachingdata.
	/// </summary>
	public void sendSchedulePreaching(sendPck_Preaching data)
	{
		if (ConnectedSocket2(1) == false)
		{
			pckPreachingdata = data;
			return;
		}
		
		SendPacket("sendSchedulePreaching", 29, 20, data);
	}
	
	public void sendScheduleTalk(sendPck_Talk data)
	{
		SendPacket("sendScheduleTalk", 29, 21, data);
	}
	public void sendScheduleLove(sendPck_Love data)
	{
		SendPacket("sendScheduleLove", 29, 28, data);
	}
	
	public void sendScheduleRestMenu(sendPck_ScheduleRestMenu data)
	{
		SendPacket("sendScheduleRestMenu", 29, 36, data);
	}
	
	public void sendSchedulePrince(sendPck_SchedulePrince data)
	{
		SendPacket("sendSchedulePrince", 29, 39, data);
	}
	
	public void sendScheduleSalary(sendPck_ScheduleSalary data)
	{
		SendPacket("sendScheduleSalary", 29, 40, data);
	}
	
	public void sendScheduleDataLoad()
	{
		SendPacket("sendScheduleDataLoad", 29, 54);
	}
	
	public void sendScheduleDataGet()
	{
		SendPacket("sendScheduleDataGet", 29, 55);
	}

	/// <summary>
	/// Sends with first code 89, unlike the schedule requests above.
	/// </summary>
	public void sendItemImAutoSchedule() 
	{
		SendPacket("sendItemImAutoSchedule", 89, 49);
	}

	public void sendItemAutoScheduleRollBack() 
	{
		SendPacket("sendItemAutoScheduleRollBack", 89, 50);
	}
	#endregion
		
	#region Schedule_Battle_Send
	public void sendScheduleBodyUp()
	{
  		SendPacket("sendScheduleBodyUp", 29, 41);
	}
	
   public void sendScheduleBattleTrainingState(sendPck_BattleTrainingState data)
   {
      // Includes the battle state in the log label.
      SendPacket("sendScheduleBattleTrainingState: " + data.byBattleState, 29, 23, data);
   }
		
	public void sendScheduleFirstTalk(sendPck_FirstTalk data)
	{
		SendPacket("sendScheduleFirstTalk", 29, 25, data);
	}
		
	public void sendScheduleTent(sendPck_Tent data)
	{
		SendPacket("ParserScheduleTent", 29, 26, data);
	}
	
	/// <summary>
	/// Wraps the slot number in a sendPck_TentReturn before sending.
	/// </summary>
	public void sendScheduleTentReturn(short sSlot)
	{
		sendPck_TentReturn data = new sendPck_TentReturn();
		data.sSlot = sSlot;
   		SendPacket("sendScheduleTentReturn", 29, 27, data);
	}
	
	public void sendScheduleBattleTrainingStart(sendPck_BattleTrainingStart data)
	{
		SendPacket("sendScheduleBattleTrainingStart", 29, 29, data);
	}
   /// <summary>
   /// Sends the payload under codes 29 and 33.
   /// </summary>
   public void sendScheduleBattleTrainingEnd(sendPck_BattleTrainingEnd data)
   {
      SendPacket("sendScheduleBattleTrainingEnd", 29, 33, data);
      sendPck_ScheduleEnd pck = new sendPck_ScheduleEnd();
   }
   public void sendScheduleBattleTrainingMenu(sendPck_BattleTrainingMenu data)
   {
      SendPacket("sendScheduleBattleTrainingMenu", 29, 24, data);
   }
   public void sendScheduleBattleTrainingReady(sendPck_BattleTrainingReady data)
   {
      SendPacket("sendScheduleBattleTrainingReady", 29, 34, data);
   }
	
	public void sendScheduleSpeedUp(sendPck_ScheduleSpeedUp data)
	{
		SendPacket("sendScheduleSpeedUp", 29, 43, data);
	}
		
	public void sendScheduleMiniGameResult(sendPck_ScheduleResultMiniGame data)
	{
		SendPacket("sendScheduleMiniGameResult", 29, 44, data);
	}
	
	/// <summary>
	/// Wraps the selection byte in a sendPck_ScheduleLoveResult before sending.
	/// </summary>
	public void sendScheduleLoveResult(byte bySelect)
	{
		sendPck_ScheduleLoveResult pck = new sendPck_ScheduleLoveResult();
		pck.bySelect = bySelect;
		SendPacket("sendScheduleLoveResult", 29, 57, pck);
	}
	
	public void sendMonthlySchedule(sendPck_MonthlySchedule data)
	{
		SendPacket("sendMonthlySchedule", 29, 64, data);
	}
	
	/// <summary>
	/// Raises bIsScheduleReqPck when IsNextSchedule is true; it is not cleared here. The request is
	/// sent in either case.
	/// </summary>
	public void sendDoNextSchedule()
	{
		if (Managers.FamilyData.IsNextSchedule())
		{
			bIsScheduleReqPck = true;
		}
		
		SendPacket("sendDoNextSchedule", 29, 65);
	}
	#endregion
	
	/// <summary>
	/// During tutorial step 10, event starts are dropped in battle, or when automatic scheduling is
	/// off. They are also dropped while GameField.bObjEvent is set. The packet is read only after
	/// these checks pass.
	/// </summary>
	public void ParserEventStart(revPacket packet)
	{
		// 튜토리얼 중 스킵
		if (Managers.FamilyData.IsTutorial(10))
		{
			// 전투진입시 예외
			if (Managers.FamilyData.IsTutorialBattle)
				return;
			
			// 자동데이터 다운로드중 예외
			if (EntityMyself.bAutoSchedule == false)
				return;
		}
		
		if (GameField.bObjEvent)
			return;
		
		revPck_EventStart pck = new revPck_EventStart();
		packet.makeClass(pck);
		
		Managers.eventMgr.ParserEventStart(pck);
	}
	
	/// <summary>
	/// Passes the choice to the event manager, then asks the server for fresh own-info state.
	/// </summary>
	public void ParserEventChoice(revPacket packet)
	{
		revPck_EventChoice pck = new revPck_EventChoice();
		packet.makeClass(pck);
		
		Managers.eventMgr.ParserEventChoice(pck);
		Managers.Packet.sendMyInfoStateReq();
	}
	
	/// <summary>
	/// Reads the packet and discards it.
	/// </summary>
	public void ParserEventEnd(revPacket packet)
	{
		revPck_EventEnd pck = new revPck_EventEnd();
		packet.makeClass(pck);
	}

	public void ParserEventFirstLogin(revPacket packet)
	{
		revPck_EventFirstLogin pck = new revPck_EventFirstLogin();
		packet.makeClass(pck);
		
		Managers.eventMgr.ParserEventFirstLogin(pck);
	}
	
	/// <summary>
	/// Always stores the picture value. The room picture is reapplied at once only in zone ID 2,
	/// and in other zones the stored value waits.
	/// </summary>
	public void ParserEventPicture(revPacket packet)
	{
		revPck_EventPicture pck = new revPck_EventPicture();
		packet.makeClass(pck);
		
		Managers.evnMgr.byRoomPictureValue = pck.byValue;
		
		if (Managers.Procedure.sCurZoneID == 2)
			EnvHouseCommon.SettingRoomPicture();
	}
	
	/// <summary>
	/// Reads the state and time as two DWORDs.
	/// </summary>
	public void ParserEventReview(revPacket packet)
	{
		int reviewState = packet.ReadDWORD();
		int reviewTime = packet.ReadDWORD();
		// 0 이면 리뷰가 끊겨잇음 / 1 이면 리뷰가 살아잇음
		if (reviewState == 0)
		{
			// 날짜 계산출
	        DateTime dt1 = DateTime.Parse("1970-01-01 09:00:00");			
	        // Treats reviewTime as seconds added to the fixed parsed base time. Only the date part
	        // is kept and passed together with today's local date.
	        DateTime dt2 = dt1.AddSeconds(reviewTime);
			MEventReview.SetEvent(new DateTime(dt2.Year,dt2.Month,dt2.Day),new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day));
		}
	}
	
	public void sendEventReview()
	{
		Managers.DebugLog("sendEventReview", 1);
		sendPacket sendpck = new sendPacket(87, 17);
		SendPck(sendpck.Data);
	}
	
	public void sendEventOpenReview()
	{
		Managers.DebugLog("sendEventOpenReview", 1);
		sendPacket sendpck = new sendPacket(87, 18);
		SendPck(sendpck.Data);
	}
	
	/// <summary>
	/// Returns when a reward is flagged and todayAttend is not 1. Otherwise the attendance count is
	/// passed as the day of a year-1 January date.
	/// </summary>
	public void ParserEventAttendInfo(revPacket packet)
	{
		revPck_EventAttendInfo pck = new revPck_EventAttendInfo();
		packet.makeClass(pck);
		
		if (pck.isReward != 0 && pck.todayAttend != 1)
			return;

		// DateTime rejects a count of 0 or above 31 with ArgumentOutOfRangeException.
		MEventAttendance.SetEvent(new DateTime(1, 1, (int)pck.attendCount), default(DateTime));
	}
	
	/// <summary>
	/// Reads the packet and discards it.
	/// </summary>
	public void ParserEventAttendReword(revPacket packet)
	{
		revPck_EventAttendReword pck = new revPck_EventAttendReword();
		packet.makeClass(pck);
	}
	
	/// <summary>
	/// Reads the count as one byte and encodes it the same way, with no reward check.
	/// </summary>
	public void ParserEventAttendInfoNew(revPacket packet)
	{
		byte attendCount = packet.ReadBYTE();
		
		MEventAttendance.SetEvent(new DateTime(1, 1, (int)attendCount), default(DateTime));
	}
	
	/// <summary>
	/// Builds the packet by hand with codes 114 and 53 and no payload.
	/// </summary>
	public void sendEventAttendReword()
	{
		Managers.DebugLog("sendEventAttendReword", 1);
		sendPacket sendpck = new sendPacket(114, 53);
		SendPck(sendpck.Data);
	}
	
	public void sendEventStart(sendPck_EventStart data)
	{
		SendPacket("sendEventStart", 87, 8, data);
	}
	
	public void sendEventEnd(sendPck_EventEnd data)
	{
		SendPacket("sendEventEnd", 87, 9, data);
	}
	
	public void sendEventChoice(sendPck_EventChoice data)
	{
		SendPacket("sendEventChoice", 87, 10, data);
	}


	public void sendTutorialEventBattleStart()
	{
		SendPacket("sendTutorialEventBattleStart", 87, 13);
	}
	
	public void ParserObejctStatusChange(revPacket packet)
	{
	}
	
	public void sendBoxNpcClick(sendPck_ClickBoxNpc data)
	{
		SendPacket("sendBoxNpcClick : " + data.dwSID + " npcid :" + data.dwNPCID, 104, 1, data);
	}
	
	public void ParserNpcIn(revPacket packet)
	{
	}
	
	/// <summary>
	/// Scans all managed entities in order and returns the first whose position table ID matches,
	/// or null when none does.
	/// </summary>
	private Entity FindNPC(int dwPosID)
	{
		foreach (Entity entity in EntityMgr.Instance.Mgr.Values)
		{
			if (entity.m_dwPosTblID == dwPosID)
				return entity;
		}

		return null;
	}

	public void ParserNpcOut(revPacket packet)
	{
		revPck_NpcOut pck = new revPck_NpcOut();
		packet.makeClass(pck);
		//servorRoom 에서 처리되기 때문에 여기서는 그냥 무조건 펑 하고 삭제!
		EntityMgr.Instance.DeleteEntity(pck.dwSid);
		Managers.DebugLog("ParserNpcOut sid: " + pck.dwSid, 1);
	}
	
	/// <summary>
	/// Sends two bytes: a constant 0 followed by the battle type.
	/// </summary>
	public void sendBattleStartReq(byte battletype)
	{
		Managers.DebugLog("sendBattleStartReq", 1);
		sendPacket sendpck = new sendPacket(168, 5);
		sendpck.InsertBYTE(0);
		sendpck.InsertBYTE(battletype);
		SendPck(sendpck.Data);
	}
	
	/// <summary>
	/// Routes by state name. GameBattle and GameFieldBattle use the current component directly.
	/// GameFestival looks up the GameBattle object by name instead.
	/// </summary>
	public void ParserBattleStart(revPacket packet)
	{
		Managers.DebugLog("ParserBattleStart", 1);
		revPck_BattleStart pck = new revPck_BattleStart();
		packet.makeClass(pck);
		var currentcomponent = Managers.Procedure.CurrentComponent;
		if(currentcomponent != null)
		{
			switch(Managers.Procedure.CurrentState.name)
			{
				case "GameFestival":
				GameObject goBattle = GameObject.Find("GameBattle");
				// Drops the packet when no object named "GameBattle" exists in the scene.
				if (goBattle == null)
					break;
				GameBattle GBcomponent = (GameBattle)(goBattle
					.GetComponent(typeof(GameBattle)));
				// Resets the battle before parsing, so the new start data applies to a clean
				// battle.
				GBcomponent.ResetBattle();
				GBcomponent.ParserBattleStart(pck);
				break;

			case "GameBattle":
				((GameBattle)currentcomponent).ParserBattleStart(pck);
				break;
			
			case "GameFieldBattle":
				((GameFieldBattle)currentcomponent).ParserBattleStart(pck);
				break;
			}
		}
	}
}
