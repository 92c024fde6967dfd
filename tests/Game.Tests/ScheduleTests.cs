using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Schedules, quests and events (1:1-1:4, 1:39, 3:30-3:35, 2:31, 2:33-2:36, 3:1-3:4, 0:48, 0:53), run as the player
// runs them from her room.
public class ScheduleTests : GameTest
{
	// The planner's card of a schedule (its name label is what the player reads).
	internal static string Card(int key)
	{
		NGScheduleItem item = UnityEngine.Object.FindObjectsOfType<NGScheduleItem>().First(i => i.nScheduleIndex == key && i.gameObject.activeInHierarchy);
		return item.transform.parent.name + "/" + item.name + "/BG";
	}

	// Opens the planner from the calendar and plans the schedules in turn.
	internal static void Plan(params int[] keys)
	{
		Player.Click("Status_Anchor(Clone)/Calendar");
		Assert.True(UIManager.Inst.ngMonthlySchedule.gameObject.activeSelf);
		foreach (int key in keys)
		{
			Player.Click(key < 20000 ? "Menu/Alba" : key < 30000 ? "Menu/Edu" : "Menu/Rest");
			Player.Click(Card(key));
			Player.Click("MonthlySchedule_Panel(Clone)/Back");
		}
		Player.Click("Menu/Confirm");
	}

	static string Delta(int ability) { return Player.Find("Abilities/Grid/AbilityType" + ability.ToString("00")).transform.Find("Delta").GetComponent<UILabel>().text; }

	// A month of a dance lesson, school and the farm job: a tiara spent (the status counts down to the next, which comes
	// back on its time), her abilities change as the tables say and the report adds up what the month cost and paid.
	// Launched again, the calendar and the quest box are as they were.
	[Fact]
	public void AMonthOfThreeSchedulesEndsInAGrowthReportOfTheTablesChanges()
	{
		Account a = EnterRoom(dataDir);
		int gold = int.Parse(Label("StatusGold_text"), System.Globalization.NumberStyles.AllowThousands);
		Plan(20101, 20201, 10101);
		Assert.Equal(string.Format(GameText(15053), gold), Label("MonthlySchedule_Popup(Clone)/NoMoney/Top"));	// lessons and a job on little gold: warned
		Player.Click("MonthlySchedule_Popup(Clone)/OK");
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Assert.True(Until(() => Label("StatusTiarra_text").StartsWith("09:5"), 5f));
		lock (Player.server.world) a.tiaraAt = DateTime.Now;		// ten minutes on
		Assert.True(Until(() => Label("StatusTiarra_text") == "MAX", 5f));
		Assert.True(Until(() => a.rewardOffer != null, 120f));
		int[] box = a.rewardOffer[0];
		Assert.True(MonthEnd());
		Assert.Equal((int)UIManager.NGType.ScheduleResult * 1000, UIManager.Inst.ngScheduleResult.GetComponent<UIPanel>().depth);	// laid over the others once, however often the schedule is entered
		// dance: grace +10, charm +5, stamina -5, stress +12; school goes well on 88% of its days (her stress 12): 9 days of
		// intelligence +10, stamina -3; the farm job asks stamina 50 / strength 30 and she has 22 / 20 (44% and 66%: 6 days
		// of 10 go well), so stamina and strength +5*6/10, grace -2
		Assert.Equal(new[] { "-5", "+3", "+9", "+8", "+5" }, Enumerable.Range(1, 5).Select(Delta).ToArray());
		Assert.Equal(new short[] { 25, 23, 29, 28, 25 }, a.state.arState4.Take(5).ToArray());
		Assert.Equal(new DateTime(1210, 5, 1), Managers.FamilyData.child.curDate);
		Assert.Equal("4월 성장보고서", Player.Find("NGMonthlyResult(Clone)/Title").GetComponent<UILabel>().text);
		Player.Wait(3f);		// the lessons cost 500 and 400; the farm's mini-game paid 600, the lesson's quest 200, the month's two main quests 100 each, the box its gold
		int[] money = new[] { "Income", "Expenditure", "Sum" }.Select(n => int.Parse(Label("NGMonthlyResult(Clone)/" + n))).ToArray();
		int boxGold = box[0] == 1 ? box[1] : 0;
		Assert.Equal(new[] { 1000 + boxGold, -900, 100 + boxGold }, money);
		Assert.Equal(a.gold.ToString("N0"), Label("StatusGold_text"));
		Assert.Equal(gold + money[2], int.Parse(Label("StatusGold_text"), System.Globalization.NumberStyles.AllowThousands));		// the month's whole change of her gold
		Player.Click("NGMonthlyResult(Clone)/Close");
		Player.Wait(3f);
		Assert.Equal("퀘스트 보상 상자 : 2 / 10", UIManager.Inst.ngQuest.labelQuestReword.text);		// the dance's and the farm's
		Restart(dataDir);
		Assert.Equal("토", Label("CalendarWeek"));
		Assert.Equal("퀘스트 보상 상자 : 2 / 10", UIManager.Inst.ngQuest.labelQuestReword.text);
	}

