// Stand-in for the game server: friends and Kakao messages (0x4A, C2W_FRIEND 0x4B -> W2C_FRIEND 0x4C), the friend
// ranking (0x5E), chat (PROTOCOL.CHAT), the guest book (PROTOCOL.FAMILY), visits, room invitations, help-out, pester
// and tiara gifts. Every answer is computed from the world (World.Social.cs) and the request.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ProtocolCTOS;

public partial class GameServer
{
	// the packet ids of this part
	static class Soc
	{
		public const byte FRIEND = 0x4A, C2W = (byte)ePROTOCOL.C2W_FRIEND, W2C = (byte)ePROTOCOL.W2C_FRIEND, RANK = 0x5E;
		public const byte CHAT = (byte)PacketHandler.PROTOCOL.CHAT, FAMILY = (byte)PacketHandler.PROTOCOL.FAMILY;
	}

	// Sets each length field before a string to its UTF-8 size and each count before a list to its length, as the
	// client's makeClass reads them; null strings become empty.
	public static T Sized<T>(T pck)
	{
		FieldInfo[] fields = pck.GetType().GetFields();
		for (int i = 0; i < fields.Length; i++)
		{
			object v = fields[i].GetValue(pck);
			if (fields[i].FieldType == typeof(string) && v == null) fields[i].SetValue(pck, v = "");
			if (i + 1 < fields.Length)
			{
				Type next = fields[i + 1].FieldType;
				object nv = fields[i + 1].GetValue(pck);
				long n = next == typeof(string) ? Len2((string)nv) : nv is IList && !(nv is Array) ? ((IList)nv).Count : -1;
				if (n >= 0) fields[i].SetValue(pck, Convert.ChangeType(n, fields[i].FieldType));
			}
			if (v is IEnumerable && !(v is string)) { foreach (object e in (IEnumerable)v) if (e != null && !e.GetType().IsPrimitive) Sized(e); }
			else if (v != null && fields[i].FieldType.IsClass && !(v is string)) Sized(v);
		}
		return pck;
	}

	static int Len2(string s) { return System.Text.Encoding.UTF8.GetByteCount(s ?? ""); }

	static string ReadB(revPacket p) { p.ReadBYTE(); return p.ReadSTRING_B(); }

	// The game-server connections of an account that are still open.
	IEnumerable<Conn> Online(string id)
	{
		lock (conns) return conns.Where(x => !x.session && x.account != null && x.account.id == id && x.socket.Connected()).ToArray();
	}

	void Push(string id, byte pid, int sub, object pck)
	{
		foreach (Conn c in Online(id)) Reply(c, pid, sub, pck);
	}

	/// <summary>
	/// A fixed loopback address on this process's WebPort; GpsLoad gives every player it finds the
	/// same profile.png under it.
	/// </summary>
	string WebAddress { get { return "http://127.0.0.1:" + WebPort; } }

	static int Today() { return DateTime.Now.DayOfYear; }

	// ---- friends (0x4A) ----

	revPck_FriendList.FriendInfo FriendEntry(Account me, Account f)
	{
		f.KFWeekCheck();
		return new revPck_FriendList.FriendInfo { strAccount = f.id, strFamilyName = f.FamilyName, friendType = (byte)(me.kakaoFriends.Contains(f.id) ? TYPE_FRIEND.KAKAO : TYPE_FRIEND.GAME),
			gender = f.info == null ? (byte)0 : f.info.bySex, familyGrade = f.Grade, tiaraFlag = f.tiaraFlag, amblem = f.info == null ? (byte)0 : f.info.byPrefer,
			byLoginState = (byte)(Online(f.id).Any() ? 1 : 0), weeklyScore = f.WeeklyScore, dwLastPlayTime = f.lastPlayTime,
			dwKFGame1_Score = f.kfScore[1], dwKFGame2_Score = f.kfScore[2], strKFGame1DaughterName = f.kfGirl[1], strKFGame2DaughterName = f.kfGirl[2] };
	}

	void PushFriend(Account to, Account friend)
	{
		var list = new revPck_FriendList();
		list.FriendInfoList.Add(FriendEntry(to, friend));
		Push(to.id, Soc.FRIEND, 103, Sized(list));
	}

	[Packet(Soc.FRIEND, 0x41)]
	void KakaoFriendClear(Conn c, revPacket packet)
	{
		Account me = c.account;
		if (me == null) return;
		foreach (string id in me.kakaoFriends) { Account f = world.Find(id); if (f != null) f.kakaoFriends.Remove(me.id); }
		me.kakaoFriends.Clear();
	}

	// The device's app friends, 50 a packet: each one with an account becomes a Kakao friend both ways.
	[Packet(Soc.FRIEND, 0x42)]
	void KakaoAppFriend(Conn c, revPacket packet)
	{
		Account me = c.account;
		if (me == null) return;
		foreach (KakaoFriend kf in Read<sendPck_KakaoFriend>(packet).KakaoFriendList)
		{
			Account f = world.Find(kf.strAccount);
			if (f == null || f == me || !me.kakaoFriends.Add(f.id)) continue;
			if (f.kakaoFriends.Add(me.id) && me.info != null) PushFriend(f, me);
		}
	}

