/*
 * Plays the social features end to end, either through the client UI driven by Player or over the
 * wire from raw sockets logged in as other accounts. Each test builds accounts straight in the
 * server's World. Other gives an account a family, a daughter and this week's points, and can make
 * her a friend of the device in use. Connect logs a socket in as one of those accounts. Ask sends
 * one request and gathers the replies, and Answer parses the single reply the test expects.
 * Accounts a UI test needs are created inside NewPlayer's setup callback, so the device's friend
 * list already holds them when the client loads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Friends, rankings, chat, the guest book, visits, invitations and help-out (0:9, 0:10, 0:24, 0:25, 0:29, 0:39-0:41,
// 1:10-1:15, 1:31, 1:44, 1:47, 2:25-2:30, 2:32, 3:8-3:11, 3:18, 3:24-3:29, 3:62, 3:63, 3:67), played as the player plays
// them with two or more accounts in the one server stand-in: each data folder is a device with its own Kakao user, and
// the other players' own connections are raw sockets logged in to the game server.
public class SocialTests : GameTest
{
	// Each test's players alone in the world (nearby players and the ranking of all are the world's accounts).
	public SocialTests() { AloneInTheWorld(); }

	/// <summary>
	/// The one World behind every connection; tests read and change its accounts directly, and lock
	/// it when the server may be using it at the same moment.
	/// </summary>
	static World World { get { return Player.server.world; } }
	/// <summary>
	/// Adds the first four hex digits of a new GUID, so "김" becomes something like "김3fa1" and
	/// family names made by different tests don't clash in the shared world.
	/// </summary>
	static string Unique(string family) { return family + Guid.NewGuid().ToString("N").Substring(0, 4); }

	// A new player on a fresh folder, in her room (the tutorial done, and what the test sets up meanwhile).
	static Account NewPlayer(string dir, Action<Account> meanwhile = null) { return EnterRoom(dir, meanwhile, "이"); }

	// Another player as the world holds her (the family and daughter her own device made); on Kakao she is a friend of
	// the device that is playing (a line of its Kakao friends), else a stranger.
	static Account Other(string family, bool kakao = true, float familyPoint = 0f)
	{
		// Random.Next excludes its upper bound, so ids are nine digits from 100000000 to
		// 999999998.
		Account a = World.GetOrCreate(new System.Random().Next(100000000, 999999999).ToString());
		// The daughter's birthday is month 5, day 20; the visit tests compare the star sign shown
		// against that date.
		a.info = new revPck_MyInfoCharacter { szCFamilyName = family, parentName = family, childName = "소피아", childAge = 12, childM = 5, childD = 20,
			bySex = 2, byPrefer = 1, byFamilyRanking = 1, nTargetEnding = 1, ufid = 77, fFamilyPoint = familyPoint };
		a.state.arState2 = new[] { 80, 85, 140, 35 };
		// Marks her as having played just now; the wake-up tests move this back 15 days, or rely
		// on "she played today" for a refusal.
		a.lastPlayTime = World.Now();
		a.rankWeek = World.Week;	// her points earned this week
		// The weekly ranking shows these whole points, so a familyPoint of 500f is listed as
		// "500".
		a.weekPoints = (int)familyPoint;
		// Adds her to the friend list kept in the folder of the device in use; with kakao false
		// she stays a stranger, which is what the chat and nearby tests need.
		if (kakao) KakaoFriend(Application.persistentDataPath, a.id, family);
		return a;
	}

	// The other player's own connection to the game server (what it receives is read with Received).
	static APISocket Connect(Account a)
	{
		var socket = new APISocket();
		// The test fails here if the local game port refuses the connection.
		Assert.True(socket.CreateAndConnect("127.0.0.1", Player.server.GamePort));
		var login = new sendPacket(0x01, 0x01);
		// The login carries the account id, with its length as one byte in front.
		login.makeSendPacket(new sendPck_CharacterVersion { _accountidLength = (byte)a.id.Length, _accountid = a.id });
		socket.Send(login.Data);
		// Waits for the login replies, then drains them so that later Received calls only return
		// what arrives after login.
		Player.Wait(1f);
		Received(socket);
		return socket;
	}

	/// <summary>
	/// Empties the socket's queue and returns every packet in it, with SubID already read; the list
	/// is empty when nothing came. Each call uses up what it returns, so a packet can be asserted
	/// on only once.
	/// </summary>
	static List<revPacket> Received(APISocket socket)
	{
		var list = new List<revPacket>();
		byte[] data;
		while ((data = socket.GetPacket()) != null) { var p = new revPacket(data); p.SubID = p.readSubID(); list.Add(p); }
		return list;
	}

	/// <summary>
	/// The two seconds give the server time to answer, and give any follow-up message box time to
	/// open.
	/// </summary>
	static void OK() { Player.Click("MessageBox(Clone)/OK"); Player.Wait(2f); }

	void OpenFriends()
	{
		Player.Click("RoomMenu(Clone)/Friend");
		Player.Wait(1f);
	}

	// Two devices whose Kakao users are friends (each lists the other); 2:32, 3:10, 3:63: the one buys a fireplace and puts
	// it in her room, the other visits and sends a helper to it, and the helper is taken back in the first one's room.
	[Fact]
	public void KakaoFriendsSeeEachOtherAndHelpOutInEachOthersHouse()
	{
		// Device a gets the fireplace into her room first, because b's help-out later needs that
		// furniture in place.
		Account a = NewPlayer(dataDir + "/a");
		Player.Click("RoomMenu(Clone)/Shop");
		Player.Click("Shop(Clone)/Tabs/Furniture");
		Player.Frames(1);
		Player.Click("Shop(Clone)/Furniture/Grid/02");	// 벽돌 벽난로, 600 골드
		Player.Click("Shop(Clone)/ItemInfo/Buy");
		Player.Wait(1f);
		Player.Click("Shop(Clone)/Storage");
		// Storage slot 000 is the fireplace just bought; equipping it places it in the room.
		Player.Click("Storage(Clone)/Inven/Grid/000");
		Player.Click("Storage(Clone)/EquipButton");
		Player.Wait(1f);
		// b's setup writes a into b's own folder as a friend and changes a's worn item 23001 into
		// dress 21041 in slot 8. Single throws unless a wears exactly one 23001.
		Account b = NewPlayer(dataDir + "/b", me => { KakaoFriend(dataDir + "/b", a.id, "가");
			EquipItem worn = a.info.EquipList.Single(e => e.dwItemID == 23001); worn.dwItemID = 21041; worn.sSlot = 8; });	// a dress on her, no underwear
		OpenFriends();
		// The device's own row is named just "Item"; a friend's row is "Item " followed by her id.
		Assert.Equal(b.FamilyName, Label("FriendInfo(Clone)/Kakao/Scroll/Grid/Item/labelFamilyName"));
		Assert.Equal(a.FamilyName, Label("Item " + a.id + "/labelFamilyName"));
		// the Kakao profile picture, downloaded once and kept in the device's folder
		Assert.True(Until(() => KakaoManager.Instance.dicProfileImg.ContainsKey(a.id)));
		Assert.True(File.Exists(Path.Combine(dataDir, "b", "temp", ".profile.png")));
		Visit(a);
		// The fade must end before the room counts as loaded; Until stops waiting after 5 seconds.
		Assert.True(Until(UIManager.Inst.ngEventFade.IsEnd, 5f) && Shown("girl/Bip01/Dress_21041"));	// her room loaded, her daughter in her dress
		Player.Click("NGHelpOut(Clone)/List/벽난로/Work");
		Player.Wait(3f);
		// A single help-out adds 10 to the helper's family points.
		Assert.Equal(10f, b.info.fFamilyPoint);
		Assert.Contains(GameText(17001), Player.Show());	// the chat tells what the helper does

		// a's folder needs b as a friend before a's device restarts, or b would be missing from
		// a's list.
		KakaoFriend(dataDir + "/a", b.id, "나");
		Restart(dataDir + "/a");
		OpenFriends();
		Assert.Equal(b.FamilyName, Label("Item " + b.id + "/labelFamilyName"));
		Assert.Empty(Player.Find("FriendInfo(Clone)/Kakao/Scroll/Grid/Item").GetComponentsInChildren<UIButtonMessage>());	// no letter to herself
		// Taking the helper back gives the owner 10 points too, and the header, her own friends
		// row and the family ranking must all show them.
		Player.Click("NGHelpOut(Clone)/List/벽난로/Who");
		Player.Wait(1f);
		Assert.Equal(10f, a.info.fFamilyPoint);
		Assert.StartsWith("10 / ", Label("My/FamilyPoint/labelSliderFamilyPoint"));
		Assert.Equal("10", Label("FriendInfo(Clone)/Kakao/Scroll/Grid/Item/labelXP"));	// her own row, as her points grow
		Player.Click("Status_Anchor(Clone)/Buttons/Family");
		Player.Wait(1f);
		Assert.Equal("10", Label("FamilyInfo(Clone)/Ranking/Friends/Grid/Item/labelXP"));

		// the next day (the server's day of their help-out gone by) she helps with the fireplace again
		lock (World) a.day = b.day = 0;
		Restart(dataDir + "/b");
		Visit(a);
		Player.Click("NGHelpOut(Clone)/List/벽난로/Work");
		Player.Wait(3f);
		Assert.Equal(20f, b.info.fFamilyPoint);
	}

	[Fact]
	public void ATiaraGiftArrivesInTheFriendsMailOnceAnHour()
	{
		Account a = null;
		// a is made inside b's setup so b's friend list lists her.
		Account b = NewPlayer(dataDir, me => a = Other(Unique("김")));
		APISocket other = Connect(a);
		OpenFriends();
		Player.Click("Item " + a.id + "/Tiara");
		Assert.Contains(a.FamilyName, Label("MessageBox(Clone)/Text"));
		OK();
		// The gift arrives as exactly one letter of type 5 from b, holding one tiara.
		Letter letter = Assert.Single(a.mailbox);
		Assert.Equal((short)5, letter.wType);
		Assert.Equal(b.id, letter.strSenderAccount);
		Assert.Equal(1, letter.dwTiara);
		Assert.Contains(Received(other), p => p.ID == 0x4C && p.SubID == 0x42);	// "a letter came"
		Assert.Contains(KakaoJavaSide.sentMessages, m => m.Key == a.id);			// and the Kakao message

		Assert.False(Player.Find("Item " + a.id + "/Tiara").GetComponent<BoxCollider>().enabled);	// for an hour
		// The wait label reads "1시간" or "59분", depending on whether a minute has passed since
		// sending.
		Assert.Contains(Label("Item " + a.id + "/Tiara/Time"), new[] { "1시간", "59분" });
		// Sending from the packet layer gets past the disabled button; the server still refuses
		// within the hour, so a's mailbox keeps one letter.
		Managers.Packet.sendSendTiara(a.id);
		Player.Wait(1f);
		Assert.Equal(GameText(15018), Label("MessageBox(Clone)/Text"));
		Assert.Single(a.mailbox);
	}

	[Fact]
	public void VisitingAFriendShowsHerRoomAndGoingHomeBringsMineBack()
	{
		Account a = null;
		NewPlayer(dataDir, me => a = Other(Unique("김")));
		Visit(a);
		Assert.False(Shown("RoomMenu(Clone)/Friend"));
		Assert.Equal("소피아", Label("Status_Anchor(Clone)/Friend/labelUserName"));
		// Year 1200 is only a carrier for month and day; the sign must match the birthday Other
		// gives the daughter.
		Assert.Equal(TableHelper.HoroscopeName(new DateTime(1200, 5, 20)), Label("Status_Anchor(Clone)/Friend/labelStar"));	// her birthday
		Player.Wait(1f);
		Assert.False(Shown("Status_Anchor(Clone)/My"));	// her header instead of mine
		// Each visit raises both the total count and today's count of friend visits.
		Assert.Equal(1, a.visitTotal);
		Assert.Equal(1, a.visitFriendToday);

		Player.Click("FriendMenu(Clone)/GoHome");
		Assert.True(Until(() => Shown("RoomMenu(Clone)/Friend") && !Shown("FriendMenu(Clone)/GoHome")));
		Assert.False(Managers.FriendRoomData.bIsFrienRoom);
		Assert.True(Shown("Status_Anchor(Clone)/My") && !Shown("Status_Anchor(Clone)/Friend"));
	}

	// 1:17: in a friend's room her daughter's dress look is copied onto mine for 10 ruby.
	[Fact]
	public void AFriendsDressLookIsCopiedForTenRuby()
	{
		Account a = null;
		// A dress entry as it is worn, in the dress slot, with the equipped state and a count of
		// one.
		Func<int, EquipItem> dress = id => new EquipItem { sSlot = (short)UIIconType.Dress, byItemState = (byte)DEPOSITORY_TYPE.EQUIP, dwItemID = id, sItemCount = 1 };
		// b starts with 12 ruby, so spending 10 on the copy leaves 2.
		Account b = NewPlayer(dataDir, me => { a = Other(Unique("김")); a.info.EquipList.Add(dress(21041)); me.info.EquipList.Add(dress(21051)); me.info.dwRuby = 12; });
		Visit(a);
		Player.Click("RoomInput(Clone)");
		Player.Click("ChangeCloth/ChangeCloth01");
		Assert.Equal(GameText(33001), Label("MessageBox(Clone)/Text"));
		OK();
		Assert.True(Until(() => b.info.dwRuby == 2, 5f));
		// The copied look is stored as the friend's dress id in the dwExp of b's own dress entry.
		Assert.Equal(21041, b.info.EquipList.Single(e => e.sSlot == (short)UIIconType.Dress).dwExp);
	}

	[Fact]
	public void APostInTheFriendsGuestBookIsReadOnTheNextVisit()
	{
		Account a = null;
		Account b = NewPlayer(dataDir, me => a = Other(Unique("김")));
		Visit(a);
		Player.Click("FriendMenu(Clone)/GuestBook");
		Player.Type("GuestBook(Clone)/Input", "놀러 왔어요");
		Player.Click("GuestBook(Clone)/Send");
		Player.Wait(1f);
		Player.Click("GuestBook(Clone)/Send");	// nothing typed: the greeting
		Player.Wait(1f);
		// The typed post is stored first, then the greeting, which fills a's family name and b's
		// name into text 20064.
		Assert.Equal(new[] { "놀러 왔어요", string.Format(GameText(20064), a.FamilyName, Managers.FamilyData.szName) }, a.guestBook.Select(p => p.szMessage));
		Assert.All(a.guestBook, p => Assert.Equal(b.id, p.szWriterAccount));
		Player.Click("GuestBook(Clone)/Close");
		Player.Click("FriendMenu(Clone)/GoHome");
		Assert.True(Until(() => Shown("RoomMenu(Clone)/Friend")));

		Visit(a);
		Player.Click("FriendMenu(Clone)/GuestBook");
		Player.Wait(1f);
		string screen = Player.Show();
		Assert.Contains("labelVisitText \"놀러 왔어요\"", screen);
		Assert.Contains("labelVisitName \"" + b.FamilyName + "\"", screen);
		// Two visits: the one that wrote the posts and the one that reads them.
		Assert.Equal("2", Label("GuestBook(Clone)/Friend/Count"));	// two visits by a friend today
	}

	[Fact]
	public void AChatLineReachesTheOtherPlayerAndHersShowsHere()
	{
		Account a = null;
		Account b = NewPlayer(dataDir, me => a = Other(Unique("김"), kakao: false));
		APISocket other = Connect(a);
		Player.Click("Status_Anchor(Clone)/Buttons/Chat");
		Player.Type("Chat_Panel(Clone)/Window/Input", "안녕하세요");
		Player.Click("Chat_Panel(Clone)/Window/Send");
		Player.Wait(1f);
		// The other socket gets exactly one chat packet, the line b sent.
		revPacket got = Assert.Single(Received(other), p => p.ID == (byte)PacketHandler.PROTOCOL.CHAT && p.SubID == (byte)ProtocolCTOS.CTOS.CHAT_SEND);
		var line = new revPck_chatMsg();
		got.makeClass(line);
		Assert.Equal("안녕하세요", line.szMsg);
		Assert.Equal(b.FamilyName, line.szName);

		var send = new sendPacket((byte)PacketHandler.PROTOCOL.CHAT, (byte)ProtocolCTOS.CTOS.CHAT_SEND);
		// The length field counts UTF-8 bytes, not characters: four Hangul syllables make 12.
		send.InsertWORD((short)System.Text.Encoding.UTF8.GetByteCount("반가워요"));
		send.InsertString("반가워요");
		other.Send(send.Data);
		Player.Wait(1f);
		string screen = Player.Show();
		Assert.Contains("message \"반가워요\"", screen);
		// The speaker's name is followed by the colour tag [ffffff] before the line.
		Assert.Contains(a.FamilyName + "[ffffff] : \"", screen);
		Player.Click("Chat_Panel(Clone)/Window/Close");
		Assert.Contains("반가워요", Label("Chat_Panel(Clone)/Notice/Normal/Label"));	// the inline line over the room
	}

	[Fact]
	public void AnEmptyChatLineIsRefused()
	{
		Account a = null;
		NewPlayer(dataDir, me => a = Other(Unique("김"), kakao: false));
		APISocket other = Connect(a);
		Player.Click("Status_Anchor(Clone)/Buttons/Chat");
		Player.Type("Chat_Panel(Clone)/Window/Input", "");
		// The client sends with an empty input, and the other socket then sends three spaces with
		// a length of 3; both must be refused.
		Player.Click("Chat_Panel(Clone)/Window/Send");
		var blank = new sendPacket((byte)PacketHandler.PROTOCOL.CHAT, (byte)ProtocolCTOS.CTOS.CHAT_SEND);
		blank.InsertWORD(3);
		blank.InsertString("   ");
		other.Send(blank.Data);
		Player.Wait(1f);
		// Nothing reaches the other socket and the chat grid stays empty, so neither blank line
		// was passed on.
		Assert.DoesNotContain(Received(other), p => p.ID == (byte)PacketHandler.PROTOCOL.CHAT);
		Assert.Equal(0, Player.Find("Chat_Panel(Clone)/Window/Scroll/Grid").transform.childCount);
	}

	[Fact]
	public void PesteringAFriendAsksHerByMailOnceADay()
	{
		Account a = null;
		Account b = NewPlayer(dataDir, me => a = Other(Unique("김")));
		Visit(a);
		Player.Click("FriendMenu(Clone)/Pester");
		Player.Click("NGPester(Clone)/Tiara");
		// Text 15023 names the friend being asked.
		Assert.Equal(string.Format(GameText(15023), a.FamilyName), Label("MessageBox(Clone)/Text"));
		OK();
		Letter letter = Assert.Single(a.mailbox);
		Assert.Equal((short)PesterManager.ePesterType.PT_TIARA, letter.wType);
		Assert.Equal(b.id, letter.strSenderAccount);
		Assert.False(Player.Find("NGPester(Clone)/Tiara").GetComponent<BoxCollider>().enabled);
		// The message sent to her on Kakao is text 15025 with b's family name filled in.
		Assert.Contains(KakaoJavaSide.sentMessages, m => m.Key == a.id && m.Value == string.Format(GameText(15025), Managers.FamilyData.szName));

		// A second request on the same day is refused, so her mailbox still holds one letter.
		Managers.Packet.sendGiftRequest(a.id, (int)PesterManager.ePesterType.PT_TIARA);	// again today
		Player.Wait(1f);
		Assert.Single(a.mailbox);
	}

	[Fact]
	public void TheRankingRanksFriendsByWeeklyScoreAndRewardsLastWeeksTopThree()
	{
		Account a = null;
		Account b = NewPlayer(dataDir, me =>
		{
			a = Other(Unique("김"), familyPoint: 500f);
			// b's 300 points belong to last week, so this week's ranking gives her "-" and 0 while
			// her accrued points still show 300.
			me.info.fFamilyPoint = me.weekPoints = 300;	// earned last week: the countdown has ended since
			me.rankWeek = World.Week - 1;
		});
		Player.Click("Status_Anchor(Clone)/Buttons/Family");
		Player.Wait(1f);
		Assert.Equal(a.FamilyName, Label("FamilyInfo(Clone)/Ranking/Friends/Grid/Item 0000001/labelFamilyName"));
		Assert.Equal("500", Label("Item 0000001/labelXP"));
		Assert.Equal("-", Label("FamilyInfo(Clone)/Ranking/Friends/Grid/Item/labelRanking"));	// no points yet this week
		Assert.Equal("0", Label("FamilyInfo(Clone)/Ranking/Friends/Grid/Item/labelXP"));
		Assert.StartsWith("300 / ", Label("FamilyInfo(Clone)/labelSliderFamilyPoint"));	// beside her accrued points
		// Weeks are counted in sevens from the fixed Monday in the code, so Week + 1 gives the
		// Monday that ends the current week.
		DateTime weekEnd = new DateTime(2000, 1, 3).AddDays(7 * (World.Week + 1));	// the Monday 00:00 her week turns at
		// The countdown rounds remaining days up; 2.3 days left reads "D-3".
		Assert.Equal("D-" + Math.Ceiling((weekEnd - DateTime.Now).TotalDays), Label("FamilyInfo(Clone)/Ranking/RemainDay"));

		Managers.Packet.sendReqRankScore();
		Player.Wait(1f);
		// Asking for rank scores fills a's accrued score, 500, into the client's friend data.
		Assert.Equal(500, Managers.FriendsData.dicAppFriendData[a.id].dwAccrueScore);

		// b's id is given upper-cased and still counts as hers. With 300 against 500 she is
		// second, so the reward below is half of row 1's dwFamilySalary.
		Managers.FriendsData.ParserLastWeekPoint(new revPck_LastWeekPoint { LastPointList = { new revPck_LastWeekPoint.LastPoint { szAccount = b.id.ToUpper(), dwPoint = 300 }, new revPck_LastWeekPoint.LastPoint { szAccount = a.id, dwPoint = 500 } } });
		Managers.FriendsData.sendLastWeekReword();
		Player.Wait(1f);
		Letter reward = Assert.Single(b.mailbox);
		Assert.Equal(Tables.Row(World.gameDir, "Family", 1).Int("dwFamilySalary") / 2, reward.dwMoney);	// second of two
		Assert.Equal(string.Format(GameText(15044), 2), Label("MessageBox(Clone)/Text"));
		// Claiming the same week again adds no second letter.
		Managers.Packet.sendLastWeekReword(2, 2);	// once a week
		Player.Wait(1f);
		Assert.Single(b.mailbox);
	}

	[Fact]
	public void TheWeeklyRankingOfAllPlayersComesTwentyAtATimeAndFindsMine()
	{
		var others = new List<Account>();
		// The 21 others have 100, 200, … 2100 points and b has 50, so b ranks 22nd.
		Account b = NewPlayer(dataDir, me => { for (int i = 1; i <= 21; i++) others.Add(Other(Unique("박"), false, 100f * i)); me.info.fFamilyPoint = 50f; });
		Player.Click("Status_Anchor(Clone)/Buttons/Family");
		Player.Click("FamilyInfo(Clone)/Ranking/TabAll");
		Player.Wait(1f);
		Transform grid = Player.Find("FamilyInfo(Clone)/Ranking/All/Grid").transform;
		// One page holds 20 rows, so the 21st and 22nd players are not on the first page.
		Assert.Equal(20, grid.childCount);
		Assert.Equal(others[20].FamilyName, Label("Ranking/All/Grid/Item 0000001/labelFamilyName"));
		// others[20] has the most points (2100), which is shown with a thousands separator.
		Assert.Equal("2,100", Label("Ranking/All/Grid/Item 0000001/labelXP"));
		Assert.False(Shown("Ranking/All/Grid/Item 0000022"));

		Player.Click("FamilyInfo(Clone)/Ranking/MyRanking");	// the page from my place
		Player.Wait(1f);
		Assert.Equal(b.FamilyName, Label("Ranking/All/Grid/Item 0000022/labelFamilyName"));
		Assert.Equal("22", Label("Ranking/All/Grid/Item 0000022/labelRanking"));
		// The page that starts at her own place holds only her, because nobody ranks below her.
		Assert.Equal(1, grid.childCount);
	}

	// 1:15, 3:27, 2:25, 2:26: two devices that are not Kakao friends: the one finds the other among the players nearby
	// and by her family name, and asks her to be a friend; the other accepts on her own device, and later ends it.
	[Fact]
	public void AStrangerIsFoundAskedAcceptedAndLetGo()
	{
		Account a = NewPlayer(dataDir + "/a");
		// a already exists when b's device starts, so she is in the world that nearby and search
		// read from.
		Account b = NewPlayer(dataDir + "/b");
		APISocket other = Connect(a);
		OpenFriends();
		Player.Click("FriendInfo(Clone)/TabRecommend");
		Player.Wait(1f);
		Assert.Contains("labelFamilyName \"" + a.FamilyName + "\"", Player.Show());
		Player.Type("FriendInfo(Clone)/Recommend/Find", a.FamilyName);
		Player.Click("FriendInfo(Clone)/Recommend/Search");
		// The search field empties when the search is done; the test waits for that before it
		// reads the results.
		Assert.True(Until(() => Player.Find("FriendInfo(Clone)/Recommend/Find").GetComponent<UIInput>().value == "", 5f));
		Assert.Contains("labelFamilyName \"" + a.FamilyName + "\"", Player.Show());
		Player.Click("listenerFriendInvite");
		Assert.Equal(string.Format(GameText(20062), a.FamilyName), Label("MessageBox(Clone)/Text"));
		OK();
		Assert.Contains(b.id, a.friendRequests);
		// a's socket is told of the request at once with packet 0x4A/97, and b's id is in a's
		// pending requests.
		Assert.Contains(Received(other), p => p.ID == 0x4A && p.SubID == 97);	// she is told at once
		Assert.DoesNotContain("labelFamilyName \"" + a.FamilyName + "\"", Player.Show());	// no longer recommended

		Restart(dataDir + "/a");
		OpenFriends();
		Player.Click("FriendInfo(Clone)/TabRecommend");
		Player.Wait(1f);
		// One request is waiting out of 30 allowed; once it is accepted the count drops back to
		// 0/30.
		Assert.Equal("수락 대기 1/30", Label("FriendInfo(Clone)/Recommend/AcceptWait"));
		Player.Type("FriendInfo(Clone)/Recommend/Find", b.FamilyName);	// she asks back, but b asked first: a one-button box
		Player.Click("FriendInfo(Clone)/Recommend/Search");
		Player.Wait(1f);
		Player.Click("listenerFriendInvite");
		OK();
		Assert.Equal(string.Format(GameText(20080), b.FamilyName), Label("MessageBox(Clone)/Text"));
		OK();
		// Opening the pending request shows an accept/refuse box; OK accepts it, and each account
		// then lists the other as a game friend.
		Player.Click("listenerChoice");
		Assert.Equal(new[] { "수락", "거절" }, new[] { Label("MessageBox(Clone)/OK/Label"), Label("MessageBox(Clone)/Cancel/Label") });
		OK();
		Assert.Contains(b.id, a.gameFriends);
		Assert.Contains(a.id, b.gameFriends);
		Assert.Equal("수락 대기 0/30", Label("FriendInfo(Clone)/Recommend/AcceptWait"));
		Player.Click("FriendInfo(Clone)/TabGame");
		Player.Wait(1f);
		Assert.Equal(b.FamilyName, Label("Item " + b.id + "/labelFamilyName"));
		Player.Click("Item " + b.id + "/CancelFriend");
		Assert.Equal(string.Format(GameText(20061), b.FamilyName), Label("MessageBox(Clone)/Text"));
		OK();
		Assert.Empty(a.gameFriends);
		Assert.False(Shown("Item " + b.id));
		// After the friend is dropped, only the device's own row is left in the game-friends grid.
		Assert.Single(Player.Find("FriendInfo(Clone)/Game/Scroll/Grid").GetComponentsInChildren<FriendItem>());	// her own row, once
	}

	// 0:10, 3:28: a Kakao friend of the device who does not have the game.
	[Fact]
	public void AKakaoFriendWhoDoesNotPlayIsInvitedOnce()
	{
		// A Kakao friend without the game appears only on the invite tab, listed under her Kakao
		// name.
		Account b = NewPlayer(dataDir, me => KakaoFriend(dataDir, "555000111", "민지", hasGame: false));
		OpenFriends();
		Player.Click("FriendInfo(Clone)/TabInvite");
		Player.Wait(1f);
		Assert.Equal("카카오톡 친구 초대 현재 0명", Label("FriendInfo(Clone)/Invite/Count"));
		Assert.Equal("민지", Label("FriendInfo(Clone)/Invite/Grid/Item 민지/labelFamilyName"));
		Player.Click("listenerFriendInvite");
		Assert.Equal(string.Format(GameText(15038), "민지"), Label("MessageBox(Clone)/Text"));
		OK();
		Assert.Contains(KakaoJavaSide.sentMessages, m => m.Key == "555000111" && m.Value == GameText(5));
		Assert.Contains("555000111", b.kakaoInvited);
		// The first invite is rewarded at once with a letter holding one tiara.
		Assert.Equal("친구 초대 1명 완료!\n티아라1개가 지급 되었습니다.", Label("MessageBox(Clone)/Text"));
		Assert.Equal(1, b.mailbox.Single().dwTiara);
		OK();

		Restart(dataDir);		// counted from the login too
		OpenFriends();
		Player.Click("FriendInfo(Clone)/TabInvite");
		Player.Wait(1f);
		Assert.Equal("카카오톡 친구 초대 현재 1명", Label("FriendInfo(Clone)/Invite/Count"));
		Player.Click("listenerFriendInvite");
		OK();
		// Inviting the same friend a second time is refused with text 200209.
		Assert.Equal(GameText(200209), Label("MessageBox(Clone)/Text"));
	}

	// A daughter of the album invited into the room (as the album's invite does) stands there, and again after a new launch.
	[Fact]
	public void AnInvitedDaughterStaysInTheRoom()
	{
		Account b = NewPlayer(dataDir, me => me.albums.Add(new Album { name = "루나", endingId = 1, age = 18, state = new revPck_MyInfoState() }));
		// Inviting the album daughter into slot 0 stores her among b's room invites and makes the
		// client spawn her under key 0.
		Managers.Packet.SendInviteRoomListInsert(0, 1, b.id, b.FamilyName, "루나", 32f, 32f, 1);
		Player.Wait(1f);
		Assert.Equal("루나", b.roomInvites[0].strDaughter);
		Assert.True(EntityMgr.Instance.dicInviteChar.ContainsKey(0));

		Restart(dataDir);
		// After a relaunch the client reads the invite again from the server and places her again.
		Assert.True(Until(() => EntityMgr.Instance.dicInviteChar.ContainsKey(0)));
		Assert.Equal(b.FamilyName, Managers.FamilyData.child.roomInvite.GetInvitedDaughter(0).strFamilyName);
	}

	[Fact]
	public void MoreThanFiftyKakaoFriendsAreSentInBatches()
	{
		var friends = new List<Account>();
		// 51 friends is one more than 50, so the friend list is sent in more than one part, and
		// all 51 must still arrive.
		Account b = NewPlayer(dataDir, me => { for (int i = 0; i < 51; i++) friends.Add(Other("친구" + i)); });
		Assert.Equal(51, b.kakaoFriends.Count);
		Assert.Equal(51, Managers.FriendsData.dicAppFriendData.Count);
		// The last friend is listed as well, so the final part is not lost.
		Assert.Contains(friends.Last().id, b.kakaoFriends);
	}

	[Fact]
	public void MyGuestBookShowsAFriendsNewPostMyNoticeAndEmptiesOnRequest()
	{
		Account a = null;
		Account b = NewPlayer(dataDir, me => a = Other(Unique("김")));
		APISocket other = Connect(a);
		var write = new sendPacket(0x4A, 90);
		// Each string goes with its UTF-8 byte count as one byte: first the owner's id, then the
		// post.
		foreach (string s in new[] { b.id, "축하해요" }) { write.InsertBYTE((byte)System.Text.Encoding.UTF8.GetByteCount(s)); write.InsertString(s); }
		other.Send(write.Data);
		Player.Wait(1f);
		// The post reaches b at once and marks her guest book as having something new.
		Assert.True(UIManager.Inst.ngGuestBook.bNew);	// told of the new post
		Player.Click("RoomMenu(Clone)/GuestBook");
		Player.Wait(1f);
		Assert.Equal("축하해요", Label("labelVisitText"));
		Assert.Equal(a.FamilyName, Label("labelVisitName"));

		Player.Type("GuestBook(Clone)/Notice", "어서 오세요");
		Player.Click("GuestBook(Clone)/NoticeOK");
		Player.Wait(1f);
		Assert.Equal("어서 오세요", b.guestBookNotice);
		Assert.Equal("어서 오세요", Label("GuestBook(Clone)/Notice/Label"));

		// Emptying asks first with text 20065; after OK, b's server-side book is empty and no post
		// row is shown.
		Player.Click("GuestBook(Clone)/WasteBasket");
		Assert.Equal(GameText(20065), Label("MessageBox(Clone)/Text"));
		OK();
		Assert.Empty(b.guestBook);
		Assert.False(Shown("labelVisitText"));
	}

	[Fact]
	public void ABestFriendIsNamedAndTold()
	{
		Account a = null;
		Account b = NewPlayer(dataDir, me => a = Other(Unique("김")));
		APISocket other = Connect(a);
		OpenFriends();
		Player.Click("Item " + a.id + "/BestFriend");
		Assert.Equal(string.Format(GameText(15002), a.FamilyName), Label("MessageBox(Clone)/Text"));
		OK();
		Assert.Contains(a.id, b.bestFriends);
		// Naming a best friend sets sendBF for her; the friend's socket gets one broadcast of type
		// REGIST_BF carrying b's id.
		Assert.True(Managers.FriendsData.dicFriendData[a.id].sendBF);
		var told = new revPck_MsgBroadcasting();
		Assert.Single(Received(other), p => p.ID == 0x4C && p.SubID == 0x41).makeClass(told);
		Assert.Equal((byte)eNOTICE_TYPE.REGIST_BF, told.byType);
		Assert.Equal(b.id, told.strAccount);

		var back = new sendPacket((byte)ePROTOCOL.C2W_FRIEND, (byte)FRIEND_TYPE.ADD_BF);	// she names me back
		back.InsertBYTE((byte)b.id.Length);
		back.InsertString(b.id);
		other.Send(back.Data);
		// When she names b back, the client marks revBF within two seconds.
		Assert.True(Until(() => Managers.FriendsData.dicFriendData[a.id].revBF, 2f));
	}

	[Fact]
	public void AFriendAwayForTwoWeeksIsWokenOnceADay()
	{
		Account a = null;
		// Last played 15 days ago, more than two weeks, so the wake-up button is offered.
		Account b = NewPlayer(dataDir, me => { a = Other(Unique("김")); a.lastPlayTime = World.Now() - 15 * 24 * 3600; });
		OpenFriends();
		Player.Click("Item " + a.id + "/WakeUp");
		Assert.Equal(string.Format(GameText(34001), a.FamilyName), Label("MessageBox(Clone)/Text"));
		OK();
		Assert.True(b.awakeSent.ContainsKey(a.id));
		Assert.Equal(GameText(34002), Label("MessageBox(Clone)/Text"));
		Assert.Contains(KakaoJavaSide.sentMessages, m => m.Key == a.id && m.Value == GameText(200110));
		// The client records a wake-up time, and the server records the sending in b.awakeSent.
		Assert.NotEqual(0, Managers.FriendsData.dicFriendData[a.id].dwWakeupTime);
	}

	// A request as the client writes it: strings with their length byte before them, then bytes and ints.
	static List<revPacket> Ask(APISocket socket, byte id, byte sub, params object[] values)
	{
		// Strings go with one length byte, values of type byte as one byte, and anything else is
		// unboxed as int and written as a DWORD; a boxed short or long would throw
		// InvalidCastException here.
		var packet = new sendPacket(id, sub);
		foreach (object v in values)
			if (v is string str) { packet.InsertBYTE((byte)System.Text.Encoding.UTF8.GetByteCount(str)); packet.InsertString(str); }
			else if (v is byte by) packet.InsertBYTE(by);
			else packet.InsertDWORD((int)v);
		socket.Send(packet.Data);
		var got = new List<revPacket>();
		// Reads for at least 15 frames and, if nothing has come, for up to 60. An answer arriving
		// in frame 20 ends the loop after frame 21; with no answer the list comes back empty.
		for (int i = 0; i < 15 || (i < 60 && got.Count == 0); i++) { Player.Frames(1); got.AddRange(Received(socket)); }	// its answer, on a busy machine too
		return got;
	}

	static T Answer<T>(List<revPacket> got, byte id, int sub) where T : new()
	{
		var pck = new T();
		// Single throws unless exactly one reply has this id and sub id, so a missing or repeated
		// answer fails the test here.
		got.Single(p => p.ID == id && p.SubID == sub).makeClass(pck);
		return pck;
	}

	/// <summary>
	/// Makes the two friends both ways, straight in the world, without any device folder.
	/// </summary>
	static void Friends(Account a, Account b) { a.kakaoFriends.Add(b.id); b.kakaoFriends.Add(a.id); }

	// The rules the answers rest on, asked through the players' own connections.
	[Fact]
	public void TiarasBestFriendsWakeUpsAndInvitationsKeepTheirLimits()
	{
		// No client room is entered; every check here goes over a socket logged in as a.
		Player.Boot(dataDir);
		Account a = Other(Unique("김")), b = Other(Unique("이")), stranger = Other(Unique("박"), kakao: false);
		Friends(a, b);
		APISocket socket = Connect(a);
		const byte W2C = (byte)ePROTOCOL.W2C_FRIEND, C2W = (byte)ePROTOCOL.C2W_FRIEND;
		b.tiaraFlag = 1;	// she takes no tiaras
		// A friend whose tiaraFlag is 1 gets result 10, a stranger gets 0, and neither receives
		// any mail.
		Assert.Equal(10, Answer<revPck_Tiara>(Ask(socket, C2W, (byte)FRIEND_TYPE.SEND_TIARA, b.id), W2C, (int)FRIEND_TYPE.SEND_TIARA).byResult);
		Assert.Equal(0, Answer<revPck_Tiara>(Ask(socket, C2W, (byte)FRIEND_TYPE.SEND_TIARA, stranger.id), W2C, (int)FRIEND_TYPE.SEND_TIARA).byResult);
		Assert.Empty(b.mailbox.Concat(stranger.mailbox));

		int max = Tables.Row(World.gameDir, "Family", 1).Int("bBestFriend");
		// Fills a's best friends up to the maximum in the Family table's first row, so naming one
		// more is refused with 0.
		for (int i = 0; i < max; i++) { Account f = Other("친구" + i); Friends(a, f); a.bestFriends.Add(f.id); }
		Assert.Equal(0, Answer<revPck_BF>(Ask(socket, C2W, (byte)FRIEND_TYPE.ADD_BF, b.id), W2C, (int)FRIEND_TYPE.ADD_BF).byResult);

		Assert.Equal(0, Answer<revPck_FriendAwake>(Ask(socket, C2W, 0x12, b.id), W2C, 0x12).byResult);	// she played today

		b.kakaoMsgBlock = 1;
		// With kakaoMsgBlock set on b, the message check reports state 1.
		Assert.Equal(1, Answer<revPck_KakaoMessageCheck>(Ask(socket, C2W, 0x0B, b.id, 3), W2C, 0x0B).byRevState);

		for (int i = 0; i < 40; i++) a.kakaoInvited.Add("kakao" + i);
		Assert.Equal(3, Answer<revPck_FriendInvitation>(Ask(socket, 0x4A, 0x44, "kakao40"), 0x4A, 0x44).byResult);	// 40 at most
	}

	[Fact]
	public void OnlyTheBooksOwnerOrThePostsWriterDeletesAPost()
	{
		Player.Boot(dataDir);
		Account owner = Other(Unique("김")), writer = Other(Unique("이")), other = Other(Unique("박"));
		// Three separate sockets, so that each delete below is made as a different account.
		APISocket w = Connect(writer), o = Connect(other), me = Connect(owner);
		Ask(w, 0x4A, 90, owner.id, "첫 글");
		Ask(w, 0x4A, 90, owner.id, "둘째 글");
		Assert.Equal(2, owner.guestBook.Count);
		const byte FAMILY = (byte)PacketHandler.PROTOCOL.FAMILY;
		// A stranger reads the book; the reply is one page holding only the newer post, so posts
		// are listed newest first.
		var list = Answer<revPck_GuestBookTextList>(Ask(o, FAMILY, 1, owner.id, 2, (byte)1, 0, (byte)0), FAMILY, 1);
		Assert.Equal(new[] { "둘째 글" }, list.PckGuestBookTextList.Select(p => p.szMessage));	// a page, newest first

		// A delete from someone who is neither owner nor writer leaves both posts in place.
		Ask(o, FAMILY, 2, owner.id, owner.guestBook[0].dwID);
		Assert.Equal(2, owner.guestBook.Count);
		// The writer deletes the first post; then guestBook[0] is the second one, which the owner
		// deletes.
		Ask(w, FAMILY, 2, owner.id, owner.guestBook[0].dwID);
		Ask(me, FAMILY, 2, owner.id, owner.guestBook[0].dwID);
		Assert.Empty(owner.guestBook);
	}

	[Fact]
	public void ASecretChannelTakesOnlyItsPasswordAndKeepsItsLines()
	{
		Player.Boot(dataDir);
		Account a = Other(Unique("김")), b = Other(Unique("이")), c = Other(Unique("박"));
		APISocket sa = Connect(a), sb = Connect(b), sc = Connect(c);
		const byte CHAT = (byte)PacketHandler.PROTOCOL.CHAT;
		// Opening a secret channel with password 1234 gives a channel number of 1000 or more.
		var room = Answer<revPck_chat>(Ask(sa, CHAT, (byte)ProtocolCTOS.CTOS.CHAT_CHANNEL_SECRET_IN, 1234), CHAT, (int)ProtocolCTOS.CTOS.CHAT_CHANNEL_SECRET_IN);
		Assert.True(room.dwChannel >= 1000);
		// The wrong password fails with error code 253, which is -3 read as an unsigned byte.
		Assert.Equal(256 - 3, Answer<revPck_chatErr>(Ask(sb, CHAT, (byte)ProtocolCTOS.CTOS.CHAT_CHANNEL_CHANGE, room.dwChannel, 1111), CHAT, 0x42).byErrCode);
		Assert.Equal(room.dwChannel, Answer<revPck_chat>(Ask(sb, CHAT, (byte)ProtocolCTOS.CTOS.CHAT_CHANNEL_CHANGE, room.dwChannel, 1234), CHAT, (int)ProtocolCTOS.CTOS.CHAT_CHANNEL_CHANGE).dwChannel);
		Player.Wait(0.5f);
		// Drains a's join notices, so the only chat packet she has next is b's line.
		Received(sa);
		var line = new sendPacket(CHAT, (byte)ProtocolCTOS.CTOS.CHAT_SEND);
		// Six is the UTF-8 byte count of the two Hangul syllables that follow.
		line.InsertWORD(6);
		line.InsertString("비밀");
		sb.Send(line.Data);
		Player.Wait(0.5f);
		Assert.Equal("비밀", Answer<revPck_chatMsg>(Received(sa), CHAT, (int)ProtocolCTOS.CTOS.CHAT_SEND).szMsg);
		List<revPacket> heard = Received(sc);
		// The channel-0 player sees two 0x40 packets as a and b leave, and none of their lines.
		Assert.Equal(2, heard.Count(p => p.SubID == 0x40));	// channel 0 saw them leave, and hears nothing of theirs
		Assert.DoesNotContain(heard, p => p.SubID == (byte)ProtocolCTOS.CTOS.CHAT_SEND);
	}

	[Fact]
	public void OnlyPlayersSharingTheirPlaceAreNearbyAndOnlyPublicOnesAreFound()
	{
		Player.Boot(dataDir);
		Account me = Other(Unique("김")), near = Other(Unique("이"), kakao: false), hidden = Other(Unique("박"), kakao: false), secret = Other("비밀가족", kakao: false);
		// gpsFlag 1 hides her from the nearby list, and privateProfile 1 hides her from the
		// family-name search.
		hidden.gpsFlag = 1;
		secret.privateProfile = 1;
		APISocket s = Connect(me);
		var nearby = Answer<revPck_GpsLoad>(Ask(s, 0x4A, 0x46, (byte)0, (byte)2), 0x4A, 0x46);
		Assert.Contains(near.id, nearby.GpsFriendList.Select(f => f.szAccount));
		Assert.DoesNotContain(hidden.id, nearby.GpsFriendList.Select(f => f.szAccount));
		// Searching "비밀" finds nothing, although "비밀가족" exists, because that family's profile is
		// private.
		Assert.Empty(Answer<revPck_GpsLoad>(Ask(s, 0x4A, 0x46, "비밀"), 0x4A, 0x46).GpsFriendList);
		// Searching a public player's exact family name returns just her.
		Assert.Equal(near.id, Answer<revPck_GpsLoad>(Ask(s, 0x4A, 0x46, near.FamilyName), 0x4A, 0x46).GpsFriendList.Single().szAccount);
	}

	// In a friend's room, a daughter of her album visited (as her album moves there): that daughter stands in the room.
	[Fact]
	public void AFriendsAlbumDaughterIsVisited()
	{
		Account a = null;
		NewPlayer(dataDir, me => a = Other(Unique("김")));
		Visit(a);
		// Clears the name first, so the Until below waits for fresh data and not the data left
		// from the visit.
		Managers.FriendRoomData.friendChildData.name = "";
		Managers.Packet.SendFriendDBInfoAll(a.id, "소피아");
		Assert.True(Until(() => Managers.FriendRoomData.friendChildData.name != "" && Managers.FriendRoomData.friendMyself != null));
		Assert.Equal("소피아", Managers.FriendRoomData.friendChildData.name);
		Assert.Equal(12, Managers.FriendRoomData.friendChildData.age);
		Assert.True(Until(UIManager.Inst.ngEventFade.IsEnd, 5f));
		// Once the fade is over, the star shown matches the daughter's stored birthday.
		Assert.Equal(TableHelper.HoroscopeName(new DateTime(1200, 5, 20)), Label("Status_Anchor(Clone)/Friend/labelStar"));	// her birthday, not today
	}
}
