using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts a fresh player: no objects, time at zero, an empty data folder, Android, 1280x720.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A new folder per test instance, so no two tests share saved data; Dispose deletes it.
	/// </summary>
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		// Reset comes first, so the folder, platform and screen set below apply to the fresh
		// player.
		EngineLoop.Reset();
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = dataDir;
		Application.platform = RuntimePlatform.Android;
		Screen.width = 1280;
		Screen.height = 720;
	}

	// Runs the player until the condition holds (at most the given seconds of game time).
	protected static bool Until(Func<bool> done, float seconds = 60f)
	{
		// The condition is checked every 5 frames, and the limit counts game time rather than
		// wall-clock time.
		for (float t = 0f; t < seconds && !done(); t += 5 * EngineLoop.FrameTime) Player.Frames(5);
		// Checked once more, so a condition met on the last step still counts as met.
		return done();
	}

	protected static bool Shown(string path) { return Player.Find(path) != null; }
	/// <summary>
	/// Null while nothing is found at the path.
	/// </summary>
	protected static string Label(string path) { return Player.Find(path)?.GetComponent<UILabel>().text; }
	/// <summary>
	/// The server's account for the Kakao user of the device last booted; after booting another
	/// folder, Me is that device's account.
	/// </summary>
	protected static Account Me { get { return Player.server.world.accounts[KakaoJavaSide.UserId]; } }
	// The status's stress icon (MUI_Buff4): its count, null while it is not shown.
	protected static string StressIcon() { return Player.Find("Status_Anchor(Clone)/Buff").GetComponentsInChildren<UISprite>().FirstOrDefault(s => s.spriteName == "MUI_Buff4")?.GetComponentInChildren<UILabel>().text; }

	// A text of the String table, as the game shows it: a check against it fails on a blank one.
	protected static string GameText(int id)
	{
		string text = StringDefine.Get(id);
		Assert.NotEmpty(text);
		return text;
	}

	// A new player on a fresh folder (a device with its own Kakao user): Kakao login, the prologue, the family (a name
	// of its own) and daughter made as the start makes them (her hope the queen, or the tutorial's), in her room.
	protected static Account NewFamily(string dir, string family = "김", string child = "올리브", string hope = "001여왕")
	{
		Player.Boot(dir);
		Assert.True(Until(() => Shown("KakaoLogin")));
		Player.Click("AgreeCheck");
		Player.Click("KakaoLogin");
		// Assets and tables must be loaded before the prologue takes the clicks.
		Assert.True(Until(() => AssetBundleManager.Instance != null && Managers.table != null && !AssetBundleManager.Instance.loadingEnable));
		foreach (string p in new[] { "Prologue_1", "Prologue_2", "Prologue_3" }) Player.Click(p);
		// Four hex digits of a Guid make each family name unique, e.g. "김" followed by four
		// digits, so families made in one world never collide.
		Create(family + Guid.NewGuid().ToString("N").Substring(0, 4), child, hope);
		return Me;
	}

	// The creation as a player goes through it, into her room: the father type, the family and daughter names, her
	// birthday (the 15th of the month given), her hope (what the test does first on the hopes' screen, then).
	protected static void Create(string family, string child, string hope, Action atHopes = null, string month = "3")
	{
		Assert.True(Until(() => Shown("NGPrefer(Clone)/Select")));
		Player.Click("Select");
		Assert.True(Until(() => Shown("MessageBox(Clone)/OK")));
		Player.Click("MessageBox(Clone)/OK");
		// The family name comes first, then the daughter's, each confirmed with CreateOK before
		// the next input appears.
		foreach (var (input, text) in new[] { ("FamilyNameInput", family), ("ChildNameInput", child) })
		{
			Assert.True(Until(() => Shown(input)));
			Player.Type(input, text);
			Player.Click("CreateOK");
		}
		Assert.True(Until(() => Shown("BirthMonth")));
		Player.Type("BirthMonth", month);
		Player.Type("BirthDay", "15");
		Player.Click("CreateOK");
		Assert.True(Until(() => Shown(hope)));
		atHopes?.Invoke();
		Player.Click(hope);
		if (Shown("MessageBox(Clone)/OK")) Player.Click("MessageBox(Clone)/OK");		// asked, unless it is the tutorial's
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Player.Show().Contains(child)));
	}

	// The test's players alone in the world (nearby players and rankings show every account of it).
	protected static void AloneInTheWorld()
	{
		// Nothing has booted a server yet, so there are no accounts to clear.
		if (Player.server == null) return;
		// Cleared under the world's lock, so this does not race other code that locks the world.
		lock (Player.server.world) Player.server.world.accounts.Clear();
	}

	// A Kakao friend of the device on a data folder (its setting kakao_friends.txt): one who has the game, or one to invite.
	protected static void KakaoFriend(string dir, string id, string nickname, bool hasGame = true)
	{
		Directory.CreateDirectory(dir);		// before the device's first launch, too
		// One line per friend, "id,nickname", with ",0" added when the friend does not have the
		// game; appending lets several friends build up.
		File.AppendAllText(Path.Combine(dir, "kakao_friends.txt"), id + "," + nickname + (hasGame ? "" : ",0") + "\n");
	}

	// From her room to a friend's: the friend list's Visit, asked first.
	protected static void Visit(Account friend)
	{
		Player.Click("RoomMenu(Clone)/Friend");
		Assert.True(Until(() => Shown("Item " + friend.id + "/Visit"), 5f));
		Player.Click("Item " + friend.id + "/Visit");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Shown("FriendMenu(Clone)/GoHome")));
	}

	// The month's end as she meets it: the month-end reward box (the first box taken once no reward shows over it), then
	// the growth report.
	protected static bool MonthEnd(string box = "Box1")
	{
		// Waits up to 120 s for the box label to have text with no reward pop-up over it, and
		// returns false instead of failing the test.
		if (!Until(() => !string.IsNullOrEmpty(Label("RewardBox(Clone)/" + box + "/Label")) && !Shown("Reward(Clone)"), 120f)) return false;
		Player.Click("RewardBox(Clone)/" + box);
		return Until(() => UIManager.Inst.ngMonthlyResult.gameObject.activeSelf, 5f);
	}

	// The game launched again on a device: back in her room.
	protected static void Restart(string dir)
	{
		Player.Boot(dir);
		Assert.True(Until(() => Managers.Procedure != null && Managers.Procedure.CurrentStateType == typeof(GameRoom) && Shown("RoomMenu(Clone)/Album")));
		Player.Wait(1f);
	}

	// A new family; her tutorial done (as the server keeps it) and what the test sets up meanwhile, the game launched
	// again into her room.
	protected static Account EnterRoom(string dir, Action<Account> world = null, string family = "김", string hope = "001여왕")
	{
		Account a = NewFamily(dir, family, hope: hope);
		// Set on the server's account before the relaunch, so the game reads it as it starts.
		a.info.byTutorialStep = GameServer.TutorialLastStep;
		world?.Invoke(a);
		Restart(dir);
		return a;
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
		// Only an IOException during cleanup is ignored; any other exception still fails the test.
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