	[Packet(Soc.FRIEND, 103)]
	void FriendListReq(Conn c, revPacket packet)
	{
		Account me = c.account;
		if (me == null) return;
		me.lastPlayTime = World.Now();
		me.NewDay(Today());
		var list = new revPck_FriendList();
		var bf = new revPck_ResultBFList();
		foreach (Account f in me.Friends.Select(world.Find).Where(f => f != null))
		{
			list.FriendInfoList.Add(FriendEntry(me, f));
			if (me.bestFriends.Contains(f.id)) bf.BFList.Add(new revPck_ResultBFList.BFInfo { strSAccount = me.id, strRAccount = f.id });
			if (f.bestFriends.Contains(me.id)) bf.BFList.Add(new revPck_ResultBFList.BFInfo { strSAccount = f.id, strRAccount = me.id });
		}
		Reply(c, Soc.FRIEND, 103, Sized(list));
		Reply(c, Soc.FRIEND, 0x49, Sized(bf));
		var pester = new revPck_PesterList();
		foreach (var p in me.pesterSent) foreach (byte kind in p.Value) pester.PesterList.Add(new revPck_PesterList.PesterInfo { szAccount = p.Key, byType = kind });
		Reply(c, Soc.FRIEND, 0x4E, Sized(pester));
		var requests = new revPck_FriendInviteList();
		foreach (Account f in me.friendRequests.Select(world.Find).Where(f => f != null))
			requests.FriendInviteInfoList.Add(new revPck_FriendInviteList.FriendInviteInfo { strAccount = f.id, strFamilyName = f.FamilyName, gender = f.info == null ? (byte)0 : f.info.bySex, familyGrade = f.Grade, prefer = f.info == null ? (byte)0 : f.info.byPrefer });
		Reply(c, Soc.FRIEND, 102, Sized(requests));
		var invited = new revPck_ResultInviteList();
		foreach (string id in me.kakaoInvited) invited.InviteList.Add(new revPck_ResultInviteList.InviteInfo { szAccount = id });
		Reply(c, Soc.FRIEND, 0x48, Sized(invited));
		var got = new revPck_ResultHelpList();
		foreach (var h in me.helpReceived) got.HelpList.Add(new HelpAC { strSenderAccount = h.Key, byType1 = h.Value[0], byType2 = h.Value[1], byType3 = h.Value[2] });
		Reply(c, Soc.W2C, (int)FRIEND_TYPE.RECV_HELP_LIST, Sized(got));
		Reply(c, Soc.FAMILY, 0x40, VisitorCount(me));
	}

	// A visit: the friend's family, daughter, equipment, pets (the summoned one's slot, each pet's place) and guest-book
	// counts; the visit is counted in the friend's book.
	[Packet(Soc.FRIEND, 0x43)]
	void FriendVisit(Conn c, revPacket packet)
	{
		Account me = c.account, t = world.Find(ReadB(packet));
		if (me == null || t == null || t.info == null) return;
		me.visiting = t == me ? null : t.id;
		me.NewDay(Today());
		if (t != me)
		{
			t.NewDay(Today());
			t.visitTotal++;
			if (t.IsFriend(me.id)) t.visitFriendToday++; else t.visitGuestToday++;
			Push(t.id, Soc.FAMILY, 0x40, VisitorCount(t));
		}
		revPck_MyInfoCharacter i = t.info;
		revPck_MyInfoState s = t.state;
		var v = new revPck_FriendVisit { strAccount = t.id, strName = t.FamilyName, szDName = i.childName, strTitle = t.guestBookNotice, bySex = i.bySex, byEmblem = i.byPrefer,
			byFamilyRank = t.Grade, byAge = i.childAge, byMonth = i.growupM, byDay = i.growupD, byCMonth = i.childM, byCDay = i.childD, byBlood = i.blood, byhoroscope = i.horoscope,
			byBodyType = i.byBreastType, byDietType = i.byDietType, byDisease = s.byDisease, byMisdeed = s.byMisdeed, byHairType = i.hairType, byHairColor = i.hairColor,
			byEyeColor = i.eyeColor, bySkinColor = i.skinColor, byTatooType = i.byTatooType, nCustomEyeShadow = i.nCustomEyeShadow, nCustomEyelashes = i.nCustomEyelashes,
			nCustomBrush = i.nCustomBrush, nCustomLib = i.nCustomLib, nFaceType = i.nFaceType, dwChest = s.arState2[0], dwHip = s.arState2[1], dwHeight = s.arState2[2],
			dwWeight = s.arState2[3], dwTargetEnding = i.nTargetEnding, wPersonalConnection = s.arState[30], wEndDaughterCount = i.endingDaughterCount,
			wStat = (short[])s.arState4.Clone(), equipItem = Equipped(t), dwTotalVisit = t.visitTotal, dwTodayVisitFriend = t.visitFriendToday,
			dwTodayVisitGuest = t.visitGuestToday, dwTotalVisitTextCount = t.guestBook.Count, byPetSlot = t.EquipPetSlot, byPetCount = (byte)t.pets.Count,
			listFriendPetInfo = t.pets.Values.Select(p => new FriendPetInfo { bySlot = (byte)p.sSlot, dwItemID = p.dwItemID, dwPos = p.dwPosEnchant }).ToList() };
		SendPetRoom(c, t);		// her pets' bowls and who helped, for their bubbles
		Reply(c, Soc.FRIEND, 0x43, Sized(v));
		// what I already helped with in this friend's house
		var sent = new revPck_ResultHelpList();
		foreach (var h in me.helpSent) sent.HelpList.Add(new HelpAC { strSenderAccount = h.Key, byType1 = h.Value[0], byType2 = h.Value[1], byType3 = h.Value[2] });
		Reply(c, Soc.W2C, (int)FRIEND_TYPE.SENDT_HELP_LIST, Sized(sent));
	}