	// 1:2: the planner's quest tab shows the schedules of the month's main quests; a tap on one plans it. A month of that
	// one rest, run in her room, ends on the next month's first day with its box and report; her stress stays at 0 (blood type O
	// changes nothing at the month's end).
	[Fact]
	public void TheQuestTabListsTheMainQuestsSchedulesToPlan()
	{
		Account a = EnterRoom(dataDir, w => { w.info.blood = 3; foreach (var (type, id) in new[] { (2, 20201), (1, 10101), (3, 30101) }) w.mainQuests.Add(new revPck_MainQuestInfo { bySlot = (byte)(w.mainQuests.Count + 1), byType = (byte)type, byState = 1, dwTargetIndex = id, dwTargetCnt = 1 }); });
		Player.Click("Status_Anchor(Clone)/Calendar");
		Player.Click("Menu/Quest");
		Transform tab = Player.Find("MonthlySchedule_Panel(Clone)/Quest").transform;
		Assert.Equal(new[] { "농장 아르바이트", "봄 바다 여행", "학교(초급)" }, tab.GetComponentsInChildren<UILabel>().Where(l => l.name == "Name").Select(l => l.text).OrderBy(n => n).ToArray());
		Player.Click("Quest/ScheduleItemRest(Clone)(Clone)/BG");
		Assert.Equal("Sch_Rest", Player.Find("MonthlySchedule_Panel(Clone)/Calendar/Day1").GetComponent<UISprite>().spriteName);
		Player.Click("MonthlySchedule_Panel(Clone)/Back");
		Player.Click("Menu/Confirm");
		Player.Click("MonthlySchedule_Popup(Clone)/OK");		// little gold: go on all the same
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Assert.True(MonthEnd());
		Assert.Equal(new DateTime(1210, 5, 1), Managers.FamilyData.child.curDate);
		Transform stress = Player.Find("Status_Anchor(Clone)/Other").GetComponentsInChildren<UILabel>().First(l => l.name == "Label" && l.text == "스트레스").transform.parent;
		Assert.Equal(new[] { "0", "0" }, new[] { stress.Find("Value").GetComponent<UILabel>().text, a.GetAbility(10).ToString() });
	}

	// The calendar table's key of the first of a month in her first years.
	static int FirstOf(int month) { return Tables.Rows(Player.server.world.gameDir, "Calendar").First(r => r.Int("byMonth") == month && r.Int("byDay") == 1).Int("dwID"); }

	// The names on the planner's rest list as it opens.
	static string[] RestList()
	{
		Player.Click("Status_Anchor(Clone)/Calendar");
		Player.Click("Menu/Rest");
		string[] names = Player.Find("MonthlySchedule_Panel(Clone)/Rest").GetComponentsInChildren<NGScheduleItem>().Select(i => i.uiLabelName.text).ToArray();
		Player.Click("MonthlySchedule_Panel(Clone)/Back");
		return names;
	}

	// Runs the planned month (past the planner's warnings) to its report and closes it.
	static void RunMonth()
	{
		while (Shown("MonthlySchedule_Popup(Clone)/OK")) Player.Click("MonthlySchedule_Popup(Clone)/OK");
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Assert.True(MonthEnd());
		Player.Click("NGMonthlyResult(Clone)/Close");
		Player.Wait(2f);
		if (Shown("SpecialPurchase(Clone)/GiveUp")) Player.Click("SpecialPurchase(Clone)/GiveUp");
	}

