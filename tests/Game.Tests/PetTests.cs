using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing as the player does: a new family made from the Player's start, the game launched again into her room.
static class PetPlay
{
	public static bool Until(Func<bool> done, float seconds = 30f)
	{
		for (float t = 0f; t < seconds && !done(); t += 5 * EngineLoop.FrameTime) Player.Frames(5);
		return done();
	}

	public static bool Shown(string name) { return Player.Find(name) != null; }
	public static string Label(string path) { return Player.Find(path).GetComponent<UILabel>().text; }
	public static Account Me { get { return Player.server.world.accounts[KakaoJavaSide.UserId]; } }

	public static Account NewFamily(string dir, string family)
	{
		Player.Boot(dir);
		Assert.True(Until(() => Shown("KakaoLogin")));
		Player.Click("AgreeCheck");
		Player.Click("KakaoLogin");
		Assert.True(Until(() => AssetBundleManager.Instance != null && Managers.table != null && !AssetBundleManager.Instance.loadingEnable, 60f));
		foreach (string p in new[] { "Prologue_1", "Prologue_2", "Prologue_3" }) Player.Click(p);
		Assert.True(Until(() => Shown("NGPrefer(Clone)/Select")));
		Player.Click("Select");
		Assert.True(Until(() => Shown("MessageBox(Clone)/OK")));
		Player.Click("MessageBox(Clone)/OK");
		foreach (var (input, text) in new[] { ("FamilyNameInput", family + Guid.NewGuid().ToString("N").Substring(0, 4)), ("ChildNameInput", "올리브") })
		{
			Assert.True(Until(() => Shown(input)));
			Player.Type(input, text);
			Player.Click("CreateOK");
		}
		Assert.True(Until(() => Shown("BirthMonth")));
		Player.Type("BirthMonth", "3");
		Player.Type("BirthDay", "15");
		Player.Click("CreateOK");
		Assert.True(Until(() => Shown("001여왕")));
		Player.Click("001여왕");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Player.Show().Contains("올리브")));
		Me.info.byTutorialStep = 10;
		return Me;
	}

	// The game launched again into her room (what the world holds for her set first).
	public static void Restart(string dir)
	{
		Player.Boot(dir);
		Assert.True(Until(() => Managers.Procedure != null && Managers.Procedure.CurrentStateType == typeof(GameRoom) && Shown("RoomMenu(Clone)/Album")));
		Player.Wait(1f);
	}

	public static void EnterRoom(string dir, Action<Account> world = null, string family = "김가")
	{
		Account a = NewFamily(dir, family);
		world?.Invoke(a);
		Restart(dir);
	}

	public static EquipItem Pet(short slot, int id = 7000001, byte level = 1, int enchant = 0)
	{
		return new EquipItem { sSlot = slot, dwItemID = id, sItemCount = 1, byLevel = level, dwPosEnchant = enchant };
	}
}

// The pets (1:18, 1:19, 1:45, 2:39-2:42, 3:21, 3:22), run as the player runs them: the pet window from the room menu,
// enchant, compose, placement, food and friends' help, with the server stand-in answering from its world.
public class PetTests : GameTest
{
	static Account Me { get { return PetPlay.Me; } }

	static void OpenPets()
	{
		Player.Click("RoomMenu(Clone)/Pet");
		Assert.True(PetPlay.Until(() => PetPlay.Shown("Pet_Panel(Clone)/Menu"), 2f));
	}

	[Fact]
	public void EnchantingAPetCostsTheTablesGoldAndAStone()
	{
		PetPlay.EnterRoom(dataDir, a =>
		{
			a.pets[0] = PetPlay.Pet(0, level: 20);
			a.info.EquipList.Add(new EquipItem { sSlot = 0, dwItemID = 2005003, sItemCount = 2 });
			a.gold = 1000;
		});
		OpenPets();
		Assert.Equal("1/4", PetPlay.Label("Pet_Panel(Clone)/Count"));
		Player.Click("Pet_Panel(Clone)/Grid/000");
		Player.Click("Pet_Panel(Clone)/Menu/Enchant");
		Assert.Equal("아기 고양이", PetPlay.Label("Pet_Panel(Clone)/Enchant/SrcName"));
		Assert.Equal("강화석 1개, 100 골드", PetPlay.Label("Pet_Panel(Clone)/Enchant/MatTooltip"));
		Player.Click("Pet_Panel(Clone)/Enchant/Go");
		Assert.True(PetPlay.Until(() => PetPlay.Shown("Pet_Panel(Clone)/Result/Name"), 5f));
		Assert.Equal(900, Me.gold);
		Assert.Equal(1, Me.info.EquipList.Single(i => i.dwItemID == 2005003).sItemCount);
		int enchant = Me.pets[0].dwPosEnchant % 100;
		Assert.Equal(enchant == 1 ? "+1" : "", PetPlay.Label("Pet_Panel(Clone)/Result/Enchant"));
		Assert.Equal("Lv.20", PetPlay.Label("Pet_Panel(Clone)/Result/Level"));
		Assert.True(PetPlay.Shown(enchant == 1 ? "Pet_Panel(Clone)/Result/Success" : "Pet_Panel(Clone)/Result/Fail"));
	}

