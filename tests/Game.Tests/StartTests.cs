/*
 * Launches the game client from nothing through the Player harness and checks each step of the
 * start: the login screen and its agreement, the asset download, creation and the room. It also
 * checks the web-driven notices, pop-ups, patches and the exit pop-up. Boot clears the static
 * Application flags that the assertions read, and when the test has published its own web copy it
 * points the client's config at that server, so a Publish takes effect at the next Boot.
 * ToCreation and ToRoom build on Login, so each test starts from the screen it needs. Dispose
 * stops the test's own server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The start (2:1, 2:2, 0:8, 0:11, 0:13, 0:14, 2:5-2:7, 2:10-2:13, 3:38-3:45, 1:20, 1:37, 2:20, 3:66, 0:16, 0:17, 0:12, 0:19),
// run as the player runs it: Kakao login, first-install download, UI load, session and game login, creation, the room.
public class StartTests : GameTest
{
	// This test's own web server (a changed copy of the game's web folder), else the one the player starts.
	Web site;
	/// <summary>
	/// The port is the test's own server when one was published, otherwise the player's server
	/// WebPort.
	/// </summary>
	string WebAddress { get { return "http://127.0.0.1:" + (site != null ? site.port : Player.server.WebPort); } }

	void Boot()
	{
		// Clearing these flags makes the assertions see only what this boot opened or requested.
		Application.quitRequested = false;
		Application.lastOpenedURL = null;
		Player.Boot(dataDir);
		// Without a published site the client keeps its default web address.
		if (site == null) return;
		// The address is written and the config read again, so the client uses it from this boot
		// on.
		ConfigMgr.SetString("WebAddress", WebAddress);
		ConfigMgr.ReadConfig();
	}

	// Publishes changed web content for this test: the game's web folder copied, changed, and served on its own port.
	void Publish(Action<string> change)
	{
		string from = Path.Combine(Application.dataPath, "Data", "Web"), web = Path.Combine(dataDir, "site", "Data", "Web");
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			// GetRelativePath keeps each file's folder structure under the copy.
			string to = Path.Combine(web, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		// The change is applied to the copy, so the game's own web folder is left untouched.
		change(web);
		site = new Web(Path.Combine(dataDir, "site"), 0);
	}

	/// <summary>
	/// ListInfo is built on Bundles, so it points at the list bundle inside the same asset-bundle
	/// folder.
	/// </summary>
	const string Bundles = "PrincessMakerAndroid/adreno/AssetBundles/", ListInfo = Bundles + "AssetBundleDatabase/listInfo_xml.assetbundle";

	// A bundle (as the stand-in reads one: asset name, tab, file) holding one text asset.
	static void Bundle(string bundle, string asset, string text)
	{
		File.WriteAllText(bundle + ".txt", text);
		// For example, Bundle("x/a.assetbundle", "a", text) writes text to x/a.assetbundle.txt and
		// the line "a" tab "x/a.assetbundle.txt" to x/a.assetbundle.
		File.WriteAllText(bundle, asset + "\t" + bundle + ".txt");
	}

	// A web pop-up list (notices, marketing pop-ups) whose entries run from yesterday to tomorrow: version, type, message, link.
	static string Popups(string tag, params string[][] entries)
	{
		// The start and end are formatted as yyyyMMddHHmm a day either side of now, so each entry
		// is current when the client checks.
		string xml = "<ROOT>", from = DateTime.Now.AddDays(-1).ToString("yyyyMMddHHmm"), to = DateTime.Now.AddDays(1).ToString("yyyyMMddHHmm");
		for (int i = 0; i < entries.Length; i++)
			xml += string.Format("<{0}><VERSION>{1}</VERSION><FLAG>1</FLAG><TYPE>{2}</TYPE><NO>{3}</NO><DATESTART>{4}</DATESTART><DATEEND>{5}</DATEEND><MESSAGE>{6}</MESSAGE><LINK>{7}</LINK></{0}>",
				tag, entries[i][0], entries[i][1], i + 1, from, to, System.Security.SecurityElement.Escape(entries[i][2]), entries[i][3]);
		return xml + "</ROOT>";
	}

	public override void Dispose()
	{
		// A published site is stopped before the base cleanup.
		if (site != null) site.Stop();
		base.Dispose();
	}

	void Login()
	{
		Boot();
		Assert.True(Until(() => Shown("KakaoLogin")));
		// The agreement is ticked before the login; without it the login is refused, as
		// LoginWithoutTheAgreementIsRefused shows.
		Player.Click("AgreeCheck");
		Player.Click("KakaoLogin");
	}

	// Launch, agreement, Kakao login, the download with the prologue clicked through, up to the father-type screen.
	void ToCreation()
	{
		Login();
		// The prologue clicks wait until the bundles and tables are loaded and loading has ended.
		Assert.True(Until(() => AssetBundleManager.Instance != null && Managers.table != null && !AssetBundleManager.Instance.loadingEnable));
		Player.Click("Prologue_1");
		Player.Click("Prologue_2");
		Player.Click("Prologue_3");
		Assert.True(Until(() => Shown("NGPrefer(Clone)/Select")));
	}

	// Names are the world's: each test's family and daughter get their own (the tests share one server).
	string Family { get { return "김" + dataDir.Substring(dataDir.Length - 4); } }
	string Daughter { get { return "올리브" + dataDir.Substring(dataDir.Length - 4); } }
	/// <summary>
	/// Her is the line the screen dump holds for the daughter's name, used to recognize her room.
	/// </summary>
	string Her { get { return "StatusRank_userName \"" + Daughter + "\""; } }

	static void Answer(string input, string text)
	{
		Player.Type(input, text);
		Player.Click("CreateOK");
	}

	// A fresh player (a new Kakao user) through creation: father type, family and daughter names, birthday, the hope the
	// tutorial offers; then her room (with the tutorial done: the game launched again into it).
	void ToRoom(bool tutorialDone = false)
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
		Assert.True(Until(() => Shown("000아직 정하지 않음"), 5f));
		Player.Click("000아직 정하지 않음");		// the tutorial's hope: the worker is her ending for now
		// The room counts as reached only when the procedure is in GameRoom and her name is on
		// screen, within 20 seconds.
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Player.Show().Contains(Her), 20f));
		if (!tutorialDone) return;
		// Setting the tutorial step on the server before booting again brings the client straight
		// into a room past the tutorial.
		Player.server.world.accounts[KakaoJavaSide.UserId].info.byTutorialStep = 10;
		Boot();
		Assert.True(Until(() => Managers.Procedure != null && Managers.Procedure.CurrentStateType == typeof(GameRoom) && Player.Show().Contains(Her)));
	}

	[Fact]
	public void NewPlayerCreatesHerDaughterAndComesBackStraightToHerRoom()
	{
		ToRoom();
		string screen = Player.Show();
		// A 15 March birthday gives the star sign, and the screen also shows her starting height,
		// weight and stamina of 30.
		Assert.Contains("StatusStar_name \"물고기자리\"", screen);
		Assert.Contains("OtherBodyText \"130Cm 30Kg\"", screen);
		Assert.Matches("Label \"체력\"\\s+Value \"30\"", screen);
		Account account = Player.server.world.accounts[KakaoJavaSide.UserId];
		Assert.Equal(Family, account.info.szCFamilyName);
		// The hope picked during creation is stored as 4, both as the target ending and as the
		// chosen hope.
		Assert.Equal(new[] { 4, 4 }, new[] { account.info.nTargetEnding, account.info.byHopeSelect });

		Player.Boot(dataDir);
		Assert.True(Until(() => Managers.Procedure != null && Managers.Procedure.CurrentStateType == typeof(GameRoom) && Player.Show().Contains(Her)));
		// The relaunch did not pass through creation on its way to the room.
		Assert.False(Managers.Procedure.PreStateType == typeof(GameCreate));
		Assert.Equal(Daughter, Player.server.world.accounts[KakaoJavaSide.UserId].info.childName);
		Assert.True(Until(() => !AssetBundleManager.Instance.loadingEnable, 10f));	// the relaunch's loading ends once its movie is over
	}

	[Fact]
	public void SessionLoginReachesTheGameServerAddress()
	{
		ToCreation();
		Assert.Equal("127.0.0.1", Managers.Packet.szIP_SS);
		Assert.Equal(Player.server.GamePort, Managers.Packet.nPort_SS);
		Assert.Equal(typeof(GameCreate), Managers.Procedure.CurrentStateType);
		// Before creation the session account has no info.
		Assert.Null(Player.server.world.accounts[SessionLogin.ID].info);
	}

	[Fact]
	public void LoginWithoutTheAgreementIsRefused()
	{
		string alert = null;
		Player.Boot(dataDir);
		// Alerts arrive as log lines starting with "[alert]", so the callback keeps the last one.
		Application.RegisterLogCallback((text, stack, type) => { if (text.StartsWith("[alert]")) alert = text; });
		Assert.True(Until(() => Shown("KakaoLogin")));
		Player.Click("KakaoLogin");
		Player.Wait(3f);
		Assert.Equal("[alert] 동의 체크를 확인해 주세요", alert);
		// The refusal leaves the agreement preference empty and the login scene loaded.
		Assert.Equal(string.Empty, PlayerPrefs.GetString("Agreement"));
		Assert.Equal("PM_Kakao", Application.loadedLevelName);
		Assert.True(Shown("KakaoLogin"));
	}

	[Fact]
	public void AClientBelowTheMinimumVersionIsSentToTheStore()
	{
		// ClientMinVer is set one above the client's version, so this client is below the minimum.
		Publish(web => Bundle(Path.Combine(web, ListInfo), "listInfo_xml", "<AssetBundles ClientMinVer=\"" + (AssetBundleManager.CLIENT_VERSION_ANDROID + 1) + "\" ResourceVer=\"1\"/>"));
		Login();
		Assert.True(Until(() => Application.lastOpenedURL != null, 10f));		// the update notice opens the store (then quits)
		Assert.Equal(URLData.urlGoogleDownload, Application.lastOpenedURL);
		Assert.True(Shown("NGLogin(Clone)/Login") && !Shown("Menu"));
		// No ZIP folder means nothing was downloaded before the store opened.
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
		// A family name made only of spaces is refused as empty.
		Answer("FamilyNameInput", "  ");
		Player.Wait(1f);
		Assert.Contains("Text \"이름을 입력해 주세요.\"", Player.Show());
		Player.Click("MessageBox(Clone)/OK");
		Player.Wait(1f);
		Assert.True(Shown("FamilyNameInput"));
		Assert.False(Shown("ChildNameInput"));
	}

	[Fact]
	public void TheBackButtonOpensTheExitPopupThatPagesTheEventBannersAndQuits()
	{
		ToCreation();
		Player.Key("Escape");
		Player.Frames(1);
		// The exit pop-up shows the first of two banners.
		Assert.Contains("Number \"1 / 2\"", Player.Show());
		Player.Click("NGExitGame(Clone)/Next");
		Assert.Contains("Number \"2 / 2\"", Player.Show());
		Player.Click("NGExitGame(Clone)/Banner");
		Assert.Equal(WebAddress + "/event/2.page", Application.lastOpenedURL);		// the banner's link in the device's web view
		Player.Click("NGExitGame(Clone)/Cancel");
		Assert.False(Shown("NGExitGame(Clone)/Exit"));

		// Exit ends the app's process: the player program, launched on this device's folder, stops at the click.
		var player = Process.Start(new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, OperatingSystem.IsWindows() ? "Player.exe" : "Player"))
			{ ArgumentList = { "--data", dataDir }, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true });
		player.BeginErrorReadLine();
		// The commands are fed as a script on standard input, one per line.
		player.StandardInput.Write("wait 20\nkey Escape\nframes 1\nshow\nclick NGExitGame(Clone)/Exit\nshow\n");
		player.StandardInput.Close();
		string output = player.StandardOutput.ReadToEnd();
		player.WaitForExit();
		Assert.Contains("Number \"1 / 2\"", output);
		// The regex counts lines holding only "."; a single match means the second show did not
		// run, so the process stopped at Exit.
		Assert.Single(Regex.Matches(output, "^\\.$", RegexOptions.Multiline));		// the second "show" never ran
	}

	[Fact]
	public void LogoutClearsTheAgreementsAndDisconnectsBackToTheLogin()
	{
		ToRoom(tutorialDone: true);
		Player.Click("Buttons/System");
		Player.Click("NGOption(Clone)/Logout");
		Player.Click("NGOption(Clone)/Dlg/Ok");
		Assert.False(Managers.Packet.ConnectedSocket2(1));
		// Both agreements are cleared, so the next login needs AgreeCheck again.
		Assert.Equal(string.Empty, PlayerPrefs.GetString("Agreement") + PlayerPrefs.GetString("GpsAgreement"));
		Assert.True(Until(() => Shown("KakaoLogin"), 10f));
		Player.Click("AgreeCheck");
		Player.Click("KakaoLogin");
		// Logging in again brings the same account back into her room.
		Assert.True(Until(() => Managers.Procedure.CurrentStateType == typeof(GameRoom) && Player.Show().Contains(Her)));
	}

	[Fact]
	public void TheTermsOpenInAWebViewThatComesBackWhenTheAppResumes()
	{
		Boot();
		Assert.True(Until(() => Shown("KakaoLogin")));
		Player.Click("AgreeText");
		string terms = "<web " + WebAddress + "/common_lib/pm_rule.page>";
		Assert.Contains(terms, Player.Show());
		// Pausing the app removes the web view from the screen, and resuming brings the same terms
		// page back.
		Player.Pause(true);
		Assert.DoesNotContain("<web ", Player.Show());
		Player.Pause(false);
		Player.Wait(1f);
		Assert.Contains(terms, Player.Show());
		Player.Click("AgreeWeb/Close");
		Assert.DoesNotContain("<web ", Player.Show());
	}

	[Fact]
	public void TheRoomsEventButtonOpensTheEventPageThatTheBackButtonCloses()
	{
		ToRoom();
		Player.Wait(1.5f);		// the menu takes clicks a second after it shows
		Player.Click("RoomMenu(Clone)/Event");
		Assert.Contains("<web " + WebAddress + "/common_gamejs/princess_notice.page>", Player.Show());
		Player.Key("Escape");
		// Escape closes only the web view; neither its title bar nor the exit pop-up is left
		// showing.
		Assert.DoesNotContain("<web ", Player.Show());
		Assert.False(Shown("InlineWeb(Clone)/TitleBar") || Shown("NGExitGame(Clone)/Exit"));
	}

	[Fact]
	public void ABundleChangedInThePatchListIsDownloadedAgain()
	{
		ToCreation();
		Publish(web =>
		{
			// A "Patched" entry is appended to the copied NGPrefab bundle, so a downloaded copy
			// can be told apart from the old one.
			File.AppendAllText(Path.Combine(web, Bundles + "NGPrefab.assetbundle"), "\nPatched\tData/Resources/Data/NGPrefab/NGPrefab/MessageBox.view");
			string list = File.ReadAllText(Path.Combine(web, Bundles + "AssetBundleDatabase/listInfo.xml"));
			// The list raises ResourceVer and NGPrefab's version from 1 to 2.
			Bundle(Path.Combine(web, ListInfo), "listInfo_xml", list.Replace("ResourceVer=\"1\"", "ResourceVer=\"2\"").Replace("<NGPrefab size=\"5000\"><Version>1", "<NGPrefab size=\"5000\"><Version>2"));
			// Patch list 2 names NGPrefab as the bundle to fetch again.
			Bundle(Path.Combine(web, Bundles + "AssetBundleDatabase/patchlist_2_txt.assetbundle"), "patchlist_2_txt", "AssetBundles/NGPrefab.assetbundle");
		});
		Boot();
		Assert.True(Until(() => Shown("NGPrefer(Clone)/Select")));
		// The device's copy of the bundle now holds the patch, and the stored resource version is
		// 2.
		Assert.Contains("Patched", File.ReadAllText(Path.Combine(dataDir, "AssetBundles", "NGPrefab.assetbundle")));
		Assert.Equal(2, ConfigMgr.GetInt("PMMResourceVer"));
	}

	[Fact]
	public void AWebNoticeHoldsTheStartAndOpensItsLink()
	{
		Publish(web => File.WriteAllText(Path.Combine(web, "common_gamejs", "princess_mobile_notice_popup_new.xml"),
			Popups("NOTICE", new[] { "n7", "3", "서버 점검 중입니다.<BR>잠시 후에 접속해 주세요.", "http://127.0.0.1/notice/7.page" })));
		Login();
		Assert.True(Until(() => Shown("Notice/Type02/Link"), 10f));
		// The escaped <BR> in the message is shown as a line break.
		Assert.Contains("Message \"서버 점검 중입니다.\\n잠시 후에 접속해 주세요.\"", Player.Show());
		Player.Click("Notice/Type02/Link");
		Assert.Equal("http://127.0.0.1/notice/7.page", Application.lastOpenedURL);
		Player.Wait(2f);
		// While the notice holds the start, nothing is downloaded.
		Assert.False(Directory.Exists(Path.Combine(dataDir, "ZIP")));		// nothing is downloaded meanwhile
	}

	[Fact]
	public void TheDaysMarketingPopupsArePagedAndATickedOneRestsForTheDay()
	{
		Publish(web => File.WriteAllText(Path.Combine(web, "common_gamejs", "princess_popup.xml"),
			Popups("POPUP", new[] { "m1", "0", "", "event/spring" }, new[] { "m2", "0", "", "event/summer" })));
		ToCreation();
		string page = "<web " + WebAddress + "/common_gamejs/princess_popup.page?version=";
		Assert.Contains(page + "m1&link=event/spring>", Player.Show());
		// Ticking CheckBG before closing the first pop-up rests it for the day, which is saved as
		// "m1|1" in pmoconfigweb.config.
		Player.Click("MenuBar/CheckBG");
		Player.Click("MenuBar/Close");
		Assert.Contains(page + "m2&link=event/summer>", Player.Show());
		Player.Click("MenuBar/Close");
		// After the second pop-up closes, no web view is left.
		Assert.DoesNotContain("<web ", Player.Show());
		Assert.Contains("m1|1", File.ReadAllLines(Path.Combine(dataDir, "pmoconfigweb.config")));
	}

	[Fact]
	public void WithTheLocationOffTheGpsToggleAsksForTheSettingsAndIsUntickedOnCancel()
	{
		ToRoom(tutorialDone: true);
		// The location is turned off for this test only, and finally turns it back on and resets
		// isEnabledByUser.
		KakaoJavaSide.gpsOn = false;
		try
		{
			Player.Wait(1f);					// the room menu takes no tap in its first second (SafeTime)
			Player.Click("RoomMenu(Clone)/Friend");
			Player.Wait(1f);
			Player.Click("FriendInfo(Clone)/TabRecommend");
			Player.Wait(1f);
			Player.Click("Recommend/GPS");
			Player.Wait(1f);
			// With the location off, the toggle asks for the settings with game text 15029, and
			// Cancel leaves the toggle off.
			Assert.Contains("Text \"" + GameText(15029) + "\"", Player.Show());
			Player.Click("MessageBox(Clone)/Cancel");
			Assert.Contains("GPS (off)", Player.Show());
			Application.platform = RuntimePlatform.IPhonePlayer;		// on an iPhone with the location on, the toggle offers to share it
			Input.location.isEnabledByUser = true;
			Player.Click("Recommend/GPS");
			Player.Wait(1f);
			// On the iPhone path with the location on, the toggle asks to share it with game text
			// 20066.
			Assert.Contains("Text \"" + GameText(20066) + "\"", Player.Show());
		}
		finally { KakaoJavaSide.gpsOn = true; Input.location.isEnabledByUser = false; }
	}
}