	// 1:1: the rest list holds a rest, free time and the trips of her month's season, and every list the schedules of the
	// family's rank (their keys move by 10 a rank): a rest run in autumn, winter and, at the second rank, summer, with
	// dance and the farm. Opened again after a month, the lesson list is laid out afresh: each lesson once, its own count.
	[Fact]
	public void TheListsFollowTheSeasonAndTheFamilysRank()
	{
		Account a = EnterRoom(dataDir, w => { w.dayIndex = FirstOf(11); w.gold = 5000; w.actingPower = 5; });
		Assert.Equal(new[] { "휴식", "자유 행동", "가을 바다 여행", "가을 산 여행" }, RestList());
		Plan(20101, 30103);
		RunMonth();
		Assert.Equal(new DateTime(1210, 12, 1), Managers.FamilyData.child.curDate);
		Player.Click("Status_Anchor(Clone)/Calendar");
		Player.Click("Menu/Edu");
		NGScheduleItem[] lessons = Player.Find("MonthlySchedule_Panel(Clone)/Edu").GetComponentsInChildren<NGScheduleItem>().Where(i => i.nScheduleIndex != 0).ToArray();
		Assert.Equal(new[] { 20101, 20201 }, lessons.Select(i => i.nScheduleIndex).OrderBy(k => k).ToArray());
		Assert.Equal(new[] { "횟수: 1", "횟수: 0" }, lessons.OrderBy(i => i.nScheduleIndex).Select(i => i.uiLabelCount.text).ToArray());
		Player.Click("MonthlySchedule_Panel(Clone)/Back");
		Plan(30104);
		RunMonth();
		Assert.Equal(new DateTime(1211, 1, 1), Managers.FamilyData.child.curDate);
		Assert.Equal(11, Managers.FamilyData.child.age);		// a year older at the new year: her year is 1200 + her age, as a friend's room reads it
		Assert.Equal(2, a.scheduleRuns[3]);

		lock (Player.server.world) { a.dayIndex = FirstOf(7); a.info.byFamilyRanking = 2; a.info.fFamilyPoint = 1000; }
		Restart(dataDir);
		Plan(20112, 10112, 30112);
		RunMonth();
		Assert.Equal(new[] { 2, 1, 3 }, new[] { a.GetAbility(61), a.GetAbility(31), a.scheduleRuns[3] });		// dance's and the farm's counts, the rests
	}

	// A sick daughter (her disease 10 or more) plans from the sick list, and a misbehaving one from hers (the rest list
	// and a time of good behaviour); each rest eases her condition by what its row changes (the month's end judges it).
	[Fact]
	public void ASickAndAMisbehavingDaughterRestFromTheirOwnLists()
	{
		Account a = EnterRoom(dataDir, w => { w.info.blood = 3; w.gold = 5000; w.actingPower = 5; w.state.arState4[9] = 50; w.state.arState4[0] = 20; w.state.arState4[5] = 0; w.state.byDisease = 30; w.state.byMisdeed = 50; });
		Assert.Equal(new[] { "요양", "온천 요양", "약초 치료" }, RestList());
		Plan(30301);
		RunMonth();
		Assert.Equal(30301, Managers.scheduleDialog.nTableIdx);		// rested as planned, not ill at home
		Assert.Equal(new byte[] { 0, 0 }, new[] { a.state.byDisease, Managers.FamilyData.child.Disease });		// stress 20, stamina 20 + 20 * 5 / 10
		Assert.Equal(new byte[] { 20, 20 }, new[] { a.state.byMisdeed, Managers.FamilyData.child.Misdeed });
		Assert.Equal(new[] { "휴식", "자유 행동", "봄 바다 여행", "봄 산 여행", "근신" }, RestList());
		Plan(30201);
		RunMonth();
		Assert.Equal(new byte[] { 0, 0 }, new[] { a.state.byMisdeed, Managers.FamilyData.child.Misdeed });		// stress 10, morality 15 * 8 / 10
	}

	// 2:31: the planner's last step lists her Kakao friends who play, with what each one's help adds; the one she ticks
	// helps the month's schedules, and then rests for 12 hours.
	[Fact]
	public void TheTickedFriendHelpsTheMonthsSchedules()
	{
		Account friend = null;
		string name = "도움" + Guid.NewGuid().ToString("N").Substring(0, 4);
		Account a = EnterRoom(dataDir, me =>
		{
			friend = Player.server.world.GetOrCreate(new System.Random().Next(100000000, 999999999).ToString());
			friend.info = new revPck_MyInfoCharacter { szCFamilyName = name, parentName = name, childName = "소피아", childAge = 12, byFamilyRanking = 2 };
			KakaoFriend(dataDir, friend.id, name);
			me.gold = 5000;
		});
		Plan(10101, 20201, 30101);
		string row = "Friend/" + Player.Find("MonthlySchedule_Panel(Clone)/Friend").GetComponentsInChildren<NGFriend>().Single(f => f.szFamilyName == name).name;
		Assert.Equal("도와주면 스케줄 성공 2회", Label(row + "/Tooltip"));
		Player.Click(row);
		Assert.True(Shown(row + "/Check"));
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Assert.True(Until(() => a.helper == friend.id, 5f));
		Assert.Equal(friend.id, Managers.FriendsData.curHelpFriendId);
		Assert.True(MonthEnd());
		Player.Click("NGMonthlyResult(Clone)/Close");
		Player.Wait(1f);
		Plan(20201);		// next month she has helped already: greyed out for 12 hours
		Assert.StartsWith("11:59:", Label(row + "/Disable/Time"));
	}

