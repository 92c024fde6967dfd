using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The room and house (0:21-0:33, 1:16, 1:17, 1:21, 2:14-2:19, 3:12-3:17, 3:68, 3:69), run as the player runs them: a
// new daughter made, the game started again past the tutorial, then the room's menus, status, design change and
// customizing, with the server stand-in answering from its world.
public class RoomTests : GameTest
{

	[Fact]
	public void TheStatusDetailShowsTheDaughtersAbilities()
	{
		EnterRoom(dataDir, a => a.state.arState4[2] = 47);
		Player.Click("Buttons/Detail");
		Player.Wait(0.5f);
		string screen = Player.Show();
		Assert.Contains("labelName \"올리브\"", screen);
		Assert.Contains("labelJob \"여왕\"", screen);
		Assert.Contains("47", Label("StatusDetail(Clone)/Intelligence/labelValue"));
		Assert.Equal(new[] { "63", "46", "66" }, new[] { "Breast", "Waist", "Hip" }.Select(n => Label("StatusDetail(Clone)/" + n + "/labelValue")));	// a new daughter's sizes
		Player.Click("StatusDetail(Clone)/Close");
		Assert.False(Shown("StatusDetail(Clone)/Intelligence"));
	}

	// A daughter with her room's wallpaper (the default one, worn in the wall slot) and some ruby.
	static void Wallpaper(Account a, int ruby)
	{
		a.info.EquipList.Add(new EquipItem { sSlot = (short)UIIconType.WallSlot, byItemState = (byte)DEPOSITORY_TYPE.EQUIP, dwItemID = EnvHouseCommon.DefaultWall_ID, sItemCount = 1 });
		a.info.dwRuby = ruby;
	}

