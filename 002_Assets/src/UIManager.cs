/*
 * Builds and switches the game's NGUI screens. Panel prefabs come from an asset bundle, or from
 * Resources in the Windows editor. SetUIProperties instantiates each one under the UI camera,
 * wires it into its public ng* field, gives it a depth band through SetPanelDepth and caches it in
 * dicLoadedUI. At startup the end of the movie triggers LoadNGPrefab, which preloads the panels
 * while the bundle is open and then unloads it. Later loads go through the asynchronous bundle
 * loader and are counted in LoadLeft, so SetState waits for them and OnLoadDone fires when the
 * count returns to zero. SetState hides the old game state's menus and shows or loads the new
 * one's, and Update keeps the room and field menus hidden while a UI dialog is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reached through Inst. SetUIProperties fills each ng* field below when that panel's prefab is
/// instantiated, so a field stays null until its prefab has loaded, and most code here null-checks
/// before use.
/// </summary>
public class UIManager : MonoBehaviour
{
	/// <summary>
	/// The order sets each panel's depth band: SetPanelDepth adds value × 1000 to every UIPanel
	/// depth, so Status (5) lands at 5000 and up and MessageBox (67) at 67000 and up, drawing above
	/// lower-valued panels. Members after TYPE_END are skipped by SetPanelDepth and keep their
	/// prefab depths, so inserting a member before TYPE_END shifts every later band.
	/// </summary>
	public enum NGType
	{
		TYPE_START,
		EmptyCollider,
		PetSNG,
		PetSNGMenu,
		PetStatus,
		Status,
		Buff,
		FieldMenu,
		FriendMenu,
		HouseMenu,
		RoomMenu,
		TownMenu,
		HelpOut,
		Hope,
		EndingSeq,
		Album,
		Battle,
		Emotion,
		FamilyIInfo,
		Mail,
		MailSend,
		Option,
		Credit,
		Quest,
		Chatting,
		PetSNGDialog,
		PetHelpList,
		PetPanel,
		Pet,
		MonthlySchedule,
		Friend,
		Festival,
		FestivalSubject,
		ScheduleResult,
		EndingResult,
		EndRank,
		HopeGuide,
		StatusDetail,
		TownChurch,
		TownHospital,
		TownRestaurant,
		EndingCollider,
		EventFade,
		EventBG,
		Dialog,
		RewardBox,
		Shop,
		FriendInfo,
		GuestBook,
		Storage,
		Roulette,
		ScheduleMiniGame,
		ScheduleFriend,
		SchedulePopup,
		ScheduleNotice,
		PetPosition,
		Pester,
		HolyGround,
		MonthlyResult,
		SpecialPurchase,
		Reward,
		ShopPopup,
		MarketingEvent,
		EndDirect,
		Tutorial,
		ExitGame,
		Connect,
		MessageBox,
		InlineWeb,
		TYPE_END,
		Minimap,
		RoomInput,
		Customizing,
		NGPrefer,
		NGCreate,
		SendButton,
		ChangingAppearance,
		NGAniRepeatPlayer
	}

	/// <summary>
	/// Receives the game state type once pending UI loads finish; the static constructor binds it
	/// to OnLoadDone.
	/// </summary>
	private delegate void LoadDone(Type newState);

	/// <summary>
	/// Cached singleton, filled lazily by Inst.
	/// </summary>
	private static UIManager instance;

	/// <summary>
	/// Startup movie; DestoryMovie destroys it and clears this field.
	/// </summary>
	public MoviePlayer moviePlayer;

	[HideInInspector]
	public Transform camTransform;

	[HideInInspector]
	public UICamera uiCamera;

	[HideInInspector]
	public NGEmptyCollider ngEmptyCollider;

	[HideInInspector]
	public NGEndingCollider ngEndingCollider;

	[HideInInspector]
	public NGBlank ngBlank;

	[HideInInspector]
	public NGMessageBox ngMessageBox;

	[HideInInspector]
	public NGMailSend ngMailSend;

	[HideInInspector]
	public NGFriendInfo ngFriendInfo;

	[HideInInspector]
	public NGShop ngShop;

	[HideInInspector]
	public NGShopPopup ngShopPopup;

	[HideInInspector]
	public NGStorage ngStorage;

	[HideInInspector]
	public NGChatting ngChatting;

	[HideInInspector]
	public NGPanelQuest ngQuest;

	[HideInInspector]
	public NGMonthlySchedule ngMonthlySchedule;

	[HideInInspector]
	public NGStatus ngStatus;

	[HideInInspector]
	public NGBuff ngBuff;

	[HideInInspector]
	public NGRoomMenu ngRoomMenu;

	[HideInInspector]
	public NGFriendMenu ngFriendMenu;

	[HideInInspector]
	public NGFieldMenu ngFieldMenu;

	[HideInInspector]
	public NGTownMenu ngTownMenu;

	[HideInInspector]
	public NGBattle ngBattle;

	[HideInInspector]
	public NGFamilyInfo ngFamilyIInfo;

	[HideInInspector]
	public NGStatusDetail ngStatusDetail;

	[HideInInspector]
	public NGGuestBook ngGuestBook;

	/// <summary>
	/// Hidden template minimap; CopyMinimapNGUI clones it into ngMinimap.
	/// </summary>
	[HideInInspector]
	public NGMinimap ngMinimap_Base;

	[HideInInspector]
	public NGMinimap ngMinimap;

	[HideInInspector]
	public NGEmotion ngEmotion;

	[HideInInspector]
	public NGFriend ngFriend;

	[HideInInspector]
	public NGHouseMenu ngHouseMenu;

	[HideInInspector]
	public NGOption ngOption;

	[HideInInspector]
	public NGScheduleResult ngScheduleResult;

	[HideInInspector]
	public NGHope ngHope;

	[HideInInspector]
	public NGEventFade ngEventFade;

	[HideInInspector]
	public NGLogin ngLogin;

	[HideInInspector]
	public NGIntro ngIntro;

	[HideInInspector]
	public NGIntroMarketing ngIntroMarketing;

	[HideInInspector]
	public NGInlineWeb ngInlineWeb;

	[HideInInspector]
	public NGPrologueManager ngPrologueManager;

	[HideInInspector]
	public NGDialogBG ngDialogBG;

	[HideInInspector]
	public NGRoomInput ngRoomInput;

	[HideInInspector]
	public NGEndingResult ngEndingResult;

	[HideInInspector]
	public NGReward ngReward;

	[HideInInspector]
	public NGPetPanel ngPetPanel;

	[HideInInspector]
	public NGPet ngPetItem;

	[HideInInspector]
	public NGPetPosition ngPetPosition;

	[HideInInspector]
	public NGPetSNG ngPetSNG;

	[HideInInspector]
	public NGPetSNGDialog ngPetSNGDialog;

	[HideInInspector]
	public NGPetSNGMenu ngPetSNGMenu;

	[HideInInspector]
	public NGPetStatus ngPetStatus;

	[HideInInspector]
	public NGPetHelpList ngPetHelpList;

	[HideInInspector]
	public NGCustomizing ngCustomizing;

	[HideInInspector]
	public NGMonthlyResult ngMonthlyResult;

	[HideInInspector]
	public NGRewardBox ngRewardBox;

	[HideInInspector]
	public NGPrefer ngPrefer;

	[HideInInspector]
	public NGRoulette ngRoulette;

	[HideInInspector]
	public NGMail ngMail;

	[HideInInspector]
	public NGScheduleMiniGame ngScheduleMiniGame;

	[HideInInspector]
	public NGScheduleFriend ngScheduleFriend;

	[HideInInspector]
	public NGSchedulePopup ngSchedulePopup;

	[HideInInspector]
	public NGScheduleNotice ngScheduleNotice;

	[HideInInspector]
	public NGAlbum ngAlbum;

	[HideInInspector]
	public NGCreate ngCreate;

	[HideInInspector]
	public NGMarketingEvent ngMarketingEvent;

	[HideInInspector]
	public NGFestival ngFestival;

	[HideInInspector]
	public NGFestivalSubject ngFestivalSubject;

	[HideInInspector]
	public NGEndingSeq ngEndingSeq;

	[HideInInspector]
	public NGHopeGuide ngHopeGuide;

	[HideInInspector]
	public NGEndDirect ngEndDirect;

	[HideInInspector]
	public NGEndingRank ngEndingRank;

	[HideInInspector]
	public NGConnect ngConnect;

	[HideInInspector]
	public NGSendButton ngSendButton;

	[HideInInspector]
	public ChangingAppearance ngChangingAppearance;

	[HideInInspector]
	public NGDialog ngDialog;

	[HideInInspector]
	public NGPester ngPester;

	[HideInInspector]
	public NGTutorial ngTutorial;

	[HideInInspector]
	public NGHelpOut ngHelpOut;

	[HideInInspector]
	public NGExitGame ngExitGame;

	[HideInInspector]
	public NGTownChurch ngTownChurch;

	[HideInInspector]
	public NGTownHospital ngTownHospital;

	[HideInInspector]
	public NGTownRestaurant ngTownRestaurant;

	[HideInInspector]
	public HolyGround ngHolyGround;

	[HideInInspector]
	public SpecialPurchase ngSpecialPurchase;

	[HideInInspector]
	public NGAniRepeatPlayer ngAniRepeatPlayer;

	[HideInInspector]
	public NGCredit ngCredit;

	/// <summary>
	/// Game state type last applied by SetState; it decides which menus get hidden on the next
	/// switch and is passed to OnLoadDone when asynchronous loads finish.
	/// </summary>
	private Type curState;

	public bool bEndingSequences;

	public bool bUIResourceLoaded;

	public bool bIntroWeb;

	public bool bIntroMarketingWeb;

	public bool bPrologueFirstPlay;

	/// <summary>
	/// Indexed by (int)NGType in ShowUI. A true entry marks a panel that hides the HUD while open,
	/// so the list must reach the highest type ShowUI is called with.
	/// </summary>
	private List<bool> fullModeList = new List<bool>();

	/// <summary>
	/// For each full-mode panel, the HUD pieces that ShowUI hid on open, so exactly those are
	/// restored on close; ShowUI ignores any type without a key here.
	/// </summary>
	private Dictionary<NGType, List<NGType>> fullModeDeactive = new Dictionary<NGType, List<NGType>>();

	/// <summary>
	/// Latest instance per prefab name (last path segment). LoadFromPreLoad uses it to reuse a
	/// panel instead of instantiating again, and SetPanelDepth uses it to avoid adding the depth
	/// offset twice.
	/// </summary>
	private Dictionary<string, GameObject> dicLoadedUI = new Dictionary<string, GameObject>();

	/// <summary>
	/// Non-null only between a successful LoadUIRes and the end of LoadNGPrefab; while set, panel
	/// loads are synchronous, afterwards they go through the asynchronous loader.
	/// </summary>
	private AssetBundle uiAssetBundle;

	private string uiBundleName = "NGPrefab";

	/// <summary>
	/// Prefix of the Resources path in the Windows editor and of the bundle object paths.
	/// </summary>
	private string bundleBaseDir = "Data/NGPrefab/NGPrefab/";

	/// <summary>
	/// Value QualitySettings.vSyncCount returns to when the movie is destroyed.
	/// </summary>
	private int vSync;

	private UniWebView _webView;

	/// <summary>
	/// Count of asynchronous panel loads still pending, shared by every load path: each request
	/// increments it, funcLoad decrements it, and isLoadDone is true only at zero.
	/// </summary>
	private static int LoadLeft;

	private static LoadDone funcLoadDone;

	public bool bShowUI;

	/// <summary>
	/// Last seen Managers.uiDialog.active, so Update reacts only when it changes.
	/// </summary>
	private bool uiDialogActive;

	/// <summary>
	/// Searches the scene for a UIManager on first access. FindObjectOfType returns null when none
	/// exists, so the search repeats on later accesses until one is found.
	/// </summary>
	public static UIManager Inst
	{
		get
		{
			if (instance == null)
			{
				instance = (UIManager)UnityEngine.Object.FindObjectOfType(typeof(UIManager));
			}
			return instance;
		}
	}

	/// <summary>
	/// Runs before any static member is used, so funcLoad finds funcLoadDone already bound.
	/// </summary>
	static UIManager()
	{
		LoadLeft = 0;
		funcLoadDone = OnLoadDone;
	}

	public IEnumerator LoadUIRes()
	{
		string assetURL = AssetBundleManager.Instance.GetAssetURL(uiBundleName);
		if (string.IsNullOrEmpty(assetURL))
		{
			yield break;
		}
		string url = "file://" + Application.persistentDataPath + "/" + assetURL;
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			uiAssetBundle = www.assetBundle;
		}
		www.Dispose();
	}

	/// <summary>
	/// Preloads every panel in three groups, yielding one frame after each load to spread the work,
	/// and reports progress steps 1, 2 and 3 to ngIntro. With the bundle open each load is
	/// synchronous; otherwise each one is queued and counted in LoadLeft. MonthlySchedule_Panel is
	/// placed before DayPrefab and the ScheduleItem prefabs because SetUIProperties hands those
	/// templates over only when ngMonthlySchedule already exists.
	/// </summary>
	public IEnumerator LoadNGPrefab()
	{
		bUIResourceLoaded = false;
		string[] firstGroup = new string[]
		{
			"Status_Anchor",
			"ChangingAppearance",
			"Chat_Panel",
			"Shop",
			"Storage",
			"Pet_Panel",
			"EventFade",
			"MarketingEvent",
			"NGCreate",
			"NGPrefer",
			"EmptyCollider",
			"EndingCollider",
			"MonthlySchedule_Panel",
			"Panel_Quest",
			"MessageBox",
			"MailSend",
			"Panel_Battle",
			"Friend",
			"NGOption",
			"DayPrefab",
			"NGDialogBG",
			"ScheduleItem",
			"ScheduleItemRest",
			"ScheduleItemField",
			"Reward",
			"Pet_Item",
			"Pet_Position",
			"Pet_SNG",
			"Pet_SNG_Dialog",
			"Pet_SNGMenu",
			"Pet_HelpList",
			"Pet_Status",
			"NGTutorial",
			"RewardBox",
			"ScheduleFriendAction",
			"NGConnect"
		};
		foreach (string prefabName in firstGroup)
		{
			LoadFromPreLoad(prefabName);
			yield return null;
		}
		ngIntro.SetLoadingInfo(1);
		string[] secondGroup = new string[]
		{
			"GuestBook",
			"FriendInfo",
			"FamilyInfo",
			"NGDialog",
			"RoomInput",
			"RoomMenu",
			"FriendMenu",
			"Emotion",
			"EndingResult_Panel",
			"NGMonthlyResult",
			"Roulette",
			"NGMail_Panel",
			"NGAlbum",
			"StatusDetail_HopeGuide",
			"MonthlySchedule_Popup",
			"EndingRank",
			"NGTownMenu_Panel",
			"SendButton",
			"NGPester",
			"NGHelpOut",
			"ShopPopup",
			"Panel_Town_Church",
			"Panel_Town_Hospital",
			"Panel_Town_Restaurant",
			"InlineWeb"
		};
		foreach (string prefabName in secondGroup)
		{
			LoadFromPreLoad(prefabName);
			yield return null;
		}
		// While the bundle is open, LoadStatusDetail takes the synchronous path and leaves the
		// panel hidden.
		LoadStatusDetail(false);
		yield return null;
		LoadFromPreLoad("SpecialPurchase");
		yield return null;
		LoadFromPreLoad("AniRepeatPlayer");
		yield return null;
		ngIntro.SetLoadingInfo(2);
		string[] thirdGroup = new string[]
		{
			"FieldMenu",
			"HouseMenu",
			"Result",
			"NGScheduleMiniGame",
			"ScheduleNotice",
			"NGHope",
			"NGCharCustom",
			"NGFestival",
			"NGFestivalSubject",
			"Minimap",
			"NGEndingSeq",
			"NGEndDirect",
			"NGExitGame",
			"HolyGround_Panel"
		};
		foreach (string prefabName in thirdGroup)
		{
			LoadFromPreLoad(prefabName);
			yield return null;
		}
		// Unload(false) releases the bundle but keeps the instantiated panels; from here on, any
		// missing panel loads through the asynchronous loader.
		UnloadUIRes();
		bUIResourceLoaded = true;
		if (!Inst.bPrologueFirstPlay)
		{
			Managers.Procedure.StartPMO();
		}
		ngIntro.SetLoadingInfo(3);
	}

	private void UnloadUIRes()
	{
		if (uiAssetBundle == null)
		{
			return;
		}
		uiAssetBundle.Unload(false);
		uiAssetBundle = null;
	}

	/// <summary>
	/// Sets vSyncCount to 2 (one frame per two vertical blanks) while the movie plays, and
	/// DestoryMovie restores the stored value. OnMovieFinished is subscribed here and carries the
	/// rest of startup.
	/// </summary>
	public void StartLoadingMovie()
	{
		if (moviePlayer != null)
		{
			QualitySettings.vSyncCount = 2;
			moviePlayer.gameObject.SetActive(true);
			moviePlayer.onFinished += OnMovieFinished;
			moviePlayer.Play();
		}
	}

	/// <summary>
	/// Continues startup after the movie: removes it, creates the intro marketing panel hidden,
	/// opens it half a second later, switches the intro background and starts LoadNGPrefab. When
	/// Managers.FamilyData.bMemberLeave is set it returns without doing any of this, and the movie
	/// stays in place.
	/// </summary>
	private void OnMovieFinished(MoviePlayer sender)
	{
		if (Managers.FamilyData.bMemberLeave)
		{
			return;
		}
		DestoryMovie();
		bool flag = LoadIntroMarketing();
		// Invoke calls OnIntroMarketing by name, so renaming that method silently breaks this
		// delayed call.
		base.Invoke("OnIntroMarketing", 0.5f);
		ngIntro.ChangeIntroBG(2);
		ngIntro.LoadingInfoStart();
		base.StartCoroutine(Inst.LoadNGPrefab());
	}

	public void OnIntroMarketing()
	{
		if (ngIntroMarketing)
		{
			ngIntroMarketing.OpenMarketing();
		}
	}

	/// <summary>
	/// Does nothing once moviePlayer is null, so repeated calls stop and destroy the movie only
	/// once.
	/// </summary>
	public void DestoryMovie()
	{
		if (moviePlayer != null)
		{
			moviePlayer.Stop();
			UnityEngine.Object.Destroy(moviePlayer.gameObject);
			moviePlayer = null;
			QualitySettings.vSyncCount = vSync;
		}
	}

	/// <summary>
	/// Coroutine that switches the UI to a game state type. It waits frame by frame until no
	/// asynchronous load is pending and returns at once if the state is unchanged. It then hides
	/// the old state's menus, shows or loads the new state's menus and notifies ngStatus through
	/// funcLoadDone. curState is updated last, so the hide branches still see the previous state.
	/// </summary>
	public IEnumerator SetState(Type newState)
	{
		while (!isLoadDone)
		{
			yield return null;
		}
		// Returning here skips every menu change and the status notification.
		if (curState == newState)
		{
			yield break;
		}
		if (ngEmptyCollider != null)
		{
			ngEmptyCollider.ClearCurrentActiveUI();
		}
		Managers.uiDevelop.ChangeTime(newState);
		if (curState == typeof(GameRoom))
		{
			if (ngRoomMenu)
			{
				ngRoomMenu.Show(false);
			}
			if (ngHope)
			{
				ngHope.Show(false);
			}
			if (ngChangingAppearance)
			{
				ngChangingAppearance.Show(false);
			}
			if (ngFestivalSubject)
			{
				ngFestivalSubject.Show(false);
			}
			if (ngHopeGuide)
			{
				ngHopeGuide.Show(false);
			}
			if (ngEmotion)
			{
				ngEmotion.OnUiHide();
			}
		}
		else if (curState == typeof(GameField))
		{
			if (ngFieldMenu != null)
			{
				ngFieldMenu.gameObject.SetActive(false);
			}
		}
		else if (curState == typeof(GameHouse))
		{
			if (ngHouseMenu)
			{
				ngHouseMenu.gameObject.SetActive(false);
			}
		}
		else if (curState == typeof(GameFestival))
		{
			if (ngFestival != null)
			{
				ngFestival.Show(false);
			}
		}
		// Starts this switch's count from zero; any LoadFromPreLoad below that has to go
		// asynchronous increments it again.
		LoadLeft = 0;
		if (newState == typeof(GameRoom))
		{
			if (ngRoomMenu)
			{
				ngRoomMenu.Show(true);
			}
			if (ngRoomInput)
			{
				ngRoomInput.Show(true);
			}
			if (ngCreate)
			{
				ngCreate.Show(false);
			}
		}
		else if (newState == typeof(GameField))
		{
			if (ngFieldMenu != null)
			{
				ngFieldMenu.gameObject.SetActive(true);
			}
			else
			{
				// SetUIProperties leaves a newly loaded FieldMenu inactive.
				LoadFromPreLoad("FieldMenu");
			}
		}
		else if (newState == typeof(GameHouse))
		{
			// In a friend's room the house menu is neither shown nor loaded, but RoomInput is
			// loaded either way.
			if (!Managers.FriendRoomData.bIsFrienRoom)
			{
				if (ngRoomMenu)
				{
					ngRoomMenu.gameObject.SetActive(false);
				}
				if (ngHouseMenu)
				{
					ngHouseMenu.gameObject.SetActive(true);
				}
				else
				{
					LoadFromPreLoad("HouseMenu");
				}
			}
			// When RoomInput is already cached, this re-runs SetUIProperties on the existing
			// instance instead of creating a second one.
			LoadFromPreLoad("RoomInput");
		}
		else if (newState == typeof(GameSchedule))
		{
			LoadFromPreLoad("Result");
			LoadFromPreLoad("NGScheduleMiniGame");
			LoadFromPreLoad("ScheduleNotice");
		}
		else if (newState == typeof(GameCreate))
		{
			LoadFromPreLoad("NGHope");
		}
		else if (newState == typeof(CharacterCustomizing))
		{
			LoadFromPreLoad("NGCharCustom");
		}
		else if (newState == typeof(GameFestival))
		{
			ngFestival.Show(true);
		}
		// Only the GameKingdomFestival to GameRoom switch skips this immediate notification;
		// funcLoad still sends one if an asynchronous load from this switch completes.
		if (curState != typeof(GameKingdomFestival) || newState != typeof(GameRoom))
		{
			funcLoadDone(newState);
		}
		// Runs on every real state change; when leaving GameRoom it follows the OnUiHide call
		// above.
		if (ngEmotion)
		{
			ngEmotion.InitAndHide();
		}
		curState = newState;
	}

	/// <summary>
	/// Destroys the login panel and starts Resources.UnloadUnusedAssets to free its assets; the
	/// returned operation is not awaited.
	/// </summary>
	public void DestroyLogin()
	{
		if (ngLogin != null)
		{
			UnityEngine.Object.Destroy(ngLogin.gameObject);
			ngLogin = null;
			AsyncOperation asyncOperation = Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Tears down the login panel too, then sweeps unused assets again after both panels are gone.
	/// </summary>
	public void DestroyIntro()
	{
		if (ngIntro != null)
		{
			UnityEngine.Object.Destroy(ngIntro.gameObject);
			ngIntro = null;
			DestroyLogin();
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// The panel removes itself through DestroyIM; this method does not destroy its GameObject.
	/// </summary>
	public void DestroyIntroMarketing()
	{
		if (ngIntroMarketing != null)
		{
			ngIntroMarketing.DestroyIM();
			ngIntroMarketing = null;
			AsyncOperation asyncOperation = Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// The login, intro, intro marketing and prologue panels come from Resources rather than the UI
	/// bundle, so they work before LoadUIRes has run. Each loader returns false when its prefab is
	/// missing. They bypass SetUIProperties, so they get no depth band and are not cached in
	/// dicLoadedUI.
	/// </summary>
	public bool LoadLogin()
	{
		UnityEngine.Object prefab = Resources.Load("Data/Loader/NGPrefab/NGLogin");
		if (prefab != null)
		{
			GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
			go.transform.parent = camTransform;
			Inst.ngLogin = go.GetComponent<NGLogin>();
			if (Inst.ngLogin != null)
			{
				Inst.ngLogin.StartLogin();
			}
			SetAnchorCamera(go);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same steps as LoadLogin for the intro panel, which LoadNGPrefab later reports loading
	/// progress to.
	/// </summary>
	public bool LoadIntro()
	{
		UnityEngine.Object prefab = Resources.Load("Data/Loader/NGPrefab/NGIntro");
		if (prefab != null)
		{
			GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
			go.transform.parent = camTransform;
			Inst.ngIntro = go.GetComponent<NGIntro>();
			if (Inst.ngIntro != null)
			{
				Inst.ngIntro.StartIntro();
			}
			SetAnchorCamera(go);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike the other Resources loads, this panel is deactivated right after it starts and gets
	/// no anchor camera here; OnIntroMarketing opens it later.
	/// </summary>
	public bool LoadIntroMarketing()
	{
		UnityEngine.Object prefab = Resources.Load("Data/Loader/NGPrefab/NGIntroMarketing");
		if (prefab != null)
		{
			GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
			go.transform.parent = camTransform;
			Inst.ngIntroMarketing = go.GetComponent<NGIntroMarketing>();
			if (Inst.ngIntroMarketing != null)
			{
				Inst.ngIntroMarketing.StartIntroMarketing();
			}
			go.SetActive(false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same steps as LoadLogin for the prologue panel.
	/// </summary>
	public bool LoadPrologueManager()
	{
		UnityEngine.Object prefab = Resources.Load("Data/Loader/NGPrefab/Panel_Prologue_New");
		if (prefab != null)
		{
			GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
			go.transform.parent = camTransform;
			Inst.ngPrologueManager = go.GetComponent<NGPrologueManager>();
			if (Inst.ngPrologueManager != null)
			{
				Inst.ngPrologueManager.StartPrologue();
			}
			SetAnchorCamera(go);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows or hides FriendInfo, loading it first if needed. While an asynchronous load is in
	/// flight, NGFriendInfo.isLoading drops repeat calls, including their bActive. With the bundle
	/// open the load is synchronous. Otherwise the callback runs funcLoad, clears the flag and
	/// applies the bActive captured from the first call. LoadFamilyInfo, LoadStatusDetail,
	/// LoadGuestBook, LoadMarketingEvent and LoadFestivalSubject follow the same steps.
	/// </summary>
	public void LoadFriendInfo(bool bActive)
	{
		if (NGFriendInfo.isLoading)
		{
			return;
		}
		if (ngFriendInfo == null)
		{
			if (uiAssetBundle != null)
			{
				LoadFromPreLoad("FriendInfo");
				if (ngFriendInfo != null)
				{
					ngFriendInfo.Show(bActive);
				}
			}
			else
			{
				NGFriendInfo.isLoading = true;
				// Counted so that SetState waits until this panel exists.
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, delegate(object param1, object param2)
				{
					// funcLoad must run first, because it is what assigns ngFriendInfo through
					// SetUIProperties; it also decrements LoadLeft.
					UIManager.funcLoad(param1, param2);
					NGFriendInfo.isLoading = false;
					if (ngFriendInfo != null)
					{
						ngFriendInfo.Show(bActive);
					}
				}, "Data/NGPrefab/NGPrefab/FriendInfo");
			}
		}
		else
		{
			ngFriendInfo.Show(bActive);
		}
	}

	/// <summary>
	/// Same steps as LoadFriendInfo for the FamilyInfo panel and ngFamilyIInfo.
	/// </summary>
	public void LoadFamilyInfo(bool bActive)
	{
		if (NGFamilyInfo.isLoading)
		{
			return;
		}
		if (ngFamilyIInfo == null)
		{
			if (uiAssetBundle != null)
			{
				LoadFromPreLoad("FamilyInfo");
				if (ngFamilyIInfo != null)
				{
					ngFamilyIInfo.Show(bActive);
				}
			}
			else
			{
				NGFamilyInfo.isLoading = true;
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, delegate(object param1, object param2)
				{
					UIManager.funcLoad(param1, param2);
					NGFamilyInfo.isLoading = false;
					if (ngFamilyIInfo != null)
					{
						ngFamilyIInfo.Show(bActive);
					}
				}, "Data/NGPrefab/NGPrefab/FamilyInfo");
			}
		}
		else
		{
			ngFamilyIInfo.Show(bActive);
		}
	}

	/// <summary>
	/// Same steps as LoadFriendInfo. LoadNGPrefab calls this with false while the bundle is open,
	/// so StatusDetail is normally preloaded and hidden before any later call.
	/// </summary>
	public void LoadStatusDetail(bool bActive)
	{
		if (NGStatusDetail.isLoading)
		{
			return;
		}
		if (ngStatusDetail == null)
		{
			if (uiAssetBundle != null)
			{
				LoadFromPreLoad("StatusDetail");
				if (ngStatusDetail != null)
				{
					ngStatusDetail.Show(bActive);
				}
			}
			else
			{
				NGStatusDetail.isLoading = true;
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, delegate(object param1, object param2)
				{
					UIManager.funcLoad(param1, param2);
					NGStatusDetail.isLoading = false;
					if (ngStatusDetail != null)
					{
						ngStatusDetail.Show(bActive);
					}
				}, "Data/NGPrefab/NGPrefab/StatusDetail");
			}
		}
		else
		{
			ngStatusDetail.Show(bActive);
		}
	}

	public void LoadGuestBook(bool bActive)
	{
		if (NGGuestBook.isLoading)
		{
			return;
		}
		if (ngGuestBook == null)
		{
			if (uiAssetBundle != null)
			{
				LoadFromPreLoad("GuestBook");
				if (ngGuestBook != null)
				{
					ngGuestBook.Show(bActive);
				}
			}
			else
			{
				NGGuestBook.isLoading = true;
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, delegate(object param1, object param2)
				{
					UIManager.funcLoad(param1, param2);
					NGGuestBook.isLoading = false;
					if (ngGuestBook != null)
					{
						ngGuestBook.Show(bActive);
					}
				}, "Data/NGPrefab/NGPrefab/GuestBook");
			}
		}
		else
		{
			ngGuestBook.Show(bActive);
		}
	}

	/// <summary>
	/// Unlike the other Load methods this never loads anything: it does nothing until ShopPopup has
	/// been preloaded, and passes false as Show's second argument.
	/// </summary>
	public void LoadShopPopup(bool bActive)
	{
		if (ngShopPopup)
		{
			ngShopPopup.Show(bActive, false);
		}
	}

	public void LoadMarketingEvent(bool bActive)
	{
		if (NGMarketingEvent.isLoading)
		{
			return;
		}
		if (ngMarketingEvent == null)
		{
			if (uiAssetBundle != null)
			{
				LoadFromPreLoad("MarketingEvent");
				if (ngMarketingEvent != null)
				{
					ngMarketingEvent.Show(bActive);
				}
			}
			else
			{
				NGMarketingEvent.isLoading = true;
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, delegate(object param1, object param2)
				{
					UIManager.funcLoad(param1, param2);
					NGMarketingEvent.isLoading = false;
					if (ngMarketingEvent != null)
					{
						ngMarketingEvent.Show(bActive);
					}
				}, "Data/NGPrefab/NGPrefab/MarketingEvent");
			}
		}
		else
		{
			ngMarketingEvent.Show(bActive);
		}
	}

	public void LoadFestivalSubject(bool bActive)
	{
		if (NGFestivalSubject.isLoading)
		{
			return;
		}
		if (ngFestivalSubject == null)
		{
			if (uiAssetBundle != null)
			{
				LoadFromPreLoad("NGFestivalSubject");
				if (ngFestivalSubject != null)
				{
					ngFestivalSubject.Show(bActive);
				}
			}
			else
			{
				NGFestivalSubject.isLoading = true;
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, delegate(object param1, object param2)
				{
					UIManager.funcLoad(param1, param2);
					NGFestivalSubject.isLoading = false;
					if (ngFestivalSubject != null)
					{
						ngFestivalSubject.Show(bActive);
					}
				}, "Data/NGPrefab/NGPrefab/NGFestivalSubject");
			}
		}
		else
		{
			ngFestivalSubject.Show(bActive);
		}
	}

	/// <summary>
	/// Same steps as LoadFriendInfo but without an in-flight flag, so each call made before the
	/// asynchronous load finishes issues its own request and adds to LoadLeft. NGCredit is not in
	/// the LoadNGPrefab groups, so it is created on first use.
	/// </summary>
	public void LoadCredit(bool bActive)
	{
		if (ngCredit == null)
		{
			if (uiAssetBundle != null)
			{
				LoadFromPreLoad("NGCredit");
				if (ngCredit != null)
				{
					ngCredit.Show(bActive);
				}
			}
			else
			{
				LoadLeft++;
				AssetBundleManager.ObjectLoader.LoadBundleObject(uiBundleName, delegate(object param1, object param2)
				{
					UIManager.funcLoad(param1, param2);
					if (ngCredit != null)
					{
						ngCredit.Show(bActive);
					}
				}, "Data/NGPrefab/NGPrefab/NGCredit");
			}
		}
		else
		{
			ngCredit.Show(bActive);
		}
	}

	/// <summary>
	/// Queues an asynchronous load of one panel from the NGPrefab bundle. funcLoad receives the
	/// full object path as its param, and SetUIProperties keys on the path's last segment.
	/// </summary>
	public static void Load(string param)
	{
		LoadLeft++;
		AssetBundleManager.ObjectLoader.LoadBundleObject("NGPrefab", funcLoad, "Data/NGPrefab/NGPrefab/" + param);
	}

	/// <summary>
	/// Creates or reuses the panel called name. A cached instance is wired again through
	/// SetUIProperties, which may reset its active state but does not change its depth. In the
	/// Windows editor the prefab comes from Resources at bundleBaseDir + name. Elsewhere it is read
	/// synchronously from the open bundle, or queued through Load once the bundle is unloaded; in
	/// that case the field stays null until funcLoad runs.
	/// </summary>
	public void LoadFromPreLoad(string name)
	{
		if (dicLoadedUI.ContainsKey(name) && dicLoadedUI[name] != null)
		{
			SetUIProperties(dicLoadedUI[name], name);
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			string text = bundleBaseDir + name;
			if (text.IndexOf('/') != -1)
			{
				UnityEngine.Object prefab = Resources.Load(text, typeof(GameObject));
				GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
				SetUIProperties(go, name);
			}
		}
		else if (uiAssetBundle == null)
		{
			Load(name);
		}
		else
		{
			// Synchronous read and instantiation, so the matching ng* field is set by the time
			// this method returns.
			UnityEngine.Object object2 = uiAssetBundle.Load(name, typeof(GameObject));
			GameObject go2 = UnityEngine.Object.Instantiate(object2) as GameObject;
			SetUIProperties(go2, name);
		}
	}

	/// <summary>
	/// Callback for every asynchronous panel load; res is the loaded bundle resource and param the
	/// object path. A res that is not an ABResource instantiates nothing but still decrements
	/// LoadLeft, releasing SetState's wait just as a success does. Example: three queued panels
	/// take LoadLeft from 0 to 3, and only the third callback fires funcLoadDone with the current
	/// state.
	/// </summary>
	private static void funcLoad(object res, object param)
	{
		ABResource aBResource = res as ABResource;
		if (aBResource != null)
		{
			GameObject go = aBResource.GetObject((string)param, typeof(GameObject)) as GameObject;
			GameObject go2 = UnityEngine.Object.Instantiate(go) as GameObject;
			SetUIProperties(go2, (string)param);
		}
		if (--LoadLeft == 0)
		{
			funcLoadDone(Inst.curState);
		}
	}

	/// <summary>
	/// Clones the hidden template into ngMinimap. The template was renamed Minimap_Base, so the
	/// clone's name Minimap_Base(Clone) becomes Minimap(Clone). The copy sits at the scene root
	/// rather than under the UI camera and gets no anchor camera or cache entry. It is shown
	/// briefly while LoadComplete runs, then hidden. A repeat call replaces ngMinimap without
	/// destroying the earlier copy.
	/// </summary>
	public void CopyMinimapNGUI()
	{
		if (ngMinimap_Base == null)
		{
			return;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(ngMinimap_Base.gameObject) as GameObject;
		gameObject.name = gameObject.name.Replace("_Base", string.Empty);
		gameObject.transform.parent = null;
		Inst.ngMinimap = gameObject.GetComponent<NGMinimap>();
		Inst.ngMinimap.Show(true);
		Inst.ngMinimap.LoadComplete();
		Inst.ngMinimap.Show(false);
	}

	/// <summary>
	/// Wires a new or cached panel into this manager. The last path segment of param selects the
	/// field to fill. The object is parented under camTransform, given its depth band, usually
	/// deactivated, anchored to the UI camera and stored in dicLoadedUI under that segment. Unknown
	/// names are still parented, anchored and cached but fill no field. Depth is applied before the
	/// object enters dicLoadedUI, which lets SetPanelDepth skip it on later calls.
	/// </summary>
	private static void SetUIProperties(GameObject go, string param)
	{
		if (go == null)
		{
			return;
		}
		string[] array = param.Split(new char[]
		{
			'/'
		});
		// Example: Data/NGPrefab/NGPrefab/FriendInfo gives FriendInfo, while a bare name such as
		// FriendInfo passes through unchanged.
		string text = array[array.Length - 1];
		go.transform.parent = Inst.camTransform;
		switch (text)
		{
		case "EmptyCollider":
			Inst.ngEmptyCollider = go.GetComponent<NGEmptyCollider>();
			SetPanelDepth(go, NGType.EmptyCollider);
			break;
		case "EndingCollider":
			Inst.ngEndingCollider = go.GetComponent<NGEndingCollider>();
			SetPanelDepth(go, NGType.EndingCollider);
			go.SetActive(false);
			break;
		case "Status_Anchor":
			Inst.ngStatus = go.GetComponent<NGStatus>();
			Inst.ngBuff = go.GetComponent<NGBuff>();
			SetPanelDepth(go, NGType.Status);
			break;
		case "MonthlySchedule_Panel":
			Inst.ngMonthlySchedule = go.GetComponent<NGMonthlySchedule>();
			SetPanelDepth(go, NGType.MonthlySchedule);
			go.SetActive(false);
			break;
		case "MonthlySchedule_Popup":
			Inst.ngSchedulePopup = go.GetComponent<NGSchedulePopup>();
			SetPanelDepth(go, NGType.SchedulePopup);
			go.SetActive(false);
			break;
		// DayPrefab and the ScheduleItem prefabs are templates handed to ngMonthlySchedule; they
		// stay inactive and are not handed over if MonthlySchedule_Panel has not loaded yet.
		case "DayPrefab":
			if (Inst.ngMonthlySchedule != null)
			{
				Inst.ngMonthlySchedule.SetDayPrefab(go);
			}
			go.SetActive(false);
			break;
		case "ScheduleItem":
			if (Inst.ngMonthlySchedule != null)
			{
				Inst.ngMonthlySchedule.SetSchedulePrefab(go);
			}
			go.SetActive(false);
			break;
		case "ScheduleItemRest":
			if (Inst.ngMonthlySchedule != null)
			{
				Inst.ngMonthlySchedule.SetScheduleRestPrefab(go);
			}
			go.SetActive(false);
			break;
		case "ScheduleItemField":
			if (Inst.ngMonthlySchedule != null)
			{
				Inst.ngMonthlySchedule.SetScheduleFieldPrefab(go);
			}
			go.SetActive(false);
			break;
		case "Panel_Quest":
			Inst.ngQuest = go.GetComponent<NGPanelQuest>();
			go.SetActive(true);
			SetPanelDepth(go, NGType.Quest);
			break;
		case "Chat_Panel":
			Inst.ngChatting = go.GetComponent<NGChatting>();
			SetPanelDepth(go, NGType.Chatting);
			break;
		case "RoomMenu":
			Inst.ngRoomMenu = go.GetComponent<NGRoomMenu>();
			SetPanelDepth(go, NGType.RoomMenu);
			go.SetActive(false);
			break;
		case "FriendMenu":
			Inst.ngFriendMenu = go.GetComponent<NGFriendMenu>();
			SetPanelDepth(go, NGType.FriendMenu);
			go.SetActive(false);
			break;
		case "FieldMenu":
			Inst.ngFieldMenu = go.GetComponent<NGFieldMenu>();
			SetPanelDepth(go, NGType.FieldMenu);
			go.SetActive(false);
			break;
		case "Emotion":
			Inst.ngEmotion = go.GetComponent<NGEmotion>();
			SetPanelDepth(go, NGType.Emotion);
			break;
		case "Friend":
			Inst.ngFriend = go.GetComponent<NGFriend>();
			SetPanelDepth(go, NGType.Friend);
			break;
		case "MessageBox":
			Inst.ngMessageBox = go.GetComponent<NGMessageBox>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.MessageBox);
			break;
		case "NGMail_Panel":
			Inst.ngMail = go.GetComponent<NGMail>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Mail);
			break;
		case "MailSend":
			Inst.ngMailSend = go.GetComponent<NGMailSend>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.MailSend);
			break;
		case "Panel_Battle":
			Inst.ngBattle = go.GetComponent<NGBattle>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Battle);
			break;
		case "FriendInfo":
			Inst.ngFriendInfo = go.GetComponent<NGFriendInfo>();
			SetPanelDepth(go, NGType.FriendInfo);
			go.SetActive(false);
			break;
		case "Shop":
			Inst.ngShop = go.GetComponent<NGShop>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Shop);
			break;
		case "ShopPopup":
			Inst.ngShopPopup = go.GetComponent<NGShopPopup>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.ShopPopup);
			break;
		case "Storage":
			Inst.ngStorage = go.GetComponent<NGStorage>();
			Inst.ngStorage.Show(false);
			SetPanelDepth(go, NGType.Storage);
			break;
		case "FamilyInfo":
			Inst.ngFamilyIInfo = go.GetComponent<NGFamilyInfo>();
			SetPanelDepth(go, NGType.FamilyIInfo);
			go.SetActive(false);
			break;
		case "StatusDetail":
			Inst.ngStatusDetail = go.GetComponent<NGStatusDetail>();
			SetPanelDepth(go, NGType.StatusDetail);
			break;
		case "GuestBook":
			Inst.ngGuestBook = go.GetComponent<NGGuestBook>();
			SetPanelDepth(go, NGType.GuestBook);
			break;
		case "Minimap":
			// Renamed so CopyMinimapNGUI can derive the working copy's name; the template gets no
			// depth band and stays hidden.
			go.name = go.name.Replace("(Clone)", "_Base");
			Inst.ngMinimap_Base = go.GetComponent<NGMinimap>();
			Inst.ngMinimap_Base.Show(false);
			break;
		case "HouseMenu":
			Inst.ngHouseMenu = go.GetComponent<NGHouseMenu>();
			SetPanelDepth(go, NGType.HouseMenu);
			go.SetActive(false);
			break;
		case "NGOption":
			Inst.ngOption = go.GetComponent<NGOption>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Option);
			break;
		case "Result":
			Inst.ngScheduleResult = go.GetComponent<NGScheduleResult>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.ScheduleResult);
			break;
		case "NGHope":
			Inst.ngHope = go.GetComponent<NGHope>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Hope);
			break;
		case "EventFade":
			Inst.ngEventFade = go.GetComponent<NGEventFade>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.EventFade);
			break;
		case "NGDialogBG":
			Inst.ngDialogBG = go.GetComponent<NGDialogBG>();
			break;
		case "RoomInput":
			Inst.ngRoomInput = go.GetComponent<NGRoomInput>();
			break;
		case "EndingResult_Panel":
			Inst.ngEndingResult = go.GetComponent<NGEndingResult>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.EndingResult);
			break;
		case "Reward":
			Inst.ngReward = go.GetComponent<NGReward>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Reward);
			break;
		case "Pet_Panel":
			Inst.ngPetPanel = go.GetComponent<NGPetPanel>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetPanel);
			break;
		case "Pet_Item":
			Inst.ngPetItem = go.GetComponent<NGPet>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Pet);
			break;
		case "Pet_Position":
			Inst.ngPetPosition = go.GetComponent<NGPetPosition>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetPosition);
			break;
		case "Pet_SNG":
			Inst.ngPetSNG = go.GetComponent<NGPetSNG>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetSNG);
			break;
		case "Pet_SNG_Dialog":
			Inst.ngPetSNGDialog = go.GetComponent<NGPetSNGDialog>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetSNGDialog);
			break;
		case "Pet_SNGMenu":
			instance.ngPetSNGMenu = go.GetComponent<NGPetSNGMenu>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetSNGMenu);
			break;
		case "Pet_Status":
			instance.ngPetStatus = go.GetComponent<NGPetStatus>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetStatus);
			break;
		case "Pet_HelpList":
			Inst.ngPetHelpList = go.GetComponent<NGPetHelpList>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.PetHelpList);
			break;
		case "NGCharCustom":
			Inst.ngCustomizing = go.GetComponent<NGCustomizing>();
			SetPanelDepth(go, NGType.Customizing);
			go.SetActive(false);
			break;
		case "NGMonthlyResult":
			Inst.ngMonthlyResult = go.GetComponent<NGMonthlyResult>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.MonthlyResult);
			break;
		case "RewardBox":
			Inst.ngRewardBox = go.GetComponent<NGRewardBox>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.RewardBox);
			break;
		case "NGPrefer":
			Inst.ngPrefer = go.GetComponent<NGPrefer>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.NGPrefer);
			break;
		case "Roulette":
			Inst.ngRoulette = go.GetComponent<NGRoulette>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Roulette);
			break;
		case "NGScheduleMiniGame":
			Inst.ngScheduleMiniGame = go.GetComponent<NGScheduleMiniGame>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.ScheduleMiniGame);
			break;
		case "ScheduleFriendAction":
			Inst.ngScheduleFriend = go.GetComponent<NGScheduleFriend>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.ScheduleFriend);
			break;
		case "ScheduleNotice":
			Inst.ngScheduleNotice = go.GetComponent<NGScheduleNotice>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.ScheduleNotice);
			break;
		case "NGAlbum":
			Inst.ngAlbum = go.GetComponent<NGAlbum>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.Album);
			break;
		case "NGCreate":
			Inst.ngCreate = go.GetComponent<NGCreate>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.NGCreate);
			break;
		case "MarketingEvent":
			Inst.ngMarketingEvent = go.GetComponent<NGMarketingEvent>();
			go.SetActive(false);
			SetPanelDepth(go, NGType.MarketingEvent);
			break;
		case "NGFestival":
			Inst.ngFestival = go.GetComponent<NGFestival>();
			SetPanelDepth(go, NGType.Festival);
			go.SetActive(false);
			break;
		case "NGFestivalSubject":
			Inst.ngFestivalSubject = go.GetComponent<NGFestivalSubject>();
			SetPanelDepth(go, NGType.FestivalSubject);
			go.SetActive(false);
			break;
		case "NGEndingSeq":
			Inst.ngEndingSeq = go.GetComponent<NGEndingSeq>();
			SetPanelDepth(go, NGType.EndingSeq);
			go.SetActive(false);
			break;
		case "StatusDetail_HopeGuide":
			Inst.ngHopeGuide = go.GetComponent<NGHopeGuide>();
			SetPanelDepth(go, NGType.HopeGuide);
			go.SetActive(false);
			break;
		case "NGEndDirect":
			Inst.ngEndDirect = go.GetComponent<NGEndDirect>();
			SetPanelDepth(go, NGType.EndDirect);
			go.SetActive(false);
			break;
		case "EndingRank":
			Inst.ngEndingRank = go.GetComponent<NGEndingRank>();
			SetPanelDepth(go, NGType.EndRank);
			go.SetActive(false);
			break;
		case "NGConnect":
			Inst.ngConnect = go.GetComponent<NGConnect>();
			SetPanelDepth(go, NGType.Connect);
			break;
		case "NGTownMenu_Panel":
			Inst.ngTownMenu = go.GetComponent<NGTownMenu>();
			SetPanelDepth(go, NGType.TownMenu);
			go.SetActive(false);
			break;
		case "InlineWeb":
			Inst.ngInlineWeb = go.GetComponent<NGInlineWeb>();
			SetPanelDepth(go, NGType.InlineWeb);
			go.SetActive(false);
			break;
		case "SendButton":
			Inst.ngSendButton = go.GetComponent<NGSendButton>();
			SetPanelDepth(go, NGType.SendButton);
			go.SetActive(false);
			break;
		case "ChangingAppearance":
			Inst.ngChangingAppearance = go.GetComponent<ChangingAppearance>();
			// ChangingAppearance keeps its prefab depth and active state; only its change window
			// is switched off.
			Inst.ngChangingAppearance.ChangeWnd.GetComponent<CAWindow>().SetOff();
			break;
		case "NGDialog":
			Inst.ngDialog = go.GetComponent<NGDialog>();
			SetPanelDepth(go, NGType.Dialog);
			go.SetActive(false);
			break;
		case "NGPester":
			Inst.ngPester = go.GetComponent<NGPester>();
			SetPanelDepth(go, NGType.Pester);
			go.SetActive(false);
			break;
		case "NGHelpOut":
			Inst.ngHelpOut = go.GetComponent<NGHelpOut>();
			SetPanelDepth(go, NGType.HelpOut);
			break;
		case "NGTutorial":
			Inst.ngTutorial = go.GetComponent<NGTutorial>();
			SetPanelDepth(go, NGType.Tutorial);
			break;
		case "NGExitGame":
			Inst.ngExitGame = go.GetComponent<NGExitGame>();
			SetPanelDepth(go, NGType.ExitGame);
			go.SetActive(false);
			break;
		case "Panel_Town_Church":
			Inst.ngTownChurch = go.GetComponent<NGTownChurch>();
			SetPanelDepth(go, NGType.TownChurch);
			go.SetActive(false);
			break;
		case "Panel_Town_Hospital":
			Inst.ngTownHospital = go.GetComponent<NGTownHospital>();
			SetPanelDepth(go, NGType.TownChurch);
			go.SetActive(false);
			break;
		case "Panel_Town_Restaurant":
			Inst.ngTownRestaurant = go.GetComponent<NGTownRestaurant>();
			SetPanelDepth(go, NGType.TownChurch);
			go.SetActive(false);
			break;
		case "HolyGround_Panel":
			Inst.ngHolyGround = go.GetComponent<HolyGround>();
			SetPanelDepth(go, NGType.HolyGround);
			go.SetActive(false);
			break;
		case "SpecialPurchase":
			Inst.ngSpecialPurchase = go.GetComponent<SpecialPurchase>();
			SetPanelDepth(go, NGType.SpecialPurchase);
			go.SetActive(false);
			break;
		case "AniRepeatPlayer":
			Inst.ngAniRepeatPlayer = go.GetComponent<NGAniRepeatPlayer>();
			SetPanelDepth(go, NGType.NGAniRepeatPlayer);
			go.SetActive(false);
			break;
		case "NGCredit":
			Inst.ngCredit = go.GetComponent<NGCredit>();
			SetPanelDepth(go, NGType.Credit);
			go.SetActive(false);
			break;
		}
		SetAnchorCamera(go);
		// A new instance under a known name overwrites the entry, so the cache holds the newest
		// one.
		if (Inst.dicLoadedUI.ContainsKey(text))
		{
			Inst.dicLoadedUI[text] = go;
		}
		else
		{
			Inst.dicLoadedUI.Add(text, go);
		}
	}

	/// <summary>
	/// True when no asynchronous panel load is pending; SetState polls it every frame before
	/// switching.
	/// </summary>
	public static bool isLoadDone
	{
		get
		{
			return LoadLeft == 0;
		}
	}

	/// <summary>
	/// Hides the HUD (Status, RoomMenu, RoomInput) when a full-mode panel opens and restores it
	/// when that panel closes. Opening records only the pieces that were active, and closing
	/// re-shows only those, then clears the list. Example: opening with Status and RoomMenu visible
	/// and RoomInput hidden records Status and RoomMenu; closing re-shows those two and leaves
	/// RoomInput hidden. Calls are ignored while a UI dialog is open.
	/// </summary>
	public void ShowUI(NGType type, bool isActive)
	{
		if (!fullModeDeactive.ContainsKey(type))
		{
			return;
		}
		if (Managers.uiDialog.active)
		{
			return;
		}
		bShowUI = isActive;
		if (ngEmptyCollider != null)
		{
			ngEmptyCollider.ClearCurrentActiveUI();
		}
		// fullModeList needs an entry at (int)type or the indexer throws; with a false entry the
		// call only sets bShowUI and clears the empty collider.
		if (fullModeList[(int)type])
		{
			if (isActive)
			{
				if (ngStatus != null)
				{
					if (ngStatus.gameObject.activeSelf)
					{
						ngStatus.gameObject.SetActive(false);
						// A second opening call adds nothing, because the pieces it hid are
						// already inactive.
						fullModeDeactive[type].Add(NGType.Status);
					}
				}
				if (ngRoomMenu != null && ngRoomMenu.gameObject.activeSelf)
				{
					ngRoomMenu.Show(false);
					fullModeDeactive[type].Add(NGType.RoomMenu);
				}
				if (ngRoomInput != null && ngRoomInput.gameObject.activeSelf)
				{
					ngRoomInput.Show(false);
					fullModeDeactive[type].Add(NGType.RoomInput);
				}
			}
			else
			{
				using (List<NGType>.Enumerator enumerator = fullModeDeactive[type].GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						NGType current = enumerator.Current;
						switch (current)
						{
						case NGType.Status:
							if (ngStatus != null)
							{
								if (!ngStatus.gameObject.activeSelf)
								{
									ngStatus.gameObject.SetActive(true);
								}
							}
							break;
						case NGType.RoomMenu:
							if (ngRoomMenu != null)
							{
								if (!ngRoomMenu.gameObject.activeSelf)
								{
									ngRoomMenu.Show(true);
								}
							}
							break;
						case NGType.RoomInput:
							if (ngRoomInput != null)
							{
								if (!ngRoomInput.gameObject.activeSelf)
								{
									ngRoomInput.Show(true);
								}
							}
							break;
						}
					}
				}
				fullModeDeactive[type].Clear();
			}
		}
	}

	/// <summary>
	/// Besides toggling the button, tints its first UIWidget (GetComponentInChildren also checks
	/// the button's own object): white when enabled, mid grey (0.5, 0.5, 0.5) when disabled.
	/// Without a widget only isEnabled changes.
	/// </summary>
	public static void SetBtnEnable(UIImageButton btn, bool bEnable)
	{
		btn.isEnabled = bEnable;
		UIWidget componentInChildren = btn.GetComponentInChildren<UIWidget>();
		if (componentInChildren == null)
		{
			return;
		}
		if (btn.isEnabled)
		{
			componentInChildren.color = Color.white;
		}
		else
		{
			componentInChildren.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
	}

	public static void SetBtnEnable(UIButton btn, bool bEnable)
	{
		SetBtnEnable(btn, bEnable, false);
	}

	/// <summary>
	/// immediate is passed through to UpdateColor; the two-argument overload passes false.
	/// </summary>
	public static void SetBtnEnable(UIButton btn, bool bEnable, bool immediate)
	{
		btn.isEnabled = bEnable;
		btn.UpdateColor(bEnable, immediate);
	}

	/// <summary>
	/// Points every UIAnchor under go, inactive ones included, at the UI camera, so anchors in
	/// panels that start hidden are already set when shown. Requires Inst.uiCamera to be assigned.
	/// </summary>
	public static void SetAnchorCamera(GameObject go)
	{
		foreach (UIAnchor anchor in go.GetComponentsInChildren<UIAnchor>(true))
		{
			anchor.uiCamera = Inst.uiCamera.camera;
		}
	}

	/// <summary>
	/// Adds (int)ngType × 1000 to every UIPanel under go, inactive ones included; a panel of depth
	/// 3 in Quest (23) ends at 23003. Types after TYPE_END are left alone. An object already in
	/// dicLoadedUI is skipped, so a cached panel wired again by LoadFromPreLoad is not shifted a
	/// second time.
	/// </summary>
	public static void SetPanelDepth(GameObject go, NGType ngType)
	{
		if (ngType > NGType.TYPE_END || Inst.dicLoadedUI.ContainsValue(go))
		{
			return;
		}
		foreach (UIPanel panel in go.GetComponentsInChildren<UIPanel>(true))
		{
			panel.depth += (int)ngType * 1000;
		}
	}

	/// <summary>
	/// Message box result handler that acts only on okey. If one more slot would reach
	/// NGStorage.MAX_INVEN_SLOT it shows a notice, otherwise it opens the shop popup. Example: with
	/// a cap of 40, 39 current slots give 40 &gt;= 40 and the notice appears, while 38 slots open
	/// the popup.
	/// </summary>
	public void AddInvenSlot(NGMessageBox.eMessageBoxType type)
	{
		if (type != NGMessageBox.eMessageBoxType.okey)
		{
			return;
		}
		if (Managers.FamilyData.maxInvenSlot + 1 >= NGStorage.MAX_INVEN_SLOT)
		{
			NGMessageBox.Inst.Open(StringDefine.Get(9002), StringDefine.Get(1116), NGMessageBox.eMessageBoxType.okey, null);
		}
		else
		{
			LoadShopPopup(true);
		}
	}

	/// <summary>
	/// Shows url in a UniWebView on this object, inset from the screen edges. Each inset is scaled
	/// by Managers' height or width factor, truncated, then divided by 2 on retina iOS and by 1
	/// elsewhere. Example: top 100 with scaleFactorHeight 1.5 gives 150, or 75 on retina. An empty
	/// url does nothing.
	/// </summary>
	public void InlineWebViewShow(string url, int top, int left, int bottom, int right)
	{
		if (string.IsNullOrEmpty(url))
		{
			return;
		}
		int num;
		if (UniWebViewHelper.RunningOnRetinaIOS())
		{
			num = 2;
		}
		else
		{
			num = 1;
		}
		int num2 = num;
		_webView = base.GetComponent<UniWebView>();
		// The component is reused across calls, and handlers are attached only when it is created,
		// so repeated calls do not subscribe twice; InlineWebViewClose detaches them and removes
		// the component.
		if (_webView == null)
		{
			_webView = base.gameObject.AddComponent<UniWebView>();
			_webView.SetShowSpinnerWhenLoading(false);
			_webView.backButtonEnable = true;
			_webView.OnReceivedMessage += OnReceivedMessage;
			_webView.OnWebViewShouldClose += WebViewShouldClose;
		}
		_webView.insets = new UniWebViewEdgeInsets((int)((float)top * Managers.scaleFactorHeight) / num2, (int)((float)left * Managers.scaleFactorWidth) / num2, (int)((float)bottom * Managers.scaleFactorHeight) / num2, (int)((float)right * Managers.scaleFactorWidth) / num2);
		_webView.url = url;
		_webView.Load();
		_webView.Show();
	}

	public void InlineWebViewClose()
	{
		if (_webView != null)
		{
			_webView.OnReceivedMessage -= OnReceivedMessage;
			_webView.OnWebViewShouldClose -= WebViewShouldClose;
			_webView.Hide();
			UnityEngine.Object.Destroy(_webView);
			_webView = null;
		}
	}

	/// <summary>
	/// A page asks the app to open a link by sending an open_url message; its url argument goes to
	/// Application.OpenURL, and other messages are ignored.
	/// </summary>
	private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
		if (string.Equals(message.path, "open_url"))
		{
			Application.OpenURL(message.args["url"]);
		}
	}

	/// <summary>
	/// Back-button close hook. It forwards the escape to the first owner whose web view is open,
	/// checking the inline web panel, then intro marketing, then login, and returns true so the
	/// view closes.
	/// </summary>
	private bool WebViewShouldClose(UniWebView webView)
	{
		if (ngInlineWeb != null && ngInlineWeb.bOpenWeb)
		{
			ngInlineWeb.KeyDownEscape();
		}
		else if (ngIntroMarketing != null && ngIntroMarketing.bOpenWeb)
		{
			ngIntroMarketing.KeyDownEscape();
		}
		else if (ngLogin != null && ngLogin.bOpenWeb)
		{
			ngLogin.KeyDownEscape();
		}
		return true;
	}

	public static void ShowActivityView(bool bEnable)
	{
	}

	/// <summary>
	/// Keeps menu visibility in step each frame. During GameFieldBattle, with both panels loaded,
	/// the field menu is kept opposite to the battle panel and the rest is skipped. Otherwise,
	/// outside a friend's room and the listed tutorial cases, a change in Managers.uiDialog.active
	/// hides or re-shows the current state's menu. While a dialog stays active, both menus are
	/// forced off every frame.
	/// </summary>
	private void Update()
	{
		if (Managers.Procedure != null)
		{
			if (Managers.Procedure.CurrentStateType == typeof(GameFieldBattle))
			{
				if (ngBattle != null)
				{
					if (ngFieldMenu != null)
					{
						// Acts only while the two states match, so the field menu flips once per
						// battle panel change instead of every frame.
						if (ngBattle.gameObject.activeSelf == ngFieldMenu.gameObject.activeSelf)
						{
							ngFieldMenu.gameObject.SetActive(!ngBattle.gameObject.activeSelf);
						}
						return;
					}
				}
			}
		}
		if (Managers.uiDialog == null)
		{
			return;
		}
		if (Managers.FriendRoomData.bIsFrienRoom || (Managers.FamilyData.IsTutorial(10) && Managers.FamilyData.nTutorialStep != 6) || Managers.FamilyData.bCommonTutorial)
		{
			return;
		}
		if (uiDialogActive != Managers.uiDialog.active)
		{
			uiDialogActive = Managers.uiDialog.active;
			if (curState == typeof(GameRoom))
			{
				// The room menu is left untouched while the NGUI town menu is up.
				if (ngRoomMenu != null && !ngTownMenu.bNGUITownMenu)
				{
					ngRoomMenu.gameObject.SetActive(!uiDialogActive);
				}
			}
			if (curState == typeof(GameField) && ngFieldMenu != null)
			{
				ngFieldMenu.gameObject.SetActive(!uiDialogActive);
			}
		}
		if (uiDialogActive)
		{
			if (ngRoomMenu != null)
			{
				ngRoomMenu.gameObject.SetActive(false);
			}
			if (ngFieldMenu != null)
			{
				ngFieldMenu.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Default target of funcLoadDone: tells the status HUD which game state the UI is now in, and
	/// does nothing before Status_Anchor has loaded.
	/// </summary>
	private static void OnLoadDone(Type newState)
	{
		if (Inst.ngStatus != null)
		{
			Inst.ngStatus.SetState(newState);
		}
	}
}
