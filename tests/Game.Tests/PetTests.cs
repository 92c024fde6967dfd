using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The pets (1:18, 1:19, 1:45, 2:39-2:42, 3:21, 3:22), run as the player runs them: the pet window from the room menu,
// enchant, compose, placement, food and friends' help, with the server stand-in answering from its world.
public class PetTests : GameTest
{
	static EquipItem Pet(short slot, int id = 7000001, byte level = 1, int enchant = 0)
	{
		// The game reads the enchant back as dwPosEnchant % 100 and the x position as dwPosEnchant
		// / 100000 / 100; for example, 15000003 is x 1.5 at +3.
		return new EquipItem { sSlot = slot, dwItemID = id, sItemCount = 1, byLevel = level, dwPosEnchant = enchant };
	}

	static void OpenPets()
	{
		Player.Click("RoomMenu(Clone)/Pet");
		Assert.True(Until(() => Shown("Pet_Panel(Clone)/Menu"), 2f));
	}

	// Bought from the shop's Consumption tab, where the pet window sends her, and the shop closed again.
	static void BuyConsumption(string cell)
	{
		Assert.True(Until(() => Shown("Shop(Clone)/Consumption/Grid/" + cell), 2f));
		Player.Click("Shop(Clone)/Consumption/Grid/" + cell);
		Player.Click("Shop(Clone)/ItemInfo/Buy");
		Player.Wait(1);
		Player.Click("Shop(Clone)/Close");
	}

	[Fact]
	public void EnchantingAPetCostsTheTablesGoldAndAStone()
	{
		EnterRoom(dataDir, a =>
		{
			a.pets[0] = Pet(0, level: 20);
			a.info.EquipList.Add(new EquipItem { sSlot = 0, dwItemID = 2005003, sItemCount = 2 });
			a.gold = 1000;
		});
		OpenPets();
		Assert.Equal("1/4", Label("Pet_Panel(Clone)/Count"));
		Player.Click("Pet_Panel(Clone)/Grid/000");
		Player.Click("Pet_Panel(Clone)/Menu/Enchant");
		Assert.Equal("아기 고양이", Label("Pet_Panel(Clone)/Enchant/SrcName"));
		Assert.Equal("강화석 1개, 100 골드", Label("Pet_Panel(Clone)/Enchant/MatTooltip"));
		Assert.Equal("성공 확률 80% (루비 +0%)", Label("Pet_Panel(Clone)/Enchant/Rate/Text"));
		Player.Click("Pet_Panel(Clone)/Enchant/Go");
		Assert.True(Until(() => Shown("Pet_Panel(Clone)/Result/Name"), 5f));
		// 1000 - 100 = 900 gold, and of the two stones one is left.
		Assert.Equal(900, Me.gold);
		Assert.Equal(1, Me.info.EquipList.Single(i => i.dwItemID == 2005003).sItemCount);
		// Either outcome of the 80% roll is accepted; the labels must match whichever one the
		// server chose.
		int enchant = Me.pets[0].dwPosEnchant % 100;
		Assert.Equal(enchant == 1 ? "+1" : "", Label("Pet_Panel(Clone)/Result/Enchant"));
		Assert.Equal("Lv.20", Label("Pet_Panel(Clone)/Result/Level"));
		Assert.True(Shown(enchant == 1 ? "Pet_Panel(Clone)/Result/Success" : "Pet_Panel(Clone)/Result/Message"));
	}

	// 2:39: an option-change scroll draws the pet's two added options anew, shown before and after, and is used up.
	// Without one, the pet window sends her to the shop, which sells it for rubies.
	[Fact]
	public void AnOptionChangeScrollDrawsThePetsOptionsAnew()
	{
		EnterRoom(dataDir, a => { a.pets[0] = Pet(0, level: 5); a.info.dwRuby = 3; });
		OpenPets();
		Player.Click("Pet_Panel(Clone)/Grid/000");
		Player.Click("Pet_Panel(Clone)/Menu/OptionChange");
		Player.Click("MessageBox(Clone)/OK");
		BuyConsumption("06");		// 옵션 변경 주문서, 3 루비
		// All 3 rubies pay for the scroll, and the scroll must reach her inventory.
		Assert.True(Until(() => Me.info.dwRuby == 0 && EntityMgr.Instance.playerInventory.GetSlotItem(2000001) != null, 3f));
		Player.Click("Pet_Panel(Clone)/Menu/OptionChange");
		Player.Click("Pet_Panel(Clone)/Enchant/Go");
		Assert.True(Until(() => Shown("Pet_Panel(Clone)/Result/Success/After"), 5f));	// the options before and after
		// The pet had no added options before the draw.
		Assert.Equal("", Label("Pet_Panel(Clone)/Result/Success/Before"));
		Assert.NotEqual(0, Me.pets[0].byAbilIndex1);
		Assert.Contains(" +" + Me.pets[0].sAblity1 + "\n", Label("Pet_Panel(Clone)/Result/Success/After"));
		Assert.DoesNotContain(Me.info.EquipList, i => i.dwItemID == 2000001);
		Assert.Null(EntityMgr.Instance.playerInventory.GetSlotItem(2000001));
		Player.Click("Pet_Panel(Clone)/Result/Confirm");
		Assert.True(Shown("Pet_Panel(Clone)/Enchant/Go"));
	}