	// The equipment slots as a visit shows them: slot n (UIIconType) at index n-1.
	static SimpleItemData[] Equipped(Account a)
	{
		var items = new SimpleItemData[28];
		for (int n = 0; n < items.Length; n++)
		{
			EquipItem e = a.info.EquipList.LastOrDefault(x => x.byItemState == (byte)DEPOSITORY_TYPE.EQUIP && x.sSlot == n + 1);
			items[n] = e == null ? new SimpleItemData() : new SimpleItemData { dwItemID = e.dwItemID, dwINFO = e.dwExp, byPattUse = e.byValue, byValue = e.byLevel,
				dwPattColor = e.dwPosEnchant, dwWallColor = e.dwWallColor, byAbilIndex1 = e.byAbilIndex1, dwAblity1 = e.sAblity1, byAbilIndex2 = e.byAbilIndex2,
				dwAblity2 = e.sAblity2, byAbilIndex3 = e.byAbilIndex3, dwAblity3 = e.sAblity3, byAbilIndex4 = e.byAbilIndex4, dwAblity4 = e.sAblity4 };
		}
		return items;
	}

	// A Kakao invitation went out to a friend who does not play: once a friend, at most 40 a month. Each one counts
	// (0x4F: the invite tab's count) and brings a tiara by mail (the letter the count's box tells of).
	[Packet(Soc.FRIEND, 0x44)]
	void FriendInvitation(Conn c, revPacket packet)
	{
		Account me = c.account;
		if (me == null) return;
		string id = ReadB(packet);
		byte result = me.kakaoInvited.Contains(id) ? (byte)2 : me.kakaoInvited.Count >= 40 ? (byte)3 : (byte)1;
		if (result == 1) me.kakaoInvited.Add(id);
		Reply(c, Soc.FRIEND, 0x44, new revPck_FriendInvitation { byResult = result });
		if (result != 1) return;
		// Each accepted invitation mails exactly one tiara. The invited id is never checked
		// against the world's accounts.
		Post(me, new Letter { wType = 111, strSenderAccount = "운영자", strSenderName = "운영자", dwTiara = 1 });
		var count = new sendPacket(Soc.FRIEND, 0x4F);
		count.InsertWORD((short)me.kakaoInvited.Count);
		c.socket.Send(count.Data);
	}

	[Packet(Soc.FRIEND, 0x45)]
	void GpsUpdate(Conn c, revPacket packet)
	{
		var req = Read<sendPck_GpsUpdate>(packet);
		if (c.account != null) { c.account.gpsX = req.fLatitude; c.account.gpsY = req.fLongitude; }
	}

	// Players near me who share their place ([0][all]), or found by family name ([len][name]); not my friends, not me.
	[Packet(Soc.FRIEND, 0x46)]
	void GpsLoad(Conn c, revPacket packet)
	{
		Account me = c.account;
		if (me == null) return;
		byte first = packet.ReadBYTE();
		string name = first == 0 ? null : packet.ReadSTRING_B();
		IEnumerable<Account> found = world.accounts.Values.Where(a => a != me && a.info != null && !me.IsFriend(a.id) && a.privateProfile == 0);
		found = name == null ? found.Where(a => a.gpsFlag == 0).OrderBy(a => Math.Pow(a.gpsX - me.gpsX, 2) + Math.Pow(a.gpsY - me.gpsY, 2)).Take(20)
			: found.Where(a => a.FamilyName.Contains(name));
		var pck = new revPck_GpsLoad();
		foreach (Account a in found) pck.GpsFriendList.Add(new revPck_GpsLoad.GpsFriend { szAccount = a.id, szName = a.FamilyName, szUrl = WebAddress + "/profile.png", bySex = a.info.bySex, byEmblem = a.info.byPrefer });
		Reply(c, Soc.FRIEND, 0x46, Sized(pck));
	}

	// Asking a friend for a tiara (7) or a ruby (6), once a day each: the friend finds the request in the mail.
	[Packet(Soc.FRIEND, 0x47)]
	void GiftRequest(Conn c, revPacket packet)
	{
		Account me = c.account, t = world.Find(ReadB(packet));
		byte kind = (byte)packet.ReadDWORD();
		if (me == null || t == null || !me.IsFriend(t.id)) return;
		me.NewDay(Today());
		HashSet<byte> kinds;
		if (!me.pesterSent.TryGetValue(t.id, out kinds)) me.pesterSent[t.id] = kinds = new HashSet<byte>();
		if (!kinds.Add(kind)) return;
		world.PostLetter(t, me, kind);
		Push(t.id, Soc.W2C, 0x42, null);
	}

	[Packet(Soc.FRIEND, 74)]
	void GpsFlag(Conn c, revPacket packet) { if (c.account != null) c.account.gpsFlag = packet.ReadBYTE(); }

	[Packet(Soc.FRIEND, 75)]
	void TiaraFlag(Conn c, revPacket packet)
	{
		if (c.account == null) return;
		c.account.tiaraFlag = packet.ReadBYTE();
		if (c.account.info != null) c.account.info.byTiaraFlag = c.account.tiaraFlag;
	}

	[Packet(Soc.FRIEND, 82)]
	void PrivateProfile(Conn c, revPacket packet) { if (c.account != null) c.account.privateProfile = packet.ReadBYTE(); }

