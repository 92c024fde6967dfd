using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The Kingdom Festival (0:45-0:47, 1:22-1:26, 1:46, 2:50-2:53), the harvest festival (0:42-0:44, 2:58, 3:6, 3:53) and
// the mini-game room (0:52), run as the player runs them: the room, the town menu, the lobby, clay shooting, with the
// server stand-in answering from its world.
public class FestivalTests : GameTest
{
	// From her room through the town menu into the Kingdom Festival lobby.
	void ToLobby(Action<Account> world = null, string dir = null, string family = "김가")
	{
		EnterRoom(dir ?? dataDir, world, family);
		Player.Click("RoomMenu(Clone)/Town");
		Player.Click("NGTownMenu_Panel(Clone)/KF_Lobby");
		Assert.True(Until(() => Shown("KFLobby/Ranking/Start")));
	}

	// Pang-pang from the lobby: started when she is ready, the fire buttons clicked until the game is over (or its time runs out).
	static void PlayPangPang()
	{
		Player.Click("KFLobby/Ranking/Start");
		Player.Click("KFLobby/GameChoice/PangPang");
		Assert.True(Until(() => Shown("PangPang/Main/Start"), 10f));
		Player.Wait(10f);		// a player looking at the screen: the clays wait for her
		Player.Click("PangPang/Main/Start");
		for (int i = 0; i < 200 && !Shown("PangPang/Result/Score"); i++)
		{
			Player.Click("PangPang/Main/FireLeft");
			Player.Wait(0.3f);
			Player.Click("PangPang/Main/FireRight");
			Player.Wait(0.3f);
		}
		Assert.True(Until(() => Shown("PangPang/Result/Score"), 90f));
	}

	[Fact]
	public void ClayShootingRecordsTheBestScoreAndTheBoardShowsItBack()
	{
		Account friend = NewFamily(dataDir + "/b", "가가", "루나");	// her week's best: 1 point with 루나, ahead of her at first
		friend.kfWeek = World.Week;
		friend.kfScore[(int)eKFGameType.PangPang] = 1;
		friend.kfGirl[(int)eKFGameType.PangPang] = "루나";
		ToLobby(a => KakaoFriend(dataDir + "/a", friend.id, "가가"), dataDir + "/a", "하가");
		Assert.Contains("Family \"" + Me.FamilyName + "\"", Player.Show());
		PlayPangPang();
		int score = int.Parse(Label("PangPang/Result/Score"));
		Assert.True(score > 0);
		Assert.True(Until(() => Me.kfScore[(int)eKFGameType.PangPang] == score, 5f));
		Assert.Equal("올리브", Me.kfGirl[(int)eKFGameType.PangPang]);
		Assert.True(Until(() => Me.kfRankRewards == 1, 5f));	// passing her friend's score: the rank-up tiara
		Assert.Equal(10, Me.actingPower);						// for the one the game took
		Player.Click("PangPang/Result/Exit");
		Assert.True(Until(() => Shown("KFLobby/Ranking/Start")));
		Player.Click("KFLobby/Ranking/TabPangPang");
		KFScoreItem mine = Player.Find("KFLobby/Ranking/PangPang/List").GetComponentsInChildren<KFScoreItem>().Single(i => i.bMyGirl);
		Assert.Equal(score.ToString("N0"), mine.txtScore.text);
		Assert.Equal(1, mine.ranking);
		KFScoreItem theirs = Player.Find("KFLobby/Ranking/PangPang/List").GetComponentsInChildren<KFScoreItem>().Single(i => i.friendData.szUserID == friend.id);
		Assert.Equal(new[] { "1", "루나" }, new[] { theirs.txtScore.text, theirs.txtCharacterName.text });
		Assert.True(Until(() => mine.transform.localPosition.y > theirs.transform.localPosition.y && mine.transform.localPosition.x == 0f, 10f));	// she overtakes the friend
		Assert.Equal(1, Managers.FriendsData.myData.dwKF_TotalRank);
	}

