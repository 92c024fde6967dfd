using System;
using System.Collections.Generic;
using UnityEngine;

// 다마고치 스케줄 관련 Dialog 연출 (진행 요청, 스케줄 씬 진입, 일자별 대사)
public class ScheduleDialog
{
	public ScheduleType scheduleType;
	public int nTableIdx;
	public int nDietCost;
	public int nDayCount;
	public int nRealDayCount;
	public int dwSuccessFlag;

	// 아르바이트/교육 나이 제한
	public static int GetScheduleAge(byte type, byte subType)
	{
		if (type != (byte)ScheduleType.Arbeit)
			return 10;
		if (subType >= (byte)AlbaSubType.Hof)
			return 15;
		if (subType >= (byte)AlbaSubType.Hunter)
			return 12;
		return 10;
	}

	// 수행 횟수 (능력치 houseworkCount.. / scienceCount..)
	public static int GetScheduleCount(int index)
	{
		int type = index / 10000;
		int subType = index % 10000 / 100;
		if (subType < 1)
			return 0;
		if (type == (int)ScheduleType.Arbeit)
			return Convert.ToInt32(Managers.FamilyData.child.ability.GetAbility(AbilityType.houseworkCount + subType - 1));
		if (type == (int)ScheduleType.Edu)
			return Convert.ToInt32(Managers.FamilyData.child.ability.GetAbility(AbilityType.scienceCount + subType - 1));
		return 0;
	}

	// 가문 랭크별 스케줄 등급: (rank-1)*10 + grade
	public static byte GetScheduleType(byte byType, byte bySubType)
	{
		int grade = byType == (byte)ScheduleType.Arbeit ? Managers.FamilyData.albaRank : Managers.FamilyData.eduRank;
		return (byte)((Managers.FamilyData.FamilyRank - 1) * 10 + Mathf.Max(1, grade));
	}

	public void sendPckSchedule(byte byType, byte byKind, byte byKind2)
	{
		sendPck_ProgressReq pck = new sendPck_ProgressReq();
		pck.byType = byType;
		pck.byKind = byKind;
		pck.byKind2 = byKind2;
		if (byType == 5)	// 필드 스케줄 (50000 + ..): 서버가 필드로 데려간다
			Managers.evnMgr.StartFieldDays();
		Managers.Packet.sendReqSchedule(pck);
	}

	// 방에서 보낸 날들의 끝: 다음 스케줄이 없으면 (달의 끝) 스케줄 씬에서 돌아올 때처럼 (GameSchedule.GoMainRoom) 방에 다시
	// 들어간다 (페이드가 걷히고, 방은 서버에 돌아왔다고 알려 달의 끝을 받는다)
	static void funcRoomScheduleEnd()
	{
		bool bRoom = Managers.Procedure.CurrentStateType == typeof(GameRoom);	// 스케줄 씬에서 이어졌으면 그 씬이 방으로 돌아간다
		GameSchedule.funcScheduleEnd();
		if (bRoom && !Managers.FamilyData.IsNextSchedule())
			Managers.Procedure.ZoneChange(2, 0);
	}

	public static string GetDialogName(int index)
	{
		int subType = index % 10000 / 100;
		switch ((ScheduleType)(index / 10000))
		{
		case ScheduleType.Arbeit: return "Alba_" + (AlbaSubType)subType;
		case ScheduleType.Edu: return "Edu_" + (EduSubType)subType;
		}
		return "Schedule_" + index;
	}

	public void parserScheduleSet(revPck_ScheduleProgress pck)
	{
		nTableIdx = pck.byType * 10000 + pck.byKind * 100 + pck.byKind2;
		scheduleType = (ScheduleType)pck.byType;
		nDietCost = pck.nDietCost;
		nDayCount = pck.byDayCount;
		nRealDayCount = pck.byRealDayCount;
		dwSuccessFlag = pck.dwSuccessFlag;

		// 휴식 등은 방에서 대사만 진행하고, 그 날들이 지나면 다음 스케줄 (컨디션 스케줄 60002.. 은 GameSchedule 에서 AddDays 로 날을 보낸다)
		if (scheduleType != ScheduleType.Arbeit && scheduleType != ScheduleType.Edu && nTableIdx <= 60001)
		{
			for (int i = 1; i < nRealDayCount; i++)
				Managers.FamilyData.child.AddDate();
			Managers.uiDialog.SetDialog(GetDialogName(nTableIdx), DialogExcuteType.AddExcute);
			Managers.uiDialog.SetDialogEndFunc(funcRoomScheduleEnd);
			return;
		}

		List<Dialog> list = DialogDefine.GetData(GetDialogName(nTableIdx));
		if (nTableIdx <= 60001)
		{
			SetStatusAccrual();
			list.Add(new Dialog(1, DialogDataType.Function, "ScheduleStart", 0f));
			list.Add(new Dialog(1, DialogDataType.Function, "Schedule/Days", 0f));
			list.Add(new Dialog(1, DialogDataType.Function, "ScheduleEnd", 0f));
		}
		list.Add(new Dialog(1, DialogDataType.Function, "Schedule/Result", 0f));

		// 씬 로딩 후 GameSchedule 에서 StartDialog
		Managers.uiDialog.active = true;
		Managers.uiDialog.szDialogType = GetDialogName(nTableIdx);
		Managers.uiDialog.dialog = list;
		Managers.uiDialog.dialogPause = true;

		AssetBundleManager.Instance.LoadScene(GetSceneName(nTableIdx));
		GameSchedule gs = Managers.Procedure.CurrentComponent as GameSchedule;
		if (gs != null && gs.bNextScheduleStart)
			gs.InitNextSchedule();
		else
			gs = (GameSchedule)Managers.Procedure.SetState(typeof(GameSchedule));
		gs.SetFriendHelp(nDayCount, nRealDayCount);
	}