	[Packet(Soc.FRIEND, 90)]
	void GuestBookWrite(Conn c, revPacket packet)
	{
		Account me = c.account, t = world.Find(ReadB(packet));
		string msg = ReadB(packet);
		if (me == null || t == null || msg.Trim().Length == 0) return;
		var post = new PckGuestBookText { dwID = world.nextGuestBookId++, dwTime = World.Now(), szWriterAccount = me.id, szFamilyName = me.FamilyName, szMessage = msg,
			byEmblem = me.info == null ? (byte)0 : me.info.byPrefer, bySex = me.info == null ? (byte)0 : me.info.bySex };
		t.guestBook.Add(Sized(post));
		Reply(c, Soc.FRIEND, 90, Sized(new revPck_GuestBookText { dwTotalMessageCount = t.guestBook.Count, dwID = post.dwID, dwTime = post.dwTime, szWriterAccount = post.szWriterAccount,
			szFamilyName = post.szFamilyName, szMessage = post.szMessage, byEmblem = post.byEmblem, bySex = post.bySex }));
		if (t != me) Push(t.id, Soc.FAMILY, 0x40, VisitorCount(t));
	}

	// A friend request (96) to a player who is not my friend yet; the answer (98) makes us game friends or not.
	[Packet(Soc.FRIEND, 96)]
	void FriendInvite(Conn c, revPacket packet)
	{
		Account me = c.account, t = world.Find(ReadB(packet));
		// The family name sent is read, but it is only echoed in the answer when no account has
		// the given id.
		string family = ReadB(packet);
		if (me == null) return;
		bool ok = t != null && t != me && !me.IsFriend(t.id) && !me.friendRequests.Contains(t.id);
		if (ok && t.friendRequests.Add(me.id))
			Push(t.id, Soc.FRIEND, 97, Sized(new revPck_FriendInviteBroad { strAccount = me.id, strFamilyName = me.FamilyName, gender = me.info == null ? (byte)0 : me.info.bySex, familyGrade = me.Grade, prefer = me.info == null ? (byte)0 : me.info.byPrefer }));
		Reply(c, Soc.FRIEND, 96, Sized(new revPck_FriendInvite { result = (byte)(ok ? 1 : 0), strAccount = t == null ? "" : t.id, strFamilyName = t == null ? family : t.FamilyName }));
	}

	[Packet(Soc.FRIEND, 98)]
	void FriendAccept(Conn c, revPacket packet)
	{
		Account me = c.account;
		byte choice = packet.ReadBYTE();
		Account t = world.Find(ReadB(packet));
		if (me == null || t == null || !me.friendRequests.Remove(t.id)) return;
		if (choice == 1 && me.gameFriends.Add(t.id) | t.gameFriends.Add(me.id)) { PushFriend(me, t); PushFriend(t, me); }
		Reply(c, Soc.FRIEND, 98, Sized(new revPck_FriendAccept { byChoice = choice, strAccount = t.id }));
		Push(t.id, Soc.FRIEND, 99, Sized(new revPck_FriendAcceptBoard { byChoice = choice, strAccount = me.id, strFamilyName = me.FamilyName }));
	}

	[Packet(Soc.FRIEND, 100)]
	void FriendDelete(Conn c, revPacket packet)
	{
		Account me = c.account, t = world.Find(ReadB(packet));
		if (me == null || t == null || !me.gameFriends.Remove(t.id)) return;
		t.gameFriends.Remove(me.id);
		me.bestFriends.Remove(t.id);
		t.bestFriends.Remove(me.id);
		Reply(c, Soc.FRIEND, 100, Sized(new revPck_FriendDelete { strAccount = t.id }));
		Push(t.id, Soc.FRIEND, 101, Sized(new revPck_FriendDeleteBoard { strAccount = me.id }));
	}

	// ---- C2W_FRIEND (0x4B), answered on W2C_FRIEND (0x4C) ----

	[Packet(Soc.C2W, 0x0A)]
	void KakaoMsgRevSet(Conn c, revPacket packet)
	{
		if (c.account == null) return;
		c.account.kakaoMsgBlock = packet.ReadBYTE();
		var reply = new sendPacket(Soc.W2C, 0x0A);
		reply.InsertBYTE(1);
		c.socket.Send(reply.Data);
	}

	// Does the friend take Kakao messages from the game? (players who are not in the world do)
	[Packet(Soc.C2W, 0x0B)]
	void KakaoMsgRevCheck(Conn c, revPacket packet)
	{
		string id = ReadB(packet);
		// The message type is not checked, only echoed back, and an id with no account in the
		// world answers state 0.
		int type = packet.ReadDWORD();
		Account t = world.Find(id);
		Reply(c, Soc.W2C, 0x0B, Sized(new revPck_KakaoMessageCheck { byRevState = t == null ? (byte)0 : t.kakaoMsgBlock, szAccount = id, nMsgType = type }));
	}

	// A daughter of a friend's album: the friend's daughter of that name.
	[Packet(Soc.C2W, 0x0D)]
	void FriendDBInfoAll(Conn c, revPacket packet)
	{
		Account t = world.Find(ReadB(packet));
		string name = ReadB(packet);
		if (t == null || t.info == null || t.info.childName != name) return;
		revPck_MyInfoCharacter i = t.info;
		revPck_MyInfoState s = t.state;
		Reply(c, Soc.W2C, 0x0D, Sized(new revPck_FriendDBInfoAll { strAccount = t.id, szDName = i.childName, byAge = i.childAge, byMonth = i.growupM, byDay = i.growupD,
			byCMonth = i.childM, byCDay = i.childD, byBlood = i.blood, byhoroscope = i.horoscope, byBodyType = i.byBreastType, byDietType = i.byDietType,
			byDisease = s.byDisease, byMisdeed = s.byMisdeed, byHairType = i.hairType, byHairColor = i.hairColor, byEyeColor = i.eyeColor, bySkinColor = i.skinColor,
			byTatooType = i.byTatooType, nCustomEyeShadow = i.nCustomEyeShadow, nCustomEyelashes = i.nCustomEyelashes, nCustomBrush = i.nCustomBrush, nCustomLib = i.nCustomLib,
			nFaceType = i.nFaceType, dwChest = s.arState2[0], dwHip = s.arState2[1], dwHeight = s.arState2[2], dwWeight = s.arState2[3], dwTargetEnding = i.nTargetEnding,
			wPersonalConnection = s.arState[30], wStat = (short[])s.arState4.Clone(), equipItem = Equipped(t) }));
	}