	[Fact]
	public void ComposingTakesAQualifiedSecondPetAndTheTablesGold()
	{
		EnterRoom(dataDir, a =>
		{
			a.pets[0] = Pet(0);
			a.pets[1] = Pet(1, level: 20, enchant: 5);
			a.pets[2] = Pet(2, level: 3);
			a.gold = 600;
		});
		OpenPets();
		Player.Click("Pet_Panel(Clone)/Grid/000");
		Player.Click("Pet_Panel(Clone)/Menu/Compose");
		Player.Click("Pet_Panel(Clone)/Grid/002");
		Assert.Equal("", Label("Pet_Panel(Clone)/Enchant/MatName"));	// Lv.3 +0 is refused as material
		Player.Click("Pet_Panel(Clone)/Grid/001");
		Assert.Equal("Lv.20", Label("Pet_Panel(Clone)/Enchant/MatLevel"));
		Assert.Equal("결합 비용 500 골드", Label("Pet_Panel(Clone)/Enchant/Bottom"));
		Player.Click("Pet_Panel(Clone)/Enchant/Go");
		Assert.True(Until(() => Shown("Pet_Panel(Clone)/Result/Message/Text"), 5f));
		Assert.Equal("결합에 성공해 아기 부엉이(이)가 태어났습니다.", Label("Pet_Panel(Clone)/Result/Message/Text"));
		// 600 - 500 = 100.
		Assert.Equal(100, Me.gold);
		// The material in slot 1 is gone, the result replaces the pet in slot 0, and slot 2 is
		// untouched.
		Assert.Equal(new short[] { 0, 2 }, Me.pets.Keys.ToArray());
		Assert.Equal(7000002, Me.pets[0].dwItemID);
	}

	[Fact]
	public void AComposeNamingAMissingPetIsRefused()
	{
		EnterRoom(dataDir, a => { a.pets[0] = Pet(0); a.gold = 600; });
		OpenPets();
		Player.Click("Pet_Panel(Clone)/Grid/000");
		Player.Click("Pet_Panel(Clone)/Menu/Compose");
		// The window's source pet is set by hand, then the compose is sent directly naming slot 1,
		// where there is no pet.
		UIManager.Inst.ngPetPanel.SetResultSrcPet(UIManager.Inst.ngPetPanel.GetNGPet(0));
		Managers.Packet.sendItemPetCompose((byte)DEPOSITORY_TYPE.PET, 0, 1);
		Assert.True(Until(() => Shown("Pet_Panel(Clone)/Result/Message/Text"), 5f));
		Assert.Equal(GameText(1212), Label("Pet_Panel(Clone)/Result/Message/Text"));
		Assert.Equal(600, Me.gold);
		Assert.Equal(7000001, Me.pets[0].dwItemID);
	}

	// The pet being placed, dragged and dropped where the finger (and the pet under it) is lifted. Its x there.
	static float DragAndDrop(float dx)
	{
		NGPetPositionItem item = Player.Find("Pet_Position(Clone)/Item").GetComponent<NGPetPositionItem>();
		Assert.True(Until(() => item.petModel != null, 5f));
		Player.Drag("Pet_Position(Clone)/Item", dx);
		float x = item.petModel.transform.position.x;
		Player.Release("Pet_Position(Clone)/Item");
		Assert.True(Until(() => !Shown("Pet_Position(Clone)/Item"), 3f));
		return x;
	}

	[Fact]
	public void PlacedPetsKeepTheirPlacesAfterARestart()
	{
		EnterRoom(dataDir, a => { a.pets[0] = Pet(0, enchant: 3); a.pets[1] = Pet(1, 7000002); });
		var placed = new float[2];
		foreach (var (slot, dx) in new[] { (0, -1f), (1, 2f) })		// the cat left of the room's middle (x < 0)
		{
			OpenPets();
			Player.Click("Pet_Panel(Clone)/Grid/00" + slot);
			Player.Click("Pet_Panel(Clone)/Menu/Position");
			placed[slot] = DragAndDrop(dx);
			// The placed x must be stored in the account's dwPosEnchant, to within 0.01.
			Assert.Equal(placed[slot], Me.pets[(short)slot].dwPosEnchant / 100000 / 100f, 0.01);
		}
		Assert.True(placed[0] < 0);
		Restart(dataDir);
		Assert.True(Until(() => EntityMgr.Instance.petContainer.GetPetInfo(1) != null && EntityMgr.Instance.petContainer.GetPetInfo(1).petObj != null, 5f));
		Assert.Equal(placed[0], EntityMgr.Instance.petContainer.GetPetInfo(0).petObj.transform.position.x, 0.01);
		Assert.Equal(placed[1], EntityMgr.Instance.petContainer.GetPetInfo(1).petObj.transform.position.x, 0.01);
		OpenPets();
		Assert.Equal("+3", Label("Pet_Panel(Clone)/Grid/000/Enchant"));
	}