	// 1:24, 2:51: her four estimates, each game's score (base + half of its two estimates), its bonus level and icons with
	// their tooltips, the level's breakdown, and the bonus options the games read.
	[Fact]
	public void TheLobbyShowsHerEstimatesAndTheGamesBonusesWithTheirTooltips()
	{
		ToLobby(a => { a.state.arState4[16] = 100; a.state.arState4[17] = 200; a.state.arState4[18] = 50; a.state.arState4[19] = 50; }, null, "차가");
		KingdomFestival kf = Managers.kingdomFestival;
		Assert.Equal(new[] { "100", "200", "50", "50" }, new[] { "Warrior", "Magic", "Social", "Housework" }.Select(n => Label("KFLobby/Ranking/Info/" + n)));
		Assert.False(Shown("KFLobby/Ranking/Info/Level"));
		Player.Click("KFLobby/Ranking/TabPangPang");
		Assert.Equal("3", Label("KFLobby/Ranking/Info/Level/Label"));	// 400 + (100 + 200) / 2 = 550: the level up to 600
		Assert.False(Shown("KFLobby/Tooltip/Panel"));
		Player.Click("KFLobby/Ranking/Info/Reward2");
		Assert.Equal("콤보 보너스\n20% 증가", Label("KFLobby/Tooltip/Panel/Text"));
		Assert.Equal("iconCombo20", Player.Find("KFLobby/Ranking/Info/Reward2/Icon").GetComponent<UISprite>().spriteName);
		Player.Click("KFLobby/Ranking/Info/Level");
		Assert.Equal(new[] { "PANGPANG", "400", "150", "550", "Lv.3" }, new[] { "Game", "Basic", "Add", "Total", "Level" }.Select(n => Label("KFLobby/LevelInfo/" + n)));
		Player.Click("KFLobby/LevelInfo");
		Player.Click("KFLobby/Ranking/TabSesese");
		Player.Click("KFLobby/Ranking/Info/Reward5");	// 400 + (50 + 50) / 2 = 450: level 3 too
		Assert.Equal("세세세 칸\n10칸 증가", Label("KFLobby/Tooltip/Panel/Text"));
		Assert.False(Shown("KFLobby/Ranking/Info/Reward7/Icon"));
		Assert.Equal(new[] { 10, 10, 0, 0, 10, 20, 10, 2 }, new[] { kf.optType1, kf.optType2, kf.optType3, kf.optType4, kf.optType5, kf.optType6, kf.optType7, kf.optType8 });	// the games' bonuses
	}

	[Fact]
	public void WithoutATiaraTheGameIsRefused()
	{
		ToLobby(a => a.actingPower = 0);
		Player.Click("KFLobby/Ranking/Start");
		Player.Click("KFLobby/GameChoice/PangPang");
		Player.Wait(1f);
		Assert.Equal(GameText(1106), Label("KFLobby/Popup/Panel/Text"));
		Assert.False(Shown("PangPang/Main"));
		Assert.Equal(0, Me.actingPower);
	}

	// A family whose best Kingdom Festival scores are last week's.
	static void LastWeek(Account a, int pangpang, int sesese)
	{
		a.kfWeek = World.Week - 1;
		a.kfScore[1] = pangpang;
		a.kfScore[2] = sesese;
		a.kfGirl[1] = a.kfGirl[2] = a.info.childName;
	}