	[Packet(Soc.C2W, 0x11)]
	void FriendAwakeList(Conn c, revPacket packet)
	{
		if (c.account == null) return;
		var pck = new revPck_FriendAwakeList();
		foreach (var a in c.account.awakeSent) pck.listAwake.Add(new revPck_FriendAwakeList.AwakeInfo { strAccount = a.Key, dwTime = a.Value });
		Reply(c, Soc.W2C, 0x11, Sized(pck));
	}

	// Waking a friend who has not played for 14 days, once a day.
	[Packet(Soc.C2W, 0x12)]
	void FriendAwake(Conn c, revPacket packet)
	{
		Account me = c.account, t = world.Find(ReadB(packet));
		if (me == null || t == null) return;
		int last;
		bool ok = me.IsFriend(t.id) && World.Now() - t.lastPlayTime >= 14 * 24 * 3600 && (!me.awakeSent.TryGetValue(t.id, out last) || World.Now() - last >= 24 * 3600);
		if (ok) me.awakeSent[t.id] = World.Now();
		Reply(c, Soc.W2C, 0x12, Sized(new revPck_FriendAwake { byResult = (byte)(ok ? 1 : 0), szAccount = t.id }));
	}

	// A tiara for a friend, once an hour each (0 already sent, 10 the friend takes none): it arrives in the friend's mail.
	[Packet(Soc.C2W, (int)FRIEND_TYPE.SEND_TIARA)]
	void SendTiara(Conn c, revPacket packet)
	{
		Account me = c.account, t = world.Find(ReadB(packet));
		if (me == null || t == null) return;
		int last;
		byte result = (byte)(!me.IsFriend(t.id) ? 0 : t.tiaraFlag != 0 ? 10 : me.tiaraSent.TryGetValue(t.id, out last) && World.Now() - last < 3600 ? 0 : 1);
		if (result == 1)
		{
			me.tiaraSent[t.id] = World.Now();
			world.PostLetter(t, me, 5, tiara: 1);
			Push(t.id, Soc.W2C, 0x42, null);
		}
		Reply(c, Soc.W2C, (int)FRIEND_TYPE.SEND_TIARA, Sized(new revPck_Tiara { byResult = result, ufId = t.info == null ? 0 : t.info.ufid, strAccount = t.id }));
	}

	[Packet(Soc.C2W, (int)FRIEND_TYPE.SENDT_TIARA_LIST)]
	void SendTiaraList(Conn c, revPacket packet)
	{
		if (c.account == null) return;
		var pck = new revPck_ResSendTiaraList();
		foreach (var t in c.account.tiaraSent) pck.SendTiaraList.Add(new revPck_RevTiaraList.TiaraInfo { strSenderAccount = t.Key, dwTime = t.Value });
		Reply(c, Soc.W2C, (int)FRIEND_TYPE.SENDT_TIARA_LIST, Sized(pck));
	}

	// Best friends: as many as the family rank allows (Family table bBestFriend); the friend is told.
	[Packet(Soc.C2W, (int)FRIEND_TYPE.ADD_BF)]
	void AddBF(Conn c, revPacket packet) { BestFriend(c, ReadB(packet), true); }

	[Packet(Soc.C2W, (int)FRIEND_TYPE.REMOVE_BF)]
	void RemoveBF(Conn c, revPacket packet) { BestFriend(c, ReadB(packet), false); }

	void BestFriend(Conn c, string id, bool add)
	{
		Account me = c.account;
		if (me == null) return;
		int max = Tables.Row(world.gameDir, "Family", me.Grade).Int("bBestFriend");
		bool ok = me.IsFriend(id) && (add ? me.bestFriends.Count < max && me.bestFriends.Add(id) : me.bestFriends.Remove(id));
		Reply(c, Soc.W2C, (int)(add ? FRIEND_TYPE.ADD_BF : FRIEND_TYPE.REMOVE_BF), Sized(new revPck_BF { byResult = (byte)(ok ? 1 : 0), strAccount = id }));
		if (ok) Push(id, Soc.W2C, 0x41, Sized(new revPck_MsgBroadcasting { byType = (byte)(add ? eNOTICE_TYPE.REGIST_BF : eNOTICE_TYPE.REMOVE_BF), strAccount = me.id }));
	}

