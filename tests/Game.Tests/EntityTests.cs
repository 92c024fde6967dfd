using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Entities, the field and battles (1:28-1:30, 1:49, 2:21, 2:22, 2:54, 2:55, 3:5, 3:54-3:60), run as the player runs them: a new
// daughter made, then (the tutorial done) the game started again where the world has her, in her room or in a field.
public class EntityTests : GameTest
{
	/// <summary>
	/// Looked up afresh on every use: it stays null until the entity manager has made her, and the
	/// waits below rely on that.
	/// </summary>
	static EntityMyself Myself { get { return EntityMgr.Instance.GetEntityMySelf(); } }

	// A new family and daughter; then the game launched again (a fresh process loads her character) into her zone.
	void Start(short zone = 2, Action<Account> world = null)
	{
		NewFamily(dataDir);
		// Step 10 has the tutorial done, so the launch goes straight to her zone.
		Me.info.byTutorialStep = 10;
		Me.info.zoneid = zone;
		// The world is changed before the launch, so the new process loads her character with
		// these changes.
		world?.Invoke(Me);
		Player.Boot(dataDir);
		// Zone 2 is her room; any other zone is a field.
		Type state = zone == 2 ? typeof(GameRoom) : typeof(GameField);
		Assert.True(Until(() => Managers.Procedure != null && Managers.Procedure.CurrentStateType == state && Myself != null && Myself.IsShapeLoad));
		Player.Wait(1f);
	}

	// 3:54, 2:21: the users of her zone come in and her character is built: registered under her socket id, her model
	// assembled from the base bones with what she wears bound to its bone.
	[Fact]
	public void HerCharacterIsRegisteredAndAssembledWearingHerClothes()
	{
		Start(world: a => a.info.EquipList.Add(new EquipItem { sSlot = 3, dwItemID = 22021, sItemCount = 1, byItemState = 20 }));
		// Her entity is keyed by her socket id, the sid of her info.
		Assert.Same(Myself, EntityMgr.Instance.FindSocketID(Me.info.sid));
		Assert.Equal("올리브", Myself.entityGO.name);
		// The item id names the part bound under the hair slot: item 22021 shows as Cap_22021.
		Assert.True(Until(() => Shown("올리브/girl/Bip01/Bip01 Head/ACC_Slot_Hair/Cap_22021")));
	}