	[Fact]
	public void PlanningWithAnEmptySlotAndLittleGoldWarns()
	{
		EnterRoom(dataDir);
		Plan(0, 20101, 20201);		// a blank card first (a job the table lacks): it plans nothing
		Assert.Equal("Sch_Dance", Player.Find("MonthlySchedule_Panel(Clone)/Calendar/Day1").GetComponent<UISprite>().spriteName);
		Assert.True(Player.Find("MonthlySchedule_Popup(Clone)/NoMoney").activeInHierarchy);
		Assert.Equal(new[] { string.Format(GameText(15053), Managers.FamilyData.gold), GameText(15054) },
			new[] { Label("MonthlySchedule_Popup(Clone)/NoMoney/Top"), Label("MonthlySchedule_Popup(Clone)/NoMoney/Mid") });
		Assert.Null(Player.Find("MonthlySchedule_Panel(Clone)/Start"));
	}

	[Fact]
	public void AQuestOnALessonPaysItsRewardOnceTheLessonIsRun()
	{
		Account a = EnterRoom(dataDir);
		Assert.True(Until(() => a.quests.ContainsKey(5), 5f));		// given on entering the room
		int gold = a.gold;
		Plan(20201);
		Player.Click("MonthlySchedule_Popup(Clone)/OK");		// little gold: go on all the same
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Assert.True(Until(() => a.completedQuests.Contains(5), 120f));
		Assert.Equal(gold - 400 + 200, a.gold);		// ten days of the lesson at 40, the quest's 200 gold
		Assert.Contains("퀘스트 보상", Player.Show());
		Assert.True(Until(() => Label("StatusGold_text") == a.gold.ToString("N0"), 5f));
		Assert.True(Until(() => a.quests.ContainsKey(6), 5f));		// its follow-up starts once it is done
	}

	// The run of a job: each day goes well while she meets its requirement (here half of its strength 40), the job pays its
	// 30 gold a day that went well and its abilities grow by that share; a helper friend adds a day that goes well.
	[Fact]
	public void AJobGoesWellForTheShareOfItsRequirementSheMeets()
	{
		using (var c = new RawClient())
		{
			lock (Player.server.world) { c.account.state.arState4[1] = 20; c.account.gold = 0; }
			c.Send(0x1D, 52, new sendPck_ProgressReq { byType = 1, byKind = 10, byKind2 = 1 });
			var run = c.Next<revPck_ScheduleProgress>(0x1D, 52);
			Assert.Equal(0x1F, run.dwSuccessFlag);
			Assert.Equal(150, run.nCost);
			Assert.Equal(150, c.account.gold);
			Assert.Equal(22, c.account.GetAbility(2));		// strength +5 for 5 days of 10
			Assert.Equal(1, c.account.GetAbility(40));		// times she did the hunter's job

			c.Send(0x4A, 89, null, p => { p.InsertBYTE(6); p.InsertString("friend"); p.InsertBYTE(1); });
			c.Next(0x4A, 89);
			c.Send(0x1D, 52, new sendPck_ProgressReq { byType = 1, byKind = 10, byKind2 = 1 });
			run = c.Next<revPck_ScheduleProgress>(0x1D, 52);
			Assert.Equal(run.byRealDayCount + 1, run.byDayCount);
			Assert.Equal(25, c.account.GetAbility(2));		// 22 is 0.55 of 40: 6 days, and the friend's: +5*7/10
		}
	}