	[Fact]
	public void ComposingTakesAQualifiedSecondPetAndTheTablesGold()
	{
		PetPlay.EnterRoom(dataDir, a =>
		{
			a.pets[0] = PetPlay.Pet(0);
			a.pets[1] = PetPlay.Pet(1, level: 20, enchant: 5);
			a.pets[2] = PetPlay.Pet(2, level: 3);
			a.gold = 600;
		});
		OpenPets();
		Player.Click("Pet_Panel(Clone)/Grid/000");
		Player.Click("Pet_Panel(Clone)/Menu/Compose");
		Player.Click("Pet_Panel(Clone)/Grid/002");
		Assert.Equal("", PetPlay.Label("Pet_Panel(Clone)/Enchant/MatName"));	// Lv.3 +0 is refused as material
		Player.Click("Pet_Panel(Clone)/Grid/001");
		Assert.Equal("Lv.20", PetPlay.Label("Pet_Panel(Clone)/Enchant/MatLevel"));
		Assert.Equal("결합 비용 500 골드", PetPlay.Label("Pet_Panel(Clone)/Enchant/Bottom"));
		Player.Click("Pet_Panel(Clone)/Enchant/Go");
		Assert.True(PetPlay.Until(() => PetPlay.Shown("Pet_Panel(Clone)/Result/Text"), 5f));
		Assert.Equal("결합에 성공해 아기 부엉이(이)가 태어났습니다.", PetPlay.Label("Pet_Panel(Clone)/Result/Text"));
		Assert.Equal(100, Me.gold);
		Assert.Equal(new short[] { 0, 2 }, Me.pets.Keys.ToArray());
		Assert.Equal(7000002, Me.pets[0].dwItemID);
	}

	[Fact]
	public void AComposeNamingAMissingPetIsRefused()
	{
		PetPlay.EnterRoom(dataDir, a => { a.pets[0] = PetPlay.Pet(0); a.gold = 600; });
		OpenPets();
		Player.Click("Pet_Panel(Clone)/Grid/000");
		Player.Click("Pet_Panel(Clone)/Menu/Compose");
		UIManager.Inst.ngPetPanel.SetResultSrcPet(UIManager.Inst.ngPetPanel.GetNGPet(0));
		Managers.Packet.sendItemPetCompose((byte)DEPOSITORY_TYPE.PET, 0, 1);
		Assert.True(PetPlay.Until(() => PetPlay.Shown("Pet_Panel(Clone)/Result/Text"), 5f));
		Assert.Equal(StringDefine.Get(1212), PetPlay.Label("Pet_Panel(Clone)/Result/Text"));
		Assert.Equal(600, Me.gold);
		Assert.Equal(7000001, Me.pets[0].dwItemID);
	}

	// Where NGUI's drag and drop puts the pet being placed: moved by the drag, then dropped. Its x where it was dropped.
	static float DragAndDrop(float dx)
	{
		NGPetPositionItem item = Player.Find("Pet_Position(Clone)/Item").GetComponent<NGPetPositionItem>();
		Assert.True(PetPlay.Until(() => item.petModel != null, 5f));
		item.SendMessage("OnDrag", new Vector2(dx, 0f));
		float x = item.petModel.transform.position.x;
		item.SendMessage("OnDrop", item.gameObject);
		Assert.True(PetPlay.Until(() => !PetPlay.Shown("Pet_Position(Clone)/Item"), 3f));
		return x;
	}

