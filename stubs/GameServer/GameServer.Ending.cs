// Stand-in for the game server: endings (chosen from the daughter's abilities by the ending ability table), the album
// of grown daughters, the job collection and the ending-score ranking.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	public const int EndingAge = 18, ImmediateEndingRuby = 10, AlbumSlots = 5, AlbumSlotRuby = 5;

	// The ending ability table's 25 ability columns, in order, and the ability each is.
	static readonly string[] EndingColumns = { "wStamina", "wStrength", "wIntelligence", "wGrace", "wCharm", "wMorality", "wFaith", "wDestiny",
		"wSensitivity", "wAttackskill", "wAttackpower", "wDefence", "wMagicskill", "wMagicpower", "wMagicdefence", "wWarriorEstimate", "wMagicEstimate",
		"wSocialEstimate", "wHouseworkEstimate", "wManner", "wArt", "wSpeech", "wCook", "wCleaning", "wPersonality" };
	static readonly int[] EndingAbilities = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26 };

	// The ending: of the rows whose required abilities (those marked in bAbilityTypeNN) she all meets, her hope's, else
	// the one asking most; if she meets none, the one she is nearest to. Job score: her marked abilities; basic score:
	// the first nine.
	revPck_Ending ChooseEnding(Account a)
	{
		Dictionary<string, string> best = null;
		double bestKey = double.MinValue;
		foreach (var row in Tables.Rows(world.gameDir, "EndingAbility"))
		{
			int need = 0, have = 0;
			double share = 1;
			for (int i = 0; i < EndingColumns.Length; i++)
			{
				if (row.Int(string.Format("bAbilityType{0:00}", i + 1)) == 0 || row.Int(EndingColumns[i]) == 0) continue;
				need += row.Int(EndingColumns[i]);
				have += Math.Min(a.GetAbility(EndingAbilities[i]), row.Int(EndingColumns[i]));
				share = Math.Min(share, (double)a.GetAbility(EndingAbilities[i]) / row.Int(EndingColumns[i]));
			}
			double key = share >= 1 ? (row.Int("dwID") == a.info?.nTargetEnding ? 2e9 : 1e9) + need : (need == 0 ? 0 : (double)have / need);
			if (key > bestKey) { bestKey = key; best = row; }
		}
		// the report's details (NGEndingEstimateDetail): 0-5 the daughter's first abilities, 9-11 the job's abilities
		var end = new revPck_Ending { wEndingId = (short)best.Int("dwID") };
		for (int i = 0, job = 9; i < EndingColumns.Length; i++)
			if (best.Int(string.Format("bAbilityType{0:00}", i + 1)) != 0)
			{
				end.nJobScore += a.GetAbility(EndingAbilities[i]);
				if (job < 12) end.DetailScore[job++] = a.GetAbility(EndingAbilities[i]);
			}
		for (int i = 0; i < 6; i++) end.DetailScore[i] = a.GetAbility(EndingAbilities[i]);
		end.nBasicScore = Enumerable.Range(1, 9).Sum(a.GetAbility);
		end.nDaughterScore = end.nBasicScore;
		end.nItemScore = a.info == null ? 0 : a.info.EquipList.Count;
		end.nFirstEndingScore = a.endings.Contains(end.wEndingId) ? 0 : 100;
		end.nTotalScore = end.nBasicScore + end.nJobScore + end.nItemScore + end.nFirstEndingScore;
		return end;
	}

	// A month has passed: at a new year she is a year older (her year is 1200 + her age, as a friend's room reads her
	// day); at the ending age her ending begins.
	void AgeUp(Conn c)
	{
		Account a = c.account;
		a.months++;
		if (Tables.Row(world.gameDir, "Calendar", a.dayIndex).Int("byMonth") == 1)
		{
			a.Age++;
			var p = new sendPacket(0x1D, 7);
			p.InsertBYTE(a.Age);
			c.socket.Send(p.Data);
		}
		if (a.Age >= EndingAge) Reply(c, 0x1E, 3, null);
	}

	[Packet(0x1E, 5)]
	void TempEndingStart(Conn c, revPacket packet)
	{
		c.account.ending = ChooseEnding(c.account);
		Reply(c, 0x1E, 5, c.account.ending);
	}

	// The ending is kept: the daughter goes into the album with her ending and score, which grows the family's egg; her
	// album record has her abilities as they go on (her ending's reward with them).
	[Packet(0x1E, 1)]
	void EndingStart(Conn c, revPacket packet)
	{
		Account a = c.account;
		if (a.ending == null) a.ending = ChooseEnding(a);
		if (!a.albums.Exists(x => x.name == a.info?.childName))
		{
			a.albums.Add(new Album { name = a.info?.childName ?? "", endingId = a.ending.wEndingId, score = a.ending.nTotalScore, age = a.Age, state = a.state, birth = Birth(a.info) });
			a.endings.Add(a.ending.wEndingId);
			if (a.info != null) { a.info.endingid = a.ending.wEndingId; a.info.endingDaughterCount++; }
			HatchEgg(c, a.ending.nTotalScore);
		}
		Reply(c, 0x1E, 1, null);
	}

	// The ending's last scene: her reward by the ending's grade (grade 1: every ability +2, grades 2 and 3: +1), then
	// the client loads her again.
	[Packet(0x1E, 2)]
	void EndingScene(Conn c, revPacket packet)
	{
		Account a = c.account;
		var row = a.info == null ? null : Tables.Row(world.gameDir, "Ending", a.info.endingid);
		int grade = row == null ? 0 : row.Int("bEndingGradeType"), reward = grade == 1 ? 2 : grade == 2 || grade == 3 ? 1 : 0;
		for (int i = 1; i <= 9 && reward > 0; i++) a.AddAbility(i, reward);
		Reply(c, 0x1E, 2, null);
	}

	// An immediate ending costs ImmediateEndingRuby rubies; then the ending begins.
	[Packet(0x1E, 4)]
	void ImeEnding(Conn c, revPacket packet)
	{
		Account a = c.account;
		bool ok = a.info != null && a.info.dwRuby >= ImmediateEndingRuby;
		if (ok) { a.info.dwRuby -= ImmediateEndingRuby; SendMoney(c); }
		var p = new sendPacket(0x1E, 4);
		p.InsertBYTE((byte)(ok ? 1 : 0));
		c.socket.Send(p.Data);
		if (ok) Reply(c, 0x1E, 3, null);
	}

	Account Named(string id) { Account a; return id != null && world.accounts.TryGetValue(id, out a) ? a : null; }

	[Packet(0x1F, (int)ENDING_TYPE.READ_ALBUM)]
	void ReadAlbum(Conn c, revPacket packet)
	{
		packet.ReadBYTE();
		string id = packet.ReadSTRING_B();
		var res = new revPck_EndingReadAlbum { byAccountLen = Len(id), szAccount = id };
		foreach (Album al in (Named(id) ?? c.account).albums.Where(x => x.endingId != 0))
			res.albumList.Add(new revPck_EndingReadAlbum.AlbumInfo { endingId = al.endingId, byNameLen = Len(al.name), daughterName = al.name });
		res.albumCount = (byte)res.albumList.Count;
		Reply(c, 0x1E, (int)ENDING_TYPE.READ_ALBUM, res);
	}

	// One daughter's ending record (all of them when no name is given; the one being raised once her ending is chosen).
	[Packet(0x1F, (int)ENDING_TYPE.READ_SINGLE)]
	void ReadSingle(Conn c, revPacket packet)
	{
		packet.ReadBYTE();
		string id = packet.ReadSTRING_B();
		packet.ReadBYTE();
		string name = packet.ReadSTRING_B();
		Account owner = Named(id) ?? c.account;
		var res = new revPck_EndingHighScores { byAccountLen = Len(id), szAccount = id };
		var list = owner.albums.Where(x => name == "" || x.name == name).ToList();
		if (list.Count == 0 && owner.ending != null && owner.info != null && owner.info.childName == name)	// her ending not kept yet
			list.Add(new Album { name = name, endingId = owner.ending.wEndingId, score = owner.ending.nTotalScore, age = owner.Age, state = owner.state });
		foreach (Album al in list)
		{
			var s = al.state;
			string family = owner.info?.szCFamilyName ?? "";
			res.topRankList.Add(new revPck_EndingHighScores.TopRank { endingIdex = al.endingId, nTargetEnding = owner.info?.nTargetEnding ?? 0,
				byFamilyNameLen = Len(family), familyName = family, byNameLen = Len(al.name), name = al.name, score = al.score,
				height = (short)s.arState2[2], breast = (short)s.arState2[0], hip = (short)s.arState2[1], stamina = s.arState4[0], strength = s.arState4[1],
				intelligence = s.arState4[2], grace = s.arState4[3], charm = s.arState4[4], morality = s.arState4[5], faith = s.arState4[6], destiny = s.arState4[7],
				sensitivity = s.arState4[8], stress = s.arState4[9], attackskill = s.arState4[10], attackpower = s.arState4[11], defence = s.arState4[12],
				magicskill = s.arState4[13], magicpower = s.arState4[14], magicdefence = s.arState4[15], warriorEstimate = s.arState4[16], magicEstimate = s.arState4[17],
				socialEstimate = s.arState4[18], houseworkEstimate = s.arState4[19], manner = s.arState4[20], art = s.arState4[21], speech = s.arState4[22],
				cook = s.arState4[23], cleaning = s.arState4[24], personality = s.arState4[25] });
		}
		res.byTopCount = (byte)res.topRankList.Count;
		Reply(c, 0x1E, (int)ENDING_TYPE.READ_SINGLE, res);
	}

	[Packet(0x1F, (int)ENDING_TYPE.UPDATE_READ_FLAG)]
	void UpdateReadFlag(Conn c, revPacket packet)
	{
		packet.ReadBYTE();
		string off = packet.ReadSTRING_B();
		packet.ReadBYTE();
		string on = packet.ReadSTRING_B();
		Album album = c.account.albums.Find(x => x.name == on);
		if (album != null) album.read = true;
		Reply(c, 0x1E, (int)ENDING_TYPE.UPDATE_READ_FLAG, new revPck_EndingUpdateReadFlag { byResult = (byte)(album != null ? 1 : 0),
			byDeactiveLen = Len(off), szDeactive = off, byActiveLen = Len(on), szActive = on });
	}

	// Letting a daughter go from the album.
	[Packet(0x1F, (int)ENDING_TYPE.CLOSE_SLOT)]
	void CloseEndingSlot(Conn c, revPacket packet)
	{
		packet.ReadBYTE();
		string name = packet.ReadSTRING_B();
		int removed = c.account.albums.RemoveAll(x => x.name == name);
		var p = new sendPacket(0x1E, (byte)ENDING_TYPE.CLOSE_SLOT);
		p.InsertBYTE(1);
		p.InsertBYTE(Len(name));
		p.InsertString(name);
		p.InsertBYTE((byte)(removed > 0 ? 1 : 0));
		c.socket.Send(p.Data);
	}

	[Packet(0x1F, (int)ENDING_TYPE.READ_COUNT)]
	void AlbumCount(Conn c, revPacket packet)
	{
		var p = new sendPacket(0x1E, (byte)ENDING_TYPE.READ_COUNT);
		p.InsertBYTE((byte)c.account.albums.Count(x => x.endingId != 0));
		c.socket.Send(p.Data);
	}

	// The job collection: each ending reached, with the name of the first daughter who reached it.
	[Packet(0x20, 0x08)]
	void ReadCollection(Conn c, revPacket packet)
	{
		packet.ReadBYTE();
		Account owner = Named(packet.ReadSTRING_B()) ?? c.account;
		var res = new revPck_ReadCollection();
		foreach (var g in owner.albums.Where(x => x.endingId != 0).GroupBy(x => x.endingId))
			res.listCollection.Add(new CollectionItem { dwEndingIndex = g.Key, byNameLen = Len(g.First().name), szName = g.First().name });
		res.dwCount = res.listCollection.Count;
		Reply(c, 0x20, 0x08, res);
	}

	// Bringing an album daughter back as the one being raised: her abilities and ending come back; the one raised until
	// now goes into the album (a daughter still growing, ending 0, is kept aside there until she is swapped back).
	[Packet(0x20, 0x09)]
	void SwapAlbumCharacter(Conn c, revPacket packet)
	{
		packet.ReadBYTE();
		Swap(c, packet.ReadSTRING_B());
	}

	// Back to the daughter still growing (the status' back button while an album daughter is in the room).
	[Packet(0x20, 0x0A)]
	void SwapGrowing(Conn c, revPacket packet) { Swap(c, c.account.albums.Find(x => x.endingId == 0)?.name); }

	static byte[] Birth(revPck_MyInfoCharacter i) { return i == null ? null : new[] { i.childM, i.childD, i.blood, i.horoscope }; }

	void Swap(Conn c, string name)
	{
		Account a = c.account;
		Album album = a.albums.Find(x => x.name == name);
		if (album != null && a.info != null)
		{
			// the one raised until now keeps her album record (her score) with her abilities as they are (her ending's
			// reward with them) and her birthday, blood type and star sign; a grown daughter stays in the album while she
			// is in the room, the growing one leaves it
			Album now = a.albums.Find(x => x.name == a.info.childName);
			if (now == null) a.albums.Add(now = new Album { name = a.info.childName, endingId = a.info.endingid });
			now.age = a.Age;
			now.state = a.state;
			now.birth = Birth(a.info);
			if (album.endingId == 0) a.albums.Remove(album);
			a.info.childName = album.name;
			a.info.byChildNameLen = Len(album.name);
			a.info.endingid = a.info.dwEndingIndex = album.endingId;
			a.Age = album.age;
			a.state = album.state;
			if (album.birth != null) { a.info.childM = album.birth[0]; a.info.childD = album.birth[1]; a.info.blood = album.birth[2]; a.info.horoscope = album.birth[3]; }
		}
		var p = new sendPacket(0x20, 0x09);
		p.InsertDWORD(album != null ? 1 : 0);
		c.socket.Send(p.Data);
	}

	// After the swap the client starts her game again: her my-info, as at the game start.
	[Packet(11)]
	void SwapStart(Conn c, revPacket packet) { GameStart(c, packet); }

	// 0x59/37: one more album slot for AlbumSlotRuby rubies (refused with fewer): the slot count comes back.
	[Packet(0x59, 37)]
	void AddEndingSlot(Conn c, revPacket packet)
	{
		Account a = c.account;
		if (a.info.dwRuby >= AlbumSlotRuby)
		{
			a.info.dwRuby -= AlbumSlotRuby;
			a.info.sEndingSlotCount++;
			SendMoney(c);
		}
		var p = new sendPacket(0x59, 37);
		p.InsertWORD(a.info.sEndingSlotCount);
		c.socket.Send(p.Data);
	}

	// The best ending score of each family with an ending of the group (my own among them).
	[Packet(0x5E, 0x25)]
	void EndingRankReq(Conn c, revPacket packet)
	{
		byte group = packet.ReadBYTE();
		var ids = new HashSet<int>(Tables.Rows(world.gameDir, "Ending").Where(r => r.Int("EGroup") == group).Select(r => r.Int("wEndIndex")));
		var res = new revPck_EndingRank { byLast = 1 };
		foreach (Account a in world.accounts.Values)
		{
			var mine = a.albums.Where(x => ids.Contains(x.endingId)).ToList();
			if (mine.Count > 0) res.listEndingRank.Add(new EndingRank { byAccountLength = Len(a.id), szAccount = a.id, dwScore = mine.Max(x => x.score) });
		}
		res.byCount = (byte)res.listEndingRank.Count;
		Reply(c, 0x5E, 0x25, res);
	}
}
