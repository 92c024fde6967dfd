// Stand-in for the game server's festival handlers: the harvest festival (0xA9: rival, entry check, the subject's
// contestants and results computed from the daughter's abilities, the battle tournament's bracket fought round by
// round through the battle handlers, the reward), the Kingdom Festival mini-games (entry
// with a tiara, best scores per week, this week's and last week's ranking of every family, the weekly reward sent to
// the mailbox), the Sesese replays, the mini-game room and the ruby schedule.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	const byte FESTIVAL = 0xA9, RANK = 0x85;

	// 종목마다 나오는 NPC 와 그 솜씨 (라이벌 10003 전투, 10005 댄스, 10089 요리); 전투는 대진표 순서 (딸이 0번 자리)
	static readonly Dictionary<byte, int[][]> contestants = new Dictionary<byte, int[][]>
	{
		{ 1, new[] { new[] { 10020, 0 }, new[] { 10021, 0 }, new[] { 10022, 0 }, new[] { 10003, 0 }, new[] { 10023, 0 }, new[] { 10004, 0 }, new[] { 10024, 0 } } },
		{ 2, new[] { new[] { 10010, 60 }, new[] { 10011, 90 }, new[] { 10012, 120 }, new[] { 10013, 150 } } },
		{ 3, new[] { new[] { 10005, 160 }, new[] { 10014, 70 }, new[] { 10015, 100 }, new[] { 10016, 130 } } },
		{ 4, new[] { new[] { 10089, 160 }, new[] { 10017, 70 }, new[] { 10018, 100 }, new[] { 10019, 130 } } },
	};

	// 딸의 종목 점수: 미술 (예술, 감수성), 댄스 (기술: 기품, 체력 / 예술: 예술, 매력), 요리 (요리, 감수성)
	// (능력치 번호는 AbilityType: 1 체력, 4 기품, 5 매력, 9 감수성, 11/12 공격 기술/힘, 22 예술, 24 요리)
	static int[] SubjectScore(Account a, byte type)
	{
		switch (type)
		{
			case 2: return new[] { 0, 0, a.GetAbility(22) + a.GetAbility(9) / 2 };
			case 3:
				int tech = a.GetAbility(4) + a.GetAbility(1) / 2, art = a.GetAbility(22) / 2 + a.GetAbility(5);
				return new[] { tech, art, tech + art };
			case 4: return new[] { 0, 0, a.GetAbility(24) + a.GetAbility(9) / 2 };
		}
		return new[] { 0, 0, 0 };
	}

	static void ReplyBytes(Conn c, byte id, byte sub, params byte[] values)
	{
		var reply = new sendPacket(id, sub);
		foreach (byte b in values) reply.InsertBYTE(b);
		c.socket.Send(reply.Data);
	}

	void SendActingPower(Conn c)
	{
		short remain = (short)c.account.TiaraRemain();
		Reply(c, 0x1D, 5, new revPck_ScheduleActPower { wActingPower = c.account.actingPower, wMaxActingPower = c.account.maxActingPower, wRemainSec = remain });
	}

	// 라이벌은 딸이 가장 잘하는 종목 (전투, 댄스, 요리 가운데) 으로 도전한다
	[Packet(FESTIVAL, 0x13)]
	void FestivalRivalType(Conn c, revPacket packet)
	{
		Account a = c.account;
		int battle = a.GetAbility(11) + a.GetAbility(12);
		a.festivalRival = (byte)new[] { Tuple.Create(1, battle), Tuple.Create(3, SubjectScore(a, 3)[2]), Tuple.Create(4, SubjectScore(a, 4)[2]) }.OrderByDescending(t => t.Item2).First().Item1;
		ReplyBytes(c, FESTIVAL, 0x13, a.festivalRival);
	}

	// 라이벌과 겨루거나 (1) 피한다 (2): 고른 종목을 남기고 계속 (0)
	[Packet(FESTIVAL, 0x10)]
	void FestivalRivalChoice(Conn c, revPacket packet)
	{
		byte type = packet.ReadBYTE(), choice = packet.ReadBYTE();
		c.account.festivalType = type;
		if (choice == 2) c.account.festivalRival = 0;
		ReplyBytes(c, FESTIVAL, 0x10, 0);
	}

	// 나갈 수 있나: 1 된다, 2 티아라가 없다, 3 올해는 이미 나갔다 (나가면 티아라 하나)
	[Packet(FESTIVAL, 0x12)]
	void FestivalCheck(Conn c, revPacket packet)
	{
		byte type = packet.ReadBYTE();
		Account a = c.account;
		byte result = a.actingPower <= 0 ? (byte)2 : a.festivalYear == a.Age ? (byte)3 : (byte)1;
		if (result == 1)
		{
			a.festivalType = type;
			a.festivalYear = a.Age;
			a.actingPower--;
			SendActingPower(c);
		}
		ReplyBytes(c, FESTIVAL, 0x12, type, result);
	}

	// 종목의 참가자 (나와 NPC) 를 알리고 축제를 연다
	[Packet(FESTIVAL, (int)FESTIVAL_TYPE.SELEVENT_INFO)]
	void FestivalSelEvent(Conn c, revPacket packet)
	{
		byte type = packet.ReadBYTE();
		var list = new revPck_FestivalMatchList();
		list.festivalMatchList.Add(new revPck_FestivalMatchList.FestivalMatch { dwSid = c.account.info.sid });
		int[][] npcs;
		if (contestants.TryGetValue(type, out npcs))
			foreach (int[] npc in npcs) list.festivalMatchList.Add(new revPck_FestivalMatchList.FestivalMatch { dwSid = npc[0] });
		list.byCount = (byte)list.festivalMatchList.Count;
		Reply(c, FESTIVAL, (int)FESTIVAL_TYPE.SELEVENT_INFO, list);
		ReplyBytes(c, FESTIVAL, 0x08, 1);
	}

	#region Battle tournament
	// 전투 종목: 여덟 자리 대진표. 라운드 0 (8강), 1 (4강), 2 (결승), 3 (3, 4위전). bracketDead 는 진 라운드 + 1 (결승 패 3, 3위전 패 4)
	[Packet(FESTIVAL, 1)]
	void FestivalBattleStart(Conn c, revPacket packet)
	{
		Account a = c.account;
		a.bracket = new[] { a.info.sid }.Concat(contestants[1].Select(n => n[0])).ToArray();
		a.bracketDead = new byte[a.bracket.Length];
		a.festivalRound = 0;
		a.roundsPlayed.Clear();
		SendBracket(c);
	}

	void SendBracket(Conn c)
	{
		var list = new revPck_FestivalMatchList();
		for (int i = 0; i < c.account.bracket.Length; i++)
			list.festivalMatchList.Add(new revPck_FestivalMatchList.FestivalMatch { dwSid = c.account.bracket[i], byDead = c.account.bracketDead[i] });
		list.byCount = (byte)list.festivalMatchList.Count;
		Reply(c, FESTIVAL, (int)FESTIVAL_TYPE.SELEVENT_INFO, list);
	}

	// 토너먼트 중에 나갔다 돌아오면: 중간 시작 (라운드, 싸우던 중인가), 대진표, 축제 무대, 싸우던 중이면 그 전투
	void FestivalResume(Conn c)
	{
		Account a = c.account;
		if (a.festivalType != 1 || a.bracket == null || a.festivalRound >= 4) return;
		Reply(c, BATTLE, 7, new BattleStateMsg { byBattleType = 2, byRound = (byte)a.festivalRound, byBattleState = (byte)(a.battle != null ? 1 : 2) });
		SendBracket(c);
		ReplyBytes(c, FESTIVAL, 0x08, 1);
		if (a.battle != null) Reply(c, BATTLE, 0x0D, new revPck_BattleNewState { byBattleType = 2, byFestivalRound = (byte)a.festivalRound, byFestivalState = 1, byBattleState = 1, battleArr = Units(a) });
	}

	// 라운드의 짝: 0~2 는 대진표의 같은 묶음에서 아직 남은 둘, 3 은 4강에서 진 둘
	static List<int[]> Pairs(Account a, int round)
	{
		var pairs = new List<int[]>();
		if (round == 3)
		{
			int[] semi = Enumerable.Range(0, 8).Where(i => a.bracketDead[i] == 2).ToArray();
			if (semi.Length == 2) pairs.Add(semi);
			return pairs;
		}
		int size = 2 << round;
		for (int g = 0; g < 8; g += size)
		{
			int[] left = Enumerable.Range(g, size / 2).Where(i => a.bracketDead[i] == 0).ToArray(), right = Enumerable.Range(g + size / 2, size / 2).Where(i => a.bracketDead[i] == 0).ToArray();
			if (left.Length == 1 && right.Length == 1) pairs.Add(new[] { left[0], right[0] });
		}
		return pairs;
	}

	// NPC 끼리는 몸집과 보스 등급이 센 쪽이 (같으면 앞 자리가) 이긴다
	int Strength(int sid)
	{
		var npc = Tables.Row(world.gameDir, "NpcMob", sid);
		return npc == null ? 0 : new Battle(2, sid, npc).maxHp;
	}

	// 라운드를 치른다: 딸의 짝은 딸의 전투 결과로, 나머지는 힘으로
	void PlayRound(Account a, int round, bool herWin)
	{
		foreach (int[] p in Pairs(a, round))
		{
			bool firstWins = p[0] == 0 ? herWin : p[1] == 0 ? !herWin : Strength(a.bracket[p[0]]) >= Strength(a.bracket[p[1]]);
			a.bracketDead[firstWins ? p[1] : p[0]] = (byte)(round + 1);
		}
		a.roundsPlayed.Add(round);
	}

	// 이번 라운드 상대와 싸운다 (판마다 HP 는 가득)
	[Packet(FESTIVAL, (int)FESTIVAL_TYPE.RUN)]
	void FestivalFightRun(Conn c, revPacket packet)
	{
		Account a = c.account;
		int[] pair = a.bracket == null ? null : Pairs(a, a.festivalRound).FirstOrDefault(p => p.Contains(0));
		var npc = pair == null ? null : Tables.Row(world.gameDir, "NpcMob", a.bracket[pair[0] + pair[1]]);	// 딸은 0번 자리: 짝의 다른 자리
		if (npc == null) { Reply(c, FESTIVAL, (int)FESTIVAL_TYPE.RUN, null); return; }
		a.hp = a.mp = -1;
		a.battle = new Battle(2, npc.Int("wID"), npc);
		Reply(c, BATTLE, 0x0D, new revPck_BattleNewState { byBattleType = 2, byFestivalRound = (byte)a.festivalRound, byFestivalState = 1, byBattleState = 1, battleArr = Units(a) });
	}

	// 토너먼트의 한 판이 끝났다: 라운드를 치르고, 딸의 다음 라운드로. 딸이 끝났으면 남은 라운드를 치르고 순위와 보상
	void FestivalBout(Conn c, bool win)
	{
		Account a = c.account;
		a.battle = null;
		if (a.HP == 0) a.HP = 1;
		int round = a.festivalRound;
		PlayRound(a, round, win);
		a.festivalRound = round == 0 && win ? 1 : round == 1 ? (win ? 2 : 3) : 4;
		if (a.festivalRound < 4) SendBracket(c);
		else
		{
			for (int r = 0; r < 4; r++)
				if (!a.roundsPlayed.Contains(r)) PlayRound(a, r, false);
			int[] order = { 0, 3, 2, 4, 1 };	// 우승, 결승 패, 3위전 승, 3위전 패, 8강 패
			var rank = new revPck_FestivalRank { bySelEvent = 1 };
			foreach (int i in Enumerable.Range(0, 8).OrderBy(i => Array.IndexOf(order, (int)a.bracketDead[i])))
				rank.festivalRankList.Add(new revPck_FestivalRank.FestivalRank { dwSid = a.bracket[i], nFinalScore = 4 - Array.IndexOf(order, (int)a.bracketDead[i]) });
			RankAndReward(c, 1, rank);
		}
		Reply(c, BATTLE, 0x0B, new revPck_BattleEnd { byResult = (byte)(win ? 1 : 2) });
	}
	#endregion

	// 미술, 댄스, 요리: 딸의 능력치와 NPC 의 솜씨로 순위를 매기고, 순위의 보상을 준다
	[Packet(FESTIVAL, 2)] void FestivalPicture(Conn c, revPacket packet) { FestivalEventStart(c, 2); }
	[Packet(FESTIVAL, 3)] void FestivalDance(Conn c, revPacket packet) { FestivalEventStart(c, 3); }
	[Packet(FESTIVAL, 4)] void FestivalCooking(Conn c, revPacket packet) { FestivalEventStart(c, 4); }

	void FestivalEventStart(Conn c, byte type)
	{
		Account a = c.account;
		int[] mine = SubjectScore(a, type);
		var rank = new revPck_FestivalRank { bySelEvent = type };
		rank.festivalRankList.Add(new revPck_FestivalRank.FestivalRank { dwSid = a.info.sid, nTechniqueScore = mine[0], nArtScore = mine[1], nFinalScore = mine[2] });
		foreach (int[] npc in contestants[type])
		{
			int skill = npc[1] + (npc[0] == 10005 || npc[0] == 10089 ? (a.festivalRival == type ? 20 : -40) : 0);
			rank.festivalRankList.Add(new revPck_FestivalRank.FestivalRank { dwSid = npc[0], nTechniqueScore = skill / 2, nArtScore = skill - skill / 2, nFinalScore = skill });
		}
		rank.festivalRankList = rank.festivalRankList.OrderByDescending(r => r.nFinalScore).ToList();
		RankAndReward(c, type, rank);
	}

	// 순위 발표와 보상: 3위까지 골드와 종목의 능력치 (전투 공격력, 요리, 그 밖은 예술)
	void RankAndReward(Conn c, byte type, revPck_FestivalRank rank)
	{
		Account a = c.account;
		rank.byCount = (byte)rank.festivalRankList.Count;
		int place = rank.festivalRankList.FindIndex(r => r.dwSid == a.info.sid);
		var reward = a.festivalReward = new revPck_TgReward();
		if (place < 3)
		{
			reward.dwMoney = new[] { 1000, 500, 200 }[place];
			reward.byAbility1 = (byte)(type == 1 ? 12 : type == 4 ? 24 : 22);
			reward.nValue1 = (short)new[] { 10, 5, 2 }[place];
			a.gold += reward.dwMoney;
			a.AddAbility(reward.byAbility1, reward.nValue1);
			SendMoney(c);
		}
		Reply(c, FESTIVAL, 0x09, rank);
		Reply(c, FESTIVAL, 0x11, a.festivalReward);
	}

	[Packet(FESTIVAL, (int)FESTIVAL_TYPE.END)]
	void FestivalEnd(Conn c, revPacket packet)
	{
		c.account.festivalType = 0;
		c.account.festivalRival = 0;
		Reply(c, FESTIVAL, (int)FESTIVAL_TYPE.END, null);
	}

	// 미니게임 방: 티아라가 있으면 들어간다
	[Packet(0x1D, 0x45)]
	void GameRoomEnter(Conn c, revPacket packet)
	{
		ReplyBytes(c, 0x1D, 0x45, (byte)(c.account.actingPower > 0 ? 1 : 0));
	}

	// 루비 하나로 이번 달 스케줄을 돌린다
	[Packet(0x1D, 0x47)]
	void RubySchedule(Conn c, revPacket packet)
	{
		Account a = c.account;
		bool ok = a.info.dwRuby >= 1;
		if (ok)
		{
			a.info.dwRuby--;
			a.rubySchedule = true;
			SendMoney(c);
		}
		Reply(c, 0x1D, 0x47, new revPck_RubySchedule { byResult = (byte)(ok ? 1 : 0) });
	}

	#region Kingdom Festival
	IEnumerable<Account> Families { get { return world.accounts.Values.Where(x => x.info != null); } }

	// 점수 순 (같은 점수는 같은 순위)
	static List<Tuple<Account, int, int>> Ranking(IEnumerable<Account> accounts, Func<Account, int> score)
	{
		var sorted = accounts.Select(x => Tuple.Create(x, score(x))).OrderByDescending(t => t.Item2).ThenBy(t => t.Item1.FamilyName).ToList();
		var list = new List<Tuple<Account, int, int>>();
		for (int i = 0; i < sorted.Count; i++)
			list.Add(Tuple.Create(sorted[i].Item1, sorted[i].Item2, i > 0 && sorted[i].Item2 == sorted[i - 1].Item2 ? list[i - 1].Item3 : i + 1));
		return list;
	}

	static int RankOf(List<Tuple<Account, int, int>> ranking, Account a) { return ranking.First(t => t.Item1 == a).Item3; }

	// 로그인하면 (그리고 요청에): 내 총합 순위와 킹덤 페스티벌 기록, 지난주 친구 순위
	public void SendKFLogin(Conn c)
	{
		SendTotalMyinfo(c);
		Account me = c.account;
		var pck = new revPck_KFLastRank();
		foreach (Account f in new[] { me }.Concat(me.Friends.Select(world.Find).Where(x => x != null && x.info != null)))
		{
			f.KFWeekCheck();
			pck.KFLastRankingList.Add(new KFLastRanking { byKakaoIdLen = Len(f.id), strKakaoId = f.id, byFamilyNameLen = Len(f.FamilyName), strFamilyName = f.FamilyName,
				byNameGirl1Len = Len(f.kfLastGirl[1]), strNameGirl1 = f.kfLastGirl[1], byNameGirl2Len = Len(f.kfLastGirl[2]), strNameGirl2 = f.kfLastGirl[2],
				wEmblem = f.info.byPrefer, dwScore1 = f.kfLastScore[1], dwScore2 = f.kfLastScore[2] });
		}
		pck.dwCount = pck.KFLastRankingList.Count;
		if (me.KFLastSum > 0 && !me.kfRewardTaken) Reply(c, FAMILY, 0x42, pck);
	}

	[Packet(RANK, (int)ProtocolCTOS.CTOS.RANK_TOTAL_MYINFO)]
	void TotalMyinfo(Conn c, revPacket packet) { SendTotalMyinfo(c); }

	void SendTotalMyinfo(Conn c)
	{
		Account a = c.account;
		a.KFWeekCheck();
		var weekly = Ranking(Families, x => x.WeeklyScore);
		var kf = Ranking(Families, x => x.KFSum);
		var last = Ranking(Families, x => x.KFLastSum);
		Reply(c, RANK, (int)ProtocolCTOS.CTOS.RANK_TOTAL_MYINFO, new revPck_TotalRankMyinfo
		{
			dwOrder = weekly.FindIndex(t => t.Item1 == a) + 1, dwRank = RankOf(weekly, a),
			dwKFOrder = kf.FindIndex(t => t.Item1 == a) + 1, dwKFRank = RankOf(kf, a),
			dwKFGame1_Score = a.kfScore[1], dwKFGame2_Score = a.kfScore[2],
			byKFGame1NameLen = Len(a.kfGirl[1]), strKFGame1DaughterName = a.kfGirl[1], byKFGame2NameLen = Len(a.kfGirl[2]), strKFGame2DaughterName = a.kfGirl[2],
			dwKFTotalRank = RankOf(kf, a), dwKFLastRankIndex = last.FindIndex(t => t.Item1 == a) + 1, dwKFLastRank = RankOf(last, a),
		});
	}

	// 모든 가문의 이번 주 점수 순위 가운데 [시작, 끝] 자리
	[Packet(RANK, (int)ProtocolCTOS.CTOS.RANK_TOTAL_USERINFO)]
	void TotalUserInfo(Conn c, revPacket packet)
	{
		int from = packet.ReadDWORD(), to = packet.ReadDWORD();
		var pck = new revPck_TotalRankUserInfo();
		var weekly = Ranking(Families, x => x.WeeklyScore);
		for (int i = Math.Max(1, from); i <= Math.Min(to, weekly.Count); i++)
		{
			Account x = weekly[i - 1].Item1;
			pck.TotalRankList.Add(new revPck_TotalRankUserInfo.TotalRankInfo { dwOrder = i, dwRank = weekly[i - 1].Item3, byAccountLen = Len(x.id), szAccount = x.id,
				dwScore = weekly[i - 1].Item2, bySex = x.info.bySex, byGrade = x.Grade, byUrlLen = 0, szUrl = "", byFNameLen = Len(x.FamilyName), szFName = x.FamilyName });
		}
		pck.dwCount = pck.TotalRankList.Count;
		Reply(c, RANK, (int)ProtocolCTOS.CTOS.RANK_TOTAL_USERINFO, pck);
	}

	// 게임을 시작하려면 티아라 하나
	[Packet(FAMILY, (int)ProtocolCTOS.CTOS.RANK_KF_GAME_FIRST_REQ)]
	void KFGameReq(Conn c, revPacket packet)
	{
		int type = packet.ReadDWORD();
		bool ok = c.account.actingPower > 0 && (type == (int)eKFGAME.PANGPANG || type == (int)eKFGAME.SESESE);
		if (ok)
		{
			c.account.actingPower--;
			SendActingPower(c);
		}
		var reply = new sendPacket(FAMILY, (byte)ProtocolCTOS.CTOS.RANK_KF_GAME_FIRST_REQ);
		reply.InsertDWORD(type);
		reply.InsertBYTE((byte)(ok ? 1 : 0));
		c.socket.Send(reply.Data);
	}

	// 이번 주 최고 기록이면 남기고, 종합 순위를 알린다
	[Packet(FAMILY, (int)ProtocolCTOS.CTOS.RANK_KF_GAME_SCORE_SAVE)]
	void KFGameRecord(Conn c, revPacket packet)
	{
		Account a = c.account;
		string girl = ReadB(packet);
		int type = packet.ReadDWORD(), score = packet.ReadDWORD();
		a.KFWeekCheck();
		if (type >= 1 && type <= 2 && score > a.kfScore[type])
		{
			a.kfScore[type] = score;
			a.kfGirl[type] = girl;
		}
		var reply = new sendPacket(FAMILY, (byte)ProtocolCTOS.CTOS.RANK_KF_GAME_SCORE_SAVE);
		reply.InsertDWORD(World.Now());
		reply.InsertDWORD(RankOf(Ranking(Families, x => x.KFSum), a));
		reply.InsertBYTE((byte)type);
		reply.InsertDWORD(a.kfScore[Math.Max(1, Math.Min(2, type))]);
		c.socket.Send(reply.Data);
	}

	void SendKFRanking(Conn c, byte sub, Func<Account, int> score, Func<Account, string> girl, int from, int to)
	{
		var pck = new revPck_KFGameTotalRank();
		foreach (var t in Ranking(Families.Where(x => score(x) > 0), score).Where(t => t.Item3 >= from && t.Item3 <= to))
		{
			Account x = t.Item1;
			pck.KFTotalRankingList.Add(new revPck_KFGameTotalRank.KFTotalRanking { dwRealRank = t.Item3, dwScore = t.Item2, byAccountLen = Len(x.id), strAccount = x.id,
				byFamilyNameLen = Len(x.FamilyName), strFamilyName = x.FamilyName, byChildNameLen = Len(girl(x)), strChildName = girl(x), byPrefer = x.info.byPrefer });
		}
		pck.dwCount = pck.KFTotalRankingList.Count;
		Reply(c, FAMILY, sub, pck);
	}

	static string BestGirl(string[] girls, int[] scores) { return scores[1] >= scores[2] ? girls[1] : girls[2]; }

	[Packet(FAMILY, (int)ProtocolCTOS.CTOS.RANK_KF_GAME_TOTAL_RANK_INFO)]
	void KFTotalRank(Conn c, revPacket packet)
	{
		int from = packet.ReadDWORD(), to = packet.ReadDWORD();
		SendKFRanking(c, (byte)ProtocolCTOS.CTOS.RANK_KF_GAME_TOTAL_RANK_INFO, x => x.KFSum, x => BestGirl(x.kfGirl, x.kfScore), from, to);
	}

	[Packet(FAMILY, (int)ProtocolCTOS.CTOS.RANK_KF_LAST_GAME_TOTAL_RANK_INFO)]
	void KFLastTotalRank(Conn c, revPacket packet)
	{
		int from = packet.ReadDWORD(), to = packet.ReadDWORD();
		SendKFRanking(c, (byte)ProtocolCTOS.CTOS.RANK_KF_LAST_GAME_TOTAL_RANK_INFO, x => x.KFLastSum, x => BestGirl(x.kfLastGirl, x.kfLastScore), from, to);
	}

	// 지난주 보상은 한 번: 우편함으로 (보상 번호만큼의 골드)
	[Packet(FAMILY, (int)ProtocolCTOS.CTOS.RANK_KF_REWARD_CLAIM_REQ)]
	void KFRewardGive(Conn c, revPacket packet)
	{
		Account a = c.account;
		int index = packet.ReadDWORD();
		string girl = ReadB(packet);
		bool ok = a.KFLastSum > 0 && !a.kfRewardTaken && index > 0;
		if (ok)
		{
			a.kfRewardTaken = true;
			world.PostLetter(a, null, 3, money: index * 1000, msg: girl);
		}
		var reply = new sendPacket(FAMILY, (byte)ProtocolCTOS.CTOS.RANK_KF_REWARD_CLAIM_REQ);
		reply.InsertBYTE((byte)(ok ? 1 : 0));
		reply.InsertDWORD(index);
		reply.InsertBYTE(1);
		reply.InsertBYTE(Len(girl));
		reply.InsertString(girl);
		c.socket.Send(reply.Data);
	}

	// 순위가 오르면 받는 보상: 한 번 오를 때마다 티아라 하나
	[Packet(FAMILY, (int)ProtocolCTOS.CTOS.RANK_KESESE_WIN_CLAIM_REQ)]
	void KFMaxPointReward(Conn c, revPacket packet)
	{
		Account a = c.account;
		a.kfRankRewards++;
		a.actingPower++;
		SendActingPower(c);
		ReplyBytes(c, FAMILY, (byte)ProtocolCTOS.CTOS.RANK_KESESE_WIN_CLAIM_REQ, 1);
	}

	// 다른 기사단 (친구) 을 고르면 그 가문을 알린다
	[Packet(FAMILY, (int)ProtocolCTOS.CTOS.RANK_KF_CUS_NET_REQEUST)]
	void KFFriendFeature(Conn c, revPacket packet)
	{
		string id = ReadB(packet), name = ReadB(packet);
		Account f = world.Find(id);
		if (f == null) { Reply(c, FAMILY, (int)ProtocolCTOS.CTOS.RANK_KF_CUS_NET_REQEUST, null); return; }
		Reply(c, FAMILY, (int)ProtocolCTOS.CTOS.RANK_KF_CUS_NET_REQEUST, new revPck_KFFriendFeature { byAccountLen = Len(f.id), strAccount = f.id, byNameLen = Len(f.FamilyName), strName = f.FamilyName });
	}

	// 세세세 다시 보기: 저장한 기록 (마지막 셋) 과 그 친구의 기록
	[Packet(RANK, (int)ProtocolCTOS.CTOS.RANK_SESESE_HISTORY_SAVE)]
	void SeseseHistorySave(Conn c, revPacket packet)
	{
		packet.ReadDWORD();
		byte[] data = packet.ReadBYTEArray(packet.ReadWORD());
		c.account.seseseLogs.Add(data);
		if (c.account.seseseLogs.Count > 3) c.account.seseseLogs.RemoveAt(0);
		Reply(c, RANK, (int)ProtocolCTOS.CTOS.RANK_SESESE_HISTORY_SAVE, null);
	}

	[Packet(RANK, (int)ProtocolCTOS.CTOS.RANK_SESESE_HISTORY_DATA_LCS_REQ)]
	void SeseseHistory(Conn c, revPacket packet)
	{
		Account f = world.Find(ReadB(packet)) ?? c.account;
		var reply = new sendPacket(RANK, (byte)ProtocolCTOS.CTOS.RANK_SESESE_HISTORY_DATA_LCS_REQ);
		reply.InsertBYTE((byte)f.seseseLogs.Count);
		foreach (byte[] log in f.seseseLogs)
		{
			reply.InsertDWORD(0);
			reply.InsertWORD((short)log.Length);
			reply.InsertBYTEArray(log);
		}
		c.socket.Send(reply.Data);
	}
	#endregion
}