	// Help-out: I send a helper (a furniture slot) to a friend's house, three a friend; the friend takes the help later.
	[Packet(Soc.C2W, (int)FRIEND_TYPE.SEND_HELP)]
	void SendHelp(Conn c, revPacket packet)
	{
		Account me = c.account, t = world.Find(ReadB(packet));
		byte kind = packet.ReadBYTE();
		if (me == null || t == null) return;
		me.NewDay(Today());
		t.NewDay(Today());
		byte[] sent;
		if (!me.helpSent.TryGetValue(t.id, out sent)) me.helpSent[t.id] = sent = new byte[3];
		int slot = Array.IndexOf(sent, (byte)0);
		bool ok = me.IsFriend(t.id) && slot >= 0 && !sent.Contains(kind);
		// A fixed 10 family points for every help sent, whatever its kind; RevHelp grants the same
		// fixed 10 when the help is taken.
		const byte point = 10;
		if (ok)
		{
			sent[slot] = kind;
			byte[] got;
			if (!t.helpReceived.TryGetValue(me.id, out got)) t.helpReceived[me.id] = got = new byte[3];
			int free = Array.IndexOf(got, (byte)0);
			if (free >= 0) got[free] = kind;
			if (me.info != null) GiveReward(c, RewardType.eExp, point);
			var broad = new sendPacket(Soc.W2C, 0x40);
			broad.InsertBYTE(kind);
			broad.InsertBYTE((byte)Len2(me.id));
			broad.InsertString(me.id);
			broad.InsertBYTE(kind);	// the client keeps this last byte as the help's furniture
			foreach (Conn o in Online(t.id)) o.socket.Send(broad.Data);
		}
		Reply(c, Soc.W2C, (int)FRIEND_TYPE.SEND_HELP, Sized(new revPck_HelpOut { byResult = (byte)(ok ? 1 : 0), byType = kind, strAccount = t.id, byFamilyPoint = ok ? point : (byte)0 }));
	}

	// Taking the help a friend sent (slot 1-3): my family points grow.
	[Packet(Soc.C2W, (int)FRIEND_TYPE.REV_HELP)]
	void RevHelp(Conn c, revPacket packet)
	{
		Account me = c.account;
		string id = ReadB(packet);
		byte slot = packet.ReadBYTE();
		byte[] got;
		me?.NewDay(Today());
		if (me == null || !me.helpReceived.TryGetValue(id, out got)) return;
		bool ok = slot >= 1 && slot <= 3 && got[slot - 1] != 0 && got[slot - 1] < 100;
		const byte point = 10;
		if (ok) { got[slot - 1] += 100; if (me.info != null) GiveReward(c, RewardType.eExp, point); }
		Reply(c, Soc.W2C, (int)FRIEND_TYPE.REV_HELP, Sized(new revPck_BeHelp { byResult = (byte)(ok ? 1 : 0), byType = slot, strAccount = id, byFamilyPoint = ok ? point : (byte)0 }));
	}

	// ---- daughters invited into my room (75 = C2W_FRIEND) ----

	InviteDaughterFeature Feature(InviteDaughterInfo info)
	{
		Account o = world.Find(info.strAccount);
		var f = new InviteDaughterFeature { byInviteNum = info.byInviteNum, strAccount = info.strAccount, strName = info.strDaughter };
		if (o != null && o.info != null)
		{
			revPck_MyInfoCharacter i = o.info;
			f.byHairType = i.hairType; f.byHairColor = i.hairColor; f.byEyeColor = i.eyeColor; f.bySkinColor = i.skinColor; f.byTatoo = i.byTatooType;
			f.dwBreast = o.state.arState2[0]; f.dwHip = o.state.arState2[1]; f.dwHeight = o.state.arState2[2]; f.dwWeight = o.state.arState2[3];
			f.nCustomEyeShadow = i.nCustomEyeShadow; f.nCustomEyelashes = i.nCustomEyelashes; f.nCustomBrush = i.nCustomBrush; f.nCustomLib = i.nCustomLib; f.nFaceType = i.nFaceType;
			SimpleItemData[] eq = Equipped(o);
			f.dress = eq[(int)UIIconType.Dress - 1].dwItemID; f.cap = eq[(int)UIIconType.Cap - 1].dwItemID; f.glasses = eq[(int)UIIconType.Glasses - 1].dwItemID; f.underwear = eq[(int)UIIconType.Underwear - 1].dwItemID;
			f.byAniRepeat1 = i.byAniRepeat1; f.byAniRepeat2 = i.byAniRepeat2; f.byAniRepeat3 = i.byAniRepeat3; f.byAniRepeat4 = i.byAniRepeat4; f.byAniRepeat5 = i.byAniRepeat5;
		}
		return Sized(f);
	}

	[Packet(Soc.C2W, 23)]
	void InviteRoomListInsert(Conn c, revPacket packet)
	{
		var req = Read<InviteDaughterUpdateInfo>(packet);
		Account me = c.account;
		if (me == null) return;
		bool ok = req.byInviteNum < RoomInvite.MAX_MY_DAUGHTER + RoomInvite.MAX_FRIEND_DAUGHTER && !me.roomInvites.ContainsKey(req.byInviteNum)
			&& world.Find(req.strAccount)?.albums.Exists(x => x.name == req.strDaughter) == true;		// a daughter of her family's album
		var info = new InviteDaughterInfo { byInviteNum = req.byInviteNum, byMyDaughter = req.byMyDaughter, strAccount = req.strAccount, strFamilyName = req.strFamilyName,
			strDaughter = req.strDaughter, fPoint1 = req.fPoint1, fPoint2 = req.fPoint2, byPlayAni = req.byPlayAni };
		if (ok) me.roomInvites[req.byInviteNum] = Sized(info);
		InviteDaughterFeature f = Feature(info);
		var pck = new InviteDaughterInsertFeature { byResult = (byte)(ok ? 1 : 0), strName_second = f.strName };
		foreach (FieldInfo field in typeof(InviteDaughterInfo).GetFields().Concat(typeof(InviteDaughterFeature).GetFields()))
		{
			FieldInfo to = typeof(InviteDaughterInsertFeature).GetField(field.Name);
			if (to != null) to.SetValue(pck, field.GetValue(field.DeclaringType == typeof(InviteDaughterInfo) ? (object)info : f));
		}
		Reply(c, Soc.W2C, 23, Sized(pck));
	}