	[Fact]
	public void PlacedPetsKeepTheirPlacesAfterARestart()
	{
		PetPlay.EnterRoom(dataDir, a => { a.pets[0] = PetPlay.Pet(0); a.pets[1] = PetPlay.Pet(1, 7000002); });
		var placed = new float[2];
		foreach (var (slot, dx) in new[] { (0, 1f), (1, 2f) })
		{
			OpenPets();
			Player.Click("Pet_Panel(Clone)/Grid/00" + slot);
			Player.Click("Pet_Panel(Clone)/Menu/Position");
			placed[slot] = DragAndDrop(dx);
			Assert.Equal(placed[slot], Me.pets[(short)slot].dwPosEnchant / 100000 / 100f, 2);
		}
		PetPlay.Restart(dataDir);
		Assert.True(PetPlay.Until(() => EntityMgr.Instance.petContainer.GetPetInfo(1) != null && EntityMgr.Instance.petContainer.GetPetInfo(1).petObj != null, 5f));
		Assert.Equal(placed[0], EntityMgr.Instance.petContainer.GetPetInfo(0).petObj.transform.position.x, 2);
		Assert.Equal(placed[1], EntityMgr.Instance.petContainer.GetPetInfo(1).petObj.transform.position.x, 2);
	}

	[Fact]
	public void ThePetOptionTooltipShowsTheTablesOption()
	{
		PetPlay.EnterRoom(dataDir, a => a.pets[0] = PetPlay.Pet(0));
		OpenPets();
		Player.Click("Pet_Panel(Clone)/Grid/000");
		Player.Click("Pet_Panel(Clone)/Menu/Tooltip");
		Assert.Equal("지능 보너스", PetPlay.Label("Pet_Panel(Clone)/Tooltip/Top/Subject"));
		Assert.Equal("지능 최대치 +5", PetPlay.Label("Pet_Panel(Clone)/Tooltip/Top/1"));
		Player.Click("Pet_Panel(Clone)/Tooltip/Return");
		Assert.True(PetPlay.Shown("Pet_Panel(Clone)/Menu/Summon"));
	}

	const string Bubble = "Pet_SNG(Clone)(Clone)";

	// A pet placed in the room (so it has its bubble) and two bags of food.
	static void PlacedPetAndFood(Account a)
	{
		a.pets[0] = PetPlay.Pet(0, enchant: Account.PosEnchant(150, 0, 0));
		a.info.EquipList.Add(new EquipItem { sSlot = 3, dwItemID = 2005004, sItemCount = 2 });
	}

	[Fact]
	public void FeedingAPetStartsItsBubbleCountdown()
	{
		PetPlay.EnterRoom(dataDir, PlacedPetAndFood);
		Assert.True(PetPlay.Until(() => PetPlay.Shown(Bubble + "/Icon"), 5f));
		Assert.Contains("Icon [MUI_helpicon12]", Player.Show());
		Player.Click(Bubble);
		Player.Click("Pet_SNGMenu(Clone)/Menu");
		Player.Click("Pet_SNG_Dialog(Clone)/Right/Food/Food1");
		Assert.True(PetPlay.Until(() => PetPlay.Shown(Bubble + "/Remain"), 3f));
		Assert.Equal("00:59", PetPlay.Label(Bubble + "/Remain"));
		Assert.Equal(1, Me.info.EquipList.Single(i => i.dwItemID == 2005004).sItemCount);
		Assert.InRange(Me.petFoods[0].dwTime - World.Now(), 3590, 3600);
	}

	[Fact]
	public void AFinishedMealGivesThePetItsExperience()
	{
		PetPlay.EnterRoom(dataDir, a => { PlacedPetAndFood(a); a.petFoods[0] = new PetFood { bySlot = 0, dwTime = World.Now() - 1, dwExp = 100 }; });
		Assert.True(PetPlay.Until(() => Player.Show().Contains("Icon [MUI_helpicon14]"), 5f));
		Player.Click(Bubble);
		Assert.True(PetPlay.Until(() => Me.pets[0].dwExp == 100, 3f));
		Assert.Empty(Me.petFoods);
		Assert.True(PetPlay.Until(() => Player.Show().Contains(StringDefine.Get(1409)), 3f));
	}

