// Stand-in for the game server: the room's requests. Design changes (the look of a furniture or clothing slot, the
// wallpaper), face and hair customizing, charged in ruby and refused with too little; a friend's furniture rented as a
// family buff; the month's diet and blood-type changes; the repeat-animation slots; and the daughter's conversations
// (pocket money, preaching, talk, diet, the man-connection meeting, love, salary).
using System;
using System.Linq;

public partial class GameServer
{
	const int FACE_RUBY = 10, DRESS_RUBY = 10, DESIGN_RUBY = 3, FBUFF_SCHEDULES = 3;
	// AbilityType numbers
	const int MORALITY = 6, STRESS = 10, SPEECH = 23, PRINCE = 27, FATHER = 28, PERSONAL = 75;

	// An equipped item: byItemState 20 (DEPOSITORY_TYPE.EQUIP), sSlot the UIIconType slot (a wall or floor never changed
	// is the default one, EnvHouseCommon.GetDefaultItem). The client learns a changed one (0x59/1) and the money left
	// (0x59/91) before the answer.
	static EquipItem RoomEquipped(Account a, short slot)
	{
		EquipItem item = a.info.EquipList.FirstOrDefault(e => e.byItemState == EQUIP && e.sSlot == slot);
		if (item == null && (slot == (short)UIIconType.WallSlot || slot == (short)UIIconType.FloorSlot))
			a.info.EquipList.Add(item = new EquipItem { sSlot = slot, byItemState = EQUIP, dwItemID = EnvHouseCommon.GetDefaultItem((UIIconType)slot), sItemCount = 1 });
		return item;
	}

	static bool RoomPayRuby(Account a, int ruby)
	{
		if (a.info.dwRuby < ruby) return false;
		a.info.dwRuby -= ruby;
		return true;
	}

	// The house (family) rank: once the family points reach the rank's dwFamilyResultMax (Family table) the family rises
	// a rank, and the client is told (0x1D/11), which rebuilds the room for the new rank. Call after adding points.
	public void FamilyRankCheck(Conn c)
	{
		revPck_MyInfoCharacter i = c.account?.info;
		if (i == null) return;
		byte rank = Math.Max((byte)1, i.byFamilyRanking);
		while (Tables.Row(world.gameDir, "Family", rank + 1) != null && i.fFamilyPoint >= Tables.Row(world.gameDir, "Family", rank).Int("dwFamilyResultMax"))
			rank++;
		if (rank == i.byFamilyRanking) return;
		i.byFamilyRanking = rank;
		Reply(c, 0x1D, 11, new revPck_ScheduleFamilyRank { byRank = rank });
	}

	// 0x59/0x48: the look of an equipped item becomes the chosen design (dwExp), 10 ruby for the dress, 3 otherwise.
	[Packet(0x59, 0x48)]
	void RoomItemChangeAppearance(Conn c, revPacket packet)
	{
		packet.ReadBYTE();
		short slot = packet.ReadBYTE();
		int itemID = packet.ReadDWORD();
		Account a = c.account;
		EquipItem item = a?.info == null ? null : RoomEquipped(a, slot);
		bool ok = item != null && itemID != 0 && RoomPayRuby(a, slot == (short)UIIconType.Dress ? DRESS_RUBY : DESIGN_RUBY);
		if (ok) { item.dwExp = itemID; item.byValue = 0; SendMove(c, EQUIP, slot, EQUIP, slot); SendMoney(c); }
		Reply(c, 0x59, 0x48, new revPck_ChangeAppearance { byResult = (byte)(ok ? 1 : 0) });
	}

	// 0x59/0x46: renting the furniture of the friend whose room she visits (slot bySlot + 1): its look and options fill
	// a free family buff slot (worn 29, 30) for a month's schedules; one furniture kind once, two at most.
	[Packet(0x59, 0x46)]
	void RoomFBuffAdd(Conn c, revPacket packet)
	{
		short slot = (short)(packet.ReadBYTE() + 1);
		Account a = c.account, t = world.Find(a?.visiting);
		EquipItem src = t?.info?.EquipList.LastOrDefault(e => e.byItemState == EQUIP && e.sSlot == slot);
		short buff = (short)(a?.info == null ? 0 : a.Slot(EQUIP, 29) == null ? 29 : a.Slot(EQUIP, 30) == null ? 30 : 0);
		bool ok = src != null && buff != 0 && !a.info.EquipList.Any(e => e.byItemState == EQUIP && (e.sSlot == 29 || e.sSlot == 30)
			&& Tables.Row(world.gameDir, "Item", e.dwItemID)?.Int("byItemType") == slot);
		if (ok)
		{
			a.info.EquipList.Add(new EquipItem { sSlot = buff, byItemState = EQUIP, dwItemID = src.dwItemID, sItemCount = FBUFF_SCHEDULES, byAbilIndex1 = src.byAbilIndex1,
				sAblity1 = src.sAblity1, byAbilIndex2 = src.byAbilIndex2, sAblity2 = src.sAblity2, byAbilIndex3 = src.byAbilIndex3, sAblity3 = src.sAblity3,
				byAbilIndex4 = src.byAbilIndex4, sAblity4 = src.sAblity4 });
			SendFBuffList(c);
		}
		ReplyBytes(c, 0x59, 0x46, (byte)(ok ? 1 : 0));
	}