	// 3:56, 1:28: in a field her zone's monsters are made from the NPC_POS and NPCMOB tables, and the camera follows her.
	[Fact]
	public void TheFieldSpawnsItsMonstersAndTheCameraFollowsHer()
	{
		Start(10);
		Assert.True(Until(() => Shown("슬라임")));
		// Key 3 is the slime of zone 10; the tent test below marks the same number beaten.
		EntityMonster slime = (EntityMonster)EntityMgr.Instance.ObjectMgr[3];
		Assert.Equal(new Vector3(3, 0, 3), slime.entityGO.transform.position);
		Assert.NotNull(Myself.CameraCon);
		Transform cam = Camera.main.transform;
		Vector3 before = cam.position;
		Player.Click("슬라임");
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameFieldBattle)));
		Assert.NotEqual(before, cam.position);
		// The camera aims within 1 degree at a point 0.8 above her feet.
		Assert.True(Vector3.Angle(cam.forward, Myself.entityGO.transform.position + Vector3.up * 0.8f - cam.position) < 1f);
		// Checked to one decimal place.
		Assert.Equal(4.29f, cam.position.y - Myself.entityGO.transform.position.y, 1);
	}

	// 1:49, 3:5: she meets a monster, the battle runs turn by turn on the server's damage, and the win pays its gold.
	[Fact]
	public void AFieldBattleEndsInAWinThatPaysItsGold()
	{
		Start(10);
		Assert.True(Until(() => Shown("슬라임")));
		int gold = Me.gold;
		Player.Click("슬라임");
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameFieldBattle)));
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameField)));
		string screen = Player.Show();
		Assert.Contains("Result \"승리! 골드 +20\"", screen);
		// The monster's HP at the end of the battle.
		Assert.Contains("HP \"0/40\"", screen);
		Assert.Equal(gold + 20, Me.gold);
		Assert.Equal(1, Me.monsterKills);
		// The finished battle is cleared from the account.
		Assert.Null(Me.battle);
	}

	// 2:54, 2:55: each hit plays the struck one's state and pops its damage; the beaten monster falls and is gone.
	[Fact]
	public void HitsPopTheirDamageAndTheBeatenMonsterFalls()
	{
		Start(10);
		Assert.True(Until(() => Shown("슬라임")));
		Player.Click("슬라임");
		// The popup's name carries the damage it shows.
		Assert.True(Until(() => Shown("Damage_7")));
		Assert.Equal("7", Player.Find("Damage_7").GetComponent<GUIText>().text);
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameField)));
		EntityMonster slime = (EntityMonster)EntityMgr.Instance.ObjectMgr[3];
		// The death state stays after the return to the field, until the body is gone.
		Assert.True(slime.m_OwnerFSM.IsState(MonsterDeath.Instance));
		Assert.True(Until(() => !Shown("슬라임"), 2f));
	}

	// 3:55: clicking a field NPC picks it: she walks up next to it and it is marked.
	[Fact]
	public void ClickingAFieldNpcWalksHerUpToIt()
	{
		Start(11);
		Assert.True(Until(() => Shown("선생님")));
		Player.Click("선생님");
		// Key 2 is the teacher of zone 11.
		Entity teacher = EntityMgr.Instance.ObjectMgr[2];
		Assert.Same(teacher, Myself.clickEntity);
		Assert.Same(teacher, EntityMgr.Instance.mMouseOverEntity);
		Assert.True(Until(() => !Myself.m_bRun));
		// She stops one unit from it, to two decimal places.
		Assert.Equal(1f, Vector3.Distance(Myself.m_vPos, teacher.m_vPos), 2);
		Assert.True(Shown("선생님/FX_Target(Clone)"));
	}

	// 3:57: after an age up (no schedule pending) her body is synced: the server grows her and her entity takes the new
	// height and weight.
	[Fact]
	public void AnAgeUpGrowsHerBody()
	{
		Start();
		int height = Me.GetAbility(73), weight = Me.GetAbility(74);
		// The server's world is shared with the server's own thread, so it is changed under its
		// lock.
		lock (Player.server.world) Me.Age = 11;
		// The age-up message is built as the server would send it and parsed straight away, with
		// no schedule running.
		var age = new sendPacket(0x1D, 7);
		age.InsertBYTE(11);
		var packet = new revPacket(age.Data);
		// The parser reads SubID, which is set here just as Ask sets it for every answer.
		packet.SubID = packet.readSubID();
		Managers.Packet.ParserScheduleUpdateAge(packet);
		Assert.True(Until(() => Myself.m_bAgeUpDirty, 5f));
		// The server grows her by 500 in height and 3000 in weight.
		Assert.Equal((height + 500, weight + 3000), (Myself.m_userinfo.dwHeight, Myself.m_userinfo.dwWeight));
		// The last height and weight keep the values from before the growth.
		Assert.Equal((height, weight), (Myself.m_nLastHeight, Myself.m_nLastWeight));
		Assert.False(Managers.FamilyData.child.bAgeUpDirty);
	}

	// 1:30: with repeat play on, every few idle seconds the daughter plays her slots' animations, then stands again.
	[Fact]
	public void HerRepeatSlotsPlayWhileSheStandsIdle()
	{
		// One slot holding animation 65, with repeat play on.
		Start(world: a => { a.info.byAniRepeatSlotCnt = 1; a.info.byAniRepeat1 = 65; a.info.byAniRepeatPlayFlag = 1; });
		Assert.True(Until(() => Myself.entityGO.GetComponent<AniRepeatAnimationPlay>() != null, 10f));
		Assert.True(Until(() => Myself.gen.character.animation.GetClip("Gact_Rot_Loop") != null, 2f));
		Assert.Equal(EntityMyself.ControllerState.eventMode, Myself.MySelfState);
		// The component removes itself when the slots have played, and her state goes back to
		// none.
		Assert.True(Until(() => Myself.entityGO.GetComponent<AniRepeatAnimationPlay>() == null, 5f));
		Assert.Equal(EntityMyself.ControllerState.none, Myself.MySelfState);
	}

	// 0:57: the emotion menu's repeat slots: one more slot opened, an animation chosen for it and applied, kept by the server.
	[Fact]
	public void TheRepeatSlotsAreExtendedAndSetFromTheEmotionMenu()
	{
		// Only one slot is open, so Slot2 starts locked.
		Start(world: a => a.info.byAniRepeatSlotCnt = 1);
		Player.Click("RoomInput(Clone)");
		Player.Click("Group/Emotion");
		Assert.True(Shown("AniRepeatPlayer(Clone)/Slot2/Lock"));
		Player.Click("AniRepeatPlayer(Clone)/Extend");
		Assert.True(Until(() => !Shown("AniRepeatPlayer(Clone)/Slot2/Lock"), 5f));
		Player.Click("AniRepeatPlayer(Clone)/Slot2");
		// Read after the click, so it holds the animation the slot was given.
		string chosen = Label("AniRepeatPlayer(Clone)/Slot2");
		Player.Click("AniRepeatPlayer(Clone)/Apply");
		Assert.True(Until(() => Label("AniRepeatPlayer(Clone)/Result") == "OK", 5f));
		Assert.Equal(2, Me.info.byAniRepeatSlotCnt);
		// The second slot's byte indexes the animation table.
		Assert.Equal(chosen, Managers.table.m_tbl_Animation[Me.info.byAniRepeat2].szName);
	}

	// 2:22, 3:60: the dialog portrait: a clone of her model (its hand slots stripped) stands apart and the bust camera
	// looks at its head; a head shot renders her into a 256-high texture.
	[Fact]
	public void HerPortraitIsRenderedFromAClone()
	{
		Start();
		var portrait = new UIRenderTexture();
		portrait.Init();
		Assert.True(portrait.CameraRender(0));
		GameObject clone = portrait.playerCloneGO;
		// One frame lets the clone take its place.
		Player.Frames(1);
		// Set far from the scene, so the portrait camera sees only the clone.
		Assert.Equal(new Vector3(1100, 0, 1100), clone.transform.position);
		Assert.Null(TR_SysCoreManagedFX.FindTransform(clone, "W_R_Hand"));
		Transform cam = portrait.renderCamera.transform, head = TR_SysCoreManagedFX.FindTransform(clone, "Bip01 Head");
		Assert.True(Vector3.Angle(cam.forward, head.position - cam.position) < 1f);
		Assert.Equal(256, UIRenderTexture.HeadShot().height);
	}

	// 1:29: the basic animation controller on her model starts idle once her clips are there and crossfades to a run.
	[Fact]
	public void TheBasicAnimationControllerCrossfadesHerClips()
	{
		Start();
		Animation anim = Myself.gen.character.animation;
		foreach (string clip in new[] { "Gact_Bas_Basic", "Gact_Bas_Walk", "Gact_Bas_Run" })
			if (anim.GetClip(clip) == null) anim.AddClip(new AnimationClip { name = clip }, clip);
		var controller = Myself.gen.character.AddComponent<AnimationController>();
		Player.Frames(2);
		Assert.Equal(AnimationController.ControllerState.IDLE, controller.State);
		controller.State = AnimationController.ControllerState.RUN;
		Player.Frames(2);
		Assert.True(anim.IsPlaying("Gact_Bas_Run"));
	}

	// 3:59: a managed FX built from its script plays at its owner (offset and distance to the camera) for its time.
	[Fact]
	public void AManagedFxPlaysAtItsOwnerForItsTime()
	{
		Start(10);
		Assert.True(Until(() => Shown("슬라임")));
		// The expected position below is the slime's (3, 0, 3) plus the script's offset (0, 1, 0),
		// allowing for the camera distance.
		TR_FXManaged hit = TR_SysCoreManagedFX.buildFXManagedclass("mafx+ffData/FX/Common+fnFX_Hit+pt0.5+os(0,1,0)");
		hit.OwnerEntity = EntityMgr.Instance.ObjectMgr[3];
		var fx = new TR_SysCoreManagedFX();
		fx.FireParticle(hit);
		Assert.True(Until(() => Shown("FX_Hit(Clone)"), 2f));
		Assert.True(Vector3.Distance(new Vector3(3, 1, 3), Player.Find("FX_Hit(Clone)").transform.position) < 0.01f + hit.CamDist);
		// At most 60 updates of one second each; the loop stops as soon as the effect is gone.
		for (int i = 0; i < 60 && Shown("FX_Hit(Clone)"); i++) { fx.ManagedFXUpdate(1f); Player.Frames(1); }
		Assert.False(Shown("FX_Hit(Clone)"));
	}

	// A device logged in to the game server for a daughter standing in a field (zone 10): 30 stamina, 5 attack power.
	Account device;
	APISocket socket;
	void InField(Action<Account> world = null)
	{
		Player.Boot(dataDir);
		lock (Player.server.world)
		{
			// A fresh id gives each test its own account.
			device = Player.server.world.GetOrCreate(Guid.NewGuid().ToString("N"));
			device.info = new revPck_MyInfoCharacter { sid = 77, zoneid = 10 };
			device.zone = 10;
			device.AddAbility(1, 30);
			device.AddAbility(12, 5);
			world?.Invoke(device);
		}
		socket = new APISocket();
		Assert.True(socket.CreateAndConnect("127.0.0.1", Player.server.GamePort));
		// A Guid in "N" format has 32 hex digits, which matches the account id length of 32.
		Ask(new sendPacket(0x01, 0x01), new sendPck_CharacterVersion { _accountidLength = 32, _accountid = device.id });
	}

	// Sends a request and reads the answers that come back (id/sub and the packet to read them from).
	List<revPacket> Ask(sendPacket request, object fields = null)
	{
		// The fields are written into the request only when given.
		if (fields != null) request.makeSendPacket(fields);
		socket.Send(request.Data);
		var list = new List<revPacket>();
		// Answers are read until 20 rounds of 10 ms pass with none; each answer starts the count
		// again, so about 200 ms of silence ends the read.
		for (int idle = 0; idle < 20; idle++)
		{
			byte[] data;
			while ((data = socket.GetPacket()) != null) { var p = new revPacket(data); p.SubID = p.readSubID(); list.Add(p); idle = 0; }
			System.Threading.Thread.Sleep(10);
		}
		return list;
	}

	static T Read<T>(revPacket p) where T : new() { var t = new T(); p.makeClass(t); return t; }

	List<revPacket> Meet(int npcID = 100)
	{
		// Meets the monster with the given id; the first byte of the last answer is 1 when it is
		// met, 0 when refused.
		var meet = new sendPacket(0x1D, 61);
		meet.InsertDWORD(npcID);
		return Ask(meet);
	}

	List<revPacket> Turn(byte attackType)
	{
		// The attack type goes in as the sub id, followed by two bytes of 1.
		var turn = new sendPacket(0xA8, attackType);
		turn.InsertBYTE(1);
		turn.InsertBYTE(1);
		return Ask(turn);
	}

	// A daughter too weak for the monster loses: she is left with 1 HP, earns nothing, and the monster can be met again.
	[Fact]
	public void AWeakDaughterLosesAndKeepsOneHp()
	{
		InField(a => a.hp = 5);
		Assert.Equal(1, Meet().Last().ReadBYTE());
		List<revPacket> answers = Turn(1);
		// Her action, the monster's action, then the end of the battle.
		Assert.Equal(new[] { 1, 1, 0x0B }, answers.Select(p => (int)p.SubID));
		var hit = Read<revPck_BattleAction>(answers[1]);
		// The monster's blow of 8 takes her 5 HP to 0 in the battle.
		Assert.Equal((1, 8, 0), (hit.byTurnActionType, hit.nDamage, hit.battleArr[0].dwCurHP));
		Assert.Equal(2, Read<revPck_BattleEnd>(answers[2]).byResult);
		// After the loss the account keeps 1 HP, no gold and no kill.
		Assert.Equal((1, 0, 0), (device.HP, device.gold, device.monsterKills));
		// The second answer of a new meet is 0x0D.
		Assert.Equal(0x0D, Meet()[1].SubID);
	}

	// Her damage comes from her abilities: an attack from attack power and strength less the monster's defence, magic
	// from magic power for 5 MP (the server's own choice when her magic is the stronger), a guard halves the blow.
	[Fact]
	public void DamageFollowsHerAbilitiesAndTheActionTaken()
	{
		InField(a => { a.AddAbility(15, 9); a.AddAbility(13, 4); });
		Meet();
		var attack = Read<revPck_BattleAction>(Turn(1)[0]);
		// 8 in all; the guard below halves this same 8 less 2.
		Assert.Equal(5 + 5 - 2, attack.nDamage);
		List<revPacket> auto = Ask(new sendPacket(0xA8, 10), new byte[] { 2, 1 });
		Assert.Equal(2, auto[0].SubID);
		// 14 magic damage, and 20 MP less the 5 the spell costs leaves 15.
		Assert.Equal((14, 20 + 0 - 5), (Read<revPck_BattleAction>(auto[0]).nDamage, device.MP));
		var guarded = Read<revPck_BattleAction>(Turn(3)[1]);
		// (8 - 2) / 2 = 3.
		Assert.Equal((8 - 2) / 2, guarded.nDamage);
	}

	// No monster is met from a tent, none of another zone and none already beaten; a battle potion restores HP.
	[Fact]
	public void MeetingNeedsAnUnbeatenMonsterOfHerZoneOutsideATent()
	{
		InField(a => { a.beaten.Add(3); a.info.EquipList.Add(new EquipItem { sSlot = 4, dwItemID = 4001002, sItemCount = 1 }); });
		// Monster 3 is beaten, so the meet is refused with a single answer.
		Assert.Equal(0, Meet().Single().ReadBYTE());
		lock (Player.server.world) device.beaten.Clear();
		// Monster 2 is not of her zone.
		Assert.Equal(0, Meet(2).Single().ReadBYTE());
		Ask(new sendPacket(0x1D, 26));
		// Between these two requests she is in the tent, and the meet is refused.
		Assert.Equal(0, Meet().Single().ReadBYTE());
		Ask(new sendPacket(0x1D, 27));
		Assert.Equal(1, Meet()[0].ReadBYTE());
		lock (Player.server.world) device.hp = 10;
		var use = new sendPacket(0xA8, 4);
		// Two bytes, then the slot (4) and the item id of the potion equipped above.
		use.InsertBYTE(1); use.InsertBYTE(1); use.InsertWORD(4); use.InsertDWORD(4001002);
		var used = Read<revPck_BattleItemUse>(Ask(use).Single());
		// From 10 HP back up to 40.
		Assert.Equal((1, 40), (used.byResult, used.battleArr[0].dwCurHP));
		// The potion is used up.
		Assert.Empty(device.info.EquipList);
	}
}
