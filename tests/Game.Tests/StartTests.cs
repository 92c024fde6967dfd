using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start (2:1, 2:2, 0:8, 0:11, 0:13, 0:14, 2:5-2:7, 2:10, 2:12, 3:38-3:44, 1:20, 1:37, 2:20, 3:66, 0:16, 0:17), run as
// the player runs it: Kakao login, first-install download, UI load, session and game login, creation, the room.
public class StartTests : GameTest
{
	// Runs the player until the condition holds (at most the given seconds of game time).
	static bool Until(Func<bool> done, float seconds = 60f)
	{
		for (float t = 0f; t < seconds && !done(); t += 5 * EngineLoop.FrameTime) Player.Frames(5);
		return done();
	}

	static bool Shown(string name) { return Player.Find(name) != null; }

	// Launch, agreement, Kakao login, the download with the prologue clicked through, up to the father-type screen.
	void ToCreation()
	{
		Player.Boot(dataDir);
		Assert.True(Until(() => Shown("KakaoLogin")));
		Player.Click("AgreeCheck");
		Player.Click("KakaoLogin");
		Assert.True(Until(() => AssetBundleManager.Instance != null && Managers.table != null && !AssetBundleManager.Instance.loadingEnable));
		Player.Click("Prologue_1");
		Player.Click("Prologue_2");
		Player.Click("Prologue_3");
		Assert.True(Until(() => Shown("NGPrefer(Clone)/Select")));
	}

	// Names are the world's: each test's family and daughter get their own (the tests share one server).
	string Family { get { return "김" + dataDir.Substring(dataDir.Length - 4); } }
	string Daughter { get { return "올리브" + dataDir.Substring(dataDir.Length - 4); } }
	string Her { get { return "StatusRank_userName \"" + Daughter + "\""; } }

	static void Answer(string input, string text)
	{
		Player.Type(input, text);
		Player.Click("CreateOK");
	}

	[Fact]
	public void NewPlayerCreatesHerDaughterAndComesBackStraightToHerRoom()
	{
		ToCreation();
		Player.Click("Select");
		Assert.True(Until(() => Shown("MessageBox(Clone)/OK"), 2f));
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Shown("FamilyNameInput"), 2f));
		Answer("FamilyNameInput", Family);
		Assert.True(Until(() => Shown("ChildNameInput"), 5f));
		Answer("ChildNameInput", Daughter);
		Assert.True(Until(() => Shown("BirthMonth"), 5f));
		Player.Type("BirthMonth", "3");
		Answer("BirthDay", "15");
		Assert.True(Until(() => Shown("001여왕"), 5f));
		Player.Click("001여왕");
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Player.Show().Contains(Her), 20f));
		string screen = Player.Show();
		Assert.Contains("StatusStar_name \"물고기자리\"", screen);
		Assert.Contains("OtherBodyText \"130Cm 30Kg\"", screen);
		Assert.Matches("Label \"체력\"\\s+Value \"30\"", screen);
		Account account = Player.server.world.accounts[KakaoJavaSide.UserId];
		Assert.Equal(Family, account.info.szCFamilyName);
		Assert.Equal(1, account.info.nTargetEnding);

		Player.Boot(dataDir);
		Assert.True(Until(() => Managers.Procedure != null && Managers.Procedure.CurrentStateType == typeof(GameRoom) && Player.Show().Contains(Her)));
		Assert.False(Managers.Procedure.PreStateType == typeof(GameCreate));
		Assert.Equal(Daughter, Player.server.world.accounts[KakaoJavaSide.UserId].info.childName);
	}

	[Fact]
	public void SessionLoginReachesTheGameServerAddress()
	{
		ToCreation();
		Assert.Equal("127.0.0.1", Managers.Packet.szIP_SS);
		Assert.Equal(Player.server.GamePort, Managers.Packet.nPort_SS);
		Assert.Equal(typeof(GameCreate), Managers.Procedure.CurrentStateType);
		Assert.Null(Player.server.world.accounts[SessionLogin.ID].info);
	}

	[Fact]
	public void LoginWithoutTheAgreementIsRefused()
	{
		string alert = null;
		Player.Boot(dataDir);
		Application.RegisterLogCallback((text, stack, type) => { if (text.StartsWith("[alert]")) alert = text; });
		Assert.True(Until(() => Shown("KakaoLogin")));
		Player.Click("KakaoLogin");
		Player.Wait(3f);
		Assert.Equal("[alert] 동의 체크를 확인해 주세요", alert);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("Agreement"));
		Assert.Equal("PM_Kakao", Application.loadedLevelName);
		Assert.True(Shown("KakaoLogin"));
	}

	[Fact]
	public void AClientBelowTheMinimumVersionIsSentToTheStore()
	{
		string bundles = Path.Combine(dataDir, "web", "PrincessMakerAndroid", "adreno", "AssetBundles", "AssetBundleDatabase");
		Directory.CreateDirectory(bundles);
		File.WriteAllText(Path.Combine(bundles, "list.xml"), "<AssetBundles ClientMinVer=\"" + (AssetBundleManager.CLIENT_VERSION_ANDROID + 1) + "\" ResourceVer=\"1\"/>");
		File.WriteAllText(Path.Combine(bundles, "listInfo_xml.assetbundle"), "listInfo_xml\t" + Path.Combine(bundles, "list.xml"));
		Application.lastOpenedURL = null;
		Player.Boot(dataDir);
		ConfigMgr.SetString("WebAddress", new Uri(Path.Combine(dataDir, "web")).AbsoluteUri);
		ConfigMgr.ReadConfig();
		Assert.True(Until(() => Shown("KakaoLogin")));
		Player.Click("AgreeCheck");
		Player.Click("KakaoLogin");
		Assert.True(Until(() => Application.lastOpenedURL != null, 10f));		// the update notice opens the store (then quits)
		Assert.Equal(URLData.urlGoogleDownload, Application.lastOpenedURL);
		Assert.True(Shown("NGLogin(Clone)/Login") && !Shown("Menu"));
		Assert.False(Directory.Exists(Path.Combine(dataDir, "ZIP")));
	}

	[Fact]
	public void AnEmptyNameIsRefusedAtCreation()
	{
		ToCreation();
		Player.Click("Select");
		Assert.True(Until(() => Shown("MessageBox(Clone)/OK"), 2f));
		Player.Click("MessageBox(Clone)/OK");
		Assert.True(Until(() => Shown("FamilyNameInput"), 2f));
		Answer("FamilyNameInput", "  ");
		Player.Wait(1f);
		Assert.Contains("Text \"이름을 입력해 주세요.\"", Player.Show());
		Player.Click("MessageBox(Clone)/OK");
		Player.Wait(1f);
		Assert.True(Shown("FamilyNameInput"));
		Assert.False(Shown("ChildNameInput"));
	}
}
