// Stand-in for the game's servers: what each account keeps of the harvest festival (subject, rival) and of the Kingdom
// Festival mini-games (this week's best scores, last week's, the reward taken, Sesese replays).
using System;
using System.Collections.Generic;

public partial class Account
{
	public short actingPower = 10, maxActingPower = 10;	// 티아라 (행동력)
	public DateTime tiaraAt;							// 다음 티아라가 차는 때 (최대보다 적을 때)
	public byte festivalType, festivalRival;			// 수확제에 고른 종목, 라이벌의 종목
	public int festivalYear = -1;						// 수확제에 나간 해 (딸 나이)
	public int[] bracket;								// 전투 토너먼트 대진표 (sid), 진 라운드 + 1, 딸의 라운드, 치른 라운드
	public byte[] bracketDead;
	public int festivalRound;
	public readonly HashSet<int> roundsPlayed = new HashSet<int>();
	public revPck_TgReward festivalReward;
	public bool rubySchedule;							// 이번 달 스케줄을 루비로 돌린다

	// 킹덤 페스티벌: [1] 팡팡, [2] 세세세 (eKFGameType)
	public int kfWeek;
	public int[] kfScore = new int[3], kfLastScore = new int[3];
	public string[] kfGirl = { "", "", "" }, kfLastGirl = { "", "", "" };
	public bool kfRewardTaken;
	public int kfRankRewards;
	public readonly List<byte[]> seseseLogs = new List<byte[]>();

	// 티아라는 최대보다 적으면 TIARA_SECONDS 마다 하나씩 찬다. 다음 것까지 남은 초 (최대면 0)
	public int TiaraRemain()
	{
		if (actingPower < maxActingPower && tiaraAt == default(DateTime)) tiaraAt = DateTime.Now.AddSeconds(World.TIARA_SECONDS);
		for (; actingPower < maxActingPower && DateTime.Now >= tiaraAt; tiaraAt = tiaraAt.AddSeconds(World.TIARA_SECONDS)) actingPower++;
		if (actingPower >= maxActingPower) tiaraAt = default(DateTime);
		return tiaraAt == default(DateTime) ? 0 : (int)Math.Ceiling((tiaraAt - DateTime.Now).TotalSeconds);
	}

	// 주가 바뀌었으면 이번 주 기록이 지난주 기록이 된다
	public void KFWeekCheck()
	{
		int week = World.Week;
		if (kfWeek == week) return;
		bool lastWeek = kfWeek == week - 1;
		for (int i = 1; i < 3; i++)
		{
			kfLastScore[i] = lastWeek ? kfScore[i] : 0;
			kfLastGirl[i] = lastWeek ? kfGirl[i] : "";
			kfScore[i] = 0;
			kfGirl[i] = "";
		}
		kfRewardTaken = false;
		kfWeek = week;
	}

	public int KFSum { get { KFWeekCheck(); return kfScore[1] + kfScore[2]; } }
	public int KFLastSum { get { KFWeekCheck(); return kfLastScore[1] + kfLastScore[2]; } }
}

public partial class World
{
	public const int TIARA_SECONDS = 600;		// 티아라 하나가 차는 시간
	public static int Week { get { return (int)((DateTime.Now - new DateTime(2000, 1, 3)).TotalDays / 7); } }
}
