using System;
using System.IO;
using System.Linq;
using Xunit;

// Endings, the album, credits, dialogs and message boxes (0:49, 0:50, 0:54, 0:55, 1:8, 1:9, 1:12, 1:13, 1:40, 2:8,
// 2:23, 2:24, 3:7, 3:49-3:52), run as the player runs them from her room; then the server's rules they rest on.
public class EndingTests : GameTest
{
	// The daughter of that name in her room: warped in, her model loaded.
	internal static bool InTheRoom(string name)
	{
		EntityMyself e = EntityMgr.Instance.GetEntityMySelf();
		return e != null && e.IsShapeLoad && e.entityGO.name == name;
	}

	// 3:65: a daughter raised again from the hope guide (asked first), named and born afresh, in her room.
	static void RaiseAgain(Account a, string name, string month = "3")
	{
		Player.Click("RoomMenu(Clone)/HopeGuide");
		Player.Click("StatusDetail_HopeGuide(Clone)/ReNurture");
		Player.Click("MessageBox(Clone)/OK");
		Create(a.info.szCFamilyName, name, "000여왕", month: month);
		Assert.True(Until(() => InTheRoom(name), 10f));
	}

	// At the new year that makes her 18 (stamina and strength 600: a knight) her ending begins; an app friend's
	// daughter became a knight too, with 9000 points. She is the family's second daughter, raised again in this launch
	// (born in August), and after her ending a third (in March) is raised in the same launch: the album swaps between
	// the two and back (0:54).
	[Fact]
	public void AtEighteenHerEndingIsChosenReportedRankedKeptAndRewarded()
	{
		Account friend;
		lock (Player.server.world)
		{
			friend = Player.server.world.GetOrCreate("77" + dataDir.Substring(dataDir.Length - 7));
			friend.info = new revPck_MyInfoCharacter { szCFamilyName = "박" + dataDir.Substring(dataDir.Length - 4), childName = "소피아", childAge = 18, byFamilyRanking = 1 };
			friend.albums.Add(new Album { name = "소피아", endingId = 2, score = 9000, age = 18, state = new revPck_MyInfoState() });
		}
		EnterRoom(dataDir, me => KakaoFriend(dataDir, friend.id, friend.info.szCFamilyName));
		Account a = Me;
		RaiseAgain(a, "새봄", "8");
		lock (Player.server.world) { a.Age = 17; a.months = 92; a.dayIndex = Tables.Rows(Player.server.world.gameDir, "Calendar").Last(r => r.Int("byMonth") == 12 && r.Int("byDay") == 1).Int("dwID"); a.state.arState4[0] = a.state.arState4[1] = 600; }
		ScheduleTests.Plan(20101, 20201, 10101);
		Player.Click("MonthlySchedule_Popup(Clone)/OK");		// little gold: go on all the same
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Assert.True(Until(() => Player.Show().Contains("UIMessageBox \"퀘스트가 완료 되었습니다.\""), 120f));	// 2:8, the IMGUI notice
		Assert.True(Until(() => Shown("NGEndingSeq(Clone)/EndingButton"), 60f));		// 0:49, after its message
		Assert.DoesNotContain("UIMessageBox", Player.Show());
		Assert.True(MonthEnd());
		Player.Click("NGMonthlyResult(Clone)/Close");
		Player.Click("NGEndingSeq(Clone)/EndingButton");

		// 1:40, 3:52, 2:23: her ending dialog, then the report counts her scores up, the job from the ending table
		Assert.True(Until(() => Shown("EndingResult_Panel(Clone)/Total") && Label("EndingResult_Panel(Clone)/Total/Score") == a.ending.nTotalScore.ToString("N0"), 20f));
		Assert.Equal("기사", Label("EndingResult_Panel(Clone)/Job/Estimate"));
		Assert.False(Shown("Status_Anchor(Clone)"));		// hidden while the ending runs
		Assert.Equal(a.ending.nJobScore.ToString("N0"), Label("EndingResult_Panel(Clone)/Job/Score"));
		Player.Click("EndingResult_Panel(Clone)/Help/Job");		// the job's score: the abilities a knight needs
		Assert.Equal(new[] { a.GetAbility(1), a.GetAbility(2) }.Select(v => v.ToString("N0")), new[] { "1", "2" }.Select(n => Label("EndingResult_Panel(Clone)/Detail/" + n)));
		Player.Click("EndingResult_Panel(Clone)/Detail");
		Assert.True(File.Exists(Path.Combine(dataDir, "capture_for_post_story.png")));		// 0:50, her card for a story post

		// 1:12: boasting to a Kakao friend
		Player.Click("EndingResult_Panel(Clone)/Boast");
		UICamera.Click(UnityEngine.Object.FindObjectsOfType<BoastItem>().Single(b => b.friendData.szUserID == friend.id).gameObject);
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => KakaoJavaSide.sentMessages.Any(m => m.Key == friend.id), 5f));
		Player.Click("EndingRank(Clone)/BoastClose");
		Player.Click("EndingResult_Panel(Clone)/Info");		// her abilities as she ends
		Assert.True(Shown("StatusDetail(Clone)/Close"));
		Player.Click("StatusDetail(Clone)/Close");

		// closing the report keeps her ending: the job collection and the knights' ranking (2:24, 1:13, 3:7, 3:49)
		Player.Click("EndingResult_Panel(Clone)/Close");
		Func<string, ERCardItem> card = id => UnityEngine.Object.FindObjectsOfType<ERCardItem>().SingleOrDefault(c => c.friendData.szUserID == id);
		Assert.True(Until(() => card(a.id) != null && card(a.id).name == "Item 0000002", 10f));
		Assert.Equal("Item 0000001", card(friend.id).name);
		Assert.Equal(a.ending.nTotalScore.ToString("N0"), card(a.id).labelXP.text);
		Assert.Equal("기사", Label("NGAlbum(Clone)/Collection/JobRank/Wheel/3/Group/Title"));
		Assert.Equal(2, a.albums.Single(x => x.name == a.info.childName).endingId);
		Player.Click("EndingRank(Clone)/Close");
		Assert.Equal("새 컬렉션 기사 카드를 얻었습니다!", Label("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
		Player.Click("NGAlbum(Clone)/Close");
		Assert.Equal("앨범 정보가 저장 되었습니다.", Label("MessageBox(Clone)/Text"));
		Assert.Equal(a.info.childName, Label("NGAlbum(Clone)/DaughterName"));
		Player.Click("MessageBox(Clone)/OK");

		// 1:9, 2:40: her score counts into the family's egg, which hatches; closing the pets gives the ending's reward,
		// and she comes back
		Player.Click("NGAlbum(Clone)/Close");
		Assert.True(Until(() => Shown("Pet_Panel(Clone)/Hatching/Score"), 5f));
		Assert.True(Until(() => Player.Show().Contains("Pet [7000001]"), 5f));
		Assert.True(Until(() => Shown("Pet_Panel(Clone)/Menu"), 15f));
		Assert.False(Shown("Pet_Panel(Clone)/Grid/999"));
		Assert.Equal("아기 고양이", Label("Pet_Panel(Clone)/Grid/000/Name"));
		Player.Click("Pet_Panel(Clone)/Close");
		Assert.Equal("모든 능력치 +1", Label("NGEndDirect(Clone)/Reward/Ability"));	// a knight's grade 3
		int stamina = a.GetAbility(1);
		Player.Click("NGEndDirect(Clone)/Reward/OK");
		Assert.True(Until(() => !Managers.FamilyData.bEndingMode && Shown("RoomMenu(Clone)/Album") && Shown("Status_Anchor(Clone)"), 20f));
		Assert.True(Until(() => InTheRoom(a.info.childName), 10f));
		Assert.Equal(stamina + 1, a.GetAbility(1));
		Assert.Equal(stamina + 1, a.albums.Single(x => x.name == a.info.childName).state.arState4[0]);	// her album record has it too

		RaiseAgain(a, "다온");
		Assert.True(Until(() => Label("Status_Anchor(Clone)/My/StatusRank_userName") == "다온", 5f));
		Assert.Equal("새봄", a.albums.Single().name);
		Player.Click("SpecialPurchase(Clone)/GiveUp");		// the ending month's special offer, still open
		Player.Click("MessageBox(Clone)/OK");
		Player.Wait(1f);		// the room menu back: its buttons wait a second
		Player.Click("RoomMenu(Clone)/Album");
		Assert.True(Until(() => Shown("Collection/Cards/Grid/0_002002/Group"), 5f));		// the knights' card: 새봄's
		Player.Click("Collection/Cards/Grid/0_002002");
		Player.Click("JobRank/Wheel/3");
		Assert.Equal("새봄", Label("NGAlbum(Clone)/DaughterName"));
		Player.Click("NGAlbum(Clone)/Select");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => InTheRoom("새봄") && Label("Status_Anchor(Clone)/My/StatusRank_userName") == "새봄" && Shown("Status_Anchor(Clone)/Back"), 20f));
		Assert.Equal("사자자리", Label("Status_Anchor(Clone)/My/StatusStar_name"));		// her own star sign, not 다온's
		Player.Click("Status_Anchor(Clone)/Back");
		Assert.True(Until(() => InTheRoom("다온") && Label("Status_Anchor(Clone)/My/StatusRank_userName") == "다온", 20f));
	}

	// 0:54, 1:8, 3:49, 3:7, 2:8: the album from the room menu: the job collection, a job rank's card opening its
	// daughter's card, a slot bought for ruby, letting one go (asked first: Cancel keeps her), bringing another into her
	// room and back again.
	[Fact]
	public void TheAlbumShowsItsDaughtersByTheirCollectionAndSwapsOneIn()
	{
		EnterRoom(dataDir, me =>
		{
			me.albums.Add(new Album { name = "하나", endingId = 1, score = 3000, age = 18, state = new revPck_MyInfoState() });
			me.albums.Add(new Album { name = "두리", endingId = 3, score = 1000, age = 18, state = new revPck_MyInfoState() });
			me.info.dwRuby = 7;
		});
		Account a = Me;
		string raised = a.info.childName;
		Player.Click("RoomMenu(Clone)/Album");
		Assert.True(Until(() => Shown("Collection/Cards/Grid/0_001001/Group"), 5f));		// the queen's group: taken
		Player.Click("NGAlbum(Clone)/Invite");		// no daughter of the album chosen: nobody comes to the room
		Player.Wait(1f);
		Assert.Empty(EntityMgr.Instance.dicInviteChar);
		Player.Click("RoomMenu(Clone)/Album");
		Assert.True(Until(() => Shown("Collection/Cards/Grid/0_001001/Group"), 5f));
		Assert.True(Shown("Collection/Cards/Grid/1_002002/NoCard"));						// the knight's: not yet
		Player.Click("Collection/Cards/Grid/0_001001");
		Assert.True(Shown("JobRank/Wheel/2/NoCard") && !Shown("JobRank/Wheel/3/NoCard"));		// the queen's job rank: taken
		Player.Click("JobRank/Wheel/3");
		Assert.Equal("하나", Label("NGAlbum(Clone)/DaughterName"));
		Assert.Equal("여왕", Label("NGAlbum(Clone)/Card/Group/Title"));
		Assert.Equal("2 / " + GameServer.AlbumSlots, Label("NGAlbum(Clone)/Slot/Count"));
		Player.Click("NGAlbum(Clone)/Slot/Add");		// one more slot for 5 ruby
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Label("NGAlbum(Clone)/Slot/Count") == "2 / " + (GameServer.AlbumSlots + 1), 5f));
		Assert.Equal(7 - GameServer.AlbumSlotRuby, a.info.dwRuby);
		Player.Click("NGAlbum(Clone)/Next");
		Assert.Equal("요리사", Label("NGAlbum(Clone)/Card/Group/Title"));

		Player.Click("NGAlbum(Clone)/Sell");
		Assert.Equal("두리의 카드를 앨범에서 정리하시겠습니까?", Label("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/Cancel");
		Player.Wait(1f);
		Assert.Equal(2, a.albums.Count);
		Player.Click("NGAlbum(Clone)/Sell");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => a.albums.Count == 1 && Label("NGAlbum(Clone)/DaughterName") == "하나", 5f));

		Player.Click("NGAlbum(Clone)/Select");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => InTheRoom("하나") && Label("Status_Anchor(Clone)/My/StatusRank_userName") == "하나" && Shown("Status_Anchor(Clone)/Back"), 20f));
		Assert.Equal(new[] { "하나", raised }, a.albums.Select(x => x.name));		// a grown daughter stays in the album
		Player.Click("Status_Anchor(Clone)/Back");		// an album daughter's room has the way back to the growing one
		Assert.True(Until(() => InTheRoom(raised) && Label("Status_Anchor(Clone)/My/StatusRank_userName") == raised, 20f));
		Assert.Equal(new[] { "하나" }, a.albums.Select(x => x.name));
		Player.Wait(2f);
		Player.Click("RoomMenu(Clone)/Album");		// the queens' ranking still has her score
		Assert.True(Until(() => Shown("Collection/Cards/Grid/0_001001/Group"), 5f));
		Player.Click("Collection/Cards/Grid/0_001001");
		Player.Click("NGAlbum(Clone)/Rank");
		Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<ERCardItem>().SingleOrDefault(c => c.friendData.szUserID == a.id)?.labelXP.text == "3,000", 10f));
	}

	// 3:51, 3:52: her bubble asks for pocket money (a dialog it starts at once); the question shows its answers, and
	// the one clicked runs the dialog it names. Before it, the bubbles of her sickness and of her thinness on a diet
	// (20 kg): each tells it, and her click turns the bubble to the next.
	[Fact]
	public void HerPocketMoneyQuestionTakesTheAnswerClicked()
	{
		EnterRoom(dataDir, a => { a.info.childAge = 12; a.state.arState4[9] = 60; a.dayIndex = 5; a.info.byDietType = 4; a.state.byDisease = 10; a.state.arState2[3] = 20000; });
		int gold = Me.gold;
		foreach (var (bubble, talk) in new[] { ("질병", "아빠, 몸이 아파요... 병원에 데려가 주세요."), ("마름", "요즘 너무 말랐다는 말을 들어요.") })
		{
			Assert.True(Until(() => Label("RoomInfo/Bubble/labelBubble") == bubble, 25f));
			Player.Click("RoomInfo/Bubble");
			Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == talk, 5f));
		}
		Assert.True(Until(() => Label("RoomInfo/Bubble/labelBubble") == "용돈", 25f));
		Player.Click("RoomInfo/Bubble");
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "아빠, 용돈 조금만 주시면 안 돼요?", 5f));
		Player.Click("NGDialog(Clone)/Screen");
		Assert.True(Until(() => Shown("NGDialog(Clone)/Answer/Grid/1"), 5f));
		Assert.Equal("용돈 주실 거죠?", Label("NGDialog(Clone)/Talk"));
		Assert.Equal("다음에 준다", Label("NGDialog(Clone)/Answer/Grid/1/Text"));
		Player.Click("NGDialog(Clone)/Answer/Grid/0");
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "용돈 고마워요!", 5f));
		Assert.Equal(gold - 120, Me.gold);
		Assert.True(Until(() => StressIcon() == "48", 3f));
	}

	static revPck_Ending EndingFor(RawClient c, short stamina, short strength, short intelligence, short grace = 0)
	{
		lock (Player.server.world)
		{
			c.account.state.arState4[0] = stamina;
			c.account.state.arState4[1] = strength;
			c.account.state.arState4[2] = intelligence;
			c.account.state.arState4[3] = grace;
		}
		c.Send(0x1E, 5);
		return c.Next<revPck_Ending>(0x1E, 5);
	}

	// Of the endings whose abilities she meets (she hopes for none) the one asking most, else the one she is nearest to
	// (EndingAbility.txt: queen intelligence 100 + grace 100, knight stamina 500 + strength 500, cook stamina 200 +
	// intelligence 200).
	[Fact]
	public void HerEndingIsChosenFromHerAbilitiesByTheEndingTable()
	{
		using (var c = new RawClient())
		{
			Assert.Equal(2, EndingFor(c, 500, 500, 100).wEndingId);
			revPck_Ending queen = EndingFor(c, 100, 0, 600, 100);
			Assert.Equal(1, queen.wEndingId);
			Assert.Equal(700, queen.nJobScore);
			Assert.Equal(3, EndingFor(c, 150, 0, 150).wEndingId);
		}
	}

	// 0:55: an immediate ending from the hope guide (her hope's goals met: the tutorial's worker, stamina and strength;
	// the queen's and the cook's too) takes ten rubies, told at once, and her ending begins: her hope's, the worker, whose
	// report names what her daughter became.
	[Fact]
	public void AnImmediateEndingTakesTenRubiesAndBeginsHerEnding()
	{
		Account a = EnterRoom(dataDir, me => { me.AddAbility(1, 170); me.AddAbility(2, 100); me.AddAbility(3, 180); me.AddAbility(4, 80); me.info.dwRuby = 12; }, hope: "000아직 정하지 않음");
		Player.Click("RoomMenu(Clone)/HopeGuide");
		Player.Click("StatusDetail_HopeGuide(Clone)/ImmEnding");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Label("StatusRuby_text") == "2", 5f));
		Assert.Equal(2, a.info.dwRuby);
		Assert.True(Until(() => Shown("NGEndingSeq(Clone)/EndingButton"), 30f));
		Player.Click("NGEndingSeq(Clone)/EndingButton");
		Assert.True(Until(() => !string.IsNullOrEmpty(Label("EndingResult_Panel(Clone)/Job/Estimate")), 20f));
		Assert.Equal("일꾼", Label("EndingResult_Panel(Clone)/Job/Estimate"));
		Assert.Equal("마을의 든든한 일손", Label("EndingResult_Panel(Clone)/Daughter/Estimate"));
	}

	// 3:50: the credits roll (the option menu's staff button): the lines of the credit file scroll by, and close at the end.
	[Fact]
	public void TheCreditsRollTheirLinesAndCloseAtTheEnd()
	{
		EnterRoom(dataDir);
		Player.Wait(1f);
		Player.Click("Buttons/System");
		Assert.True(Until(() => Shown("NGOption(Clone)/Staff"), 5f));
		Player.Click("NGOption(Clone)/Staff");
		Assert.True(Until(() => UIManager.Inst.ngCredit != null && UIManager.Inst.ngCredit.gameObject.activeSelf, 5f));
		string screen = Player.Show();
		Assert.Contains("Line(Clone) \"프린세스 메이커\"", screen);
		Assert.Contains("함께 해 주셔서 고맙습니다", screen);
		Assert.True(Until(() => !UIManager.Inst.ngCredit.gameObject.activeSelf, 60f));
	}
}
