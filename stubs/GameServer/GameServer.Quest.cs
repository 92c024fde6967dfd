// Stand-in for the game server: quests (the quest table's goals checked against the world, rewards granted on the
// client's confirmation), the monthly main quests, the tutorial steps and the story events.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	public const int MainQuestGold = 100, MonthEndEvent = 900, TutorialLastStep = 10;

	Dictionary<string, string> QuestRow(int index)
	{
		return Tables.Rows(world.gameDir, "Quest").FirstOrDefault(r => r.Int("dServerIndex") == index);
	}

	// A goal's value now: 1 age, 3 schedules of a type run (0 any), 12/13 an ability, 2 an item held.
	int GoalValue(Account a, int type, int value1)
	{
		switch (type)
		{
		case 1: return a.Age;
		case 2: return a.info != null && a.info.EquipList.Exists(e => e.dwItemID == value1) ? 1 : 0;
		case 3: return value1 == 0 ? a.scheduleRuns.Values.Sum() : a.scheduleRuns.GetValueOrDefault(value1);
		case 12: case 13: return a.GetAbility(value1);
		}
		return 0;
	}

	// Re-checks every quest in progress and tells the client what changed (2 modified, 3 completed).
	void CheckQuests(Conn c)
	{
		Account a = c.account;
		foreach (revPck_CurrQuest q in a.quests.Values.Where(q => q.byState != 3).ToList())
		{
			var row = QuestRow(q.dwQuestIdx);
			bool changed = false, done = true;
			for (int n = 1; n <= 5; n++)
			{
				int type = row.Int(string.Format("bAttainType{0:00}", n));
				if (type == 0) continue;
				int value = GoalValue(a, type, row.Int(string.Format("bAttainType{0:00}Value01", n))), target = row.Int(string.Format("bAttainType{0:00}Value02", n));
				byte st = (byte)(value >= target ? 3 : 1);
				changed |= SetGoal(q, n, st, value);
				done &= st == 3;
			}
			if (done) q.byState = 3;
			if (changed || done) Reply(c, 0x65, 0x02, Copy(q, (byte)(done ? 3 : 2)));
		}
	}

	static bool SetGoal(revPck_CurrQuest q, int n, byte state, int value)
	{
		var fs = typeof(revPck_CurrQuest).GetField("byState" + n);
		var fv = typeof(revPck_CurrQuest).GetField("dwValue" + n);
		bool changed = (byte)fs.GetValue(q) != state || (int)fv.GetValue(q) != value;
		fs.SetValue(q, state);
		fv.SetValue(q, value);
		return changed;
	}

	static revPck_CurrQuest Copy(revPck_CurrQuest q, byte type)
	{
		var copy = (revPck_CurrQuest)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(q, null);
		copy.byType = type;
		return copy;
	}

	// Gives a quest whose row exists and is neither running nor done.
	void StartQuest(Conn c, int index)
	{
		Account a = c.account;
		if (QuestRow(index) == null || a.quests.ContainsKey(index) || a.completedQuests.Contains(index)) return;
		var q = new revPck_CurrQuest { dwQuestIdx = index, byState = 1 };
		a.quests[index] = q;
		Reply(c, 0x65, 0x02, Copy(q, 1));
		CheckQuests(c);
	}

	// On entering the room: the quests done and running, and the quests that need no start condition (but 1, which the
	// client keeps for the forced end).
	void SendQuests(Conn c)
	{
		Account a = c.account;
		var done = new revPck_CompletedQuest { wQuestCount = 2, wEndingCount = 2 };
		done.completedQuestList.AddRange(new[] { new revPck_CompletedQuest.CompletedBit(), new revPck_CompletedQuest.CompletedBit() });
		done.completedEndingList.AddRange(new[] { new revPck_CompletedQuest.CompletedBit(), new revPck_CompletedQuest.CompletedBit() });
		foreach (int q in a.completedQuests) done.completedQuestList[1 - (q - 1) / 32].dwBitField |= 1 << ((q - 1) % 32);
		foreach (int e in a.endings) done.completedEndingList[1 - (e - 1) / 32].dwBitField |= 1 << ((e - 1) % 32);
		Reply(c, 0x65, 0x03, done);
		foreach (revPck_CurrQuest q in a.quests.Values) Reply(c, 0x65, 0x02, Copy(q, 1));
		foreach (var row in Tables.Rows(world.gameDir, "Quest").Where(r => r.Int("bQuestStartType01") == 0 && r.Int("bQuestType") != 5 && r.Int("dServerIndex") != 1))
			StartQuest(c, row.Int("dServerIndex"));
		// the main quests, each with the count of main quests done (the quest box's count); none: an empty slot with it. Once
		// a connection: the client keeps them, and one told again shows its reward again (AddNewMainQuest)
		if (c.mainQuestsSent) return;
		c.mainQuestsSent = true;
		foreach (revPck_MainQuestInfo m in a.mainQuests.DefaultIfEmpty(new revPck_MainQuestInfo { bySlot = 1, byState = 1 }))
		{
			m.byCompleteQuestCont = (byte)a.mainQuestsDone;
			Reply(c, 0x65, 0x21, m);
		}
	}

	// Back in the room: the quests, and once the month's schedules are all run, the month's end.
	[Packet(0x1D, 42)]
	void ScheduleEnd(Conn c, revPacket packet)
	{
		SendActingPower(c);
		SendQuests(c);
		if (c.account.monthEnded) MonthEnd(c);
	}

	[Packet(0x65, 0x0B)]
	void QuestActive(Conn c, revPacket packet)
	{
		int index = packet.ReadDWORD();
		var row = QuestRow(index);
		if (row == null) return;
		for (int n = 1; n <= 3; n++)
		{
			int type = row.Int(string.Format("bQuestStartType{0:00}", n)), v1 = row.Int(string.Format("dValueability{0:00}", n)), v2 = row.Int(string.Format("wQuestValue{0:00}", n));
			if (type == 1 && !c.account.completedQuests.Contains(v2) || type == 5 && c.account.Age < v2) return;
		}
		StartQuest(c, index);
	}

	// The quest seen in the panel: no longer new.
	[Packet(0x65, 0x09)]
	void QuestDataClick(Conn c, revPacket packet)
	{
		revPck_CurrQuest q;
		if (c.account.quests.TryGetValue(packet.ReadDWORD(), out q) && q.byState == 1) { q.byState = 2; Reply(c, 0x65, 0x02, Copy(q, 2)); }
	}

	// Finishing one goal at once costs the quest's ruby price.
	[Packet(0x65, 0x06)]
	void QuestImmediate(Conn c, revPacket packet)
	{
		int index = packet.ReadDWORD(), sub = packet.ReadDWORD();
		revPck_CurrQuest q;
		int price = QuestRow(index).Int("bCompletion");
		if (!c.account.quests.TryGetValue(index, out q) || c.account.info == null || c.account.info.dwRuby < price) return;
		c.account.info.dwRuby -= price;
		SetGoal(q, sub + 1, 3, QuestRow(index).Int(string.Format("bAttainType{0:00}Value02", sub + 1)));
		bool done = Enumerable.Range(1, 5).All(n => QuestRow(index).Int(string.Format("bAttainType{0:00}", n)) == 0 || (byte)typeof(revPck_CurrQuest).GetField("byState" + n).GetValue(q) == 3);
		if (done) q.byState = 3;
		Reply(c, 0x65, 0x02, Copy(q, (byte)(done ? 3 : 2)));
	}

	[Packet(0x65, 0x01)]
	void TutorialQuestComplete(Conn c, revPacket packet)
	{
		revPck_CurrQuest q;
		if (c.account.quests.TryGetValue(packet.ReadDWORD(), out q) && q.byState != 3) { q.byState = 3; Reply(c, 0x65, 0x02, Copy(q, 3)); }
	}

	// The client showed the reward of a completed quest: the world gets it, and the quest leaves the list.
	[Packet(0x65, 0x0A)]
	void QuestConfirmReward(Conn c, revPacket packet)
	{
		int index = packet.ReadDWORD();
		Account a = c.account;
		revPck_CurrQuest q;
		if (!a.quests.TryGetValue(index, out q) || q.byState != 3) return;
		var row = QuestRow(index);
		for (int n = 1; n <= 3; n++)
			GiveReward(c, row.Int("bDropType0" + n), row.Int("dDropValue0" + n), row.Int("nRate" + n));
		a.quests.Remove(index);
		a.completedQuests.Add(index);
		Reply(c, 0x65, 0x02, Copy(q, 4));
	}

	// Reward kinds as the client shows them: 1 tiara, 2 gold, 3 ability, 4 sociality, 5 item, 6 ruby (7 roulette coins: kept
	// by the roulette). The client shows the reward and learns the new values from the server.
	void GiveReward(Conn c, int type, int value, int count)
	{
		if (type == 3) { c.account.AddAbility(value, count); Reply(c, 0x08, 0x04, c.account.state); }
		else if (type == 5) GiveReward(c, RewardType.eItem, value);
		else if (type >= 1 && type <= 6) GiveReward(c, type == 6 ? RewardType.eRuby : (RewardType)(type - 1), count);
	}

	// This month's main quests: one schedule of each kind the table has (first row of each), once, for gold.
	void NewMainQuests(Conn c)
	{
		Account a = c.account;
		foreach (var row in Tables.Rows(world.gameDir, "Schedule").Where(r => r.Int("bytype") >= 1 && r.Int("bytype") <= 3).GroupBy(r => r.Int("bytype")).Select(g => g.First()))
		{
			var m = new revPck_MainQuestInfo { bySlot = (byte)(a.mainQuests.Count + 1), byType = (byte)row.Int("bytype"), byState = 1, dwTargetIndex = row.Int("dwID"),
				dwTargetCnt = 1, byRewordType = 2, dwRewordCnt = MainQuestGold, byCompleteQuestCont = (byte)a.mainQuestsDone };
			a.mainQuests.Add(m);
			Reply(c, 0x65, 0x21, m);
		}
	}

	// A schedule was run: main quests on it count up (they complete when the month's report is seen), and quests on
	// schedules are checked.
	void ScheduleDone(Conn c, int type, int id)
	{
		foreach (revPck_MainQuestInfo m in c.account.mainQuests.Where(m => m.dwCurCnt < m.dwTargetCnt && m.dwTargetIndex == id))
		{
			m.dwCurCnt++;
			m.byState = 2;
			Reply(c, 0x65, 0x21, m);
		}
		CheckQuests(c);
	}

	// The month's schedules are all run: a new month begins (its first day, a year older at a new year), a month-end
	// reward box is due, and the month-end event, whose dialog offers the box and then shows the growth report.
	void MonthEnd(Conn c)
	{
		c.account.monthEnded = false;
		c.account.helper = null;
		Reply(c, 0x1D, 63, new revPck_MonthlySchedule());		// the month's plan is spent
		Reply(c, 0x1D, 3, new revPck_DayIndex { dwDayIndex = c.account.dayIndex });
		AgeUp(c);
		MonthlyStatsKept(c);
		ReplyBytes(c, 0x1D, 0x4A, 1);
		c.account.events.Add(MonthEndEvent);
		Reply(c, 0x57, 8, new revPck_EventStart { dwEventIndex = MonthEndEvent, dwNPCID = 0, byEventNPCType = 0 });
	}

	// The main quests still open, each with the count of main quests done (the quest box's count).
	[Packet(0x65, 0x21)]
	void MainQuestReq(Conn c, revPacket packet)
	{
		foreach (revPck_MainQuestInfo m in c.account.mainQuests)
		{
			m.byCompleteQuestCont = (byte)c.account.mainQuestsDone;
			Reply(c, 0x65, 0x21, m);
		}
	}

	// The month's growth report was seen: main quests reached are completed, pay out and leave; the others are told again.
	[Packet(0x65, 0x23)]
	void MainQuestCompleteReward(Conn c, revPacket packet)
	{
		Account a = c.account;
		foreach (revPck_MainQuestInfo m in a.mainQuests.Where(m => m.dwCurCnt >= m.dwTargetCnt).ToList())
		{
			GiveReward(c, m.byRewordType, m.dwRewordIndx, m.dwRewordCnt);
			a.mainQuests.Remove(m);
			a.mainQuestsDone++;
			m.byState = 3;
			m.byCompleteQuestCont = (byte)a.mainQuestsDone;
			Reply(c, 0x65, 0x21, m);
			Reply(c, 0x65, 0x21, new revPck_MainQuestInfo { bySlot = m.bySlot, byType = 0, byState = 1, byCompleteQuestCont = m.byCompleteQuestCont });
		}
		MainQuestReq(c, packet);		// the client cleared its main quests (DeleteMainQuestItemAll): those still open, again
	}

	// Completing a main quest at once costs a ruby.
	[Packet(0x65, 0x24)]
	void MainQuestImmediate(Conn c, revPacket packet)
	{
		byte slot = packet.ReadBYTE();
		Account a = c.account;
		revPck_MainQuestInfo m = a.mainQuests.Find(x => x.bySlot == slot);
		if (m == null || m.dwCurCnt >= m.dwTargetCnt || a.info == null || a.info.dwRuby < 1) return;
		a.info.dwRuby--;
		m.dwCurCnt = m.dwTargetCnt;
		m.byState = 3;
		Reply(c, 0x65, 0x21, m);
		m.byState = 2;
	}

	// Tutorial: byTutorialStep counts the steps done (the client plays step byTutorialStep + 1); each step is done in
	// turn, and the last one (TutorialLastStep: the tutorial is over) pays the tutorial reward.
	[Packet(0x65, 0x12)]
	void TutorialStep(Conn c, revPacket packet)
	{
		byte step = packet.ReadBYTE();
		Account a = c.account;
		bool ok = a.info != null && step == a.info.byTutorialStep + 1;
		if (ok) a.info.byTutorialStep = step;
		Reply(c, 0x65, 0x12, new revPck_TutorialStepResult { byResult = (byte)(ok ? 1 : 0), byIndex = step });
		if (ok && step == TutorialLastStep)
		{
			var reward = new revPck_TutorialReward { byRuby = 5, byTiara = 5, dwMoney = 1000 };
			a.info.dwRuby += reward.byRuby;
			a.actingPower += reward.byTiara;
			a.gold += reward.dwMoney;
			SendMoney(c);
			SendActingPower(c);
			Reply(c, 0x65, 0x13, reward);
		}
	}

	// The event after the tutorial (its first notices) counts as one step more: from the next login the marketing
	// pop-ups are no longer held back (the login holds them while byTutorialStep + 1 <= 11).
	[Packet(0x57, 16)]
	void TutorialAfterEvent(Conn c, revPacket packet)
	{
		if (c.account.info != null && c.account.info.byTutorialStep == TutorialLastStep) c.account.info.byTutorialStep++;
	}

	[Packet(0x65, 0x0D)]
	void SkipTutorial(Conn c, revPacket packet)
	{
		if (c.account.info != null) c.account.info.byTutorialStep = TutorialLastStep;
		Reply(c, 0x65, 0x0D, null);
	}

	// Story events: one started by the client (or the server) runs until the client ends it.
	[Packet(0x57, 8)]
	void EventStart(Conn c, revPacket packet)
	{
		var req = Read<sendPck_EventStart>(packet);
		c.account.events.Add(req.dwEventIndex);
		Reply(c, 0x57, 8, new revPck_EventStart { dwEventIndex = req.dwEventIndex, dwNPCID = req.dwNPCID, byEventNPCType = 1 });
	}

	// A choice in an event: its effect comes from the server's event choice table (EventChoice.txt, key event*10+choice).
	[Packet(0x57, 10)]
	void EventChoice(Conn c, revPacket packet)
	{
		var req = Read<sendPck_EventChoice>(packet);
		Account a = c.account;
		var row = Tables.Row(world.gameDir, "EventChoice", req.dwEventID * 10L + req.byChoice);
		var res = new revPck_EventChoice { dwEventIndex = req.dwEventID };
		if (row != null && a.events.Contains(req.dwEventID))
		{
			res.nMoney = row.Int("nMoney");
			if (res.nMoney != 0) GiveReward(c, RewardType.eGold, res.nMoney);
			res.dwAddItem = row.Int("dwAddItem");
			if (res.dwAddItem != 0) GiveReward(c, RewardType.eItem, res.dwAddItem);
			for (int n = 1; n <= 2; n++)
				if (row.Int("byAbility" + n) != 0)
				{
					a.AddAbility(row.Int("byAbility" + n), row.Int("sValue" + n));
					res.AbilityIndexList.Add(new UpdateAbility { byAbilityIndex = (byte)row.Int("byAbility" + n), sValue = (short)row.Int("sValue" + n) });
				}
			res.byCount = (byte)res.AbilityIndexList.Count;
			if (res.byCount > 0) Reply(c, 0x08, 0x04, a.state);
		}
		Reply(c, 0x57, 10, res);
	}

	[Packet(0x57, 9)]
	void EventEnd(Conn c, revPacket packet)
	{
		var req = Read<sendPck_EventEnd>(packet);
		bool ok = c.account.events.Remove(req.dwEventIndex);
		Reply(c, 0x57, 9, new revPck_EventEnd { dwEventIndex = req.dwEventIndex, byResult = (byte)(ok ? 1 : 0) });
	}

	// The future job chosen at creation.
	[Packet((byte)PacketHandler.PROTOCOL.HOPE, (int)ProtocolCTOS.CTOS.HOPE_PURPOSE_TYPE)]
	void HopePurpose(Conn c, revPacket packet)
	{
		byte hope = packet.ReadBYTE();
		if (c.account.info != null) c.account.info.byHopeSelect = hope;
	}
}
