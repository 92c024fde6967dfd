// Stand-in for the game server: the start. The character version, the family and daughter list, the name checks, the
// creation of a family and daughter from what the player chose, her selection, and the game start with the my-info
// packets (0x08) the client enters her zone by.
using System.Linq;

public partial class GameServer
{
	[Packet(0x01, 0x01)]
	void CharacterVersion(Conn c, revPacket packet)
	{
		var req = Read<sendPck_CharacterVersion>(packet);
		c.account = world.GetOrCreate(req._accountid);
		Reply(c, 0x01, 0x01, new revPck_CharacterVersion { byState = (byte)(c.account.info == null ? 2 : 1) });
	}

	[Packet(0x01, 0x02)]
	void CharacterLoad(Conn c, revPacket packet)
	{
		var req = Read<sendPck_CharacterLoad>(packet);
		Account a = c.account = world.GetOrCreate(req._accountid);
		var load = new revPck_Characterload { byGStarAccount = 1 };
		revPck_MyInfoCharacter i = a.info;
		if (i != null)
		{
			load.byIsFamily = 1;
			load.byFamilyNameLength = Len(i.szCFamilyName);
			load.strFamilyName = i.szCFamilyName;
			load.parentAge = i.parentAge;
			load.parentM = i.parentM;
			load.parentD = i.parentD;
			load.bySlot1 = 1;
			load.bySex = i.bySex;
			if (!a.left)
			{
				load.byCharNum = 1;
				load.DaughterList.Add(new Daughter { sUID = i.ucid, byNameLength = Len(i.childName), strName = i.childName, sZoneID = i.zoneid, sRoomID = i.roomid, byDaughterAge = i.childAge, nEndingIndex = i.endingid });
			}
			load.dwUCID = i.ufid;
		}
		Reply(c, 0x01, 0x02, load);
	}

	// 0x20: a family's name is the world's: taken when another family has it. 0x1E, 0x22: a daughter's name is her
	// family's: taken when the family's daughter already has it.
	[Packet(0x01, 0x20)] void FamilyDupCheck(Conn c, revPacket packet) { NameCheck(c, packet, 0x20, a => a != c.account, i => i.szCFamilyName); }
	[Packet(0x01, 0x1E)] void CharacterDupCheck(Conn c, revPacket packet) { NameCheck(c, packet, 0x1E, a => a == c.account, i => i.childName); }
	[Packet(0x01, 0x22)] void CharacterNameCheck(Conn c, revPacket packet) { NameCheck(c, packet, 0x22, a => a == c.account, i => i.childName); }

	void NameCheck(Conn c, revPacket packet, byte sub, System.Func<Account, bool> whose, System.Func<revPck_MyInfoCharacter, string> name)
	{
		packet.ReadBYTE();
		string wanted = packet.ReadSTRING_B();
		bool taken = world.accounts.Values.Any(a => whose(a) && a.info != null && name(a.info) == wanted);
		var answer = new sendPacket(0x01, sub);
		answer.InsertBYTE((byte)(taken ? 1 : 0));
		c.socket.Send(answer.Data);
	}

	// A new family and daughter, as the player made them: names, birthday, father type, hope, and a blood type of her
	// own (the creation does not ask one: 1-4, StringDefine.BloodName); she starts in her room (zone 2) at ten, on the
	// calendar's first day, with the first tutorial step ahead unless she skipped it.
	static readonly System.Random bloodRandom = new System.Random();
	const int BasicUnderwear = 23001;	// what a new daughter wears (FriendRoomData waits for a worn part to load)

	[Packet(0x01, 0x03)]
	void CharacterCreate(Conn c, revPacket packet)
	{
		var req = Read<sendPck_CharacterCreate>(packet);
		Account a = c.account;
		if (a.info == null || a.left)
		{
			revPck_MyInfoCharacter family = a.info;
			a.info = new revPck_MyInfoCharacter
			{
				sid = world.NewId(), ucid = world.NewId(), ufid = world.NewId(),
				byParentNameLen = Len(req.f2name), parentName = req.f2name, parentAge = req.page, parentM = req.pmon, parentD = req.pday,
				byChildNameLen = Len(req.name), childName = req.name, childAge = 10, childM = req.mon, childD = req.day,
				blood = req.bg != 0 ? req.bg : (byte)bloodRandom.Next(1, 5), horoscope = Horoscope(req.mon, req.day), faceType = req.faceType, hairType = req.hairType,
				hairColor = req.hairColor, skinColor = req.skinColor, eyeColor = req.eyeColor, byTatooType = req.tatooType,
				nTargetEnding = req.TEndIndex, zoneid = 2, byFamilyRanking = 1,
				byMaxInvenSlot = 30, byPetInvenSlot = 4, byEquipPetSlot = 100, bySex = req.bySex, byPrefer = req.byPrefer,
				byCFamilyNameLen = Len(req.fname), szCFamilyName = req.fname, byTutorialStep = (byte)(req.byTutoSkip != 0 ? 10 : 0), sEndingSlotCount = AlbumSlots,
			};
			a.info.EquipList.Add(new EquipItem { sSlot = (short)UIIconType.Underwear, byItemState = EQUIP, dwItemID = BasicUnderwear, sItemCount = 1 });
			a.state = new revPck_MyInfoState();
			short[] first = { 30, 20, 20, 20, 20, 10, 10, 10, 10 };	// 체력 근력 지능 기품 매력 도덕 신앙 업보 감수성
			first.CopyTo(a.state.arState, 0);
			first.CopyTo(a.state.arState4, 0);
			a.state.arState2[0] = 6300;							// 가슴 (cm x 100, NGStatusDetail)
			a.state.arState2[1] = 6600;							// 엉덩이 (cm x 100; 허리는 그 0.7)
			a.state.arState2[2] = 13000;						// 키 (cm x 100)
			a.state.arState2[3] = 30000;						// 몸무게 (g)
			if (family != null)		// a daughter raised again: the family keeps what it has, her months start anew
			{
				a.info.sid = family.sid;
				a.info.ufid = family.ufid;
				a.info.EquipList = family.EquipList;
				a.info.dwRuby = family.dwRuby;
				a.info.byTutorialStep = family.byTutorialStep;
				a.info.sEndingSlotCount = family.sEndingSlotCount;
				a.left = a.monthEnded = false;
				a.months = 0;
				a.ending = null;
				System.Array.Clear(a.schedules);
			}
			SetDay(a, 1);
		}
		Reply(c, 0x01, 0x03, new revPck_CharacterCreate { nUID = a.info.ufid, byFamilyNameLength = Len(a.info.szCFamilyName), strFamilyName = a.info.szCFamilyName, byNameLength = Len(a.info.childName), strName = a.info.childName });
	}

