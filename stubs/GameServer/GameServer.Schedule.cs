// Stand-in for the game server: the monthly schedule (a month costs a tiara), its run (success days, stat changes and pay from the schedule
// table), her condition (sick, misbehaving), the town's church and hospital, and the calendar.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	public const int ScheduleDays = 10, Faith = 7, SickSchedule = 60002, EmployerEvent = 901, Employer = 6;

	[Packet(0x1D, 64)]
	void MonthlySchedule(Conn c, revPacket packet)
	{
		var req = Read<sendPck_MonthlySchedule>(packet);
		Account a = c.account;
		int[] list = { req.dwSchedule1, req.dwSchedule2, req.dwSchedule3 };
		bool ok = a.actingPower > 0 && list.Any(s => s != 0) && list.All(s => s == 0 || Tables.Row(world.gameDir, "Schedule", s) != null);
		if (ok)
		{
			a.actingPower--;
			a.schedules = list;
			SendActingPower(c);
		}
		Reply(c, 0x1D, 63, new revPck_MonthlySchedule { dwSchedule1 = a.schedules[0], dwSchedule2 = a.schedules[1], dwSchedule3 = a.schedules[2] });
		if (ok && a.mainQuests.Count == 0) NewMainQuests(c);
		Reply(c, 0x1D, 64, new revPck_MonthlyScheduleResult { byResult = (byte)(ok ? 1 : 0) });
	}

	// The next planned schedule of the month: which slot it was in (a sick daughter spends its days ill at home instead:
	// the condition schedule SickSchedule, unless it is a rest, which her own rest list holds), then the check that lets
	// the client ask for its run.
	[Packet(0x1D, 65)]
	void DoNextSchedule(Conn c, revPacket packet)
	{
		Account a = c.account;
		int slot = Array.FindIndex(a.schedules, s => s != 0);
		if (slot < 0) return;
		int planned = a.schedules[slot];
		if (a.state.byDisease > 0 && planned / 10000 != 3) a.schedules[slot] = SickSchedule;
		a.curSchedule = a.schedules[slot];
		Reply(c, 0x1D, 3, new revPck_DayIndex { dwDayIndex = a.dayIndex });
		Reply(c, 0x1D, 65, new revPck_DoNextSchedule { byIndex = (byte)(slot + 1), dwScheduleBefore = planned, dwScheduleAfter = a.curSchedule });
		Reply(c, 0x1D, 32, new revPck_ScheduleProgressCheck { byResult = 1, byType = (byte)(a.curSchedule / 10000), byKind = (byte)(a.curSchedule % 10000 / 100), byKind2 = (byte)(a.curSchedule % 100) });
	}

	// Runs one schedule: its success rate (SuccessRate, as its card shows it) is the share of its days that succeed, and
	// a helper friend's day (after them) succeeds; the abilities grow by the table's values for the share of days that
	// succeeded (losses in full); a job pays its cost per day that succeeded, a lesson costs it per day, resting costs by
	// family rank and age. The month's last one judges her condition.
	// A field schedule takes her to the field instead (GameServer.Field.cs).
	[Packet(0x1D, 52)]
	void ScheduleProgress(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ProgressReq>(packet);
		if (FieldSchedule(c, req)) return;
		Account a = c.account;
		int id = req.byType * 10000 + req.byKind * 100 + req.byKind2;
		var row = Tables.Row(world.gameDir, "Schedule", id);
		if (row == null) return;
		int rate = a.rubySchedule ? 100 : SuccessRate(a, row);		// a month run with a ruby: every day goes well
		int success = (int)Math.Round(ScheduleDays * rate / 100f), help = a.helper != null ? 1 : 0;
		for (int i = 1; i <= 6; i++)
		{
			int ability = row.Int("byability" + i), value = row.Int("nmaxvalue" + i);
			if (ability != 0) a.AddAbility(ability, value < 0 ? value : value * (success + help) / ScheduleDays);
		}
		int cost = row.Int("wcost"), type = row.Int("bytype"), sub = req.byKind;
		if (type == 1) { cost *= success; a.AddAbility(31 + sub - 1, 1); a.AddAbility(46 + sub - 1, success > ScheduleDays / 2 ? 1 : 0); }
		else if (type == 2) { cost *= -ScheduleDays; a.AddAbility(61 + sub - 1, 1); }
		else if (type == 3 && sub == 1)
		{
			int rank = a.info == null ? 1 : Math.Max((int)a.info.byFamilyRanking, 1);
			cost = -(200 + 20 * (rank - 1) + (10 + 5 * (rank - 1)) * (a.Age - 10));
		}
		else cost *= -ScheduleDays;
		a.gold += cost;
		a.scheduleRuns[type] = a.scheduleRuns.GetValueOrDefault(type) + 1;
		if (id == SickSchedule && a.state.byDisease > 0) { a.state.byDisease = 0; SendCondition(c); }		// the days ill at home heal her
		Reply(c, 0x1D, 52, new revPck_ScheduleProgress { byType = req.byType, byKind = req.byKind, byKind2 = req.byKind2, nCost = cost,
			byDayCount = (byte)(ScheduleDays + help), byRealDayCount = ScheduleDays, dwSuccessFlag = (1 << success) - 1 | help << ScheduleDays });
		DaysOver(c, id);
		if (type == 1 && success == ScheduleDays)		// a job done well every day: its employer's event follows it
		{
			a.events.Add(EmployerEvent);
			Reply(c, 0x57, 8, new revPck_EventStart { dwEventIndex = EmployerEvent, dwNPCID = Employer, byEventNPCType = 1 });
		}
		ScheduleDone(c, type, id);
	}

	// A planned schedule's days are over: its slot is emptied and the calendar moves on; the month's last one passes the
	// days the plan left (the client ends a month on the next one's first day), ends the month's ruby run, judges her
	// condition and makes the month's changes.
	void DaysOver(Conn c, int id)
	{
		Account a = c.account;
		SetDay(a, a.dayIndex + ScheduleDays);
		int slot = Array.IndexOf(a.schedules, id);
		if (slot >= 0) a.schedules[slot] = 0;
		a.monthEnded = a.schedules.All(s => s == 0);
		var first = a.monthEnded ? Tables.Rows(world.gameDir, "Calendar").FirstOrDefault(r => r.Int("byDay") == 1 && r.Int("dwID") >= a.dayIndex) : null;
		if (first != null) SetDay(a, first.Int("dwID"));
		if (a.monthEnded) { a.rubySchedule = false; Condition(c); MonthlyStats(c); }
	}

	// Today: the calendar table's day (its key), which friends see as her date (growupM, growupD).
	void SetDay(Account a, int dayIndex)
	{
		a.dayIndex = dayIndex;
		var day = Tables.Row(world.gameDir, "Calendar", dayIndex);
		if (a.info != null && day != null) { a.info.growupM = (byte)day.Int("byMonth"); a.info.growupD = (byte)day.Int("byDay"); }
	}

	// The share of days that go well, as the schedule's card shows it (NGScheduleTooltip): for a job the mean of what
	// she has of each required ability (each up to all of it), for the rest what her stress leaves of the most (100).
	static int SuccessRate(Account a, Dictionary<string, string> row)
	{
		if (row.Int("bytype") != 1) return Math.Max(0, Math.Min(100, 100 - a.GetAbility(STRESS)));
		var shares = Enumerable.Range(1, 2).Where(i => row.Int("byreqability" + i) != 0 && row.Int("wreqvalue" + i) > 0)
			.Select(i => Math.Max(0, Math.Min(100, a.GetAbility(row.Int("byreqability" + i)) * 100 / row.Int("wreqvalue" + i)))).ToList();
		return shares.Count == 0 ? 100 : shares.Sum() / shares.Count;
	}

	// Her condition at the month's end follows her stress: sick by what it passes her stamina, misbehaving by what it
	// passes her morality (the planner warns of both, a sick daughter spends her next schedule ill at home, the hospital
	// cures her for twice her disease); a change is told to her (0x1D/10), or always when told (the status redraws its
	// buff icons on it, her stress among them).
	void Condition(Conn c, bool tell = false)
	{
		Account a = c.account;
		int stress = a.GetAbility(STRESS);
		byte disease = (byte)Math.Max(0, Math.Min(255, stress - a.GetAbility(1))), misdeed = (byte)Math.Max(0, Math.Min(255, stress - a.GetAbility(MORALITY)));
		if (!tell && disease == a.state.byDisease && misdeed == a.state.byMisdeed) return;
		a.state.byDisease = disease;
		a.state.byMisdeed = misdeed;
		SendCondition(c);
	}

	void SendCondition(Conn c)
	{
		Reply(c, 0x1D, 10, new revPck_ScheduleState { bySickState = c.account.state.byDisease, byBadState = c.account.state.byMisdeed, byLoveState = c.account.state.byLove });
	}

	// Today (asked at login), with the tiaras she has to plan a month.
	[Packet(0x1D, 3)]
	void DayIndex(Conn c, revPacket packet)
	{
		Reply(c, 0x1D, 3, new revPck_DayIndex { dwDayIndex = c.account.dayIndex });
		SendActingPower(c);
	}

	// The mini-game after a schedule: its gold, up to ten times the schedule's one-time reward.
	[Packet(0x1D, 44)]
	void ScheduleMiniGame(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ScheduleResultMiniGame>(packet);
		var row = Tables.Row(world.gameDir, "Schedule", c.account.curSchedule);
		short money = (short)Math.Max(0, Math.Min(req.wMoney, row.Int("woncereward") * 10));
		c.account.gold += money;
		Reply(c, 0x1D, 44, new revPck_ScheduleResultMiniGame { wMoney = money, wFamilyPoint = 0 });
	}

	[Packet(0x1D, 43)]
	void ScheduleSpeedUp(Conn c, revPacket packet)
	{
		Reply(c, 0x1D, 43, new revPck_ScheduleSpeedUp { byResult = (byte)(c.account.curSchedule != 0 ? 1 : 0) });
	}

	// Lifting a schedule's age limit costs 3 rubies; the flag keeps one bit per schedule type.
	[Packet(0x1D, 0x48)]
	void BreakAgeLimit(Conn c, revPacket packet)
	{
		var req = Read<sendPck_BreakAgeLimit>(packet);
		Account a = c.account;
		bool ok = a.info != null && a.info.dwRuby >= 3;
		if (ok) { a.info.dwRuby -= 3; a.info.dwBreakAgeFlag |= 1 << req.byType; SendMoney(c); }
		Reply(c, 0x1D, 0x48, new revPck_BreakAgeLimit { byResult = (byte)(ok ? 1 : 0), byType = req.byType, dwFlagValue = a.info == null ? 0 : a.info.dwBreakAgeFlag });
	}

	// Church: a donation of NGTownMenu.CHURCH_MONEY gold raises faith by NGTownMenu.CHURCH_STAT, up to 999.
	[Packet(0x1D, 49)]
	void ScheduleContribution(Conn c, revPacket packet)
	{
		Account a = c.account;
		byte result;
		if (a.gold < NGTownMenu.CHURCH_MONEY) result = (byte)GameRoom.contributionRes.enum_contribution.eNOT_ENOUGH_GOLD;
		else if (a.GetAbility(Faith) >= 999) result = (byte)GameRoom.contributionRes.enum_contribution.eMAX_ABILITY;
		else
		{
			a.gold -= NGTownMenu.CHURCH_MONEY;
			a.AddAbility(Faith, NGTownMenu.CHURCH_STAT);
			result = (byte)GameRoom.contributionRes.enum_contribution.eSUCCESS;
			SendMoney(c);
		}
		Reply(c, 0x1D, 49, new revPck_ScheduleContribution { byResult = result });
	}

	// Hospital: curing costs twice the disease; without the gold the cure fails.
	[Packet(0x1D, 17)]
	void ScheduleCure(Conn c, revPacket packet)
	{
		Account a = c.account;
		int cost = a.state.byDisease * 2;
		byte result = (byte)GameRoom.cureRes.enum_cureRes.eFAIL;
		if (a.state.byDisease > 0 && a.gold >= cost)
		{
			a.gold -= cost;
			a.state.byDisease = 0;
			result = (byte)GameRoom.cureRes.enum_cureRes.eSUCCESS;
			SendMoney(c);
			SendCondition(c);
		}
		Reply(c, 0x1D, 17, new revPck_Cure { byResult = result });
	}

	// A field's warp gate (the Warp table: the zone it leads to and where she stands there) takes her to that zone.
	[Packet(0x1D, 48)]
	void ScheduleWarp(Conn c, revPacket packet)
	{
		var warp = Tables.Row(world.gameDir, "Warp", Read<sendPck_ScheduleWarp>(packet).dwIndex);
		if (warp != null && warp.Int("byGoHomeType") == 0) EnterZone(c, (short)warp.Int("wZoneID"), warp.Int("fX"), warp.Int("fZ"));
	}

	// The helper friend chosen for this month's schedules: each schedule gets one more day that succeeds.
	[Packet(0x4A, 89)]
	void ScheduleHelpInfo(Conn c, revPacket packet)
	{
		packet.ReadBYTE();
		string friend = packet.ReadSTRING_B();
		byte rank = packet.ReadBYTE();
		c.account.helper = friend;
		var p = new sendPacket(0x4A, 89);
		p.InsertBYTE(Len(friend));
		p.InsertString(friend);
		p.InsertBYTE(rank);
		c.socket.Send(p.Data);
	}
}