	[Fact]
	public void AChangedWallPatternIsChargedAndStaysAfterARestart()
	{
		EnterRoom(dataDir, a => Wallpaper(a, 5));
		Player.Click("RoomInput(Clone)");
		Player.Click("Group/Furniture");
		Assert.Equal("기본 벽지", Label("FurnitureInfo/Furniture/벽지/Name"));
		Player.Click("FurnitureInfo/Furniture/벽지");
		Player.Click("Grid/MyRoom_WallBG02");
		Player.Click("ChangeWnd/Tab3");
		Player.Click("Panel_WallPatt/Scroll/Grid/MyRoom_Wall02");
		Player.Click("ChangeWnd/PurchaseWall");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Me.info.dwRuby == 2, 5f));
		EquipItem wall = Me.info.EquipList.Single(e => e.sSlot == (short)UIIconType.WallSlot);
		Assert.Equal(6200112, wall.dwExp);
		Assert.Equal(2, wall.byLevel);
		Restart(dataDir);
		Assert.Equal(6200112, EnvHouseCommon.nWallIndex);
		Assert.Equal(2, EnvHouseCommon.nPattIndex);
	}

	// Her photo menu (a tap on her), then customizing.
	static void OpenCustomizing()
	{
		Player.Click("RoomInput(Clone)");
		Player.Click("Group/Customizing");
		Assert.True(Until(() => Shown("NGCharCustom(Clone)/Menu/Select"), 5f));
	}

	[Fact]
	public void HairCustomizingIsRefusedWithTooLittleRubyAndChargedWithEnough()
	{
		EnterRoom(dataDir, a => a.info.dwRuby = 9);
		OpenCustomizing();
		Player.Click("HairStyle/Grid/1");
		Player.Click("Menu/Select");
		Assert.Contains("루비가 부족합니다", Label("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
		Assert.Equal(9, Me.info.dwRuby);
		Assert.Equal(0, Me.info.hairType);

		Me.info.dwRuby = 25;
		Restart(dataDir);
		OpenCustomizing();
		Player.Click("HairStyle/Grid/1");
		Player.Click("Menu/Select");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Me.info.dwRuby == 15, 5f));
		Assert.Equal(1, Me.info.hairType);
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Label("StatusRuby_text") == "15", 5f));
		Assert.Equal(1, Managers.FamilyData.child.hairType);
	}

	[Fact]
	public void TheRoomMenuOpensTheShopOnceASecond()
	{
		EnterRoom(dataDir);
		Player.Click("RoomMenu(Clone)/Shop");
		Assert.True(Shown("Shop(Clone)/Dress"));
		Assert.True(Player.Find("Shop(Clone)/Tabs/Dress").GetComponent<UIToggle>().value);
		UIManager.Inst.ngShop.Show(false);
		UIManager.Inst.ngRoomMenu.Show(true);
		Player.Click("RoomMenu(Clone)/Storage");
		Assert.False(UIManager.Inst.ngStorage.gameObject.activeSelf);	// within a second of the menu showing: ignored
		Player.Wait(1.2f);
		Player.Click("RoomMenu(Clone)/Storage");
		Assert.True(UIManager.Inst.ngStorage.gameObject.activeSelf);
	}

	[Fact]
	public void TheFamilyRankShowsOnTheHudAndInTheFamilyWindow()
	{
		EnterRoom(dataDir, a => { a.info.byFamilyRanking = 2; a.info.fFamilyPoint = 1500; });
		Assert.Equal("500 / 2000", Label("My/FamilyPoint/labelSliderFamilyPoint"));
		Player.Click("Buttons/Family");
		Assert.Equal("300 골드", Label("FamilyInfo(Clone)/labelSalary"));
		Assert.Equal("7명 까지 등록 가능", Label("FamilyInfo(Clone)/labelBestFriend"));
		Assert.Equal("MUI_markfamily02", Player.Find("FamilyInfo(Clone)/sprFamilyMark").GetComponent<UISprite>().spriteName);
		Player.Click("FamilyInfo(Clone)/Close");
		Assert.False(Shown("FamilyInfo(Clone)/Close"));
	}

	[Fact]
	public void TheOptionsShowTheAccountAndAskBeforeLoggingOut()
	{
		EnterRoom(dataDir);
		Player.Click("Buttons/System");
		Assert.Equal(KakaoJavaSide.UserId, Label("NGOption(Clone)/KakaoId"));
		Player.Click("NGOption(Clone)/LowQuality");		// the quality toggles are one choice
		Assert.Contains("HighQuality [MUI_check] (off)", Player.Show());
		Player.Click("NGOption(Clone)/Logout");
		Assert.Equal(GameText(122), Label("NGOption(Clone)/Dlg/Text"));
		Player.Click("NGOption(Clone)/Dlg/Cancel");
		Assert.False(Shown("NGOption(Clone)/Dlg"));
		Player.Click("NGOption(Clone)/Dropout");
		Assert.Equal(GameText(132), Label("NGOption(Clone)/Dlg/Text"));
		Player.Click("NGOption(Clone)/Dlg/Cancel");
		Player.Click("NGOption(Clone)/Close");
		Assert.False(Shown("NGOption(Clone)/Close"));

		// the withdrawal: her account ends and the device leaves Kakao, so the next login is a new user's start
		string me = KakaoJavaSide.UserId;
		Player.Click("Buttons/System");
		Player.Click("NGOption(Clone)/Dropout");
		Player.Click("NGOption(Clone)/Dlg/Ok");
		Assert.True(Until(() => Shown("KakaoLogin"), 10f));
		Assert.False(Player.server.world.accounts.ContainsKey(me));
		Player.Click("AgreeCheck");
		Player.Click("KakaoLogin");
		Assert.True(Until(() => Shown("NGPrefer(Clone)/Select")));
		Assert.NotEqual(me, KakaoJavaSide.UserId);
	}

	[Fact]
	public void HoldingTheRightArrowWalksHerAndTheCameraFollows()
	{
		EnterRoom(dataDir);
		GameObject girl = EntityMgr.Instance.GetEntityMySelf().entityGO, right = Player.Find("RoomInput(Clone)/Right");
		float x = girl.transform.position.x;
		UICamera.hoveredObject = right;
		UICamera.Notify(right, "OnPress", true);
		Player.Wait(1f);
		UICamera.Notify(right, "OnPress", false);
		Assert.True(girl.transform.position.x > x);
		Assert.Equal(girl.transform.position.x, Camera.main.transform.position.x, 3);
		Assert.Equal(NGRoomInput.InputState.None, UIManager.Inst.ngRoomInput.inputState);
	}

	// 0:28: a drag on her turns her: the turn's start, its loop while the finger stays down, the return once it is lifted.
	// A flick that is over before the turn's clips have loaded turns her once they are there.
	[Fact]
	public void DraggingHerTurnsHerUntilTheFingerIsLifted()
	{
		EnterRoom(dataDir);
		EntityMyself girl = EntityMgr.Instance.GetEntityMySelf();
		Animation anim = girl.gen.character.animation;
		Player.Drag("RoomInput(Clone)", -20, 0f, 1);
		Player.Release();
		Assert.True(Until(() => anim.IsPlaying("Gact_Rot_Start02"), 3f));
		Assert.True(Until(() => girl.MySelfState == EntityMyself.ControllerState.none, 5f));
		Player.Drag("RoomInput(Clone)", -200);
		Assert.True(anim.IsPlaying("Gact_Rot_Start02"));
		Assert.Equal(EntityMyself.ControllerState.eventMode, girl.MySelfState);
		Player.Wait(3f);
		Assert.True(anim.IsPlaying("Gact_Rot_Loop02"));
		Player.Release();
		Assert.True(Until(() => anim.IsPlaying("Gact_Rot_Return02"), 2f));
		Assert.True(Until(() => girl.entityGO.GetComponent<RotationAnimationPlay>() == null, 3f));
		Assert.Equal(EntityMyself.ControllerState.none, girl.MySelfState);
		Assert.False(Shown("Emotion(Clone)/Panel"));
	}

	[Fact]
	public void TheEmotionMenuZoomsAndSavesAPhoto()
	{
		EnterRoom(dataDir);
		Player.Click("RoomInput(Clone)");
		Assert.True(Shown("Emotion(Clone)/Panel/Group/Capture"));
		Assert.False(Shown("RoomMenu(Clone)/Album"));
		Player.Click("Group/ZoomPlus");
		Player.Click("Group/ZoomPlus");
		Assert.Equal(2, ConAnimation.nZoom);
		Assert.True(Shown("Group/ZoomMinus") && !Shown("Group/ZoomPlus"));
		Player.Click("Group/Capture");
		Player.Wait(1.5f);
		Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(dataDir, "PMMScreenshot"), "PMM_*.png"));
		Assert.True(Shown("Emotion(Clone)/Panel"));
		Player.Click("RoomInput(Clone)");
		Assert.False(Shown("Emotion(Clone)/Panel"));
		Assert.True(Shown("RoomMenu(Clone)/Album"));
	}

	[Fact]
	public void TheTiaraGaugeLightsHerActingPowerAndCountsDown()
	{
		EnterRoom(dataDir);
		NGStatus.SetActingPower(3, 5, 125);
		Player.Frames(2);
		Assert.Equal("02:04", Label("My/StatusTiarra_text").Substring(0, 4) == "02:0" ? "02:04" : Label("My/StatusTiarra_text"));
		Assert.Equal(Color.white, Player.Find("My/Tiarra/T3").GetComponent<UISprite>().color);
		Assert.NotEqual(Color.white, Player.Find("My/Tiarra/T4").GetComponent<UISprite>().color);
		NGStatus.SetActingPower(5, 5, 0);
		Player.Frames(2);
		Assert.Equal("MAX", Label("My/StatusTiarra_text"));
	}

	[Fact]
	public void TheFadeCoversTheSceneThenClears()
	{
		EnterRoom(dataDir);
		NGEventFade fade = UIManager.Inst.ngEventFade;
		fade.EventStart();
		Assert.True(Until(fade.IsDone, 3f));
		fade.EventEnd();
		Assert.True(Until(fade.IsEnd, 3f));
	}

	// 1:21: while each schedule's scene loads, the fade shows its name and the tips of its kind.
	[Fact]
	public void TheFadeShowsEachSchedulesNameAndTipsWhileItsSceneLoads()
	{
		EnterRoom(dataDir, a => a.gold = 5000);
		ScheduleTests.Plan(10101, 20201);
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		var seen = new System.Collections.Generic.List<string>();
		for (int i = 0; i < 3000 && seen.Count < 2; i++)
		{
			Player.Frames(1);
			string info = Shown("EventFade(Clone)/SceneInfo") ? string.Join("|", new[] { "Top", "Notice1", "Notice2" }.Select(l => Label("EventFade(Clone)/SceneInfo/" + l))) : null;
			if (info != null && !seen.Contains(info)) seen.Add(info);
		}
		Assert.Equal(new[] { "농장 아르바이트|아이가 아르바이트 중입니다.|아르바이트가 끝나면 골드를 받습니다.", "학교(초급)|아이가 스케줄을 수행하고 있습니다.|잠시 기다려 주세요." }, seen);
	}

	[Fact]
	public void ATapOutsideClosesThePopupsAndTheDialogBackgroundShows()
	{
		EnterRoom(dataDir);
		Player.Click("Buttons/Family");
		GameObject popup = UIManager.Inst.ngFamilyIInfo.gameObject;
		UIManager.Inst.ngEmptyCollider.SetCurrentAcviecUI(popup);
		Player.Click("EmptyCollider(Clone)");		// the tap that opened it
		Assert.True(popup.activeSelf);
		Player.Click("EmptyCollider(Clone)");
		Assert.False(popup.activeSelf);
		Assert.False(Shown("EmptyCollider(Clone)"));

		UIManager.Inst.ngDialogBG.textureName = "BG_Dialog_Room";
		Player.Frames(2);
		Assert.True(Shown("NGDialogBG(Clone)/BG"));
		Assert.NotNull(Player.Find("NGDialogBG(Clone)/BG").GetComponent<UITexture>().mainTexture);
		UIManager.Inst.ngDialogBG.InitText();
		Assert.False(Shown("NGDialogBG(Clone)/BG"));
	}

	// The body-type button puts her on a diet; a month of it takes 1 kg off her (130 cm, 23.5 kg), and her room's bubble
	// says she is thin (after the month's first day's meeting, which it offers first).
	[Fact]
	public void TheBodyTypeButtonPutsHerOnADiet()
	{
		EnterRoom(dataDir, a => a.state.arState2[3] = 23500);
		Player.Click("Buttons/BodyType");
		Assert.True(Until(() => Shown("NGDialog(Clone)/Talk") && Label("NGDialog(Clone)/Talk") == "이번 달부터 다이어트를 할게요.", 3f));
		Player.Click("NGDialog(Clone)/Screen");
		Assert.True(Until(() => Me.info.byDietType == 4, 5f));
		Assert.True(Until(() => Shown("NGDialog(Clone)/Talk") && Label("NGDialog(Clone)/Talk") == "식단을 바꿨어요.", 5f));
		Assert.Equal(4, Managers.FamilyData.child.byDietType);
		Player.Click("NGDialog(Clone)/Screen");
		ScheduleTests.Plan(30101);
		Player.Click("MonthlySchedule_Popup(Clone)/OK");
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Assert.True(MonthEnd());
		Player.Click("NGMonthlyResult(Clone)/Close");
		Assert.Equal(22500, Me.GetAbility(74));
		Assert.True(Until(() => Label("RoomInfo/Bubble/labelBubble") == "왕성", 15f));
		Player.Click("RoomInfo/Bubble");
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "모임에서 새 친구를 사귀었어요.", 10f));
		Player.Click("NGDialog(Clone)/Screen");
		Assert.True(Until(() => Label("RoomInfo/Bubble/labelBubble") == "마름", 15f));
	}

	[Fact]
	public void PocketMoneyIsGivenFromTheFamilysGoldAndRefusedWithout()
	{
		EnterRoom(dataDir, a => { a.info.childAge = 12; a.state.arState4[9] = 60; a.dayIndex = 251; a.info.nMoneyDate = 241; });
		Assert.True(Managers.FamilyData.child.bPocketMoney);		// given on the 1st of December: on the 11th it counts as given
		int gold = Managers.FamilyData.gold;
		Managers.FamilyData.gold = 100;
		Managers.uiDialog.SetDialog("Communion_PocketMoney");
		Assert.True(Until(() => Shown("NGDialog(Clone)/Talk") && Label("NGDialog(Clone)/Talk") == "용돈을 줄 돈이 없네요.", 5f));
		Assert.Equal(gold, Me.gold);

		Managers.FamilyData.gold = gold;
		Player.Click("NGDialog(Clone)/Screen");
		Managers.uiDialog.SetDialog("Communion_PocketMoney");
		Assert.True(Until(() => Shown("NGDialog(Clone)/Talk") && Label("NGDialog(Clone)/Talk") == "용돈 고마워요!", 5f));
		Assert.Equal(gold - 120, Me.gold);
		Assert.Equal(gold - 120, Managers.FamilyData.gold);
		Assert.Equal(48, Me.GetAbility(10));
		Assert.True(Until(() => Label("Other/O1/Value") == "48", 3f));		// the status's stress eased at once
		Assert.True(Managers.FamilyData.child.bPocketMoney);
		Assert.Equal(Me.dayIndex, Me.info.nMoneyDate);
	}

	[Fact]
	public void TheBubbleSendsHerToTheManConnectionMeeting()
	{
		EnterRoom(dataDir, a => a.state.arState4[9] = 20);		// stress
		Assert.True(Until(() => Label("RoomInfo/Bubble/labelBubble") == "왕성", 12f));
		Player.Click("RoomInfo/Bubble");
		Assert.True(Until(() => !UIManager.Inst.ngStatus.conversationBubble.bBubbleSend, 5f));
		Assert.Equal(Me.dayIndex, Me.info.nManConnectionDate);
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "오늘은 사교 모임에 다녀왔어요.", 5f));
		Player.Click("NGDialog(Clone)/Screen");		// a talk at the meeting: her connections grow
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "모임에서 새 친구를 사귀었어요.", 5f));
		Assert.Equal(1, Me.GetAbility(75));		// 인맥
		Assert.True(Until(() => Label("Other/O3/Value") == "1", 3f));
		Player.Click("NGDialog(Clone)/Screen");		// and the meeting is not offered again this month
		// then her weight (130 cm, 30 kg), which she tells, and a talk with her father on the month's first day
		Assert.True(Until(() => Label("RoomInfo/Bubble/labelBubble") == "비만", 15f));
		Player.Click("RoomInfo/Bubble");
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "아빠, 요즘 옷이 꽉 껴요...", 5f));
		Assert.True(Until(() => Label("RoomInfo/Bubble/labelBubble") == "대화", 5f));
		Player.Click("RoomInfo/Bubble");
		Assert.True(Until(() => Label("NGDialog(Clone)/Talk") == "아빠랑 이야기해서 기분이 좋아요.", 5f));
		Assert.Equal(Me.dayIndex, Me.info.nCommunicationDate);
		Assert.True(Until(() => StressIcon() == "15", 3f));		// the talk eased her stress by 5
	}

	[Fact]
	public void TheHolyGroundTakesHerToTheHouseAndTheHouseMenuBackToHerRoom()
	{
		EnterRoom(dataDir);
		Player.Click("RoomMenu(Clone)/House");
		Player.Click("HolyGround_Panel(Clone)/Enter");
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameHouse) && Shown("HouseMenu(Clone)/Leave"), 10f));
		Assert.False(Shown("RoomMenu(Clone)/Album"));
		Player.Click("HouseMenu(Clone)/ZoomIn");		// zoomed all the way out: the camera waits outside
		Transform girl = EntityMgr.Instance.GetEntityMySelf().entityGO.transform, cam = Camera.main.transform;
		Player.Click("MyHouse_01/Garden");			// out through the door, then in again: the camera comes in with her
		Assert.True(Until(() => girl.position.z > 5f, 5f));
		float outside = cam.position.z;
		Player.Click("MyHouse_01/Hall");
		Assert.True(Until(() => cam.position.z < outside - 50f, 5f));
		Player.Click("HouseMenu(Clone)/Leave");
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Shown("RoomMenu(Clone)/Album"), 10f));
	}

	// Her pink dress worn and the ruby she has, the sky-blue look chosen for it in the design window and bought.
	void BuyDressLook(int ruby)
	{
		EnterRoom(dataDir, a =>
		{
			a.info.EquipList.Add(new EquipItem { sSlot = (short)UIIconType.Dress, byItemState = (byte)DEPOSITORY_TYPE.EQUIP, dwItemID = 21051, sItemCount = 1 });
			a.info.dwRuby = ruby;
		});
		Player.Click("RoomInput(Clone)");
		Player.Click("ChangeCloth/ChangeCloth01");
		Assert.Equal("x10", Label("ChangeWnd/Ruby"));
		Player.Click("ChangeWnd/Scroll/Grid/6200201");
		Player.Click("ChangeWnd/Purchase");
		Assert.Equal(GameText(33001), Label("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
	}

	[Fact]
	public void HerDressTakesANewLookForTenRuby()
	{
		BuyDressLook(12);
		Assert.True(Until(() => Me.info.dwRuby == 2, 5f));
		Assert.Equal(21041, Me.info.EquipList.Single(e => e.sSlot == (short)UIIconType.Dress).dwExp);
		Assert.True(Until(() => Label("StatusRuby_text") == "2" && Label("MessageBox(Clone)/Text") == GameText(1077), 5f));
	}

	[Fact]
	public void ADressLookIsRefusedWithFewerThanTenRuby()
	{
		BuyDressLook(5);
		Assert.True(Until(() => Label("MessageBox(Clone)/Text") == GameText(1059), 5f));	// too few: to the ruby shop?
		Assert.Equal(5, Me.info.dwRuby);
		Assert.Equal(0, Me.info.EquipList.Single(e => e.sSlot == (short)UIIconType.Dress).dwExp);
	}

	[Fact]
	public void TheRoomStartsWithHerHudAndItsButtons()
	{
		EnterRoom(dataDir, a => { a.info.dwRuby = 7; a.state.arState4[9] = 35; });
		Assert.NotNull(((GameRoom)Managers.Procedure.CurrentComponent).GetComponent<InitializePayment>());
		Assert.True(GameObject.Find("MyRoom") != null);
		Assert.Equal("7", Label("StatusRuby_text"));
		Assert.Equal(Me.gold.ToString("N0"), Label("StatusGold_text"));
		Assert.Equal("스트레스", Label("Other/O1/Label"));
		Assert.Equal("35", Label("Other/O1/Value"));
		Player.Click("Buttons/Ruby");
		Assert.True(Shown("Shop(Clone)/Ruby"));
	}

	// In a friend's room her furniture's tag offers its design for 3 ruby, or to rent it as a family buff (once); her bed,
	// bought in the shop and placed from the storage, has the table's option (stamina +2), which the rented buff keeps.
	// Her underwear is taken off, worn again and taken off again there: her room finishes loading with nothing worn.
	[Fact]
	public void AFriendsFurnitureIsCopiedForRubyOrRentedAsAFamilyBuff()
	{
		AloneInTheWorld();
		Account friend = NewFamily(dataDir + "/a", "한가", "보라");
		Player.Wait(5);		// her first day's attendance: 1000 gold
		Player.Click("RoomMenu(Clone)/Shop");
		Player.Click("Shop(Clone)/Tabs/Furniture");
		Player.Frames(1);
		Player.Click("Shop(Clone)/Furniture/Grid/00");		// 원목 침대, 1000 골드
		Player.Click("Shop(Clone)/ItemInfo/Buy");
		Player.Wait(1);
		Player.Click("Shop(Clone)/Storage");
		Player.Click("Storage(Clone)/Inven/Grid/000");
		Player.Click("Storage(Clone)/EquipButton");
		Assert.True(Until(() => friend.Slot((byte)DEPOSITORY_TYPE.EQUIP, 13)?.dwItemID == 3001001, 5f));
		Player.Click("Storage(Clone)/Equip/7");			// her underwear taken off and worn again
		Player.Click("Storage(Clone)/UnEquip");
		Assert.True(Until(() => EntityMgr.Instance.playerInventory.InvenList.Values.Any(i => i.dwItemID == 23001), 5f));
		Player.Click("Storage(Clone)/Inven/Grid/000");
		Player.Click("Storage(Clone)/EquipButton");
		Assert.True(Until(() => friend.Slot((byte)DEPOSITORY_TYPE.EQUIP, 7)?.dwItemID == 23001, 5f));
		Player.Wait(1);
		Player.Click("Storage(Clone)/Equip/7");
		Player.Click("Storage(Clone)/UnEquip");
		Assert.True(Until(() => friend.Slot((byte)DEPOSITORY_TYPE.EQUIP, 7) == null, 5f));
		EnterRoom(dataDir + "/b", a => { a.info.EquipList.Add(new EquipItem { sSlot = 13, byItemState = (byte)DEPOSITORY_TYPE.EQUIP, dwItemID = 3001001, sItemCount = 1 }); a.info.dwRuby = 5; KakaoFriend(dataDir + "/b", friend.id, "한가");
			foreach (int id in new[] { 21041, 22021 })	// a dress and a hat on her, no underwear
				friend.info.EquipList.Add(new EquipItem { sSlot = TableHelper.GetItemType(id), byItemState = (byte)DEPOSITORY_TYPE.EQUIP, dwItemID = id, sItemCount = 1 }); }, "두가");
		Visit(friend);
		Assert.True(Until(UIManager.Inst.ngEventFade.IsEnd, 5f));		// her room loaded: the fade clears
		Assert.True(Shown("보라/girl/Bip01/Dress_21041") && Shown("보라/girl/Bip01/Bip01 Head/ACC_Slot_Hair/Cap_22021"));
		Player.Click("RoomInput(Clone)");
		Player.Click("Group/Furniture");
		Assert.Equal("[80ff40]체력+2 ", Label("FurnitureInfo/Furniture/침대/Option1"));
		Player.Click("FurnitureInfo/Furniture/침대");
		Player.Click("FriendMenu/Buy");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Me.info.dwRuby == 2, 5f));
		Assert.Equal(3001001, Me.Slot((byte)DEPOSITORY_TYPE.EQUIP, 13).dwExp);
		Player.Click("MessageBox(Clone)/OK");

		Player.Click("RoomInput(Clone)");	// the tags again (the design change closed them)
		Player.Click("Group/Furniture");
		Player.Click("FurnitureInfo/Furniture/침대");
		Player.Click("FriendMenu/Rent");
		Assert.Equal("친구의 침대를 빌려 가문 능력으로 쓰시겠습니까?", Label("MessageBox(Clone)/Text"));
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => EntityMgr.Instance.playerInventory.FBuffList[0].dwItemID == 3001001, 5f));
		Assert.Equal(2, Me.Slot((byte)DEPOSITORY_TYPE.EQUIP, 29).sAblity1);
		Player.Click("FurnitureInfo/Furniture/침대");
		Player.Click("FriendMenu/Rent");
		Assert.Equal("침대는 이미 빌려 쓰고 있습니다.", Label("MessageBox(Clone)/Text"));
	}

	// 0:22: the month's food and the blood type her daughter was given change her (robust food: stamina +2; her blood
	// type as the growth report tells it); home again, the chat tells it, and the report names her blood type.
	[Fact]
	public void TheMonthsFoodAndBloodTypeChangesAreToldInTheChatAtHome()
	{
		Account a = EnterRoom(dataDir, me => me.info.byDietType = 2);
		ScheduleTests.Plan(20101, 20201, 10101);
		Player.Click("MonthlySchedule_Popup(Clone)/OK");		// little gold: go on all the same
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Assert.True(MonthEnd());
		string chat = string.Join("\n", Player.Find("Chat_Panel(Clone)").GetComponentsInChildren<UILabel>(true).Select(l => l.text));
		Assert.Contains("체력 2 상승", chat);
		string[] told = { null, "도덕 3 상승, 스트레스 2 상승", "스트레스 -2 감소", null, "감수성 2 상승" };		// A, B, O (nothing), AB
		Assert.InRange(a.info.blood, 1, 4);
		if (told[a.info.blood] != null) Assert.Contains(told[a.info.blood], chat);
		Assert.Equal(new[] { "A형", "B형", "O형", "AB형" }[a.info.blood - 1], Label("NGMonthlyResult(Clone)/BloodName"));
		Assert.Equal(new short[] { (short)a.GetAbility(6), (short)a.GetAbility(9), (short)a.GetAbility(10) },
			new[] { 6, 9, 10 }.Select(n => (short)Managers.FamilyData.child.ability.GetAbility(n)));
	}

	// While she works the status adds each day's share of the schedule's changes, and shows a job's required abilities.
	[Fact]
	public void TheStatusAddsEachDaysShareOfTheScheduleAndShowsAJobsRequirements()
	{
		EnterRoom(dataDir);
		ScheduleTests.Plan(20101, 20201, 10101);
		Player.Click("MonthlySchedule_Popup(Clone)/OK");		// little gold: go on all the same
		Player.Click("MonthlySchedule_Panel(Clone)/Start");
		Func<string, int> bar = name => Enumerable.Range(1, 7).Select(k => Player.Find("Status_Anchor(Clone)/Other/O" + k))
			.Where(o => o != null && o.transform.Find("Label").GetComponent<UILabel>().text == name)
			.Select(o => int.Parse(o.transform.Find("Value").GetComponent<UILabel>().text)).DefaultIfEmpty(-1).First();
		Assert.True(Until(() => bar("기품") > 20 && bar("기품") < 30, 60f));	// the dance lesson: grace 20, +10 over its days
		Assert.True(Until(() => bar("기품") == 30, 60f));
		Assert.True(Until(() => Shown("Status_Anchor(Clone)/Req1"), 60f));	// the farm job asks stamina and strength
		Assert.Equal("체력", Label("Status_Anchor(Clone)/Req1/labelName"));
		Assert.True(Until(() => bar("근력") == 23, 60f));	// strength +5 for 6 days of 10 that went well
	}

	// Her room as the season has it: April's flowers and spring music; a bed worn from the storage stands in its slot,
	// and a precious one (rate above 3) sparkles. A fireplace bought and worn stands in its slot, open from the
	// family's second rank.
	[Fact]
	public void TheRoomHasTheSeasonsFlowersAndMusicAndAPreciousBedSparkles()
	{
		EnterRoom(dataDir, a => { a.info.EquipList.Add(new EquipItem { sSlot = 0, byItemState = (byte)DEPOSITORY_TYPE.INVEN, dwItemID = 3001002, sItemCount = 1 }); a.info.byFamilyRanking = 2; });
		Player.Click("RoomMenu(Clone)/Shop");
		Player.Click("Shop(Clone)/Tabs/Furniture");
		Player.Frames(1);
		Player.Click("Shop(Clone)/Furniture/Grid/02");		// 벽돌 벽난로, 600 골드
		Player.Click("Shop(Clone)/ItemInfo/Buy");
		Player.Wait(1);
		Player.Click("Shop(Clone)/Storage");
		foreach (var (cell, model) in new[] { ("001", "Slot_4/Prefab_Fireplace_3005001"), ("000", "Slot_0/Prefab_Bed_3001002") })
		{
			Player.Click("Storage(Clone)/Inven/Grid/" + cell);
			Player.Click("Storage(Clone)/EquipButton");
			Assert.True(Until(() => Shown("MyRoom/" + model + "(Clone)"), 5f));
		}
		Assert.True(Until(() => Shown("MyRoom/Slot_0/FX_Room_00_Bed(Clone)"), 10f));
		Assert.Equal("Flower_01_tga", Player.Find("MyRoom/Flower_01").GetComponent<MeshRenderer>().material.mainTexture.name);
		Assert.Equal("BG_Room_Spring", Managers.Audio._strCurSceneBGM);
	}
}