	// 1:19: the option of the Pet table's row for her level (a grown cat, Lv.20).
	[Fact]
	public void ThePetOptionTooltipShowsTheTablesOption()
	{
		EnterRoom(dataDir, a => a.pets[0] = Pet(0, level: 20));
		OpenPets();
		Player.Click("Pet_Panel(Clone)/Grid/000");
		Player.Click("Pet_Panel(Clone)/Menu/Tooltip");
		Assert.Equal("지능 보너스", Label("Pet_Panel(Clone)/Tooltip/Top/Subject"));
		Assert.Equal("지능 최대치 +5", Label("Pet_Panel(Clone)/Tooltip/Top/1"));
		Player.Click("Pet_Panel(Clone)/Tooltip/Return");
		Assert.True(Shown("Pet_Panel(Clone)/Menu/Summon"));
	}

	/// <summary>
	/// The bubble's name as it is found, a clone of a clone.
	/// </summary>
	const string Bubble = "Pet_SNG(Clone)(Clone)";

	// A pet placed in the room (so it has its bubble) and two bags of food.
	static void PlacedPetAndFood(Account a)
	{
		a.pets[0] = Pet(0, enchant: Account.PosEnchant(150, 0, 0));
		a.info.EquipList.Add(new EquipItem { sSlot = 3, dwItemID = 2005004, sItemCount = 2 });
	}

