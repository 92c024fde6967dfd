/*
 * Drives the running game client through the Player harness and checks each purchase, reward or
 * event on both sides. The server's Account is read under a lock on the world through Held, and
 * the client's copies are read from Managers.FamilyData and EntityMgr's inventory. The helpers
 * build the starting state. NewPlayer creates a family and waits in her room. Veteran edits the
 * account's tutorial step and quests before Relaunch, so the relaunched client loads the edited
 * values. Tests that set the static GoogleIAB.testPurchaseSucceeds clear it in finally so later
 * tests stay on the unpaid path.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop, items, inventory, rewards, roulette, mail and purchases (0:34-0:38, 0:56, 1:5-1:7, 1:42, 1:43, 1:48, 2:43,
// 3:19, 3:20, 3:36, 3:37, 3:71, 3:72) and the marketing events (2:45-2:49, 1:41), played from the Player in the
// room: each data folder is a device with its own Kakao user and account in the one server stand-in.
public class ShopTests : GameTest
{
	// A new player, in her room (her first day's attendance stamped: 1000 gold).
	static Account NewPlayer(string dir, string child = "올리브")
	{
		Account a = NewFamily(dir, "김", child);
		// The five-second wait lets the room settle before the caller clicks; the first test
		// expects exactly 1000 gold at this point.
		Player.Wait(5);
		return a;
	}

	// The app launched again on the same device: straight into the room.
	static void Relaunch(string dir)
	{
		// Callers edit the Account before calling this, so the new boot reads the changed values;
		// twenty seconds covers the boot up to the room.
		Player.Boot(dir);
		Player.Wait(20);
	}

	// A player long past the tutorial (its quests done), logged in again (the next day, if told).
	static Account Veteran(string dir, bool nextDay = false)
	{
		Account a = NewPlayer(dir);
		// Dating the last attendance to yesterday makes the relaunch the first login of a new day,
		// which the attendance test counts as day 2.
		if (nextDay) a.lastAttend = DateTime.Today.AddDays(-1);
		a.info.byTutorialStep = 20;
		// Every Quest table row with bQuestType 1 is moved from the open quests to the completed
		// ones, so the list follows the world's game data.
		foreach (var row in Tables.Rows(Player.server.world.gameDir, "Quest").Where(r => r.Int("bQuestType") == 1))
		{
			a.quests.Remove(row.Int("dServerIndex"));
			a.completedQuests.Add(row.Int("dServerIndex"));
		}
		Relaunch(dir);
		// With nextDay the attendance card is shown first instead, and callers close their pop-ups
		// themselves.
		if (!nextDay) Player.Click("MarketingEvent(Clone)/SalesPromotion/Close");	// today's sale, shown once a day
		return a;
	}

	// What the world holds, read while the server stand-in is not changing it.
	static T Held<T>(Func<T> read) { lock (Player.server.world) return read(); }

	/// <summary>
	/// Assertions compare the displayed string, so formatting such as the thousands separator in
	/// "1,000" is part of what is checked.
	/// </summary>
	static string Text(string path) { return Player.Find(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// Paths are relative to the Storage window: Slot("Inven/Grid/000") is the bag's first cell and
	/// Slot("Equip/3") an equipment slot.
	/// </summary>
	static InvenItem Slot(string path) { return Player.Find("Storage(Clone)/" + path).GetComponent<InvenItem>(); }

	/// <summary>
	/// Picks a shop tab, a cell by its two-digit grid name, then Buy, in that order.
	/// </summary>
	static void Buy(string tab, string cell)
	{
		Player.Click("Shop(Clone)/Tabs/" + tab);
		// One frame after the tab click lets the tab's grid show before its cell is clicked.
		Player.Frames(1);
		Player.Click("Shop(Clone)/" + tab + "/Grid/" + cell);
		Player.Click("Shop(Clone)/ItemInfo/Buy");
		// The one-second wait lets the purchase's round trip finish before the caller asserts.
		Player.Wait(1);
	}

	[Fact]
	public void BuyingTwoItemsWithGoldTakesTheirTablePricesAndPutsThemInTheBag()
	{
		Account a = NewPlayer(dataDir);
		Assert.Equal(1000, a.gold);
		Player.Click("RoomMenu(Clone)/Shop");
		Assert.Equal("1,000", Text("Shop(Clone)/Top/Gold"));
		Buy("Dress", "02");						// 리본 모자, 200
		Buy("Dress", "03");						// 동그란 안경, 150

		// Trace: 1000 - 200 for the hat - 150 for the glasses = 650.
		Assert.Equal(650, a.gold);
		Assert.Equal("650", Text("Shop(Clone)/Top/Gold"));
		// Bought items are appended to EquipList after the item she already holds, so the order of
		// the two Buy calls decides the order here.
		Assert.Equal(new[] { 23001, 22021, 22031 }, Held(() => a.info.EquipList.Select(e => e.dwItemID).ToArray()));	// after the underwear she starts in
		Player.Click("Shop(Clone)/Storage");
		// Bag cells name their sprite by item ID, so the sprite name identifies the item in each
		// cell.
		Assert.Equal("22021", Slot("Inven/Grid/000").sprImage.spriteName);
		Assert.Equal("22031", Slot("Inven/Grid/001").sprImage.spriteName);
		// The bag's shown size is byMaxInvenSlot plus one: 30 reads as /31 here, as 33 reads as
		// /34 in the bag-growth test.
		Assert.Equal("2/31", Text("Storage(Clone)/Top/Bag"));
	}

	[Fact]
	public void ABoughtDressIsWornAtOnceAndWhatCannotBePaidIsRefused()
	{
		// The veteran is not given a next day, so today's sale pop-up is already closed and the
		// room takes clicks.
		Account a = Veteran(dataDir);
		Player.Click("RoomMenu(Clone)/Shop");
		Buy("Dress", "00");						// 하늘색 원피스, 500 골드
		Assert.Equal("구입했습니다. 바로 착용하시겠습니까?", Text("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
		Player.Wait(1);
		// The client's equip list is indexed by UIIconType, so the Dress entry holding 21041 shows
		// the bought dress is worn.
		Assert.Equal(21041, EntityMgr.Instance.playerInventory.EquipItemList[(short)UIIconType.Dress].dwItemID);
		// The server marks the same item EQUIP, so the worn state is kept on both sides.
		Assert.Equal((byte)DEPOSITORY_TYPE.EQUIP, Held(() => a.info.EquipList.Single(e => e.dwItemID == 21041).byItemState));

		Buy("Furniture", "00");					// 원목 침대, 1000 골드
		Assert.Equal("골드가 부족합니다. 골드 상점으로 이동하시겠습니까?", Text("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
		Buy("Dress", "01");						// 분홍 드레스, 30 루비
		Assert.StartsWith("루비가 부족합니다.", Text("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
		// Both refusals leave the gold where the dress left it: 1000 - 500 = 500, with nothing
		// taken for the bed or the ruby dress.
		Assert.Equal(500, a.gold);
		Assert.Equal(2, Held(() => a.info.EquipList.Count));		// the dress and the underwear she starts in
	}

	[Fact]
	public void ACashPurchaseAnswersUnpaidAndChangesNothingUnlessTheBillingSaysPaid()
	{
		Account a = NewPlayer(dataDir);
		Player.Click("RoomMenu(Clone)/Shop");
		Player.Click("Shop(Clone)/Tabs/Event");
		Player.Frames(1);
		Assert.True(Shown("Shop(Clone)/Tabs/Ruby"));	// a tab among the others
		Player.Click("Shop(Clone)/Event/Grid/00");	// 결혼 허가증 (PAY 1)
		Player.Click("Shop(Clone)/ItemInfo/Buy");
		Player.Wait(1);
		// With testPurchaseSucceeds left false, the billing reports unpaid and the purchase stops
		// here.
		Assert.Equal("결제가 완료되지 않았습니다.", Text("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
		Assert.Equal(1, Held(() => a.info.EquipList.Count));		// the underwear she starts in
		Assert.Equal(1000, a.gold);

		// The flag is static, so finally clears it even when a step inside fails.
		GoogleIAB.testPurchaseSucceeds = true;
		try
		{
			Player.Click("Shop(Clone)/Event/Grid/00");
			Player.Click("Shop(Clone)/ItemInfo/Buy");
			Player.Wait(1);
			Buy("Ruby", "01");						// 루비 30개 (PAY 2)
		}
		finally { GoogleIAB.testPurchaseSucceeds = false; }
		// The item paid through billing is appended last on the server and is the first in the
		// client's bag list.
		Assert.Equal(9000001, Held(() => a.info.EquipList.Last().dwItemID));
		Assert.Equal(9000001, EntityMgr.Instance.playerInventory.InvenList[0].dwItemID);
		// Rubies are checked on the server account and on the client's FamilyData: 0 + 30 from the
		// ruby pack, since the event item was paid by billing.
		Assert.Equal(new[] { 30, 30 }, new[] { a.info.dwRuby, Managers.FamilyData.ruby });
		Assert.Equal("30", Text("Shop(Clone)/Top/Ruby"));
	}

	[Fact]
	public void InTheStorageABagItemIsWornTakenOffAndSold()
	{
		Account a = NewPlayer(dataDir);
		Player.Click("RoomMenu(Clone)/Shop");
		Buy("Dress", "02");						// 리본 모자: 200, sells for 100
		Player.Click("Shop(Clone)/Storage");
		Player.Click("Storage(Clone)/Inven/Grid/000");
		Player.Click("Storage(Clone)/EquipButton");
		Player.Wait(1);
		// Equipping moves the hat's sprite to equipment slot 3 and empties its bag cell.
		Assert.Equal("22021", Slot("Equip/3").sprImage.spriteName);
		// The ?? "" treats a null sprite name as empty, so a cleared cell passes whether it holds
		// null or "".
		Assert.Equal("", Slot("Inven/Grid/000").sprImage.spriteName ?? "");
		// EquipList[1] is the bought hat, because index 0 is the underwear she starts in.
		Assert.Equal(new short[] { 20, 3 }, new short[] { a.info.EquipList[1].byItemState, a.info.EquipList[1].sSlot });

		Player.Click("Storage(Clone)/Equip/3");
		Player.Click("Storage(Clone)/UnEquip");
		Player.Wait(1);
		Assert.Equal("22021", Slot("Inven/Grid/000").sprImage.spriteName);
		Player.Click("Storage(Clone)/Inven/Grid/000");
		Player.Click("Storage(Clone)/Sell");
		Player.Click("MessageBox(Clone)/OK");
		Player.Wait(1);
		// Trace: 1000 - 200 paid + 100 from the sale = 900.
		Assert.Equal(900, a.gold);
		Assert.Equal("900", Text("Storage(Clone)/Top/Gold"));
		Assert.Equal(1, Held(() => a.info.EquipList.Count));		// the underwear she starts in
		// An empty bag after the sale: the hat left the server's list, not just the cell.
		Assert.Equal("0/31", Text("Storage(Clone)/Top/Bag"));
	}

	[Fact]
	public void TheBagGrowsByThreeSlotsForFiveRuby()
	{
		Account a = NewPlayer(dataDir);
		Player.Click("RoomMenu(Clone)/Storage");
		Player.Click("Storage(Clone)/Top/Bag");
		Player.Click("ShopPopup(Clone)/MaxInven/OK");
		// With no rubies the grow request is refused in the popup's own message.
		Assert.Equal("보유하신 루비가 부족합니다. 루비 상점으로 이동하겠습니까?", Text("ShopPopup(Clone)/MaxInven/Message"));
		Player.Click("ShopPopup(Clone)/MaxInven/Cancel");
		// The refusal leaves the slot count at 30.
		Assert.Equal(30, a.info.byMaxInvenSlot);

		// The rubies are set on the server account, and the relaunch makes the client load the new
		// balance.
		a.info.dwRuby = 5;
		Relaunch(dataDir);
		Player.Click("RoomMenu(Clone)/Storage");
		Player.Click("Storage(Clone)/Top/Bag");
		Player.Click("ShopPopup(Clone)/MaxInven/OK");
		Player.Wait(1);
		// Trace: 30 + 3 = 33 slots and 5 - 5 = 0 rubies.
		Assert.Equal(new[] { 33, 0 }, new[] { (int)a.info.byMaxInvenSlot, a.info.dwRuby });
		Assert.Equal("0/34", Text("Storage(Clone)/Top/Bag"));
		// Cells are named from 000, so Grid/033 is the 34th cell and exists only after the growth.
		Assert.NotNull(Player.Find("Storage(Clone)/Inven/Grid/033"));

		a.info.byMaxInvenSlot = 199;		// at its limit the bag grows no more, and the popup says so
		a.info.byTutorialStep = GameServer.TutorialLastStep;
		Relaunch(dataDir);
		Player.Click("RoomMenu(Clone)/Storage");
		Player.Click("Storage(Clone)/Top/Bag");
		Player.Click("ShopPopup(Clone)/MaxInven/OK");
		Assert.True(Shown("ShopPopup(Clone)/MaxInven/Message"));
		// The message at the limit is game text 1116.
		Assert.Equal(GameText(1116), Text("ShopPopup(Clone)/MaxInven/Message"));
	}

	// A random box (the random wallpaper, DropItem 1009001 or 1009002) bought with an option chosen: the wheel turns to
	// the won item, which is worn at once if asked.
	static int RandomWallpaper(Account a, string info)
	{
		// Option 2 is chosen first, and the label below confirms which option it is before buying.
		Player.Click(info + "/RandomBoxType/2");
		Assert.Equal("근력에 랜덤 옵션이 붙습니다.", Text(info + "/RandomBoxLabel"));
		Player.Click(info + "/Buy");				// 5 루비
		// Until polls for up to five seconds for the wheel to appear.
		Assert.True(Until(() => Shown("Reward(Clone)/RandomBox"), 5f));
		// The won item is read from the server as soon as the wheel shows: it is the last
		// EquipList entry, appended by the purchase.
		EquipItem won = Held(() => a.info.EquipList.Last());
		// The won item's byAbilIndex1 equals the chosen option's 2, tying the pick to what the
		// server rolled.
		Assert.Equal(2, won.byAbilIndex1);
		// The wheel's grid holds both candidates in table order, named by item ID.
		Assert.Equal(new[] { "1009001", "1009002" }, Player.Find("Reward(Clone)/RandomBox/Grid").GetComponentsInChildren<RewardItem>().Select(i => i.sprItem.spriteName));
		Assert.False(Shown("Reward(Clone)/Item(Clone)"));		// hidden while the wheel turns
		Player.Wait(3.5f);
		Assert.False(Shown("Reward(Clone)/RandomBox"));
		float y = UIManager.Inst.ngReward.gcRandomBoxGrid.transform.localRotation.eulerAngles.y;
		// The wheel stops facing the won item: 0 degrees for 1009001, 180 for 1009002. DeltaAngle
		// with a tolerance of 1 lets 359.6 count as 0.
		Assert.Equal(0f, Mathf.DeltaAngle(y, won.dwItemID == 1009001 ? 0f : 180f), 1);
		Assert.Equal(won.dwItemID == 1009001 ? "기본 벽지" : "꽃무늬 벽지", Text("Reward(Clone)/Item(Clone)/Name"));
		Player.Wait(2);
		Assert.Equal("구입했습니다. 바로 착용하시겠습니까?", Text("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
		Player.Wait(1);
		// The won item is now the server's equipped wall, replacing whichever wall was worn.
		Assert.Equal(won.dwItemID, Held(() => a.Slot((byte)DEPOSITORY_TYPE.EQUIP, (short)UIIconType.WallSlot).dwItemID));
		return won.dwItemID;
	}

	[Fact]
	public void ARandomWallpaperFromTheDesignWindowOrTheShopTurnsTheWheelToTheWonItemWornAtOnce()
	{
		// The world is edited before entry: a worn default wall for the design window to change,
		// and 10 rubies for two boxes of 5.
		Account a = EnterRoom(dataDir, w =>
		{
			w.info.EquipList.Add(new EquipItem { sSlot = (short)UIIconType.WallSlot, byItemState = (byte)DEPOSITORY_TYPE.EQUIP, dwItemID = EnvHouseCommon.DefaultWall_ID, sItemCount = 1 });
			w.info.dwRuby = 10;
		});
		Player.Click("RoomInput(Clone)");
		Player.Click("Group/Furniture");
		Player.Click("FurnitureInfo/Furniture/벽지");
		Player.Click("Grid/MyRoom_WallBG02");
		Player.Click("ChangeWnd/Tab1");			// 뽑기: its list once
		// The random tab lists exactly one item.
		Assert.Single(Player.Find("ChangeWnd/Random_Panel/Grid").GetComponentsInChildren<ShopItem>());
		Assert.Equal("x5", Text("ChangeWnd/Ruby"));
		Player.Click("ChangeWnd/Random");
		RandomWallpaper(a, "ChangeWnd/ItemInfo");
		// Trace: 10 - 5 = 5 after the design window's box.
		Assert.Equal(5, a.info.dwRuby);
		Player.Click("ChangeWnd/Cancel");

		Player.Click("RoomMenu(Clone)/Shop");
		Player.Click("Shop(Clone)/Tabs/Furniture");
		Player.Frames(1);
		Player.Click("Shop(Clone)/Furniture/Grid/01");
		RandomWallpaper(a, "Shop(Clone)/ItemInfo");
		// Trace: 5 - 5 = 0 after the shop's box, on the server and on the client.
		Assert.Equal(new[] { 0, 0 }, new[] { a.info.dwRuby, Managers.FamilyData.ruby });
	}

	[Fact]
	public void ARentedFamilyBuffTakenOffInTheStorageIsGoneNotBagged()
	{
		// A buff item worn in slot 29 is put into the world before entry; the client shows it
		// first in FBuffList.
		Account a = EnterRoom(dataDir, w => w.info.EquipList.Add(new EquipItem { sSlot = 29, byItemState = (byte)DEPOSITORY_TYPE.EQUIP, dwItemID = 3001001, sItemCount = 4, byAbilIndex1 = 1, sAblity1 = 2 }));
		Assert.Equal(3001001, EntityMgr.Instance.playerInventory.FBuffList[0].dwItemID);
		Player.Click("RoomMenu(Clone)/Storage");
		Assert.Equal("3001001", Slot("Equip/29").sprImage.spriteName);
		Player.Click("Storage(Clone)/Equip/29");
		Player.Click("Storage(Clone)/UnEquip");
		Player.Wait(1);
		// Taking it off removes it from the server's list entirely, leaving only the underwear.
		Assert.Single(Held(() => a.info.EquipList));		// the underwear she starts in
		// The client zeroes the buff entry instead of removing it, so index 0 still exists and
		// holds item 0.
		Assert.Equal(0, EntityMgr.Instance.playerInventory.FBuffList[0].dwItemID);
		Assert.Equal("", Slot("Equip/29").sprImage.spriteName ?? "");
		// The bag stays empty, so the buff was not moved into it.
		Assert.Equal("0/31", Text("Storage(Clone)/Top/Bag"));
	}

	// Five rubies lower her stress by 10, as the warning says (15049).
	[Fact]
	public void HerStressIsLoweredForFiveRubyWhenTheMonthIsPlannedForAMisbehavingDaughter()
	{
		// The daughter starts with misdeed 60, ability 10 at 40 and 6 rubies, one more than the
		// price.
		Account a = EnterRoom(dataDir, w => { w.state.byMisdeed = 60; w.AddAbility(10, 40); w.info.dwRuby = 6; });
		ScheduleTests.Plan(20101, 20201, 10101);
		// Planning the month shows the warning texts 15046 and 15049 in the pop-up's Bad section.
		Assert.Equal(new[] { GameText(15046), GameText(15049) }, new[] { Text("MonthlySchedule_Popup(Clone)/Bad/Top"), Text("MonthlySchedule_Popup(Clone)/Bad/Mid") });
		Player.Click("MonthlySchedule_Popup(Clone)/Ruby");
		Player.Wait(1);
		// Trace on the server: stress 40 - 10 = 30, rubies 6 - 5 = 1.
		Assert.Equal(new[] { 30, 1 }, Held(() => new[] { a.GetAbility(10), a.info.dwRuby }));
		// The client's ability and ruby copies match the server's.
		Assert.Equal(new[] { 30, 1 }, new[] { (short)Managers.FamilyData.child.ability.GetAbility(10), Managers.FamilyData.ruby });
		Assert.Equal("30", StressIcon());
	}

	[Fact]
	public void ADressTooTightAfterOvereatingFitsOnceFiveRubyTakeTheWeightOff()
	{
		Account a = EnterRoom(dataDir, w =>
		{
			w.info.childAge = 12;
			w.AddAbility(77, 10);				// 분홍 드레스 asks a body of at most 2
			w.info.dwRuby = 5;
			// The dress is the only bag item, at slot 0, so Grid/000 is the dress.
			w.info.EquipList.Add(new EquipItem { sSlot = 0, byItemState = (byte)DEPOSITORY_TYPE.INVEN, dwItemID = 21051, sItemCount = 1 });
		});
		Player.Click("RoomMenu(Clone)/Storage");
		Player.Click("Storage(Clone)/Inven/Grid/000");
		Player.Click("Storage(Clone)/EquipButton");
		// Equipping while ability 77 is 10 opens the FatNotice pop-up instead of wearing the
		// dress.
		Assert.True(Shown("ShopPopup(Clone)/FatNotice"));
		Player.Click("ShopPopup(Clone)/FatNotice/Ruby");
		Player.Wait(1);
		// Trace: ability 77 goes from 10 to 0 and the rubies from 5 to 0, on the server.
		Assert.Equal(new[] { 0, 0 }, Held(() => new[] { a.GetAbility(77), a.info.dwRuby }));
		Assert.Equal(0, Convert.ToInt32(Managers.FamilyData.child.ability.GetAbility(77)));
		Player.Click("Storage(Clone)/Inven/Grid/000");
		Player.Click("Storage(Clone)/EquipButton");
		Player.Wait(1);
		// The second try wears the dress: EquipList[1] is now in the Dress slot.
		Assert.Equal(new short[] { 20, (short)UIIconType.Dress }, Held(() => new[] { a.info.EquipList[1].byItemState, a.info.EquipList[1].sSlot }));
	}

	[Fact]
	public void AGiftBoughtWithRubyInAFriendsRoomReachesHerMailbox()
	{
		// Each data folder is its own device: the friend's family is created first on folder a,
		// the buyer on folder b.
		Account friend = NewFamily(dataDir + "/a", "한가");
		Account a = EnterRoom(dataDir + "/b", w => { w.info.dwRuby = 31; KakaoFriend(dataDir + "/b", friend.id, "한가"); }, "두가");
		Visit(friend);
		Player.Click("FriendMenu(Clone)/Gift");
		Player.Frames(1);
		Player.Click("Shop(Clone)/GiftRuby/Grid/00");	// 분홍 드레스, 30 루비
		Player.Click("Shop(Clone)/ItemInfo/Buy");
		// The confirmation names the friend's family through the format of game text 15039.
		Assert.Equal(string.Format(GameText(15039), friend.FamilyName), Text("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
		Player.Wait(1);
		// Single proves exactly one letter reached the friend, sent by the buyer and carrying the
		// dress.
		Letter gift = Held(() => friend.mailbox.Single());
		Assert.Equal(new object[] { a.id, 21051 }, new object[] { gift.strSenderAccount, gift.dwItem1 });
		// Trace: 31 - 30 = 1 ruby on both sides.
		Assert.Equal(new[] { 1, 1 }, new[] { a.info.dwRuby, Managers.FamilyData.ruby });
	}

	// The town's roulette spends a coin and its prize lands in the world and on screen; ten ruby buy one coin (its two
	// charge choices exclude each other); its tiara button leads to the shop's Tiara tab, where five ruby buy five
	// tiaras, and the Gold tab beside it sells a thousand gold.
	[Fact]
	public void TheRouletteSpendsACoinAndItsPrizeLandsInTheWorldAndOnScreenAndRubyBuysCoinsTiarasAndGold()
	{
		// Five coins pay for the first spin plus the up to three retries below; 20 rubies pay for
		// the coin, the tiaras and the gold.
		Account a = EnterRoom(dataDir, w => { w.info.byRulletCoin = 5; w.info.dwRuby = 20; });
		Player.Click("RoomMenu(Clone)/Town");
		Player.Click("NGTownMenu_Panel(Clone)/Roulette");
		Player.Frames(1);
		Assert.Equal("5", Text("Roulette(Clone)/Top/Coin"));
		Player.Click("Roulette(Clone)/Start");
		Player.Wait(4);							// the board turns for three seconds
		Assert.Equal("룰렛 보상", Text("Reward(Clone)/Title"));
		Assert.InRange(a.info.byRulletCoin, 4, 5);	// one spent (and one back if that was the prize)
		Func<RewardItem[]> won = () => Player.Find("Roulette(Clone)/Won/Grid").GetComponentsInChildren<RewardItem>();
		// At most four spins happen in all, which the five starting coins always cover.
		for (int spin = 0; spin < 3 && won().Length == 0; spin++) { Player.Click("Roulette(Clone)/Start"); Player.Wait(4); }	// family points and coins have no row
		Assert.NotEmpty(won());
		Assert.All(won(), i => Assert.NotEmpty(i.labelTitle.text));	// gold, tiaras, rubies and items named from the item table
		// Whatever was won, gold, rubies, coins and the bag's count agree between the server
		// account and the client.
		Assert.Equal(new[] { a.gold, a.info.dwRuby, a.info.byRulletCoin, Held(() => a.info.EquipList.Count(e => e.byItemState == (byte)DEPOSITORY_TYPE.INVEN)) },
			new[] { Managers.FamilyData.gold, Managers.FamilyData.ruby, Managers.FamilyData.rulletCoin, EntityMgr.Instance.playerInventory.InvenList.Count });
		Assert.Equal(Managers.FamilyData.rulletCoin.ToString(), Text("Roulette(Clone)/Top/Coin"));

		// The snapshot's indices are 0 rubies, 1 coins, 2 acting power and 3 gold, used by the
		// asserts below.
		int[] before = { a.info.dwRuby, a.info.byRulletCoin, a.actingPower, a.gold };
		Player.Click("Roulette(Clone)/Top/CoinShop");
		Player.Click("Roulette(Clone)/Charge/One");
		Player.Click("Roulette(Clone)/Charge/Ten");
		Player.Click("Roulette(Clone)/Charge/One");
		// One, then Ten, then One leaves Ten unticked, so picking one choice clears the other.
		Assert.False(Player.Find("Roulette(Clone)/Charge/Ten").GetComponent<UIToggle>().value);
		Player.Click("Roulette(Clone)/Charge/OK");
		Player.Wait(1);
		// Trace: 10 rubies for one coin.
		Assert.Equal(new[] { before[0] - 10, before[1] + 1 }, new[] { a.info.dwRuby, (int)a.info.byRulletCoin });

		Player.Click("Roulette(Clone)/Top/TiaraShop");
		Player.Frames(1);
		Player.Click("Shop(Clone)/Tiara/Grid/00");	// 티아라 5개, 5 루비
		Player.Click("Shop(Clone)/ItemInfo/Buy");
		Player.Wait(1);
		Buy("Gold", "00");						// 골드 1,000, 5 루비
		// Trace: 20 rubies spent in all (10 for the coin, 5 for the tiaras, 5 for the gold); the
		// tiaras land in actingPower.
		Assert.Equal(new[] { before[0] - 20, before[2] + 5, before[3] + 1000 }, new[] { a.info.dwRuby, a.actingPower, a.gold });
		// N0 formats with thousands separators, matching the shop's labels, such as 1,000.
		Assert.Equal(new[] { (before[0] - 20).ToString("N0"), (before[3] + 1000).ToString("N0") }, new[] { Text("Shop(Clone)/Top/Ruby"), Text("Shop(Clone)/Top/Gold") });
		Assert.Equal(0, Held(() => a.info.EquipList.Count(e => e.dwItemID > 5000000)));	// money, not the bag's
	}

	[Fact]
	public void AMessageSentToAFriendIsReadFromHerMailbox()
	{
		AloneInTheWorld();
		Account a = NewPlayer(dataDir + "/a", "올리브");
		// The friendship is registered on device b before b's player is created, so her friend
		// list holds a.
		KakaoFriend(dataDir + "/b", a.id, a.FamilyName);	// her Kakao friend
		Account b = NewPlayer(dataDir + "/b", "루나");
		Player.Click("RoomMenu(Clone)/Friend");
		// The friend's entry is named by account id, and Until gives its list up to five seconds
		// to fill.
		Assert.True(Until(() => Shown("Item " + a.id + "/BestFriend/Message"), 5f));
		Player.Click("Item " + a.id + "/BestFriend/Message");
		Player.Type("MailSend(Clone)/Message", "내일 축제에서 만나요");
		Player.Click("MailSend(Clone)/Send");
		Player.Wait(1);
		Assert.Equal(new[] { 9, 9 }, new[] { b.info.dwMailCount, Managers.FamilyData.dwMailCount });	// ten free a day
		Player.Click("MessageBox(Clone)/OK");		// sent
		Visit(a);		// her room's header: her day (her daughter's calendar: the first, 4월 1일)
		Assert.Equal(new[] { "4월", "1" }, new[] { Text("Status_Anchor(Clone)/Friend/labelMonth"), Text("Status_Anchor(Clone)/Friend/labelDay") });
		// The weekday shown during the visit is kept and compared with her own room's calendar
		// later.
		string weekday = Text("Status_Anchor(Clone)/Friend/labelWeek");
		Letter sent = Held(() => a.mailbox.Single());
		Assert.Equal(new object[] { b.id, "내일 축제에서 만나요", (byte)1 }, new object[] { sent.strSenderAccount, sent.strMsg, sent.byNotice });

		// Relaunching on device a switches the Player back to the receiver.
		Relaunch(dataDir + "/a");
		Assert.Equal(weekday, Text("Status_Anchor(Clone)/Calendar/CalendarWeek"));		// the same day's weekday in her own room
		Player.Click("Status_Anchor(Clone)/Buttons/Mail");
		Player.Click("NGMail_Panel(Clone)/Tab2");
		Player.Click("NGMail_Panel(Clone)/List/Grid/Mail(Clone)");
		// Opening the received letter shows its text in the MailSend window, titled for reading,
		// with the sender's family name.
		Assert.Equal("내일 축제에서 만나요", Player.Find("MailSend(Clone)/Message").GetComponent<UIInput>().value);
		Assert.Equal("From. " + b.FamilyName, Text("MailSend(Clone)/From"));
		Assert.Equal("메세지 보기", Text("MailSend(Clone)/Title"));
		Assert.True(Until(() => Held(() => a.mailbox.Count) == 0, 3f));	// deleted a second after it is read
	}

	[Fact]
	public void TheFirstLoginOfADayStampsTheAttendanceCardAndGivesTheDaysGiftOnce()
	{
		Account a = Veteran(dataDir, nextDay: true);
		// The day NewPlayer stamped counts as day 1, so this login makes 2.
		Assert.Equal(2, a.attendDays);
		Assert.Equal(11, a.actingPower);		// AttendGift row 3: a tiara
		Assert.NotNull(Player.Find("MarketingEvent(Clone)/Attendance"));
		// Only active attendance items are counted; the card shows 25 days, with days 1 and 2
		// stamped.
		var days = UnityEngine.Object.FindObjectsOfType<MEventAttendanceItem>().Where(d => d.gameObject.activeSelf).ToArray();
		Assert.Equal(25, days.Length);
		Assert.Equal(new[] { "1", "2" }, days.Where(d => d.spriteSuccess.gameObject.activeSelf).Select(d => d.labelDay.text));
		Player.Wait(1);
		// The stamp's message follows the card by a second.
		Assert.Equal("2일 출석체크 완료!\n티아라1개가 지급 되었습니다.", Text("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
		Player.Click("MarketingEvent(Clone)/Attendance/Close");
		Assert.Equal("체력 물약 1개 구매시 추가 1 지급!", Text("MarketingEvent(Clone)/SalesPromotion/Message"));
		Player.Click("MarketingEvent(Clone)/SalesPromotion/Close");
		Assert.False(UIManager.Inst.ngMarketingEvent.gameObject.activeSelf);

		// A relaunch on the same day leaves the count and the tiaras as they were and shows no
		// card.
		Relaunch(dataDir);						// again the same day: nothing new
		Assert.Equal(2, a.attendDays);
		Assert.Equal(11, a.actingPower);
		Assert.Null(Player.Find("MarketingEvent(Clone)/Attendance"));
	}

	[Fact]
	public void TheReviewRewardIsGivenOnce()
	{
		Account a = Veteran(dataDir);
		MEventReview review = UIManager.Inst.ngMarketingEvent.eventReview;
		// The review pop-up is enabled directly, and after six seconds the server has recorded it
		// as opened.
		review.EnableReview();
		Player.Wait(6);
		Assert.True(a.reviewOpened);
		Player.Click("MarketingEvent(Clone)/Review/AppStore");
		Player.Wait(2);
		// The second AppStore click adds no reward: the Single below finds one letter.
		Player.Click("MarketingEvent(Clone)/Review/AppStore");
		Player.Wait(3);
		Assert.Equal(World.REVIEW_RUBY, Held(() => a.mailbox.Single().dwRuby));
		Player.Click("MarketingEvent(Clone)/Review/Close");
		Player.Click("Status_Anchor(Clone)/Buttons/Mail");
		Player.Click("NGMail_Panel(Clone)/List/Grid/Mail(Clone)");
		Player.Wait(1);
		// The rubies reach the account only when the mail is opened, and both sides then hold
		// REVIEW_RUBY.
		Assert.Equal(World.REVIEW_RUBY, a.info.dwRuby);
		Assert.Equal(World.REVIEW_RUBY, Managers.FamilyData.ruby);
	}

	[Fact]
	public void AUsedDrinkRaisesHerStaminaAndAGiftBoxOpensIntoItsItems()
	{
		Account a = NewPlayer(dataDir);
		Player.Click("RoomMenu(Clone)/Shop");
		Buy("Consumption", "03");				// 체력 차: 체력 +5
		Player.Click("Shop(Clone)/Consumption/Grid/04");	// 선물 상자: 체력 물약 두 병
		// The box has no base option; ?? "" maps a null label to empty.
		Assert.Equal(new[] { "", "[FFFFFF]열면 체력 물약 두 병이 가방에 들어온다." }, new[] { Text("Shop(Clone)/ItemInfo/labelBaseOption1") ?? "", Text("Shop(Clone)/ItemInfo/Info") });
		Player.Click("Shop(Clone)/ItemInfo/Buy");
		Player.Wait(1);
		Assert.Equal("[FFFFFF]체력 물약 두 병이 든 상자.", Text("Shop(Clone)/Consumption/Grid/04/Option"));	// its contents are no option
		Player.Click("Shop(Clone)/Storage");
		Player.Click("Storage(Clone)/Inven/Grid/000");
		// A consumable's button reads the use label instead of equip.
		Assert.Equal("사용", Text("Storage(Clone)/EquipButton/Label"));
		Player.Click("Storage(Clone)/EquipButton");
		Player.Wait(1);
		// The drink's +5 raises ability 1 to 35, on the server and on the client.
		Assert.Equal(35, Held(() => a.GetAbility(1)));
		Assert.Equal(35, (short)Managers.FamilyData.child.ability.GetAbility(1));

		Player.Click("Storage(Clone)/Inven/Grid/001");
		Player.Click("Storage(Clone)/EquipButton");
		Player.Wait(1);
		// Opening the box leaves the underwear and one stack of two potions; the box and the drink
		// are gone.
		Assert.Equal(new[] { "23001x1", "4001001x2" }, Held(() => a.info.EquipList.Select(e => e.dwItemID + "x" + e.sItemCount).ToArray()));
		Assert.Equal("체력 물약", Text("Reward(Clone)/Item(Clone)/Name"));
		Assert.Equal("2", Text("Reward(Clone)/Item(Clone)/Value"));
		// The bag's first cell shows the stack's count of 2.
		Assert.Equal("2", Slot("Inven/Grid/000").labelItemCount.text);
	}

	// The month's end: a reward box to pick, the growth report, then the special offer, which billing pays (the test's
	// own call) with the rubies of its PAY row.
	[Fact]
	public void AMonthsEndGivesTheChosenRewardBoxThenTheSpecialOfferBillingPays()
	{
		Account a = EnterRoom(dataDir);
		ScheduleTests.Plan(20101, 20201, 10101);
		Player.Click("MonthlySchedule_Popup(Clone)/OK");		// little gold: go on all the same
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		// Up to two minutes for the month to run: it is done once Box2's label is filled and no
		// reward window is up.
		Assert.True(Until(() => !string.IsNullOrEmpty(Label("RewardBox(Clone)/Box2/Label")) && !Shown("Reward(Clone)"), 120f));
		// Box2's offer is a [kind, amount] pair; kind indexes both names and the value arrays,
		// where only 0, 1, 6 and 7 hold a value. For example {1, 500} reads "골드 x500", and the
		// gold must then rise by 500.
		int[] offer = Held(() => a.rewardOffer[1]);
		int[] before = Held(() => new[] { a.actingPower, a.gold, 0, 0, 0, 0, a.info.dwRuby, a.info.byRulletCoin });
		string[] names = { "티아라", "골드", "", "", "", "", "루비", "룰렛 코인" };
		Assert.Equal(names[offer[0]] + " x" + offer[1], Text("RewardBox(Clone)/Box2/Label"));
		Player.Click("RewardBox(Clone)/Box2");
		Player.Wait(1);
		Assert.Equal("보상", Text("Reward(Clone)/Title"));
		// The values are read again in the same order, and only the entry at the offer's kind is
		// compared.
		Assert.Equal(before[offer[0]] + offer[1], Held(() => new[] { a.actingPower, a.gold, 0, 0, 0, 0, a.info.dwRuby, a.info.byRulletCoin })[offer[0]]);
		Assert.Equal(new[] { a.gold, a.info.dwRuby, a.info.byRulletCoin }, new[] { Managers.FamilyData.gold, Managers.FamilyData.ruby, Managers.FamilyData.rulletCoin });
		Assert.True(Until(() => UIManager.Inst.ngMonthlyResult.gameObject.activeSelf, 5f));

		// The balance is taken after the reward box, so the check below counts only the special
		// offer.
		int ruby = a.info.dwRuby;
		Player.Click("NGMonthlyResult(Clone)/Close");
		Assert.Equal("75개", Text("SpecialPurchase(Clone)/Total"));	// PAY 201
		GoogleIAB.testPurchaseSucceeds = true;
		try
		{
			Player.Click("SpecialPurchase(Clone)/Purchase");
			Player.Wait(1);
		}
		finally { GoogleIAB.testPurchaseSucceeds = false; }
		// Trace: the 75 rubies of the offer are added on both sides.
		Assert.Equal(new[] { ruby + 75, ruby + 75 }, new[] { a.info.dwRuby, Managers.FamilyData.ruby });
	}

	[Fact]
	public void SortingTheBagPacksItInItemOrder()
	{
		Account a = NewPlayer(dataDir);
		Player.Click("RoomMenu(Clone)/Shop");
		Buy("Dress", "03");						// 22031 in slot 0
		Buy("Dress", "02");						// 22021 in slot 1
		Player.Click("Shop(Clone)/Storage");
		Player.Click("Storage(Clone)/Align");
		Player.Wait(1);
		// Align packs the bag by item ID: 22021 moves to slot 0 and 22031 to slot 1, while the
		// underwear keeps slot 7.
		Assert.Equal(new[] { "0:22021", "1:22031", "7:23001" }, Held(() => a.info.EquipList.OrderBy(e => e.sSlot).Select(e => e.sSlot + ":" + e.dwItemID).ToArray()));
		// The bag's cells show the same order on the client.
		Assert.Equal(new[] { "22021", "22031" }, new[] { Slot("Inven/Grid/000").sprImage.spriteName, Slot("Inven/Grid/001").sprImage.spriteName });
	}

	[Fact]
	public void TheEventBannersDownloadedAtStartTurnOver()
	{
		Veteran(dataDir, nextDay: true);		// the pop-ups are up (the attendance card)
		// The banners were downloaded during the start, before any click here.
		Assert.NotEmpty(MEventPathImage.eventBanner10);	// from the web's banner list (two banners)
		MEventPathImage banners = UIManager.Inst.ngMarketingEvent.eventPathImage;
		// The event window runs from today to a week ahead, so Show finds it current and returns
		// true.
		MEventPathImage.SetEvent(DateTime.Today, DateTime.Today.AddDays(7));
		Assert.True(banners.Show(true));
		Texture first = banners.uiTexture.mainTexture;
		Assert.Same(MEventPathImage.eventBanner10[0].Image, first);
		Player.Click("MarketingEvent(Clone)/PathImage/Next");
		// Next turns to the second banner's texture, and Pre goes back to the same first texture
		// object.
		Assert.Same(MEventPathImage.eventBanner10[1].Image, banners.uiTexture.mainTexture);
		Player.Click("MarketingEvent(Clone)/PathImage/Pre");
		Assert.Same(first, banners.uiTexture.mainTexture);
	}
}
