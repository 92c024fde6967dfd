// Stand-in for the game's servers: what the world keeps for friends, rankings, chat, the guest book, visits, room
// invitations and help-out. Kakao friends are the ones each device sends (its own list, kakao_friends.txt).
using System;
using System.Collections.Generic;
using System.Linq;

public partial class Account
{
	public readonly HashSet<string> kakaoFriends = new HashSet<string>();	// Kakao friends with an account (both ways)
	public readonly HashSet<string> gameFriends = new HashSet<string>();		// friend requests accepted (both ways)
	public readonly HashSet<string> friendRequests = new HashSet<string>();	// requests waiting for my answer
	public readonly HashSet<string> bestFriends = new HashSet<string>();		// whom I named best friend
	public readonly HashSet<string> kakaoInvited = new HashSet<string>();	// Kakao users I invited to the game
	public readonly Dictionary<string, int> tiaraSent = new Dictionary<string, int>();	// friend -> time I last sent a tiara
	public readonly Dictionary<string, int> awakeSent = new Dictionary<string, int>();	// friend -> time I last woke them
	public readonly Dictionary<string, HashSet<byte>> pesterSent = new Dictionary<string, HashSet<byte>>();	// friend -> kinds asked today
	public readonly Dictionary<string, byte[]> helpSent = new Dictionary<string, byte[]>();	// friend -> help kinds I sent (3 slots)
	public readonly Dictionary<string, byte[]> helpReceived = new Dictionary<string, byte[]>();	// friend -> help kinds sent to me (+100 taken)
	public readonly List<PckGuestBookText> guestBook = new List<PckGuestBookText>();	// newest last
	public readonly Dictionary<int, InviteDaughterInfo> roomInvites = new Dictionary<int, InviteDaughterInfo>();
	public string guestBookNotice = "";
	public int visitTotal, visitFriendToday, visitGuestToday, day;	// day: the day her daily counts are of (NewDay)
	public string visiting;	// the friend whose room she is in (her furniture can be rented)
	public byte tiaraFlag, gpsFlag, kakaoMsgBlock, privateProfile;	// tiaraFlag 1: takes no tiaras; gpsFlag 0: shown to all
	public float gpsX, gpsY;
	public int chatChannel, lastPlayTime, lastRewardWeek;
	public int rankWeek, weekPoints;	// the ranking's week (World.Week) and the family points she earned in it
	// Letters waiting in the mail box (tiara gifts, pester requests, rewards); the mail handlers read and delete them.
	public readonly List<Letter> mailbox = new List<Letter>();

	public IEnumerable<string> Friends { get { return kakaoFriends.Union(gameFriends); } }
	public bool IsFriend(string id) { return kakaoFriends.Contains(id) || gameFriends.Contains(id); }
	public string FamilyName { get { return info == null ? id : (info.szCFamilyName ?? "").Length > 0 ? info.szCFamilyName : info.parentName; } }
	public byte Grade { get { return info == null ? (byte)1 : Math.Max((byte)1, info.byFamilyRanking); } }
	// Her visits counted today, help-out and the pester start anew each day: what she sent, what was sent to her, the
	// kinds she asked for.
	public void NewDay(int today)
	{
		if (day == today) return;
		day = today;
		visitFriendToday = visitGuestToday = 0;
		helpSent.Clear(); helpReceived.Clear(); pesterSent.Clear();
	}
	// The ranking's score: what her family earned this week. The week begins on the Monday that the ranking's countdown
	// (byRankRefreshRemainDay, D-N) reaches; her family points (the accrued score) go on.
	public int WeeklyScore { get { if (rankWeek != World.Week) { rankWeek = World.Week; weekPoints = 0; } return weekPoints; } }
}

public partial class World
{
	public int nextGuestBookId = 1, nextLetterId = 1, nextChannel = 10000;
	public readonly Dictionary<int, int> secretChannels = new Dictionary<int, int>();	// channel -> password

	// Seconds as the client counts them (KakaoManager.GetInitRemainTime).
	public static int Now() { return (int)(DateTime.Now - new DateTime(1970, 1, 1, 9, 0, 0)).TotalSeconds; }

	public Account Find(string id)
	{
		Account a;
		return id != null && accounts.TryGetValue(id, out a) ? a : null;
	}

	public void PostLetter(Account to, Account from, short type, int tiara = 0, int money = 0, string msg = "")
	{
		to.mailbox.Add(GameServer.Sized(new Letter { dwID = nextLetterId++, wType = type, strSenderAccount = from == null ? "" : from.id, strSenderName = from == null ? "" : from.FamilyName,
			strMsg = msg, dwTiara = tiara, dwMoney = money, dwExpireTime = Now() + 7 * 24 * 3600 }));
	}
}