	[Fact]
	public void AskingAFriendForPetHelpIsKeptOnTheFriendsSide()
	{
		Account friend = PetPlay.NewFamily(dataDir + "/b", "이가");
		PetPlay.EnterRoom(dataDir + "/a", a => { PlacedPetAndFood(a); a.petFoods[0] = new PetFood { bySlot = 0, dwTime = World.Now() + 600, dwExp = 100 }; }, "박가");
		Assert.True(PetPlay.Until(() => PetPlay.Shown(Bubble + "/Remain"), 5f));
		Player.Click(Bubble);
		Player.Click("Pet_SNGMenu(Clone)/Menu");
		Player.Click("Pet_SNG_Dialog(Clone)/Right/Help/Ask");
		Assert.True(PetPlay.Until(() => PetPlay.Shown("Pet_HelpList(Clone)/Grid/" + friend.FamilyName), 3f));
		Player.Click("Pet_HelpList(Clone)/Grid/" + friend.FamilyName);
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(PetPlay.Until(() => friend.petHelpAskedBy.Contains(Me.id), 3f));
		Assert.False(PetPlay.Shown("Pet_HelpList(Clone)/Grid/" + friend.FamilyName));
		UIManager.Inst.ngPetHelpList.ActiveHelpList();
		Assert.False(PetPlay.Shown("Pet_HelpList(Clone)/Grid/" + friend.FamilyName));
	}

	[Fact]
	public void AFriendsHelpShortensTheMealAndIsCheckedByTheOwner()
	{
		Account owner = PetPlay.NewFamily(dataDir + "/a", "박가");
		PlacedPetAndFood(owner);
		owner.petFoods[0] = new PetFood { bySlot = 0, dwTime = World.Now() + 3000, dwExp = 100 };
		PetPlay.EnterRoom(dataDir + "/b", null, "이가");
		Managers.Packet.SendPetHelp(owner.id, 0);
		Assert.True(PetPlay.Until(() => owner.petHelps.Count == 1, 3f));
		Assert.InRange(owner.petFoods[0].dwTime - World.Now(), 2390, 2400);
		Assert.Equal(1, Me.info.EquipList.Single(i => i.dwItemID == 2005002).sItemCount);
		Managers.Packet.SendPetHelp(owner.id, 0);	// once a meal
		Player.Wait(1f);
		Assert.Single(owner.petHelps);
		PetPlay.Restart(dataDir + "/a");
		Assert.True(PetPlay.Until(() => PetPlay.Shown(Bubble + "/Friend"), 5f));
		Player.Click(Bubble);
		Assert.True(PetPlay.Until(() => owner.petHelps.Count == 0, 3f));
	}

	[Fact]
	public void TheEndingScoreHatchesTheEggIntoAPet()
	{
		PetPlay.EnterRoom(dataDir);
		OpenPets();
		Assert.True(PetPlay.Shown("Pet_Panel(Clone)/Grid/999"));	// the family's egg
		Assert.Equal(StringDefine.Get(1219), PetPlay.Label("Pet_Panel(Clone)/Grid/999/Name"));
		Player.Click("Pet_Panel(Clone)/Close");
		Managers.Packet.sendEndingStart();
		Assert.True(PetPlay.Until(() => Me.pets.Count == 1, 3f));
		Player.Wait(0.5f);
		UIManager.Inst.ngPetPanel.ShowHatching();	// after the album, as NGEndDirect.Nurture does
		Assert.True(PetPlay.Shown("Pet_Panel(Clone)/Hatching/Score"));
		Player.Wait(3f);
		Assert.Contains("Pet [7000001]", Player.Show());
		Player.Wait(6f);
		Assert.False(PetPlay.Shown("Pet_Panel(Clone)/Grid/999"));
		Assert.Equal("아기 고양이", PetPlay.Label("Pet_Panel(Clone)/Grid/000/Name"));
		Assert.Equal("1/4", PetPlay.Label("Pet_Panel(Clone)/Count"));
	}

	[Fact]
	public void WithoutAStoneTheEnchantSendsToTheShop()
	{
		PetPlay.EnterRoom(dataDir, a => { a.pets[0] = PetPlay.Pet(0); a.gold = 1000; });
		OpenPets();
		Player.Click("Pet_Panel(Clone)/Grid/000");
		Player.Click("Pet_Panel(Clone)/Menu/Enchant");
		Player.Click("Pet_Panel(Clone)/Enchant/Go");
		Assert.True(PetPlay.Shown("MessageBox(Clone)/OK"));
		Assert.Contains(StringDefine.Get(1231), Player.Show());
		Player.Wait(1.5f);
		Assert.Equal(1000, Me.gold);
		Assert.Equal(0, Me.pets[0].dwPosEnchant);
	}
}