	[Fact]
	public void AMonthIsPlannedOnlyWithATiaraAndKnownSchedules()
	{
		using (var c = new RawClient())
		{
			c.Send(0x1D, 64, new sendPck_MonthlySchedule { dwSchedule1 = 20101, dwSchedule2 = 99999 });
			Assert.Equal(0, c.Next<revPck_MonthlyScheduleResult>(0x1D, 64).byResult);
			lock (Player.server.world) c.account.actingPower = 0;
			c.Send(0x1D, 64, new sendPck_MonthlySchedule { dwSchedule1 = 20101 });
			Assert.Equal(0, c.Next<revPck_MonthlyScheduleResult>(0x1D, 64).byResult);
			lock (Player.server.world) c.account.actingPower = 1;
			c.Send(0x1D, 64, new sendPck_MonthlySchedule { dwSchedule1 = 20101, dwSchedule3 = 30101 });
			Assert.Equal(1, c.Next<revPck_MonthlyScheduleResult>(0x1D, 64).byResult);
			Assert.Equal(0, c.account.actingPower);
			c.Send(0x1D, 65);
			var next = c.Next<revPck_ScheduleProgressCheck>(0x1D, 32);
			Assert.Equal(new byte[] { 1, 2, 1, 1 }, new[] { next.byResult, next.byType, next.byKind, next.byKind2 });
		}
	}

	// The town: the church takes 200 gold for 20 faith; the hospital cures for twice the disease.
	[Fact]
	public void ChurchAndHospitalTakeTheirGold()
	{
		using (var c = new RawClient())
		{
			lock (Player.server.world) { c.account.gold = 100; c.account.state.byDisease = 40; }
			c.Send(0x1D, 49);
			Assert.Equal((byte)GameRoom.contributionRes.enum_contribution.eNOT_ENOUGH_GOLD, c.Next<revPck_ScheduleContribution>(0x1D, 49).byResult);
			c.Send(0x1D, 17);
			Assert.Equal((byte)GameRoom.cureRes.enum_cureRes.eSUCCESS, c.Next<revPck_Cure>(0x1D, 17).byResult);
			Assert.Equal(20, c.account.gold);
			Assert.Equal(0, c.account.state.byDisease);
			lock (Player.server.world) c.account.gold = 500;
			c.Send(0x1D, 49);
			Assert.Equal((byte)GameRoom.contributionRes.enum_contribution.eSUCCESS, c.Next<revPck_ScheduleContribution>(0x1D, 49).byResult);
			Assert.Equal(new[] { 300, 20 }, new[] { c.account.gold, c.account.GetAbility(7) });
		}
	}

	// An event's choice has the effect of the event choice table, only while the event runs.
	[Fact]
	public void AnEventChoiceTakesEffectWhileItsEventRuns()
	{
		using (var c = new RawClient())
		{
			c.Send(0x57, 10, new sendPck_EventChoice { dwEventID = 901, byChoice = 1 });
			Assert.Equal(0, c.Next<revPck_EventChoice>(0x57, 10).nMoney);
			c.Send(0x57, 8, new sendPck_EventStart { dwEventIndex = 901, dwNPCID = 2 });
			c.Next(0x57, 8);
			c.Send(0x57, 10, new sendPck_EventChoice { dwEventID = 901, byChoice = 1 });
			var choice = c.Next<revPck_EventChoice>(0x57, 10);
			Assert.Equal(100, choice.nMoney);
			Assert.Equal(5, choice.AbilityIndexList.Single(x => x.byAbilityIndex == 6).sValue);
			Assert.Equal(new[] { 100, 5 }, new[] { c.account.gold, c.account.GetAbility(6) });
			c.Send(0x57, 9, new sendPck_EventEnd { dwEventIndex = 901 });
			Assert.Equal(1, c.Next<revPck_EventEnd>(0x57, 9).byResult);
		}
	}

	// 3:4: the login's event list opens the world's sale event for the event's days.
	[Fact]
	public void TheSaleEventRunsForTheWorldsDays()
	{
		EnterRoom(dataDir);
		Assert.True(MEventSalesPromotion.eventActive);
		Assert.Equal((Player.server.world.eventStart, Player.server.world.eventEnd), (MEventSalesPromotion.startDate, MEventSalesPromotion.endDate));
	}

	// The tutorial's steps go one after another; the last pays its reward.
	[Fact]
	public void TheTutorialsLastStepPaysItsReward()
	{
		using (var c = new RawClient())
		{
			lock (Player.server.world) c.account.info.byTutorialStep = GameServer.TutorialLastStep - 1;
			c.Send(0x65, 0x12, null, p => p.InsertBYTE(3));
			Assert.Equal(0, c.Next<revPck_TutorialStepResult>(0x65, 0x12).byResult);
			c.Send(0x65, 0x12, null, p => p.InsertBYTE(GameServer.TutorialLastStep));
			Assert.Equal(1, c.Next<revPck_TutorialStepResult>(0x65, 0x12).byResult);
			var reward = c.Next<revPck_TutorialReward>(0x65, 0x13);
			Assert.Equal(reward.byRuby, c.account.info.dwRuby);
		}
	}
}