	[Packet(Soc.C2W, (int)FRIEND_TYPE.INVITE_LIST)]
	void InviteRoomList(Conn c, revPacket packet)
	{
		Account owner = world.Find(ReadB(packet));
		if (owner == null) return;
		var list = new revPck_InviteDaughterList();
		var features = new revPck_InviteDaughterFeature();
		foreach (InviteDaughterInfo info in owner.roomInvites.Values.OrderBy(x => x.byInviteNum)) { list.InviteList.Add(info); features.InviteList.Add(Feature(info)); }
		Reply(c, Soc.W2C, (int)FRIEND_TYPE.INVITE_LIST, Sized(list));
		Reply(c, Soc.W2C, (int)FRIEND_TYPE.INVITE_FEATURES, Sized(features));
	}

	[Packet(Soc.C2W, (int)FRIEND_TYPE.INVITE_UPDATE)]
	void InviteRoomListUpdate(Conn c, revPacket packet)
	{
		var req = Read<InviteDaughterUpdateInfo>(packet);
		InviteDaughterInfo info;
		if (c.account != null && c.account.roomInvites.TryGetValue(req.byInviteNum, out info)) { info.fPoint1 = req.fPoint1; info.fPoint2 = req.fPoint2; info.byPlayAni = req.byPlayAni; }
	}

	[Packet(Soc.C2W, (int)FRIEND_TYPE.INVITE_DELETE)]
	void InviteRoomListDelete(Conn c, revPacket packet)
	{
		// The two strings before the slot number are read and dropped. Only the sender's own
		// invite at that slot is removed, and no answer is sent.
		ReadB(packet); ReadB(packet);
		if (c.account != null) c.account.roomInvites.Remove(packet.ReadBYTE());
	}

	// ---- friend ranking (0x5E) ----

	[Packet(Soc.RANK, 0x10)]
	void RankScore(Conn c, revPacket packet)
	{
		Account me = c.account;
		if (me == null) return;
		var pck = new revPck_RankScore();
		foreach (Account f in me.Friends.Select(world.Find).Where(f => f != null))
			pck.RankScoreList.Add(new revPck_RankScore.RankScore { szAccount = f.id, dwWeeklyScore = f.WeeklyScore, dwAccrueScore = f.info == null ? 0 : (int)f.info.fFamilyPoint,
				bySex = f.info == null ? (byte)0 : f.info.bySex, byGrade = f.Grade, byTiaraFlag = f.tiaraFlag });
		Reply(c, Soc.RANK, 0x12, Sized(pck));
		SendRankMyScore(c);
	}

	// My weekly score (at login, and whenever family points come: my own rows in the friend list and the ranking)
	void SendRankMyScore(Conn c)
	{
		Account me = c.account;
		Reply(c, Soc.RANK, 0x14, new revPck_RankMyScore { dwWeeklyScore = me.WeeklyScore, byGrade = me.Grade, byRankRefreshRemainDay = (byte)((7 - (int)DateTime.Now.DayOfWeek) % 7 + 1) });
	}

	// Last week's place among my friends: the top three get their family rank's salary (divided by the place) by mail, once a week.
	[Packet(Soc.RANK, 0x18)]
	void LastWeekReword(Conn c, revPacket packet)
	{
		Account me = c.account;
		if (me == null) return;
		int order = packet.ReadDWORD(), count = packet.ReadDWORD();
		int week = (int)(DateTime.Now - new DateTime(2000, 1, 3)).TotalDays / 7;
		// The place and the friend count come from the client and are not checked against the
		// friends' weekly scores.
		int gold = me.lastRewardWeek != week && count > 1 && order >= 1 && order <= 3 ? Tables.Row(world.gameDir, "Family", me.Grade).Int("dwFamilySalary") / order : 0;
		if (gold > 0) { me.lastRewardWeek = week; world.PostLetter(me, null, 3, money: gold); }
		var reply = new sendPacket(Soc.RANK, 0x18);
		reply.InsertDWORD(gold);
		c.socket.Send(reply.Data);
	}

	// ---- chat (PROTOCOL.Soc.CHAT): everyone starts in channel 1; secret channels (from 1000) have a 4-digit password ----

	revPck_chat ChatWho(Account a)
	{
		return Sized(new revPck_chat { szAccount = a.id, szName = a.FamilyName, bySex = a.info == null ? (byte)0 : a.info.bySex, dwChannel = a.chatChannel });
	}

	IEnumerable<Account> InChannel(int channel)
	{
		lock (conns) return conns.Where(x => !x.session && x.account != null && x.account.chatChannel == channel && x.socket.Connected()).Select(x => x.account).Distinct().ToArray();
	}

	[Packet(Soc.CHAT, (int)CTOS.CHAT_SEND)]
	void ChatSend(Conn c, revPacket packet)
	{
		Account me = c.account;
		// The leading word is skipped. The line goes to every account in the sender's current
		// channel, the sender included, on each of its open connections.
		packet.ReadWORD();
		string msg = packet.ReadSTRING_S();
		if (me == null || msg.Trim().Length == 0) return;
		var line = Sized(new revPck_chatMsg { szAccount = me.id, szName = me.FamilyName, bySex = me.info == null ? (byte)0 : me.info.bySex, szMsg = msg });
		foreach (Account a in InChannel(me.chatChannel)) Push(a.id, Soc.CHAT, (int)CTOS.CHAT_SEND, line);
	}