	[Fact]
	public void FeedingAPetStartsItsBubbleCountdown()
	{
		EnterRoom(dataDir, PlacedPetAndFood);
		Assert.True(Until(() => Shown(Bubble + "/Icon"), 5f));
		Assert.Contains("Icon [MUI_helpicon12]", Player.Show());
		Player.Click(Bubble);
		Player.Click("Pet_SNGMenu(Clone)/Menu");
		Player.Click("Pet_SNG_Dialog(Clone)/Right/Food/Food2");		// none of the better food in the bag
		Assert.Equal(GameText(1414), Label("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
		Player.Click("Pet_SNG_Dialog(Clone)/Right/Food/Food1");
		Assert.True(Until(() => Shown(Bubble + "/Remain"), 3f));
		// The range below allows up to 10 s of test time between the meal's start and the check.
		Assert.Equal("00:59", Label(Bubble + "/Remain"));
		Assert.Equal(1, Me.info.EquipList.Single(i => i.dwItemID == 2005004).sItemCount);
		// The meal ends 3600 s after it starts.
		Assert.InRange(Me.petFoods[0].dwTime - World.Now(), 3590, 3600);
	}

	[Fact]
	public void AFinishedMealGivesThePetItsExperience()
	{
		// The meal ended a second before entry, so it is finished as soon as she is in the room.
		EnterRoom(dataDir, a => { PlacedPetAndFood(a); a.petFoods[0] = new PetFood { bySlot = 0, dwTime = World.Now() - 1, dwExp = 100 }; });
		Assert.True(Until(() => Player.Show().Contains("Icon [MUI_helpicon14]"), 5f));
		Player.Click(Bubble);
		Assert.True(Until(() => Me.pets[0].dwExp == 100, 3f));
		Assert.Empty(Me.petFoods);
		Assert.True(Until(() => Player.Show().Contains(GameText(1409)), 3f));
		Assert.Equal(2, Me.pets[0].byLevel);		// the Pet table's experience for Lv.2
		OpenPets();
		Assert.Equal("Lv.2", Label("Pet_Panel(Clone)/Grid/000/Level"));
		Assert.Equal("Lv.2", Label("Pet_Status(Clone)/Level"));		// the pop-up her tap opened, with the meal's answer
		Assert.Equal("100", Label("Pet_Status(Clone)/Exp"));
	}

	// 2:42, 1:18, 1:45: asked for help (a Kakao message tells her), a friend visits, helps the eating pet from its bubble
	// (the meal ends sooner, she gets the food's reward, once a meal), and the owner checks the help.
	[Fact]
	public void AFriendAskedForPetHelpShortensTheMealAndTheOwnerChecksIt()
	{
		// Cleared before either family is made, so lists offer only this test's accounts.
		AloneInTheWorld();
		Account friend = NewFamily(dataDir + "/b", "이가");
		// Marked on the server without a relaunch; the friend's device is only launched again
		// later.
		friend.info.byTutorialStep = GameServer.TutorialLastStep;
		Account owner = EnterRoom(dataDir + "/a", a =>
		{
			PlacedPetAndFood(a);
			a.petFoods[0] = new PetFood { bySlot = 0, dwTime = World.Now() + 3000, dwExp = 100 };
			// Written before the owner's relaunch, so the friend list is read with the friend in
			// it.
			KakaoFriend(dataDir + "/a", friend.id, "이가");
		}, "박가");
		Assert.True(Until(() => Shown(Bubble + "/Remain"), 5f));
		Player.Click(Bubble);
		Player.Click("Pet_SNGMenu(Clone)/Menu");
		Player.Click("Pet_SNG_Dialog(Clone)/Right/Help/Ask");
		Assert.True(Until(() => Shown("Pet_HelpList(Clone)/Grid/" + friend.FamilyName), 3f));
		Player.Click("Pet_HelpList(Clone)/Grid/" + friend.FamilyName);
		Player.Click("MessageBox(Clone)/OK");
		// The Kakao message is text 1421, filled in with the owner's family name.
		Assert.True(Until(() => KakaoJavaSide.sentMessages.Any(m => m.Key == friend.id && m.Value == string.Format(GameText(1421), Managers.FamilyData.szName)), 3f));
		Assert.False(Shown("Pet_HelpList(Clone)/Grid/" + friend.FamilyName));
		Player.Wait(1f);		// the server's answer kept on the game's side: she is not offered again
		Player.Click(Bubble);
		Player.Click("Pet_SNGMenu(Clone)/Menu");
		Player.Click("Pet_SNG_Dialog(Clone)/Right/Help/Ask");
		Assert.True(Shown("Pet_HelpList(Clone)/Grid"));
		Assert.False(Shown("Pet_HelpList(Clone)/Grid/" + friend.FamilyName));

		// The owner becomes the friend's Kakao friend before device b launches again, so the
		// friend list offers her Visit.
		KakaoFriend(dataDir + "/b", owner.id, "박가");
		Restart(dataDir + "/b");
		Visit(owner);
		Assert.True(Until(() => Shown(Bubble), 5f));		// her placed pet, eating
		Player.Click(Bubble);
		Assert.True(Until(() => owner.petHelps.Count == 1, 3f));
		// The help took 600 s off the meal: 3000 became about 2400.
		Assert.InRange(owner.petFoods[0].dwTime - World.Now(), 2390, 2400);
		// Me is now the friend, the Kakao user of device b, who receives the food's reward.
		Assert.Equal(1, Me.info.EquipList.Single(i => i.dwItemID == 2005002).sItemCount);
		Assert.True(Until(() => !Player.Show().Contains(Bubble), 5f));	// once a meal: her bubble is not offered again
		Restart(dataDir + "/a");
		// Back on the owner's device, the bubble shows the friend's help, and a tap checks it.
		Assert.True(Until(() => Shown(Bubble + "/Friend"), 5f));
		Player.Click(Bubble);
		Assert.True(Until(() => owner.petHelps.Count == 0, 3f));
	}

	[Fact]
	public void WithoutAStoneTheEnchantSendsToTheShop()
	{
		EnterRoom(dataDir, a => { a.pets[0] = Pet(0); a.gold = 1000; });
		OpenPets();
		Player.Click("Pet_Panel(Clone)/Grid/000");
		Player.Click("Pet_Panel(Clone)/Menu/Enchant");
		Player.Click("Pet_Panel(Clone)/Enchant/Go");
		Assert.True(Shown("MessageBox(Clone)/OK"));
		Assert.Contains(GameText(1231), Player.Show());
		// Time enough for any request to reach the server, so the unchanged gold and enchant show
		// that none was sent.
		Player.Wait(1.5f);
		Assert.Equal(1000, Me.gold);
		Assert.Equal(0, Me.pets[0].dwPosEnchant);
		Player.Click("MessageBox(Clone)/OK");		// the shop sells the stone; with it the enchant goes on to its result
		BuyConsumption("05");		// 펫 강화석, 100 골드
		Player.Click("Pet_Panel(Clone)/Enchant/Go");
		Assert.True(Until(() => Shown("Pet_Panel(Clone)/Result/Name"), 5f));
		// 1000 - 100 for the stone - 100 for the enchant = 800, with the bought stone used up.
		Assert.Equal(800, Me.gold);
		Assert.DoesNotContain(Me.info.EquipList, i => i.dwItemID == 2005003);
	}
}