	// 0x01/0x28: her daughter released (the hope guide's "raise again"): the family is loaded without her, and its next
	// creation raises a new one.
	[Packet(0x01, 0x28)]
	void CharacterLeave(Conn c, revPacket packet)
	{
		c.account.left = true;
		Reply(c, 0x01, 0x28, null);
	}

	// Withdrawal (the options' 탈퇴): the account ends with its family and daughter; the client then leaves Kakao too.
	[Packet(0x01, 0x2D)]
	void BlockAccount(Conn c, revPacket packet)
	{
		world.accounts.Remove(c.account.id);
		Reply(c, 0x01, 0x2D, null);
	}

	// The star sign of a birthday (BirthStar: from month/day 01 to month/day 02).
	byte Horoscope(byte month, byte day)
	{
		int md = month * 100 + day;
		foreach (var row in Tables.Rows(world.gameDir, "BirthStar"))
		{
			int from = row.Int("bMonth01") * 100 + row.Int("bDay01"), to = row.Int("bMonth02") * 100 + row.Int("bDay02");
			if (from <= to ? md >= from && md <= to : md >= from || md <= to) return (byte)row.Int("dwID");
		}
		return 0;
	}

	// Her zone, room and floor: the client then starts the game.
	[Packet(0x01, 0x05)]
	void CharacterSelect(Conn c, revPacket packet)
	{
		int ucid = packet.ReadDWORD();
		revPck_MyInfoCharacter i = c.account.info;
		var answer = new sendPacket(0x01, 0x05);
		answer.InsertWORD((short)(i != null && i.ucid == ucid ? 1 : 0));
		answer.InsertWORD(i != null ? i.zoneid : (short)0);
		answer.InsertWORD(i != null ? i.roomid : (short)0);
		answer.InsertBYTE(0);
		c.socket.Send(answer.Data);
	}

	// The game start: her abilities and today (her status shows its day as the room opens), the month's schedules still
	// to run (the calendar runs them on; a field schedule under way is hers until she goes home from it), then the family
	// and daughter (the client enters her zone on the latter).
	[Packet(0x07)]
	void GameStart(Conn c, revPacket packet)
	{
		Account a = c.account;
		if (a == null || a.info == null) return;
		a.info.itemcount = (short)a.info.EquipList.Count;
		a.info.byInviteCount = (byte)a.kakaoInvited.Count;
		Reply(c, 0x08, 0x04, a.state);
		Reply(c, 0x1D, 3, new revPck_DayIndex { dwDayIndex = a.dayIndex });
		int[] left = a.schedules.Select(s => s == a.curSchedule && s / 10000 == 5 ? 0 : s).ToArray();
		Reply(c, 0x1D, 63, new revPck_MonthlySchedule { dwSchedule1 = left[0], dwSchedule2 = left[1], dwSchedule3 = left[2] });
		SendShopLogin(c);
		SendPetLogin(c);
		SendKFLogin(c);
		Reply(c, 0x08, 0x01, a.info);
	}

	[Packet(0x08, 0x04)]
	void MyInfoState(Conn c, revPacket packet)
	{
		if (c.account.info != null) Reply(c, 0x08, 0x04, c.account.state);
	}

	// Her socket id again (the client swaps it in or warps).
	[Packet(0x01, 0x2B)]
	void CharacterSID(Conn c, revPacket packet)
	{
		var answer = new sendPacket(0x01, 0x2B);
		answer.InsertDWORD(c.account?.info?.sid ?? 0);
		c.socket.Send(answer.Data);
	}

	[Packet(0x01, 0x2A)]
	void SetSex(Conn c, revPacket packet)
	{
		if (c.account?.info != null) c.account.info.bySex = packet.ReadBYTE();
	}

	// A guest (iPhone without Kakao) gets a new account id from the session server.
	[Packet(0x01, 0x04, session: true)]
	void GuestLogin(Conn c, revPacket packet)
	{
		string id = "guest" + world.NewId();
		world.GetOrCreate(id);
		var answer = new sendPacket(0x01, 0x04);
		answer.InsertBYTE(Len(id));
		answer.InsertString(id);
		c.socket.Send(answer.Data);
	}

	// A reconnected client restarts the game: back to her zone (0x73).
	[Packet(10)]
	void ReStartGame(Conn c, revPacket packet)
	{
		revPck_MyInfoCharacter i = c.account?.info;
		if (i == null) return;
		var answer = new sendPacket(0x73);
		answer.InsertDWORD(i.ufid);
		answer.InsertWORD(i.zoneid);
		answer.InsertDWORD(0);
		answer.InsertDWORD(0);
		answer.InsertBYTE(0);
		c.socket.Send(answer.Data);
	}
}