	[Fact]
	public void LastWeeksRankingSendsItsRewardToTheMailbox()
	{
		Account friend = NewFamily(dataDir + "/b", "이가");
		LastWeek(friend, 100, 200);
		KakaoFriend(dataDir + "/a", friend.id, "이가");		// friends from her first login on
		EnterRoom(dataDir + "/a", a => LastWeek(a, 300, 400), "박가");
		Player.Click("RoomMenu(Clone)/Town");
		Player.Click("NGTownMenu_Panel(Clone)/KF_Lobby");
		Assert.True(Until(() => Shown("KFLobby/LastWeek/RewardMessage")));
		Assert.True(Until(() => Me.kfRewardTaken, 3f));
		Assert.Contains("우편으로 상품을 발송하였습니다", Label("KFLobby/LastWeek/RewardMessage"));
		Assert.Equal(3000, Me.mailbox.Single().dwMoney);	// rank 1 of 2 recorders: reward 3
		Assert.Equal("700", Label("KFLobby/LastWeek/Total/List/00000/Score"));
		Assert.Equal("300", Label("KFLobby/LastWeek/Total/List/00001/Score"));
		Player.Click("KFLobby/LastWeek/TabGame1");		// pang-pang's own ranking instead of the total
		Assert.True(Shown("KFLobby/LastWeek/PangPang") && !Shown("KFLobby/LastWeek/Total"));
		Player.Click("KFLobby/LastWeek/OK");
		Assert.True(Shown("KFLobby/Ranking/Start"));
		Assert.Equal(0, Me.kfScore[1]);
	}

	[Fact]
	public void PickingAnotherFamilyLeadsToTheVersusScreen()
	{
		Account friend = NewFamily(dataDir + "/b", "이가");
		EnterRoom(dataDir + "/a", a => KakaoFriend(dataDir + "/a", friend.id, "이가"), "박가");
		Player.Click("RoomMenu(Clone)/Town");
		Player.Click("NGTownMenu_Panel(Clone)/KF_Lobby");
		Assert.True(Until(() => Shown("KFLobby/Ranking/Start")));
		Player.Click("KFLobby/Ranking/TabSesese");
		KFScoreItem item = Player.Find("KFLobby/Ranking/Sesese/List").GetComponentsInChildren<KFScoreItem>().Single(i => i.friendData != null && i.friendData.szUserID == friend.id);
		Player.Click("KFLobby/Ranking/Sesese/List/" + item.name);
		Player.Click("KFLobby/Ranking/VS");
		Assert.True(Until(() => Label("KFLobby/VS1/Panel/Name") == friend.FamilyName, 3f));
		Player.Wait(3.5f);
		Player.Click("KFLobby/VS1/Panel/Battle");
		Assert.True(Shown("KFLobby/VS2/Panel/EnemyName"));
		Assert.Equal(friend.FamilyName, Label("KFLobby/VS2/Panel/EnemyName"));
		Assert.Equal(Me.FamilyName, Label("KFLobby/VS2/Panel/MyName"));
	}

	[Fact]
	public void TheMiniGameRoomOpensOnlyWithATiara()
	{
		EnterRoom(dataDir, a => a.actingPower = 0);
		Managers.Packet.SendGameRoomEnter();
		Assert.True(Until(() => Shown("MessageBox(Clone)/OK"), 3f));
		Assert.Contains(GameText(1403), Player.Show());
		Player.Click("MessageBox(Clone)/OK");
		Me.actingPower = 1;
		Managers.Packet.SendGameRoomEnter();
		Assert.True(Until(() => UIManager.Inst.ngScheduleMiniGame.gameObject.activeSelf, 3f));
	}