	// The month's last schedule: her stamina and weight change by her diet (robust +2 and 1 kg, modest -1 and -0.5 kg,
	// diet -2 and -1 kg: kept long enough, a diet makes her thin, as her room's bubble says) and her abilities by her
	// blood type as the growth report tells it (NGMonthlyResult: A morality +3 and stress +2, B stress -2, O nothing, AB
	// sensitivity +2). The client keeps both changes and tells them in the chat once she is home (GameRoom.funcMonthlyStat);
	// her abilities with them go out at the month's end.
	static readonly int[] DIET_STAMINA = { 0, 0, 2, -1, -2 }, DIET_WEIGHT = { 0, 0, 1000, -500, -1000 };
	static readonly int[][] BLOOD_ABILITY = { new int[0], new[] { MORALITY, 3, STRESS, 2 }, new[] { STRESS, -2 }, new int[0], new[] { 9, 2 } };

	void MonthlyStats(Conn c)
	{
		Account a = c.account;
		int stamina = a.info.byDietType < DIET_STAMINA.Length ? DIET_STAMINA[a.info.byDietType] : 0;
		int[] blood = a.info.blood < BLOOD_ABILITY.Length ? BLOOD_ABILITY[a.info.blood] : new int[0];
		var update = new revPck_UpdateAbility { byType = 1 };
		for (int i = 0; i < blood.Length; i += 2)
		{
			int value = Math.Max(blood[i + 1], -a.GetAbility(blood[i]));		// no ability below 0
			if (value != 0) update.UpdateAbilityList.Add(new UpdateAbility { byAbilityIndex = (byte)blood[i], sValue = (short)value });
		}
		update.byCount = (byte)update.UpdateAbilityList.Count;
		if (stamina != 0) Reply(c, 0x1D, 12, new revPck_ScheduleMonthlyStamina { nValue = stamina });
		if (update.byCount != 0) Reply(c, 0x1D, 6, update);
		a.AddAbility(1, stamina);
		a.AddAbility(74, a.info.byDietType < DIET_WEIGHT.Length ? DIET_WEIGHT[a.info.byDietType] : 0);
		foreach (UpdateAbility u in update.UpdateAbilityList) a.AddAbility(u.byAbilityIndex, u.sValue);
		a.monthlyStats = stamina != 0 || update.byCount != 0;
	}

	void MonthlyStatsKept(Conn c)
	{
		if (!c.account.monthlyStats) return;
		c.account.monthlyStats = false;
		Reply(c, 0x08, 0x04, c.account.state);
	}

	// 0x59/0x4C: the wallpaper (design table row), its pattern and their colours, 3 ruby.
	[Packet(0x59, 0x4C)]
	void RoomItemChangeAppearanceWall(Conn c, revPacket packet)
	{
		packet.ReadBYTE();
		short slot = packet.ReadBYTE();
		byte patt = packet.ReadBYTE();
		int pattColor = packet.ReadDWORD(), tableIdx = packet.ReadDWORD();
		byte use = packet.ReadBYTE();
		int wallColor = packet.ReadDWORD();
		Account a = c.account;
		EquipItem item = a?.info == null || slot != (short)UIIconType.WallSlot ? null : RoomEquipped(a, slot);
		bool ok = item != null && Tables.Row(world.gameDir, "DesignChange", tableIdx) != null && RoomPayRuby(a, DESIGN_RUBY);
		if (ok) { item.dwExp = tableIdx; item.byLevel = patt; item.dwPosEnchant = pattColor; item.byValue = use; item.dwWallColor = wallColor; SendMove(c, EQUIP, slot, EQUIP, slot); SendMoney(c); }
		Reply(c, 0x59, 0x4C, new revPck_ChangeAppearanceWall { byResult = (byte)(ok ? 1 : 0) });
	}

