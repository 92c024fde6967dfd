using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial, the town, the field and the hope guide (0:51, 2:4, 2:35-2:38, 3:61, 3:64, 3:65), run as the player runs
// them from her room.
public class TownTests : GameTest
{
	// 0:51, 2:4: a new daughter's tutorial talks her through its steps one after another (the status buttons wait), the
	// guide's hand points to the hope guide, the last step pays the tutorial reward, and the first notices follow it.
	// 3:31, 0:53: with the reward's rubies, a job locked by her age asks before three of them lift its age limit.
	[Fact]
	public void ANewDaughtersTutorialRunsItsStepsToItsReward()
	{
		Account a = NewFamily(dataDir);
		Player.Click("Buttons/Detail");
		Assert.False(Shown("StatusDetail(Clone)/Close"));
		Assert.True(Until(() => Shown("NGTutorial(Clone)/HopeGuide")));
		Assert.Equal(8, a.info.byTutorialStep);
		Player.Click("NGTutorial(Clone)/HopeGuide");
		Assert.Contains("Desc \"지능 100 이상\"", Player.Show());
		int gold = a.gold;
		Assert.True(Until(() => Player.Show().Contains("튜토리얼보상")));
		Assert.True(Until(() => a.info.byTutorialStep == GameServer.TutorialLastStep + 1, 5f));	// and the event after it told
		Assert.Equal(new[] { gold + 1000, 5 }, new[] { a.gold, a.info.dwRuby });
		Assert.True(Until(() => Label("StatusTiarra_text") == "x15", 5f));		// its five tiaras past her ten
		Assert.True(Until(() => Player.Show().Contains("Talk \"안녕하세요, 저는 집사입니다.\"")));
		Player.Click("Buttons/Detail");
		Assert.True(Shown("StatusDetail(Clone)/Close"));
		Assert.Equal("0", Label("StatusDetail(Clone)/Personality/labelValue"));	// 3:12: every row, past the estimates
		Assert.Equal(new[] { GameText(233), GameText(4006) }, new[] { Label("PersonalConnection/labelTitle"), Label("StatusDetail(Clone)/labelTitleHoroscope") });
		Assert.False(File.Exists(Path.Combine(dataDir, "ClientLog.txt")));		// no exception in the game's log (0:41: the chat lines)

		Player.Click("StatusDetail(Clone)/Close");

		Player.Click("Status_Anchor(Clone)/Calendar");
		Player.Click("Menu/Alba");
		Player.Click(ScheduleTests.Card(11001));
		Player.Click("MessageBox(Clone)/Cancel");
		Player.Wait(1);
		Assert.Equal(5, a.info.dwRuby);
		Player.Click(ScheduleTests.Card(11001));
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Managers.FamilyData.dwBreakAgeFlag == 1 << 10, 5f));
		Assert.Equal(new[] { 2, 2 }, new[] { a.info.dwRuby, Managers.FamilyData.ruby });
		Assert.True(Until(() => Label("StatusRuby_text") == "2", 5f));
		Assert.Null(Player.Find(ScheduleTests.Card(11001).Replace("/BG", "/Disable")));

		// 2:45, 2:48: the next launch shows the marketing pop-ups (today's sale; its Shop button opens the shop's pop-up).
		Restart(dataDir);
		Assert.True(Until(() => Shown("MarketingEvent(Clone)/SalesPromotion/Message"), 5f));
		Assert.Equal("체력 물약 1개 구매시 추가 1 지급!", Label("MarketingEvent(Clone)/SalesPromotion/Message"));
		Player.Click("MarketingEvent(Clone)/SalesPromotion/Shop");
		Assert.True(Shown("ShopPopup(Clone)/MaxInven/OK"));
	}

	// 2:36: in town the church takes her donation for faith, the restaurant serves a dish of its menu for its price and the
	// palace holds the meeting where she makes friends.
	[Fact]
	public void TheTownsChurchAndRestaurantServeHer()
	{
		Account a = EnterRoom(dataDir);
		int gold = a.gold, faith = a.GetAbility(7);
		Player.Click("RoomMenu(Clone)/Town");
		Player.Click("NGTownMenu_Panel(Clone)/Cathedral");
		Assert.True(Shown("Panel_Town_Church(Clone)"));
		Assert.True(Until(() => !Shown("Panel_Town_Church(Clone)")));
		Assert.Equal(new[] { gold - 200, faith + 20 }, new[] { a.gold, a.GetAbility(7) });
		Player.Click("NGTownMenu_Panel(Clone)/Restaurant");
		Assert.True(Until(() => Shown("Panel_Town_Restaurant(Clone)/Menu")));
		Player.Frames(1);		// its dishes start
		Player.Click("Menu/Food1");
		Assert.Equal("버섯 수프", Label("Panel_Town_Restaurant(Clone)/Menu/Name"));
		Player.Click("Menu/Order");
		Assert.True(Until(() => !Shown("Panel_Town_Restaurant(Clone)")));
		Assert.Equal(gold - 230, a.gold);
		Assert.Contains(a.info.EquipList, e => e.dwItemID == 3300002);
		Assert.Equal((gold - 230).ToString("N0"), Label("StatusGold_text"));
		Player.Click("NGTownMenu_Panel(Clone)/RoyalPalace");		// the palace's meeting: a talk there grows her connections
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "왕궁에서 사교 모임이 열린대요. 다녀올게요!", 5f));
		Player.Click("NGDialog(Clone)/Screen");
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "오늘은 사교 모임에 다녀왔어요.", 5f));
		Player.Click("NGDialog(Clone)/Screen");
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "모임에서 새 친구를 사귀었어요.", 5f));
		Assert.Equal(1, a.GetAbility(75));		// 인맥
		Assert.True(Until(() => Label("Other/O3/Value") == "1", 3f));
		Player.Click("NGDialog(Clone)/Screen");		// a second meeting the same day is refused
		Player.Click("NGTownMenu_Panel(Clone)/RoyalPalace");
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "왕궁에서 사교 모임이 열린대요. 다녀올게요!", 5f));
		Player.Click("NGDialog(Clone)/Screen");
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "오늘은 모임에 들어갈 수 없대요.", 5f));
		Assert.Equal(1, a.GetAbility(75));
	}

	// 2:35, 2:37, 2:38, 3:61: the planner's card of the east forest's first stage (the one open to her) takes her there;
	// its dark wood dims the sun while she is in it, its gate to the west takes her to the west field (her tutorial
	// quests done: gates stay shut during them), and the field menu takes her home, which ends her field schedule: the
	// status shows her HP and MP there; launched again in the field, her days are as they were; at home the month's rest
	// runs, her month ends and the calendar plans the next.
	[Fact]
	public void AFieldCardTakesHerToAFieldWhoseGateLeadsOn()
	{
		Account a = EnterRoom(dataDir, w => { w.completedQuests.UnionWith(new[] { 5, 6 }); w.quests.Clear(); });
		Player.Click("Status_Anchor(Clone)/Calendar");
		Player.Click("Menu/Field");
		Assert.True(Shown("Field2/StageLock"));
		Player.Click("Field1/Stage");
		Player.Click("MonthlySchedule_Panel(Clone)/Back");
		Player.Click("Menu/Rest");
		Player.Click(ScheduleTests.Card(30101));
		Player.Click("MonthlySchedule_Panel(Clone)/Back");
		Player.Click("Menu/Confirm");
		Player.Click("MonthlySchedule_Popup(Clone)/OK");		// little gold: go on all the same
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Func<bool> inField = () => GameObject.Find("PMO_Field_East") != null && EntityMgr.Instance.GetEntityMySelf() != null && EntityMgr.Instance.GetEntityMySelf().IsShapeLoad;
		Assert.True(Until(inField));
		Assert.Equal(10, a.zone);
		Assert.True(Until(() => Label("Other/O1/Value") == a.MaxHP.ToString() && Label("Other/O2/Value") == a.MaxMP.ToString(), 3f));
		Player.Boot(dataDir);		// launched again inside the field
		Assert.True(Until(inField));
		Assert.True(Until(() => Label("Other/O3/Label") == string.Format(GameText(142), 10), 3f), Label("Other/O3/Label"));		// her field schedule's ten days
		Player.Click("FieldMenu(Clone)/Tent");
		Assert.Equal(GameText(3002), Label("MessageBox(Clone)/Text"));		// more than a day left: the tent may go up
		Player.Click("MessageBox(Clone)/Cancel");
		Light sun = GameObject.Find("Directional light").GetComponent<Light>();
		Player.Click("PMO_Field_East/DarkForest");
		Assert.True(Until(() => sun.intensity < 0.31f));
		Player.Click("PMO_Field_East/WarpWest");
		Assert.True(Until(() => sun.intensity > 0.49f));
		Assert.True(Until(() => a.zone == 11 && Managers.Procedure.sCurZoneID == 11 && GameObject.Find("PMO_Field_West") != null));
		Player.Click("FieldMenu(Clone)/Home");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(MonthEnd());		// her month's rest runs at home, and the month ends on the next one's first day
		Assert.Equal(1, a.months);
		Player.Click("NGMonthlyResult(Clone)/Close");
		Player.Wait(1f);
		Player.Click("Status_Anchor(Clone)/Calendar");
		Assert.True(UIManager.Inst.ngMonthlySchedule.gameObject.activeSelf);
		Assert.Equal(2, a.zone);
	}

	// 3:32: the friend chosen to help this month shows her face while the job runs, and on the day she adds (one more
	// that goes well) her helping picture and effect play.
	[Fact]
	public void AHelperFriendShowsWhileTheJobRunsAndCheersTheDaySheAdds()
	{
		EnterRoom(dataDir, me =>
		{
			Account f = Player.server.world.GetOrCreate("7" + dataDir.Substring(dataDir.Length - 8));
			f.info = new revPck_MyInfoCharacter { szCFamilyName = "도우미" + f.id, parentName = "도우미", childName = "소피아", childAge = 12, bySex = 2, byFamilyRanking = 1 };
			KakaoFriend(dataDir, f.id, f.info.szCFamilyName);
		});
		ScheduleTests.Plan(10101);
		Player.Click("MonthlySchedule_Popup(Clone)/OK");		// little gold: go on all the same
		Assert.True(Until(() => Shown("Friend/Friend0"), 5f));
		Player.Click("Friend/Friend0");
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Assert.True(Until(() => Shown("ScheduleFriendAction(Clone)/Friend")));
		Assert.False(Shown("ScheduleFriendAction(Clone)/Action"));
		Assert.True(Until(() => Shown("ScheduleFriendAction(Clone)/Action") && Shown("ScheduleFriendAction(Clone)/Action/FX(Clone)")));
		Assert.True(Until(() => !Shown("ScheduleFriendAction(Clone)/Action") && Shown("ScheduleFriendAction(Clone)/Friend"), 3f));
	}

	// 3:33: each day a job goes well its mini-game draws twice the job's one-time reward (ten times on a jackpot), and the
	// server pays the mini-game's gold, up to ten times that reward, as the schedule's result shows; home, it is gone.
	[Fact]
	public void AJobsMiniGamePaysItsRewardForTheDaysThatWentWell()
	{
		Account a = EnterRoom(dataDir);
		int gold = a.gold;
		Player.Click("Status_Anchor(Clone)/Calendar");
		Player.Click("Menu/Alba");
		// her stamina 30 of the farm's 50 and strength 20 of its 30: the card's 63% of its days go well
		Assert.Equal("[00FF0E]63%", Label(ScheduleTests.Card(10101).Replace("/BG", "/Rate")));
		Player.Click(ScheduleTests.Card(10101));
		Player.Click("MonthlySchedule_Panel(Clone)/Back");
		Player.Click("Menu/Confirm");
		Player.Click("MonthlySchedule_Popup(Clone)/OK");		// little gold: go on all the same
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Assert.True(Until(() => Shown("NGScheduleMiniGame(Clone)")));
		Assert.True(Until(() => Shown("Result(Clone)/Money") && Label("Result(Clone)/Money") != "0"));
		// 6 days of 10: 12 draws of its reward 60 at least, paid up to 600
		Assert.Equal("600", Label("Result(Clone)/Money"));
		Assert.Equal(gold + 600, a.gold);
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Shown("RoomMenu(Clone)/Album")));
		Assert.False(Shown("NGScheduleMiniGame(Clone)"));		// closed with the result
	}

	// 3:34, 3:35, 2:36: two dance lessons and the farm in a month stress her past her stamina: she is sick. The next
	// month's plan warns of it, its first schedule is spent ill at home under the notice that she is ill (the days heal
	// her), the rest of the month makes her sick again, and the town's hospital cures her for twice her disease: her
	// disease's icon goes, and home again her room's menu is back.
	[Fact]
	public void AStressedDaughterFallsSickStaysHomeUnderItsNoticeAndIsCuredAtTheHospital()
	{
		Account a = EnterRoom(dataDir);
		for (int month = 1; month <= 2; month++)
		{
			ScheduleTests.Plan(20101, 20101, 10101);
			if (month == 2)
			{
				Assert.Equal(string.Format(GameText(15050), a.info.childName), Label("MonthlySchedule_Popup(Clone)/Sick/Top"));
				Player.Click("MonthlySchedule_Popup(Clone)/OK");		// go on all the same
			}
			if (Shown("MonthlySchedule_Popup(Clone)/OK")) Player.Click("MonthlySchedule_Popup(Clone)/OK");		// with little gold (unless the month's box gave gold)
			Player.Click("MonthlySchedule_Panel(Clone)/Start");
			if (month == 2)
			{
				Assert.True(Until(() => Shown("ScheduleNotice(Clone)/Notice") && Label("ScheduleNotice(Clone)/Notice") == GameText(5007)));
				Assert.Equal(GameServer.SickSchedule, Managers.scheduleDialog.nTableIdx);
				Assert.True(Until(() => !Shown("ScheduleNotice(Clone)")));
			}
			Assert.True(MonthEnd());
			Player.Click("NGMonthlyResult(Clone)/Close");
			Assert.True(Until(() => Player.Show().Contains("Label \"질병\""), 10f));		// her stress past her stamina
			Assert.Equal(new[] { a.state.byDisease, a.state.byDisease }, new[] { Managers.FamilyData.child.Disease, (byte)(a.GetAbility(10) - a.GetAbility(1) - (a.info.blood == 1 ? 2 : a.info.blood == 2 ? -2 : 0)) });
			Assert.Equal(a.state.byMisdeed, Managers.FamilyData.child.Misdeed);		// and misbehaving: her stress past her morality
			Assert.NotEqual(0, a.state.byMisdeed);
		}
		int gold = a.gold, cost = a.state.byDisease * 2;
		Assert.Contains("MUI_Buff0", Buffs());
		Player.Click("SpecialPurchase(Clone)/GiveUp");		// the month's special offer
		Player.Wait(2f);
		Player.Click("RoomMenu(Clone)/Town");
		Player.Click("NGTownMenu_Panel(Clone)/Hospital");
		Assert.True(Until(() => !Shown("Panel_Town_Hospital(Clone)")));
		Assert.Equal(new[] { gold - cost, 0, 0 }, new[] { a.gold, a.state.byDisease, Managers.FamilyData.child.Disease });
		Assert.DoesNotContain("MUI_Buff0", Buffs());
		Player.Click("NGTownMenu_Panel(Clone)/ToHome");
		Assert.True(Shown("RoomMenu(Clone)/Town"));
		// cured, her bubble shows her misbehaving: she talks back, and her father's preaching mends it by a step
		int misdeed = a.state.byMisdeed;
		Assert.True(Until(() => Label("RoomInfo/Bubble/labelBubble") == "불량", 25f));
		Player.Click("RoomInfo/Bubble");
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "흥, 저한테 신경 쓰지 마세요!", 5f));
		Assert.True(Until(() => Shown("NGDialog(Clone)/Answer/Grid/0"), 5f));
		Player.Click("NGDialog(Clone)/Answer/Grid/0");
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "잘못했어요. 앞으로 조심할게요.", 5f));
		Assert.Equal(misdeed - 1, a.state.byMisdeed);
		Assert.True(Until(() => Managers.FamilyData.child.Misdeed == misdeed - 1, 3f));		// the status's condition told at once
	}

	// The status's condition and buff icons.
	static string[] Buffs() { return Player.Find("Status_Anchor(Clone)/Buff").GetComponentsInChildren<UISprite>().Select(s => s.spriteName).ToArray(); }

	// 0:48: a job that went well every day brings its employer's event after it: his script weighs her gold for what he
	// says, her choice takes the event table's effect (100 gold, morality +5), and the event's reward shows it.
	[Fact]
	public void AJobDoneWellEveryDayEndsInItsEmployersRewardEvent()
	{
		Account a = EnterRoom(dataDir, w => { w.state.arState4[0] = 50; w.state.arState4[1] = 30; });	// the farm's stamina and strength
		int gold = a.gold, morality = a.GetAbility(6);
		ScheduleTests.Plan(10101);
		Player.Click("MonthlySchedule_Popup(Clone)/OK");		// little gold: go on all the same
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Assert.True(Until(() => Player.Show().Contains("Name \"농장 주인\"")));
		Assert.True(Until(() => Player.Show().Contains("Talk \"자, 수고비다. 살림에 보태렴.\"")));		// 1,600 gold after the mini-game: under 2,000
		Assert.True(Until(() => Player.Show().Contains("Title \"이벤트 보상\"")));
		Assert.Equal(gold + 600 + 100, a.gold);
		Assert.Equal(morality + 5 + (a.info.blood == 1 ? 3 : 0), a.GetAbility(6));		// and her blood type A's at the month's end
		Assert.True(Until(() => !a.events.Contains(GameServer.EmployerEvent)));
	}

	// 3:64, 3:65: the hope guide shows the abilities and conditions of the job she hopes for, met or not; an immediate
	// ending asks first, then wants ten rubies and every condition met.
	[Fact]
	public void TheHopeGuideShowsWhatHerHopeAsksAndGuardsTheImmediateEnding()
	{
		Account a = EnterRoom(dataDir);
		Player.Click("RoomMenu(Clone)/HopeGuide");
		Assert.Equal("[ffff00]여왕 [ffffff]가이드", Label("StatusDetail_HopeGuide(Clone)/Title"));
		string screen = Player.Show();
		Assert.Contains("Desc \"지능 100 이상\"\n          Status \"현재 보유 수치 [ff0000]20[ffffff]\"", screen);
		Assert.Contains("Desc \"운명 50 미만\"", screen);
		Player.Click("StatusDetail_HopeGuide(Clone)/ImmEnding");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Shown("MessageBox(Clone)") && Label("MessageBox(Clone)/Text").StartsWith("루비가 부족합니다"), 2f));
		Player.Click("MessageBox(Clone)/Cancel");
	}

	// 3:65: raising a daughter again from the hope guide: she is released, the new one is made (father type, names,
	// birthday, hope) and the family keeps its ruby.
	[Fact]
	public void RaisingADaughterAgainMakesANewOneAndTheFamilyKeepsItsRuby()
	{
		Account a = EnterRoom(dataDir, me => { me.info.dwRuby = 12; me.months = 30; me.info.childAge = 12; });
		Player.Click("RoomMenu(Clone)/HopeGuide");
		Player.Click("StatusDetail_HopeGuide(Clone)/ReNurture");
		Player.Click("MessageBox(Clone)/OK");
		Create(a.info.szCFamilyName, "새봄", "000여왕", () =>		// past the tutorial: no tutorial hope first; the knight asks for endings
		{
			Player.Click("001기사");
			Assert.Equal(GameText(200300), Label("MessageBox(Clone)/Text"));
			Player.Click("MessageBox(Clone)/OK");
		});
		Assert.True(Until(() => EndingTests.InTheRoom("새봄"), 10f));
		Assert.Equal(new[] { 10, 0, 12 }, new[] { a.info.childAge, a.months, a.info.dwRuby });
	}
}