	// A month run with a ruby: one ruby, and every day of the farm job goes well though she is short of its needs (she
	// meets less than half of them: the first 5 days of 10 alone).
	[Fact]
	public void ARubyRunMakesEveryDayOfTheMonthGoWell()
	{
		Account a = EnterRoom(dataDir, x => { x.info.dwRuby = 2; x.mainQuests.Add(new revPck_MainQuestInfo { bySlot = 1, byType = 2, byState = 1, dwTargetIndex = 20201, dwTargetCnt = 1 }); });
		ScheduleTests.Plan(10101);
		Player.Click("MonthlySchedule_Popup(Clone)/OK");		// little gold: go on all the same
		Player.Click("MonthlySchedule_Panel(Clone)/RubyStart");
		Assert.True(Until(() => Label("Result(Clone)/Success") != null, 60f));
		Assert.Equal(new[] { "9", "0" }, new[] { Label("Result(Clone)/Success"), Label("Result(Clone)/Fail") });	// 10 days, a Sunday off (4월 4일)
		Assert.True(GameSchedule.s_bRubySchedule);
		Assert.Equal(1, a.info.dwRuby);
		Assert.Equal("1", Label("Status_Anchor(Clone)/My/StatusRuby_text"));
		Assert.False(a.rubySchedule);		// the month is over: the next one runs as usual
		Assert.True(MonthEnd());
		Player.Click("NGMonthlyResult(Clone)/Close");
		Player.Wait(3f);
		Player.Click("RoomMenu(Clone)/Quest");		// the next month, planned from the quest's shortcut and started as usual
		Player.Click("Grid/MQ_1");
		Player.Click("Panel_Quest(Clone)/UI/ShortCut");
		Player.Click(ScheduleTests.Card(20201));
		Player.Click("MonthlySchedule_Panel(Clone)/Back");
		Player.Click("Menu/Confirm");
		if (Shown("MonthlySchedule_Popup(Clone)/OK")) Player.Click("MonthlySchedule_Popup(Clone)/OK");		// with little gold (unless the month's box gave gold)
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Player.Wait(1f);
		Assert.False(GameSchedule.s_bRubySchedule);
		Assert.Equal(1, a.info.dwRuby);		// no ruby taken for it
	}