	// 상태창이 일한 날(일요일 말고)마다 나눠 올려 보여 줄 능력치 변화: 표의 최대치를 성공한 날(도우미 날 포함) 만큼, 잃는 것은
	// 다 (서버가 셈하는 대로). 시작 값은 지금 값 (새 능력치를 받기 전), 반올림해 보이도록 0.5 를 더해 둔다
	void SetStatusAccrual()
	{
		GameTableStruct.SCHEDULE_TABLE tbl;
		if (UIManager.Inst.ngStatus == null || !Managers.table.m_tbl_Schedule.TryGetValue(nTableIdx, out tbl))
			return;
		int success = nDayCount - nRealDayCount, days = 0;
		for (int i = 0; i < nDayCount; i++)
		{
			if (i < nRealDayCount && ((dwSuccessFlag >> i) & 1) != 0)
				success++;
			if (i >= nRealDayCount || Managers.FamilyData.child.curDate.AddDays(i).DayOfWeek != DayOfWeek.Sunday)
				days++;
		}
		byte[] types = { tbl.byability1, tbl.byability2, tbl.byability3, tbl.byability4, tbl.byability5, tbl.byability6 };
		int[] values = { tbl.nmaxvalue1, tbl.nmaxvalue2, tbl.nmaxvalue3, tbl.nmaxvalue4, tbl.nmaxvalue5, tbl.nmaxvalue6 };
		List<UIAbility> list = new List<UIAbility>();
		for (int n = 0; n < types.Length; n++)
		{
			if (types[n] == 0)
				continue;
			int total = values[n] < 0 ? values[n] : values[n] * success / Mathf.Max(1, nRealDayCount);
			list.Add(new UIAbility { name = Ability.GetAbilityString(types[n]), byAbilityType = types[n], value = Convert.ToInt32(Managers.FamilyData.child.ability.GetAbility(types[n])) + 0.5f,
				dailyDelta = days > 0 ? (float)total / days : 0f });
		}
		UIManager.Inst.ngStatus.SetScheduleData(list, null);
	}

	// 컨디션 스케줄(아프거나 지쳐서 쉬는 날들)은 배경 없이 날만 보낸다
	public static string GetSceneName(int index)
	{
		if (index > 60001)
			return "Empty";
		int subType = index % 10000 / 100;
		if (index / 10000 == (int)ScheduleType.Arbeit)
			return "PMO_AR_" + (AlbaSubType)subType;
		return "PMO_ED_" + (EduSubType)subType;
	}

	// 대사의 Schedule/.. 함수 (GameSchedule 에서)
	public void SetScheduleDialog(string[] args)
	{
		GameSchedule gs = Managers.Procedure.CurrentComponent as GameSchedule;
		if (args.Length > 1 && args[1] == "Days")
		{
			List<Dialog> days = new List<Dialog>();
			DateTime date = Managers.FamilyData.child.curDate;
			int success = 0;
			for (int i = 0; i < nDayCount; i++)		// 도우미 친구가 더한 날(nRealDayCount 부터)은 달력의 날이 아니다
			{
				bool bSuccess = ((dwSuccessFlag >> i) & 1) != 0;
				string func;
				if (i < nRealDayCount && date.AddDays(i).DayOfWeek == DayOfWeek.Sunday)
					func = "Sunday";
				else if (scheduleType == ScheduleType.Arbeit)
					func = bSuccess ? "Success" : "Failure";
				else
					func = "NextEdu";
				if (bSuccess)
					success++;
				days.Add(new Dialog(1, DialogDataType.Function, func, 0f));
				days.Add(new Dialog(1, DialogDataType.Delay, string.Empty, 0.3f));
			}
			if (scheduleType == ScheduleType.Edu)
				days.Add(new Dialog(1, DialogDataType.Function, success * 2 > nRealDayCount ? "EduSuccess" : "EduFail", 0f));
			Managers.uiDialog.InsertData(days);
		}
		else if (args.Length > 1 && args[1] == "Result" && gs != null)
		{
			gs.funcScheduleResult(1);
		}
		Managers.uiDialog.NextData();
	}
}