	[Packet(Soc.CHAT, (int)CTOS.CHAT_CHANNEL_CHANGE)]
	void ChatIn(Conn c, revPacket packet)
	{
		int channel = packet.ReadDWORD(), pass = packet.ReadDWORD();
		int secret;
		if (c.account == null) return;
		if (channel < 0 || channel >= 1000 && !world.secretChannels.ContainsKey(channel)) { Reply(c, Soc.CHAT, 0x42, new revPck_chatErr { byErrCode = 256 - 6 }); return; }
		if (world.secretChannels.TryGetValue(channel, out secret) && secret != pass) { Reply(c, Soc.CHAT, 0x42, new revPck_chatErr { byErrCode = 256 - 3 }); return; }
		if (InChannel(channel).Count() >= 100) { Reply(c, Soc.CHAT, 0x42, new revPck_chatErr { byErrCode = 256 - 2 }); return; }
		MoveChannel(c.account, channel, (int)CTOS.CHAT_CHANNEL_CHANGE);
	}

	[Packet(Soc.CHAT, (int)CTOS.CHAT_CHANNEL_SECRET_IN)]
	void ChatSecret(Conn c, revPacket packet)
	{
		int pass = packet.ReadDWORD();
		if (c.account == null) return;
		if (pass < 1000 || pass > 9999) { Reply(c, Soc.CHAT, 0x42, new revPck_chatErr { byErrCode = 256 - 3 }); return; }
		int channel = 1000;
		while (world.secretChannels.ContainsKey(channel) && InChannel(channel).Any()) channel++;
		if (channel > 9999) { Reply(c, Soc.CHAT, 0x42, new revPck_chatErr { byErrCode = 256 - 4 }); return; }
		world.secretChannels[channel] = pass;
		MoveChannel(c.account, channel, (int)CTOS.CHAT_CHANNEL_SECRET_IN);
	}

	void MoveChannel(Account me, int channel, int sub)
	{
		revPck_chat who = ChatWho(me);
		foreach (Account a in InChannel(me.chatChannel).Where(a => a != me)) Push(a.id, Soc.CHAT, 0x40, who);
		me.chatChannel = channel;
		who = ChatWho(me);
		Push(me.id, Soc.CHAT, sub, who);
		foreach (Account a in InChannel(channel).Where(a => a != me)) Push(a.id, Soc.CHAT, (int)CTOS.CHAT_CHANNEL_CHANGE, who);
	}

	// ---- guest book (PROTOCOL.Soc.FAMILY) ----

	revPck_GuestBookVisitorCount VisitorCount(Account a)
	{
		a.NewDay(Today());
		return Sized(new revPck_GuestBookVisitorCount { dwTotalCount = a.visitTotal, dwFriendTodayCount = a.visitFriendToday, dwGuestTodayCount = a.visitGuestToday,
			dwTotalMessageCount = a.guestBook.Count, szNotice = a.guestBookNotice });
	}

	// A page of posts, newest first, older than the last one the client holds (dwID 0: from the newest).
	[Packet(Soc.FAMILY, (int)CTOS.FAMILY_GUEST_BOOK_LOAD_REQ)]
	void GuestBookList(Conn c, revPacket packet)
	{
		var req = Read<sendPck_GuestBookTextList>(packet);
		Account t = world.Find(req.szTargetAccount);
		if (t == null) return;
		var pck = new revPck_GuestBookTextList { dwTotalMessageCount = t.guestBook.Count };
		pck.PckGuestBookTextList.AddRange(Enumerable.Reverse(t.guestBook).Where(p => req.dwID == 0 || p.dwID < req.dwID).Take(req.byCount));
		Reply(c, Soc.FAMILY, (int)CTOS.FAMILY_GUEST_BOOK_LOAD_REQ, Sized(pck));
	}

	// The book's owner deletes any post, a writer their own: [result][post id][posts left].
	[Packet(Soc.FAMILY, (int)CTOS.FAMILY_GUEST_BOOK_TEXT_DEL_REQ)]
	void GuestBookDelete(Conn c, revPacket packet)
	{
		var req = Read<sendPck_GuestBookTextDelete>(packet);
		Account me = c.account, t = world.Find(req.szTargetAccount);
		if (me == null || t == null) return;
		PckGuestBookText post = t.guestBook.FirstOrDefault(p => p.dwID == req.dwID);
		bool ok = post != null && (t == me || post.szWriterAccount == me.id) && t.guestBook.Remove(post);
		var reply = new sendPacket(Soc.FAMILY, (byte)CTOS.FAMILY_GUEST_BOOK_TEXT_DEL_REQ);
		reply.InsertBYTE((byte)(ok ? 1 : 0));
		reply.InsertDWORD(req.dwID);
		reply.InsertDWORD(t.guestBook.Count);
		c.socket.Send(reply.Data);
	}

	[Packet(Soc.FAMILY, (int)CTOS.FAMILY_GUEST_BOOK_TEXT_DEL_ALL_REQ)]
	void GuestBookDeleteAll(Conn c, revPacket packet)
	{
		if (c.account == null) return;
		c.account.guestBook.Clear();
		var reply = new sendPacket(Soc.FAMILY, (byte)CTOS.FAMILY_GUEST_BOOK_TEXT_DEL_ALL_REQ);
		reply.InsertBYTE(1);
		c.socket.Send(reply.Data);
	}

	[Packet(Soc.FAMILY, (int)CTOS.FAMILY_GUEST_BOOK_NOTICE_WRITE_REQ)]
	void GuestBookNotice(Conn c, revPacket packet)
	{
		if (c.account == null) return;
		c.account.guestBookNotice = ReadB(packet);
		Reply(c, Soc.FAMILY, (int)CTOS.FAMILY_GUEST_BOOK_NOTICE_WRITE_REQ, Sized(new revPck_GuestBookNoticeWrite { szNotice = c.account.guestBookNotice }));
	}
}