	// Her room on 1 October of a year she may enter (11 to 17): the butler tells of her father's salary, which is paid,
	// and asks her into the harvest festival; the answer clicked.
	static void AnswerTheFestival(int answer)
	{
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "올해도 수확제가 열립니다. 참가하시겠습니까?", 20f));
		Player.Click("NGDialog(Clone)/Answer/Grid/" + answer);
	}
	static void FirstOfOctober(Account a) { a.dayIndex = 541; a.Age = 11; }

	// A subject other than the rival's picked: she tells of the rival's subject and asks to change to it; the answer
	// clicked (0 meets the rival there, 1 keeps her own subject) and what she says to it.
	static void AnswerTheRival(string subject, string rival, int answer, string says)
	{
		Player.Click("NGFestivalSubject(Clone)/" + subject);
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "라이벌 " + rival + " 종목에 나온대요. 종목을 바꿀까요?", 5f));
		Player.Click("NGDialog(Clone)/Answer/Grid/" + answer);
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == says, 3f));
		Player.Click("NGDialog(Clone)/Screen");
	}

	[Fact]
	public void TheHarvestFestivalRanksTheDaughterByHerAbilities()
	{
		EnterRoom(dataDir, a => { a.state.arState4[3] = 200; a.gold = 0; a.info.byFamilyRanking = 2; FirstOfOctober(a); });	// grace 200
		AnswerTheFestival(0);
		Assert.Equal(300, Me.gold);		// the salary of her family's rank
		Assert.True(Until(() => Shown("NGFestivalSubject(Clone)/Dance") && FestivalData.festivalTypeRival == FestivalType.DANCE, 5f));
		AnswerTheRival("Picture", "무희 세레나는 무용", 0, "좋아요, 라이벌과 겨뤄 볼게요!");	// she changes to the rival's dance
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameFestival) && FestivalData.athletes.Count == 5, 5f));
		Player.Click("NGDialog(Clone)/Screen");	// the announcer: the contest starts
		Assert.True(Until(() => FestivalData.rathletes.Count == 5, 3f));
		Player.Click("NGDialog(Clone)/Screen");	// the results
		Assert.True(Until(() => Shown("NGFestival(Clone)/Dance/Ranking/1/Name"), 3f));
		Assert.Equal("올리브", Label("NGFestival(Clone)/Dance/Ranking/1/Name"));
		Assert.Equal("215", Label("NGFestival(Clone)/Dance/Ranking/1/Score1"));	// grace 200 + stamina 30 / 2
		Assert.Equal("235", Label("NGFestival(Clone)/Dance/Ranking/1/Score3"));	// + charm 20
		Assert.Equal("무희 세레나", Label("NGFestival(Clone)/Dance/Ranking/2/Name"));
		Assert.Equal(1300, Me.gold);
		Assert.Equal(10, Me.GetAbility(22));
		Assert.Equal(9, Me.actingPower);
		Player.Click("NGFestival(Clone)/Dance/Ranking");		// the judges' words, then the reward, and home
		Assert.True(Until(() => Shown("NGFestival(Clone)/Dance/Appraiser"), 3f));
		Assert.Equal("라이벌을 꺾고 우승했군요! 정말 훌륭해요.", Label("NGFestival(Clone)/Dance/Appraiser/3/Talk"));	// she beat the rival
		Player.Click("NGFestival(Clone)/Dance/Appraiser");
		Assert.True(Until(() => Shown("Reward(Clone)"), 1f));		// her reward: the gold and art of first place
		Assert.Contains("Name \"골드\"\n        Value \"1,000\"\n", Player.Show());
		Assert.Contains("Name \"예술\"\n        Value \"10\"\n", Player.Show());
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Me.festivalType == 0, 20f));
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "올해 월급은 벌써 받았어요.", 20f));	// home on 1 October: not paid, nor asked, again
		Assert.Equal(1300, Me.gold);
	}

	// The battle tournament: she beats the fighters of rounds 1 and 2 by her attack, and the boss 10003 beats her in the
	// final; the bracket shows who is out, and the final ranking and her reward come from the server's bracket.
	// Into the battle tournament from her room (attack skill 60, power 10; grace 200: the rival dances, and she keeps to
	// the battle), up to the first round.
	void ToTournament()
	{
		EnterRoom(dataDir, a => { a.state.arState4[10] = 60; a.state.arState4[11] = 10; a.state.arState4[3] = 200; a.gold = 0; FirstOfOctober(a); });
		AnswerTheFestival(0);
		Assert.True(Until(() => Shown("NGFestivalSubject(Clone)/Battle") && FestivalData.festivalTypeRival == FestivalType.DANCE, 5f));
		AnswerTheRival("Battle", "무희 세레나는 무용", 1, "라이벌은 피해서 나갈게요.");
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameFestival) && FestivalData.athletes.Count == 8, 5f));
		Assert.True(Shown("NGFestival(Clone)/Battle/Title"));
		Player.Click("NGDialog(Clone)/Screen");	// the announcer's welcome
	}

	[Fact]
	public void TheBattleTournamentRunsTheBracketAndTheBossBeatsHerInTheFinal()
	{
		ToTournament();
		string[] foes = { "견습 기사 에밀", "검객 카렌", "기사 지망생 레온" };
		for (int round = 0; round < 3; round++)
		{
			Assert.True(Until(() => Shown("NGFestival(Clone)/Battle/Matches"), 60f));
			Assert.Equal(round > 0, Shown("NGFestival(Clone)/Battle/Matches/2/Lose"));		// her first foe is out
			Assert.False(Shown("NGFestival(Clone)/Battle/Matches/1/Lose"));
			Player.Click("NGFestival(Clone)/Battle/Matches");
			Assert.True(Until(() => Managers.evnMgr.curMonster == foes[round], 10f));
		}
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "라이벌에게 지고 말았어요.", 60f));	// she lost to the boss
		Assert.True(Until(() => Shown("NGFestival(Clone)/Battle/FinalRanking"), 60f));
		Assert.Equal(new[] { "기사 지망생 레온", "올리브", "용병 가르시아", "검객 카렌" }, Enumerable.Range(1, 4).Select(i => Label("NGFestival(Clone)/Battle/FinalRanking/" + i + "/Name")));
		Assert.Equal((600, 15), (Me.gold, Me.GetAbility(12)));	// the salary, and second place
		Assert.True(Until(() => Managers.FamilyData.gold == 600, 5f));
		Assert.Null(Me.battle);
		Player.Click("NGFestival(Clone)/Battle/FinalRanking");
		Assert.True(Until(() => Me.festivalType == 0 && Managers.Procedure.CurrentStateType == typeof(GameRoom), 20f));	// the reward shown, home again
	}

	// A quit in the middle of a round's fight: launched again, she is back on the festival stage in that fight, and wins it.
	[Fact]
	public void ATournamentLeftMidFightResumesThatFightOnRelaunch()
	{
		ToTournament();
		Assert.True(Until(() => Shown("NGFestival(Clone)/Battle/Matches"), 30f));
		Player.Click("NGFestival(Clone)/Battle/Matches");
		Assert.True(Until(() => Me.battle != null && Me.battle.turn > 0, 30f));
		Player.Boot(dataDir);
		Assert.True(Until(() => Managers.Procedure != null && Managers.Procedure.CurrentStateType == typeof(GameFestival), 30f));
		Assert.NotNull(Me.battle);		// the fight goes on where it was
		Assert.False(Shown("NGFestival(Clone)/Battle/Title"));
		Assert.True(Until(() => Shown("NGFestival(Clone)/Battle/Matches"), 60f));	// round 2's bracket: her first foe is out
		Assert.True(Shown("NGFestival(Clone)/Battle/Matches/2/Lose"));
		Assert.Equal(1, Me.festivalRound);
	}

	// Without a tiara her answer asks for the shop, and without going there she is asked again; from the shop, with the
	// tiaras bought there, she is asked again and her rest is answered; the server refuses a family without a tiara or
	// in the festival this year already.
	[Fact]
	public void TheFestivalRefusesAFamilyWithoutATiaraOrAlreadyIn()
	{
		EnterRoom(dataDir, a => { a.actingPower = 0; a.info.dwRuby = 5; FirstOfOctober(a); });
		AnswerTheFestival(0);
		Assert.True(Until(() => Label("MessageBox(Clone)/Text") == GameText(1106), 5f));
		Player.Click("MessageBox(Clone)/Cancel");
		AnswerTheFestival(1);
		Assert.True(Until(() => Label("MessageBox(Clone)/Text") == GameText(1106), 5f));
		Player.Click("MessageBox(Clone)/OK");
		Player.Click("Shop(Clone)/Tabs/Tiara");
		Player.Frames(1);
		Player.Click("Shop(Clone)/Tiara/Grid/00");	// 티아라 5개, 5 루비
		Player.Click("Shop(Clone)/ItemInfo/Buy");
		Assert.True(Until(() => Me.actingPower == 5, 3f));
		Player.Click("Shop(Clone)/Close");
		AnswerTheFestival(1);
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "아쉽네요. 내년에 또 만나요.", 3f));
		Me.actingPower = 0;		// the server's own checks, as before: no tiara, then in this year already
		Managers.FamilyData.child.festivalType = (int)FestivalType.PICTURE;
		Managers.Packet.SendTgCheck((byte)FestivalType.PICTURE);
		Assert.True(Until(() => Shown("MessageBox(Clone)/OK"), 3f));
		Assert.Contains(GameText(14007), Player.Show());
		Player.Click("MessageBox(Clone)/OK");
		Me.actingPower = 2;
		Me.festivalYear = Me.Age;
		Managers.Packet.SendTgCheck((byte)FestivalType.PICTURE);
		Assert.True(Until(() => Shown("MessageBox(Clone)/OK"), 3f));
		Assert.Contains(GameText(14008), Player.Show());
		Assert.Equal(2, Me.actingPower);
	}

	[Fact]
	public void OnlyABetterScoreIsKeptAndANewWeekStartsAfresh()
	{
		EnterRoom(dataDir);
		PacketHandler.Instance.send_KFGameRecord("올리브", (int)eKFGameType.SeSeSe, 300);
		Assert.True(Until(() => Me.kfScore[2] == 300, 3f));
		PacketHandler.Instance.send_KFGameRecord("올리브", (int)eKFGameType.SeSeSe, 200);
		Player.Wait(1f);
		Assert.Equal(300, Me.KFSum);
		Me.kfWeek--;	// a week goes by
		Assert.Equal(0, Me.KFSum);
		Assert.Equal(300, Me.KFLastSum);
	}
}