	// 0x59/27: face and hair customizing, 10 ruby; the answer carries the look she now has.
	[Packet(0x59, 27)]
	void RoomItemChangeFace(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ItemChangeFace>(packet);
		revPck_MyInfoCharacter i = c.account?.info;
		bool ok = i != null && RoomPayRuby(c.account, FACE_RUBY);
		if (ok)
		{
			i.hairType = req.byHairType; i.hairColor = req.byHairColor; i.eyeColor = req.byEyeColor; i.skinColor = req.bySkinColor; i.byTatooType = req.byTatooType;
			i.nCustomEyeShadow = req.nCustomEyeShadow; i.nCustomEyelashes = req.nCustomEyelashes; i.nCustomBrush = req.nCustomBrush; i.nCustomLib = req.nCustomLib; i.nFaceType = req.nFaceType;
			SendMoney(c);
		}
		i = i ?? new revPck_MyInfoCharacter();
		Reply(c, 0x59, 27, new revPck_ItemChangeFace { byResult = (byte)(ok ? 1 : 0), byHairType = i.hairType, byHairColor = i.hairColor, byEyeColor = i.eyeColor, bySkinColor = i.skinColor, byTatooType = i.byTatooType,
			nCustomEyeShadow = i.nCustomEyeShadow, nCustomEyelashes = i.nCustomEyelashes, nCustomBrush = i.nCustomBrush, nCustomLib = i.nCustomLib, nFaceType = i.nFaceType });
	}

	// 0x59/0x4E: one more repeat-animation slot, up to five.
	[Packet(0x59, 0x4E)]
	void RoomAniRepeatSlot(Conn c, revPacket packet)
	{
		revPck_MyInfoCharacter i = c.account?.info;
		bool ok = i != null && i.byAniRepeatSlotCnt < NGAniRepeatPlayer.MAX_SLOT;
		if (ok) i.byAniRepeatSlotCnt++;
		Reply(c, 0x59, 0x4E, new revPck_AniRepeatSlot { byResult = (byte)(ok ? 1 : 0), bySlotCount = i?.byAniRepeatSlotCnt ?? 0 });
	}

	// 0x59/0x50: the animations of the open slots (a locked slot must stay empty, an animation must be in the table).
	[Packet(0x59, 0x50)]
	void RoomAniRepeatSet(Conn c, revPacket packet)
	{
		byte[] s = Enumerable.Range(0, 5).Select(_ => packet.ReadBYTE()).ToArray();
		revPck_MyInfoCharacter i = c.account?.info;
		bool ok = i != null && Enumerable.Range(0, 5).All(n => s[n] == 0 || (n < i.byAniRepeatSlotCnt && Tables.Row(world.gameDir, "Animation", s[n]) != null));
		if (ok) { i.byAniRepeat1 = s[0]; i.byAniRepeat2 = s[1]; i.byAniRepeat3 = s[2]; i.byAniRepeat4 = s[3]; i.byAniRepeat5 = s[4]; }
		i = i ?? new revPck_MyInfoCharacter();
		Reply(c, 0x59, 0x50, new revPck_AniRepeatSet { byResult = (byte)(ok ? 1 : 0), bySlot1 = i.byAniRepeat1, bySlot2 = i.byAniRepeat2, bySlot3 = i.byAniRepeat3, bySlot4 = i.byAniRepeat4, bySlot5 = i.byAniRepeat5 });
	}

	// 0x59/0x52: repeat play on or off, kept for the next login.
	[Packet(0x59, 0x52)]
	void RoomAniRepeatPlay(Conn c, revPacket packet)
	{
		byte play = packet.ReadBYTE();
		if (c.account?.info != null) c.account.info.byAniRepeatPlayFlag = play;
		Reply(c, 0x59, 0x52, null);
	}

	// The conversations keep their day (the calendar key of today) for the next login: pocket money, preaching, talk, the
	// man-connection meeting. What they change reaches the status at once (her abilities, then her condition, on which the
	// status redraws its buff icons: her stress among them).
	// 0x1D/19: pocket money out of the family's gold eases her stress (1 a 10 gold).
	[Packet(0x1D, 19)]
	void RoomSchedulePocketMoney(Conn c, revPacket packet)
	{
		var req = Read<sendPck_PocketMoney>(packet);
		Account a = c.account;
		bool ok = a?.info != null && req.nMoney > 0 && a.gold >= req.nMoney;
		if (ok) { a.gold -= req.nMoney; a.info.nMoneyDate = a.dayIndex; a.AddAbility(STRESS, -req.nMoney / 10); Reply(c, 0x08, 0x04, a.state); SendCondition(c); }
		Reply(c, 0x1D, 19, new revPck_PocketMoney { byResult = (byte)(ok ? 1 : 0), nMoney = req.nMoney });
	}

	// 0x1D/20: preaching mends her delinquency by one step and adds stress.
	[Packet(0x1D, 20)]
	void RoomSchedulePreaching(Conn c, revPacket packet)
	{
		Account a = c.account;
		bool ok = a?.info != null;
		if (ok)
		{
			if (a.state.byMisdeed > 0) a.state.byMisdeed--;
			a.info.nPreachingDate = a.dayIndex;
			a.AddAbility(MORALITY, 1);
			a.AddAbility(STRESS, 5);
			Reply(c, 0x08, 0x04, a.state);
			SendCondition(c);
		}
		Reply(c, 0x1D, 20, new revPck_Preaching { byResult = (byte)(ok ? 1 : 0), byType = a?.state.byMisdeed ?? 0 });
	}

	// 0x1D/21: a talk with her father raises the father connection and eases stress.
	[Packet(0x1D, 21)]
	void RoomScheduleTalk(Conn c, revPacket packet)
	{
		var req = Read<sendPck_Talk>(packet);
		Account a = c.account;
		bool ok = a?.info != null;
		if (ok) { a.info.nCommunicationDate = a.dayIndex; a.AddAbility(FATHER, 1); a.AddAbility(STRESS, -5); Reply(c, 0x08, 0x04, a.state); SendCondition(c); }
		Reply(c, 0x1D, 21, new revPck_Talk { byResult = (byte)(ok ? 1 : 0), byTalkType = req.byTalkType });
	}

	// 0x1D/18: the diet (1 normal, 2 robust, 3 modest, 4 diet).
	[Packet(0x1D, 18)]
	void RoomScheduleDiet(Conn c, revPacket packet)
	{
		var req = Read<sendPck_Diet>(packet);
		revPck_MyInfoCharacter i = c.account?.info;
		bool ok = i != null && req.byDietType >= 1 && req.byDietType <= 4;
		if (ok) i.byDietType = req.byDietType;
		Reply(c, 0x1D, 18, new revPck_Diet { byResult = (byte)(ok ? 1 : 0), byDietType = i?.byDietType ?? 0 });
	}

	// 0x1D/13: she enters the man-connection meeting (the room's or the palace's), once a day; the prince receives her
	// once her connections reach 100.
	[Packet(0x1D, 13)]
	void RoomScheduleEnterManConnection(Conn c, revPacket packet)
	{
		Account a = c.account;
		bool ok = a?.info != null && a.info.nManConnectionDate != a.dayIndex;
		if (ok) a.info.nManConnectionDate = a.dayIndex;
		Reply(c, 0x1D, 13, new revPck_EnterManConnection { byResult = (byte)(ok ? 1 : 0), byPrince = (byte)(ok && a.GetAbility(PERSONAL) >= 100 ? 1 : 0) });
	}

	// 0x1D/16: a talk at the meeting (type 1 with the prince) raises that connection by 1 + speech / 50.
	[Packet(0x1D, 16)]
	void RoomScheduleTalkManConnection(Conn c, revPacket packet)
	{
		var req = Read<sendPck_TalkManConnection>(packet);
		Account a = c.account;
		bool ok = a?.info != null, prince = req.byTalkType == 1;
		short value = (short)(ok ? 1 + a.GetAbility(SPEECH) / 50 : 0);
		if (ok) a.AddAbility(prince ? PRINCE : PERSONAL, value);
		Reply(c, 0x1D, 16, new revPck_TalkManConnection { byResult = (byte)(ok ? 1 : 0), byPrince = (byte)(prince ? 1 : 0), sValue = value });
	}

	// 0x1D/39: the prince's invitation (needs a prince connection).
	[Packet(0x1D, 39)]
	void RoomSchedulePrince(Conn c, revPacket packet)
	{
		var req = Read<sendPck_SchedulePrince>(packet);
		Account a = c.account;
		bool ok = a?.info != null && a.GetAbility(PRINCE) > 0;
		if (ok) a.AddAbility(PRINCE, 1);
		Reply(c, 0x1D, 39, new revPck_Prince { byResult = (byte)(ok ? 1 : 0), byType = req.byType });
	}

	// 0x1D/28: her love (0 none); kept in her state.
	[Packet(0x1D, 28)]
	void RoomScheduleLove(Conn c, revPacket packet)
	{
		var req = Read<sendPck_Love>(packet);
		Account a = c.account;
		bool ok = a?.info != null;
		if (ok) a.state.byLove = req.byType;
		Reply(c, 0x1D, 28, new revPck_Love { byResult = (byte)(ok ? 1 : 0), byType = req.byType });
	}

	// 0x1D/40: the father's salary by family rank (Family table dwFamilySalary), into the family's gold, once a year.
	[Packet(0x1D, 40)]
	void RoomScheduleSalary(Conn c, revPacket packet)
	{
		Read<sendPck_ScheduleSalary>(packet);
		Account a = c.account;
		int money = a?.info == null || a.salaryAge == a.Age ? 0 : Tables.Row(world.gameDir, "Family", a.info.byFamilyRanking).Int("dwFamilySalary");
		if (money > 0) { a.gold += money; a.salaryAge = a.Age; }
		Reply(c, 0x1D, 40, new revPck_Salary { byResult = (byte)(money > 0 ? 1 : 0), nMoney = money });
	}
}
