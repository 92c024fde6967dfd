/*
 * Drives the game's start-up sequence and wraps calls into the current Android activity for login,
 * friend lists, messaging, GPS and exit prompts. A persistent singleton runs a per-frame state
 * machine from the logo screen through a consent check to login, then loads the next scene or
 * restarts play. Public single-string methods receive results that move that state or fill the
 * profile and friend dictionaries. Profile pictures are cached in memory by user id and on disk in
 * a hidden folder, with coroutine downloads when missing. Per-recipient send times persist in
 * PlayerPrefs to throttle messages, and static helpers turn server second counts into elapsed or
 * remaining times.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class KakaoManager : MonoBehaviour
{
	/// <summary>
	/// Set by MyInfo; CallLogout and CallUnregister dereference it, so MyInfo must have run before
	/// either is called.
	/// </summary>
	public KakaoProfile myProfile = null;
	/// <summary>
	/// Placeholder returned by GetProfileImg while a picture is missing, uncached or still
	/// downloading.
	/// </summary>
	public Texture2D tempImg = null;
	
	/// <summary>
	/// Decoded profile textures keyed by user id, filled from the disk copy or a finished download;
	/// a null entry is treated as not loaded.
	/// </summary>
	public Dictionary<string, Texture2D> dicProfileImg = new Dictionary<string, Texture2D>();
	/// <summary>
	/// App-using friends keyed by user id, filled one at a time by AddAppFriends and sent to the
	/// server in batches by SendFriendList.
	/// </summary>
	public Dictionary<string, KakaoProfile> dicAppFriends = new Dictionary<string, KakaoProfile>();
	public Dictionary<string, KakaoProfile> dicFriends = new Dictionary<string, KakaoProfile>();
	private Dictionary<string, bool> sendReqProfileImgDic = new Dictionary<string, bool>();
	/// <summary>
	/// Type of the message last passed to CallSendMessage; msg_error and msg_result pick their
	/// dialog from it and set it back to -1, meaning none pending.
	/// </summary>
	public int nSendMsgType = -1;
	public bool bAgreement = false;
	public byte byGender = 0;
	
	private bool bKakaoLogin = false;
	private enum state
	{
		NONE = 0,
		SPLASH,
		LOGO,
		NOTICE,
		CHECK,
		AGREEMENT,
		LOGIN,
		AUTHEND,
		START,
		RESUME
	};
	/// <summary>
	/// Start-up begins at the logo step.
	/// </summary>
	private state kakaoState = state.LOGO;
	private string agreement = string.Empty;
	private static KakaoManager kakaoMgr;
	/// <summary>
	/// Seconds accumulated in the current timed state; each timed state resets it to zero when it
	/// moves on.
	/// </summary>
	private float fDelta = 0f;
	private float fAlpha = 0f;

	/// <summary>
	/// Update raises this once fRankTimer has counted down from 600 s; this class only sets it,
	/// never clears it.
	/// </summary>
	public static bool bRankUpdate = false;
	public static float fRankTimer = 600f;
	public static float fTRankTimer = 3600f;
	public static int nSessionLevel = 0;

	public static bool bGuest = false;
	public static string szGuestAccount = string.Empty;
	/// <summary>
	/// Static so the logo sound plays only once per process, even if the manager is created again
	/// after a restart.
	/// </summary>
	private static bool bNeedPlayLogoSnd = true;
	/// <summary>
	/// Background volume saved while the logo sound plays at full volume and restored when the logo
	/// step ends.
	/// </summary>
	private static float fBGVolume = 1f;
	
	public static KakaoManager Instance { get { return kakaoMgr; } }
	
	/// <summary>
	/// Handle to the current Android activity, fetched in Awake; the platform-guarded methods use
	/// it only on Android.
	/// </summary>
	static AndroidJavaObject _plugins;
	AndroidJavaClass jc;

	#region Login
	public bool bPassLogin = false;
	/// <summary>
	/// Disk cache folder; each file is a dot plus the URL's file name, so a URL ending in 05.jpg is
	/// stored as temp/.05.jpg and two URLs with the same file name share one file.
	/// </summary>
	private string imgPath;
	
	void Awake()
	{
		// The instance survives scene loads and keeps running in the background with the screen
		// kept awake. On iPhone, CallSetup runs only on a first start, not when
		// Managers.bIsReStart marks a restart.
		Application.runInBackground = true;
		imgPath = Application.persistentDataPath + "/temp";
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		kakaoMgr = this;
		
		// The activity fetched here is the object every later _plugins.Call goes through.
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_plugins = jc.GetStatic<AndroidJavaObject>("currentActivity");
		DontDestroyOnLoad(gameObject);

		tempImg = (Texture2D)Resources.Load("Data/Loader/EmptyProfile_Img");
		
		gameObject.transform.position = new Vector3(100f, 0f, 0f);

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (!Managers.bIsReStart)
				CallSetup();
		}

		// Guest state is cleared on every start; funGuest sets it again.
		bGuest = false;
		szGuestAccount = string.Empty;
	}

	void UpdateIntroState()
	{
		// Called once per frame by Update and advances at most one state per frame. Timed states
		// add Time.deltaTime to fDelta; other states wait for authentication, funGuest or the
		// login UI to change kakaoState.
		switch (kakaoState)
		{
			case state.NONE:
			break;
			case state.SPLASH:
				{
					if (UIManager.Inst.ngLogin == null)
						UIManager.Inst.LoadLogin();

					if (UIManager.Inst.ngLogin)
						UIManager.Inst.ngLogin.Show(true, NGLogin.eLoginState.eKakaoLogo);

					fDelta += Time.deltaTime;
					// SPLASH shows the first logo for 2 seconds, then hands over to LOGO.
					if (fDelta >= 2f)
					{
						kakaoState = state.LOGO;
						fDelta = 0f;
					}
				}
				break;
			
			case state.LOGO:
				{
					if (bNeedPlayLogoSnd)
					{
						bNeedPlayLogoSnd = false;
						Managers.Audio._curBgAudioSrc.loop = false;
						Managers.Audio._curBgAudioSrc.clip = Resources.Load("Data/Loader/mgamelogo") as AudioClip;
						fBGVolume = Managers.Audio._curBgAudioSrc.volume;
						Managers.Audio._curBgAudioSrc.volume = 1.0f;
						Managers.Audio._curBgAudioSrc.Play();
					}

                    if (UIManager.Inst.ngLogin == null)
                        UIManager.Inst.LoadLogin();

                    if (UIManager.Inst.ngLogin)
                        UIManager.Inst.ngLogin.Show(true, NGLogin.eLoginState.eJalberixLogo);


                    // After 2.5 s the opening music loops at the saved volume, bFirstLogin is
                    // cleared so later logins go straight to CHECK, and stored send times are
                    // loaded before any message can be sent.
                    if (fDelta >= 2.5f)
                    {
						Managers.Audio._curBgAudioSrc.loop = true;
						Managers.Audio._curBgAudioSrc.volume = fBGVolume;
						Managers.Audio._curBgAudioSrc.clip = Resources.Load("Data/Loader/Music/BG_OPENING") as AudioClip;
						Managers.Audio._curBgAudioSrc.Play();

						bFirstLogin = false;

						kakaoState = state.CHECK;
						fDelta = 0f;

						LoadSendMsg();
					}
					else
					{
						// fDelta is exactly zero only on the first frame of this step, so shaders
						// are set up once per entry into LOGO.
						if (fDelta == 0.0f)
						{
							Managers.InitShader();
						}
						fDelta += Time.deltaTime;
					}
				}
				break;
			case state.NOTICE:
				{
					if (UIManager.Inst.ngLogin)
						UIManager.Inst.ngLogin.Show(false, NGLogin.eLoginState.eLoginStateMax);
				}
				break;
			
			case state.CHECK:
				{
					agreement = PlayerPrefs.GetString("Agreement");

					// Skipping the login screen needs both a stored "true" consent and a login,
					// either native success or bPassLogin; otherwise the state drops to LOGIN,
					// which redraws the login UI each frame.
					if (agreement == "true")
					{
						if (bKakaoLogin || bPassLogin)
						{
							bAgreement = true;
							kakaoState = state.AUTHEND;
							// Friend lists are requested while the next scene loads; bPassLogin is
							// consumed so it works only once.
							CallAppFriends();
							CallFriends();
							bPassLogin = false;
						}
						else
						{
							kakaoState = state.LOGIN;
						}
					}
					else
					{
						kakaoState = state.LOGIN;
					}
				}
				break;
				

			case state.AGREEMENT:
				break;
				
			case state.LOGIN:
				{
					if (UIManager.Inst.ngLogin == null)
						UIManager.Inst.LoadLogin();

					if (UIManager.Inst.ngLogin)
					{
						UIManager.Inst.ngLogin.Show(true, NGLogin.eLoginState.eKakaoLogin);
					}
				}
				break;
			
			case state.AUTHEND:
				// The state becomes START first so this branch runs once; a first start loads the
				// BundleLoader scene, while a restart shows the loading intro and starts the
				// procedure in place.
				kakaoState = state.START;

				if (!Managers.bIsReStart)
				{
					Application.LoadLevel("BundleLoader");
				}
				else
				{
					if (UIManager.Inst.ngIntro == null)
						UIManager.Inst.LoadIntro();

					if (UIManager.Inst.ngIntro)
						UIManager.Inst.ngIntro.Show(true, NGIntro.eIntroState.eLoading);

					Managers.FamilyData.bFirstCharLoad = true;
					Managers.Procedure.StartPMO();
				}
				break;
			
			case state.START:
				break;
			
			case state.RESUME:
				kakaoState = state.START;
				
				break;
				
		}
	}
	
	private bool bFirstLogin = true;
	void Update ()
	{
		// fRankTimer counts down once; after it passes zero bRankUpdate is raised.
		if (fRankTimer > 0f)
			fRankTimer -= Time.deltaTime;
		else if (!bRankUpdate)
			bRankUpdate = true;

		// Example: at 0.01 with a 0.02 s frame the timer goes to -0.01, so the next frame resets
		// it to 3600 and requests the total rank.
		if (fTRankTimer > 0f)
			fTRankTimer -= Time.deltaTime;
		else
		{
			fTRankTimer = 3600f;
			Managers.FriendsData.ReqMyTotalRank();
		}

		UpdateIntroState();
	}
	
	/// <summary>
	/// Auth.jsp에서 전달받은 결과
	/// </summary>
#region "Auth.jsp"
	public void authentication(string arg)
	{
		// "ready" clears the login flag and restarts from LOGO unless the player is already on the
		// consent or login step. "fail" and unknown words change nothing.
		if (arg == "ready")
		{
			bKakaoLogin = false;
			if ((kakaoState == state.AGREEMENT) ||
				(kakaoState == state.LOGIN))
				return;
			
			kakaoState = state.LOGO;
		}
		else if (arg == "login")
		{
			kakaoState = state.LOGIN;
		}
		else if (arg == "success")
		{
			if (UIManager.Inst.ngLogin)
				UIManager.Inst.ngLogin.LoginSuccess();

			CallMyinfo();

			bKakaoLogin = true;
			
			// A START state is left alone; otherwise the first login replays LOGO, which then
			// reaches CHECK, and later logins go straight to CHECK.
			if (kakaoState != state.START)
			{
				if (bFirstLogin)
					kakaoState = state.LOGO;
				else
					kakaoState = state.CHECK;
			}
		}
		else if (arg == "fail")
		{
		}
		else if (arg == "logout" || arg == "unregister")
		{
			// Logout and unregister both restart the whole game.
			Managers.reStart();
		}
		else if (arg == "restart")
		{
			bKakaoLogin = false;
			kakaoState = state.LOGIN;
		}
	}
#endregion


	/// <summary>
	/// package.jsp에서 전달받은 결과
	/// </summary>	
	public void post_result(string arg)
	{
	}

	/// <summary>
	/// message.jsp에서 전달받은 결과
	/// </summary>	
	public void msg_error(string arg)
	{
		// Maps an error code from a send to a dialog. "-16" depends on nSendMsgType: dojo, GVG and
		// share-event types get their own strings, any other type shows a generic one and returns
		// early. Unlisted codes show nothing; every path resets nSendMsgType to -1.
		string szLoginErr = string.Empty;
		
		if (arg == "-31")
		{
			szLoginErr = "초대메시지를 보낼 수 없는 사용자입니다. 초대메시지는 같은 수신자에게 31일에 1번만 보낼 수 있습니다.";
		}
		else if (arg == "-17")
		{
			szLoginErr = "초대메시지 수신을 차단한 사용자입니다.";
		}
		else if (arg == "-16")
		{
			if (nSendMsgType == (int)eKakaoMessageType.KMT_INVITE_DOJO || nSendMsgType == (int)eKakaoMessageType.KMT_REQUEST_DOJO)
				szLoginErr = StringDefine.Get(20053);
			else if (nSendMsgType == (int)eKakaoMessageType.KMT_INVITE_GVG || nSendMsgType == (int)eKakaoMessageType.KMT_REQUEST_GVG)
				szLoginErr = StringDefine.Get(20054);
			else if (nSendMsgType == (int)eKakaoMessageType.KMT_SHARE_EVENT)
				szLoginErr = StringDefine.Get(20052);
			else
			{
				nSendMsgType = -1;
				NGMessageBox.Inst.Open(string.Empty,
							StringDefine.Get(200208),
							NGMessageBox.eMessageBoxType.okey,
							null);
				return;
			}
		}
		else if (arg == "-32")
		{
			szLoginErr = "1일 초대 횟수 30회를 초과하였습니다.";
		}
		else
		{
			nSendMsgType = -1;
			return;
		}

		NGMessageBox.Inst.Open(string.Empty,
							szLoginErr,
							NGMessageBox.eMessageBoxType.okey,
							null);

		nSendMsgType = -1;
	}
	

	/// <summary>
	/// message.jsp에서 전달받은 결과
	/// </summary>	
	public void msg_result(string arg)
	{
		string szLoginErr = string.Empty;
		bool bErrMsgCheck = false;

		// A leading dash marks a friend invitation rather than a confirmation: "-id7" sends "id7"
		// to the server. Otherwise only dojo, GVG and help-event sends show a dialog.
		if (arg.StartsWith("-"))
		{
			arg = arg.Substring(1);
			Managers.Packet.sendFriendInvitation(arg);
			nSendMsgType = -1;
			return;
		}

		if (nSendMsgType == (int)eKakaoMessageType.KMT_INVITE_DOJO ||
			nSendMsgType == (int)eKakaoMessageType.KMT_REQUEST_DOJO)
		{
			szLoginErr = "조르기를 하였습니다.";
			bErrMsgCheck = true;
		}
		else if (nSendMsgType == (int)eKakaoMessageType.KMT_INVITE_GVG ||
				nSendMsgType == (int)eKakaoMessageType.KMT_REQUEST_GVG)
		{
			szLoginErr = StringDefine.Get(1081);
			bErrMsgCheck = true;
		}
		else if(nSendMsgType == (int)eKakaoMessageType.KMT_HELP_EVENT)
		{
			szLoginErr = StringDefine.Get(200202);
			bErrMsgCheck = true;
		}

		if (bErrMsgCheck == false)
		{
			nSendMsgType = -1;
			return;
		}
		
		NGMessageBox.Inst.Open(string.Empty,
							szLoginErr,
							NGMessageBox.eMessageBoxType.okey,
							null);

		nSendMsgType = -1;
	}
	#endregion
	
	void DummyData()
	{
		// Fills both friend dictionaries with ten test accounts each, such as TESTACCOUNT00003 and
		// FRIEND03, each with a random picture from the list.
		string []dummy = 
		{
			"http://images.example/profile/01.gif",
			"http://images.example/profile/02.jpg",
			"http://images.example/profile/03.jpg",
			"http://images.example/profile/04.jpg",
			"http://images.example/profile/05.jpg",
			"http://images.example/profile/06.gif",
			"http://images.example/profile/07.jpg",
			"http://images.example/profile/08.jpeg",
			"http://images.example/profile/09.jpg",
			"http://images.example/profile/10.png"
		};
		
		// Cleared first because Dictionary.Add throws on a repeated key.
		dicAppFriends.Clear();
		for (int i = 0; i < dummy.Length; i++)
		{
			string szAccount = string.Format("TESTACCOUNT{0:D5}", i);
			KakaoProfile user = new KakaoProfile(szAccount, szAccount, dummy[UnityEngine.Random.Range(0, dummy.Length)], false, true);
			dicAppFriends.Add(szAccount, user);
		}
		
		dicFriends.Clear();
		for (int i = 0; i < dummy.Length; i++)
		{
			string szAccount = string.Format("FRIEND{0:D2}", i);
			KakaoProfile user = new KakaoProfile(szAccount, szAccount, dummy[UnityEngine.Random.Range(0, dummy.Length)], false, true);
			dicFriends.Add(szAccount, user);
		}
	}
	
	/// <summary>
	/// Message 노드 이하 정보를 [0], 사용자Id/닉네임/이미지Url/문자수신여부/nType 순으로 "," 구분자 처리
	/// </summary>	
	public void MyInfo(string arg)
	{
		// Expects at least four comma-separated fields: id, nickname, picture URL and a "1" flag,
		// e.g. "id7,nick,img.png,1"; fewer throw IndexOutOfRangeException. The id, name and URL
		// are also copied into FamilyData.
		string[] arrIn = arg.Split(',');

		// 사용자Id/닉네임/이미지Url/문자수신여부
		myProfile = new KakaoProfile(arrIn[0], arrIn[1], arrIn[2], arrIn[3] == "1", true);

		ProfileImgLoad(myProfile.szUserID, myProfile.szImgUrl);
		Managers.FamilyData.Userid = arrIn[0];
		Managers.FamilyData.szName = arrIn[1];
		Managers.FamilyData.Url = arrIn[2];
	}
	
	/// <summary>
	/// Message 노드 이하 정보를 [0], 사용자Id/닉네임/이미지Url/문자수신여부/ nType 순으로 "," 구분자 처리
	/// </summary>	
	public void ClearFriends(string arg)
	{
		// Only the exact words "appFriends" and "Friends" clear a list; this must come before a
		// fresh batch of adds, since Add throws ArgumentException on an id already present.
		if (arg == "appFriends")
		{
			dicAppFriends.Clear();
		}
		else if (arg == "Friends")
		{
			dicFriends.Clear();
		}
	}
		
	/// <summary>
	/// Message 노드 이하 정보를 [0], 사용자Id/닉네임/이미지Url/문자수신여부/nType 순으로 "," 구분자 처리
	/// </summary>	
	public void AddAppFriends(string arg)
	{
		// Same four-field format as MyInfo; each friend's picture starts loading as it is added.
		string[] arrIn = arg.Split(',');

		// 사용자Id/닉네임/이미지Url/문자수신여부
		dicAppFriends.Add(arrIn[0], new KakaoProfile(arrIn[0], arrIn[1], arrIn[2], arrIn[3] == "1", true));

		ProfileImgLoad(arrIn[0], arrIn[2]);
	}
		
	/// <summary>
	/// Message 노드 이하 정보를 [0], 사용자Id/닉네임/이미지Url/문자수신여부/nType 순으로 "," 구분자 처리
	/// </summary>	
	public void AddFriends(string arg)
	{
		// A leading dash is dropped before parsing. Five fields are needed, the fifth a second "1"
		// flag; no picture load starts here, so GetProfileImg fetches these on demand.
		if (arg.StartsWith("-"))
		{
			arg = arg.Substring(1);
		}
		
		string[] arrIn = arg.Split(',');
		
		// 사용자Id/닉네임/이미지Url/문자수신여부
		dicFriends.Add(arrIn[0], new KakaoProfile(arrIn[0], arrIn[1], arrIn[2], arrIn[3] == "1", arrIn[4] == "1"));
	}

	public Texture2D GetProfileImg(string userid)
	{
		// Always returns at once: the cached texture, or tempImg when the entry is null or
		// missing. A miss with a URL from either friend list starts the load so a later call gets
		// the real picture; users in neither list keep tempImg.
		if (dicProfileImg.ContainsKey(userid) == true)
		{
			if (dicProfileImg[userid] == null)
			{
				return tempImg;
			}
			
			return dicProfileImg[userid];
		}
		else
		{
			string profileUrl = string.Empty;
			if (dicAppFriends.ContainsKey(userid) == true)
			{
				profileUrl = dicAppFriends[userid].szImgUrl;
			}
			else if (dicFriends.ContainsKey(userid) == true)
			{
				profileUrl = dicFriends[userid].szImgUrl;
			}
			
			if (profileUrl != string.Empty)
				ProfileImgLoad(userid, profileUrl);
			
		}
		
		return tempImg;
	}
	
	public void GetProfileImg(string userid, Action<string> callback)
	{
		GetProfileImg(userid, null, callback);
	}
	/// <summary>
	/// An explicit imageUrl wins over the friend lists. A cached null entry runs no callback, and
	/// with no URL the callback runs at once. A disk hit decodes synchronously; otherwise the
	/// download coroutine calls back only on success.
	/// </summary>
	public void GetProfileImg(string userid, string imageUrl, Action<string> callback)
	{
		if (dicProfileImg.ContainsKey(userid) == true)
		{
			if (dicProfileImg[userid] != null)
			{
				callback(userid);
			}
		}
		else
		{
			string profileUrl = string.Empty;

			if(string.IsNullOrEmpty(imageUrl))
			{
				if (dicAppFriends.ContainsKey(userid) == true)
				{
					profileUrl = dicAppFriends[userid].szImgUrl;
				}
				else if (dicFriends.ContainsKey(userid) == true)
				{
					profileUrl = dicFriends[userid].szImgUrl;
				}
			}
			else
			{
				profileUrl = imageUrl;
			}
			
			if (string.IsNullOrEmpty(profileUrl) == false)
			{
				if (Directory.Exists(imgPath) == false)
				{
					Directory.CreateDirectory(imgPath);
				}
				
				string localPath = imgPath + "/." + Path.GetFileName(profileUrl);
				if (File.Exists(localPath) == true)
				{
					byte[] bytes = File.ReadAllBytes(localPath);
					
					// LoadImage resizes the 1x1 texture to the image's size.
					dicProfileImg[userid] = new Texture2D(1, 1);
					bool isLoaded = dicProfileImg[userid].LoadImage(bytes);
					dicProfileImg[userid].Apply();

					callback(userid);
				}
				else
				{
					if (callback != null)
					{
						Coroutine co = StartCoroutine(StartProfileImg(userid, profileUrl, callback));
					}
					else
						StartCoroutine(StartProfileImg(userid, profileUrl));
				}
			}
			else
			{
				callback(userid);
			}
		}
	}
	
	/// <summary>
	/// Successful downloads since the last unload; e.g. after the 100th, the next WWWUnload() call
	/// unloads unused assets and resets this to 0.
	/// </summary>
	int nWWWCount = 0;
	public void WWWUnload(int nCount = 100)
	{
		if (nWWWCount >= nCount)
		{
			Resources.UnloadUnusedAssets();
			nWWWCount = 0;
		}
	}
	/// <summary>
	/// Downloads one picture, writes its bytes to the disk cache and stores the texture. On a
	/// network error nothing is cached, so a later GetProfileImg tries again.
	/// </summary>
	IEnumerator StartProfileImg(string id, string url)
	{
		WWW www = new WWW(url);
		yield return www;

        if (www.isDone)
        {
            if (www.error == null)
            {
                ProfileImgSave(url, www.bytes);
                dicProfileImg[id] = www.texture;

                www.Dispose();						

                nWWWCount++;
            }
        }
	}
	/// <summary>
	/// Same download, but the callback runs only on success.
	/// </summary>
	IEnumerator StartProfileImg(string id, string url, Action<string> callback)
	{
		WWW www = new WWW(url);
		yield return www;

		if (www.isDone)
		{
		    if (www.error == null)
		    {
		        ProfileImgSave(url, www.bytes);
		        dicProfileImg[id] = www.texture;

                www.Dispose();						

		        nWWWCount++;

		        if (callback != null)
		            callback(id);
		    }
        }
	}
	
	void ProfileImgSave(string szUrl, byte[] data)
	{
		// A newly created cache folder gets the Hidden attribute; the write replaces any earlier
		// file of that name.
		if (Directory.Exists(imgPath) == false)
		{
			DirectoryInfo dirInfo = Directory.CreateDirectory(imgPath);
			dirInfo.Attributes = FileAttributes.Hidden;
		}
		
		File.WriteAllBytes(imgPath + "/." + Path.GetFileName(szUrl), data);
	}
	
	void ProfileImgLoad(string id, string szUrl)
	{
		if (Directory.Exists(imgPath) == false)
		{
			Directory.CreateDirectory(imgPath);
		}
		
		// Reads from disk when the cache file exists, otherwise downloads without a callback.
		string uri = imgPath + "/." + Path.GetFileName(szUrl);
		
		if (File.Exists(uri) == true)
		{
			byte[] bytes = File.ReadAllBytes(uri);
			
			dicProfileImg[id] = new Texture2D(1, 1);
			bool isLoaded = dicProfileImg[id].LoadImage(bytes);
			dicProfileImg[id].Apply();
		}
		else
		{
			Coroutine co = StartCoroutine(StartProfileImg(id, szUrl));
		}
	}

	public void DelProfileImg(string userid)
	{
		if (dicProfileImg.ContainsKey(userid) == true)
		{
			// The texture is destroyed before the entry is removed so the object is released; the
			// next request reloads from disk or network.
			Destroy(dicProfileImg[userid]);

			dicProfileImg.Remove(userid);
		}
	}

	/// <summary>
	/// Text 노드 이하 정보를 [0], (3)GPS On/Off 순으로 "," 구분자 처리
	/// </summary>	
	public int GpsCheckService(string szState)
	{
		// Returns 1 only for "true", after starting GPS; every other input returns 0.
		if (szState == "true")	// 허락
		{
			GPSManager.Instance.GpsStart();
			return 1;
		}
		else if (szState == "check") // 체크 및 거부
		{
			// OK opens the device GPS settings; cancel unticks the recommend-friend GPS toggle if
			// that UI exists.
			NGMessageBox.Inst.Open(string.Empty ,
								StringDefine.Get(15029),
								NGMessageBox.eMessageBoxType.okeycancel, 
								delegate(NGMessageBox.eMessageBoxType result) 
								{ 
									switch (result)
									{
										case NGMessageBox.eMessageBoxType.okey:
											CallGpsSetting();
											break;
										default:
											// 거부
											if (UIManager.Inst.ngFriendInfo != null)
											{
												if (UIManager.Inst.ngFriendInfo.panelRecommendFriend.toggleGPS.value == true)
													UIManager.Inst.ngFriendInfo.panelRecommendFriend.toggleGPS.value = false;													
											}
											
											break;
									}
								} );
		}
		else if (szState == "exception") // 예외
		{
			NGMessageBox.Inst.Open(	string.Empty ,
									StringDefine.Get(15030),
									NGMessageBox.eMessageBoxType.okey, 
									null );
		}

		return 0;
	}
	
	/// <summary>
	/// Text 노드 이하 정보를 [0], 
	/// </summary>	
	public void MemCheck(string arg)
	{
		// Parsed straight into AssetBundleManager.UsedHeapSize and divided by 1024, e.g. "204800"
		// gives 200; a failed parse leaves 0.
		bool bIsOK = int.TryParse(arg, out AssetBundleManager.UsedHeapSize);
		AssetBundleManager.UsedHeapSize /= 1024;
	}

	public string szToken = string.Empty;
	public long nClientId;
	public string szSdkver = string.Empty;

	/// <summary>
	/// Text 노드 이하 정보를 [0], 
	/// </summary>	
	public void TokenCheck(string arg)
	{
		// Expects "token,clientId,sdkVersion"; a client id that fails to parse leaves nClientId at
		// 0. Game start is sent only after all three are stored.
		string[] arrIn = arg.Split(',');

		szToken = arrIn[0];
		bool bIsOK = long.TryParse(arrIn[1], out nClientId);
		szSdkver = arrIn[2];

		Managers.Packet.sendGameStart();
	}
	
	public void funGuest()
	{
		if (UIManager.Inst.ngLogin)
			UIManager.Inst.ngLogin.LoginSuccess();
				
		// Guest play skips the consent check and jumps straight to AUTHEND; the stored guest
		// account may be empty on a first guest start.
		bGuest = true;
		
		szGuestAccount = PlayerPrefs.GetString("GuestAccount", string.Empty);
		
		kakaoState = state.AUTHEND;
	}
	
	bool bClickCoupon = false;
	public string GetCouponMySid()
	{
		// Once set, every later resume requests the letter list.
		bClickCoupon = true;
		return Managers.FamilyData.Userid;
	}
	
	void OnApplicationPause(bool pause)
	{
        // Pausing closes the inline web view; on resume only the first open page among the inline
        // view, intro marketing and login screens gets the resume call.
        if (pause == true)
        {
			UIManager.Inst.InlineWebViewClose();
		}
		else
		{
            if (UIManager.Inst.ngInlineWeb && UIManager.Inst.ngInlineWeb.bOpenWeb)
                UIManager.Inst.ngInlineWeb.OnApplicationResume();
			else if (UIManager.Inst.ngIntroMarketing && UIManager.Inst.ngIntroMarketing.bOpenWeb)
				UIManager.Inst.ngIntroMarketing.OnApplicationResume();
			else if (UIManager.Inst.ngLogin && UIManager.Inst.ngLogin.bOpenWeb)
				UIManager.Inst.ngLogin.OnApplicationResume();

			if (bClickCoupon == true)
				Managers.Packet.sendLoadLetter();
		}
	}
	
	public string szDeviceID = string.Empty;
	public void DeviceIDSet(string arg) 
   	{
   		szDeviceID = arg;
   	}
   	
   	public void GetDeviceID()
   	{
		// On other platforms szDeviceID keeps its earlier value; DeviceIDSet can also set it.
		if (Application.platform == RuntimePlatform.Android)
		{
			szDeviceID = _plugins.Call<string>("CallDeviceID");
		}
   	}

	public void CallMemoryInfo()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call("CallMemoryInfo");
		}
	}

#region 카카오톡 네이티브용 API
	
	public void CallSetup()
	{
	}

	
	/// <summary>
	/// 로그인
	/// </summary>
	public void CallLogin()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "CallLogin" );
		}
	}
	
	/// <summary>
	/// 로그아웃
	/// </summary>
	public void CallLogout()
	{
		// Consent keys are deleted so the next start shows the login step again. On Android logout
		// is passed to the activity, on iPhone nothing restarts here, and on other platforms the
		// game restarts directly.
		PlayerPrefs.DeleteKey("GpsAgreement");
		PlayerPrefs.DeleteKey("Agreement");
		
		Managers.FamilyData.child.endingid = 0;
		Managers.FamilyData.bCharacterLeave = false;
		myProfile.szUserID = string.Empty;
		Managers.Packet.DisConnectSocket(0, "Session");
		Managers.Packet.DisConnectSocket(1, "Game");
		
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "CallLogout" );
		}
		else if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			Managers.reStart();
		}
	}
	
	/// <summary>
	/// 회원탈퇴
	/// </summary>
	public void CallUnregister()
	{
		// Unregister also removes GameAgreement, which logout keeps.
		PlayerPrefs.DeleteKey("GameAgreement");
		PlayerPrefs.DeleteKey("GpsAgreement");
		PlayerPrefs.DeleteKey("Agreement");

		myProfile.szUserID = string.Empty;
		Managers.Packet.DisConnectSocket(0, "Session");
		Managers.Packet.DisConnectSocket(1, "Game");
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "CallUnregister" );
		}
	}
	
	public void CallMyinfo()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call(  "CallMyinfo" );
			// The device id is fetched together with the profile request.
			GetDeviceID();
		}
	}
	
	/// <summary>
	/// 앱 사용자 목록 가져오기
	/// </summary>
	public void CallAppFriends()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "CallAppFriends" );
		}
	}
	
	/// <summary>
	/// 앱 미사용 사용자(친구)목록 가져오기
	/// </summary>
	public void CallFriends()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "CallFriends" );
		}
	}
	
	/// <summary>
	/// Last send time per recipient, in seconds from GetInitRemainTime; loaded in the LOGO step and
	/// saved after each send.
	/// </summary>
	private Dictionary<string, int> dicKakaoMsg = new Dictionary<string, int>();
	
	public void LoadSendMsg()
	{
		// Stored as an XML string array of "id,seconds" items; "id7,1000" maps id7 to 1000.
		// Repeated ids overwrite, and a malformed number makes int.Parse throw FormatException.
		string data = PlayerPrefs.GetString("KakaoMsg", string.Empty);

		if (data != string.Empty)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(string[]));
			using (StringReader reader = new StringReader(data))
			{
                foreach (string item in (string[])serializer.Deserialize(reader)) dicKakaoMsg[item.Split(',')[0]] = int.Parse(item.Split(',')[1]);
			}		
		}
	}
	
	public void SaveSendMsg()
	{
		// Writes the whole dictionary in the format LoadSendMsg reads and saves PlayerPrefs at
		// once.
		XmlSerializer serializer = new XmlSerializer(typeof(string[]));
		StringBuilder sb = new StringBuilder();
		using (XmlWriter writer = new XmlTextWriter(new StringWriter(sb)))
		{
			serializer.Serialize(writer, Array.ConvertAll(new List<string>(dicKakaoMsg.Keys).ToArray(), k => k + "," + dicKakaoMsg[k]));

			PlayerPrefs.SetString("KakaoMsg", sb.ToString());
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// 메시지 API 메시지 보내기
	/// </summary>
	public void KakaoCallSendMessage(string id, int nType)
	{
		// One message per recipient per 60 seconds. Example: last send at 1000; at 1050 the gap is
		// 50, so a dialog shows and nothing is sent; at 1061 the gap is 61, so the time updates
		// and the send goes ahead.
		if (dicKakaoMsg.ContainsKey(id) == true)
		{
			if ((GetInitRemainTime() - dicKakaoMsg[id]) > 60)
			{
				dicKakaoMsg[id] = GetInitRemainTime();
			}
			else
			{
				NGMessageBox.Inst.Open(string.Empty,
									StringDefine.Get(200211),
									NGMessageBox.eMessageBoxType.okey,
									null);
				return;
			}
		}
		else
		{
			dicKakaoMsg.Add(id, GetInitRemainTime());
		}

		string szMsg = string.Empty;
		// The time is already stored, so types 4 and unknown types return without sending or
		// saving. Types 5 and 6 share one format string; type 9 uses a fixed string.
		switch (nType)
		{
			case 1: szMsg = string.Format(StringDefine.Get(15025), Managers.FamilyData.szName);		break;
			case 2: szMsg = string.Format(StringDefine.Get(15026), Managers.FamilyData.szName);		break;
			case 3: szMsg = string.Format(StringDefine.Get(15016), Managers.FamilyData.szName);		break;
			case 4:
				return;
			case 5: szMsg = string.Format(StringDefine.Get(15036), Managers.FamilyData.szName);		break;
			case 6: szMsg = string.Format(StringDefine.Get(15036), Managers.FamilyData.szName);		break;
			case 7: szMsg = string.Format(StringDefine.Get(1421), Managers.FamilyData.szName);		break;
			case 8: szMsg = string.Format(StringDefine.Get(200205), Managers.FamilyData.szName);	break;
			case 9: szMsg = StringDefine.Get(200110); ; break;
			default:
				return;
		}

		_plugins.Call("CallSendMessage", id, szMsg);
		SaveSendMsg();
	}

	/// <summary>
	/// 다른 유저의 구조 차단 <-> 조르기 보냄 에러 메세지
	/// </summary>
	public void OtherUserBlockMsg(string id, int nType)
	{
		// Clears any pending type, then shows one of three messages: GVG invite and help event
		// share one, share event has its own, all others the generic one.
		nSendMsgType = -1;

		if (nType == (int)eKakaoMessageType.KMT_INVITE_GVG ||
			nType == (int)eKakaoMessageType.KMT_HELP_EVENT)
		{
			NGMessageBox.Inst.Open(string.Empty,
								StringDefine.Get(200212),
								NGMessageBox.eMessageBoxType.okey,
								null);
		}
		else if (nType == (int)eKakaoMessageType.KMT_SHARE_EVENT)
		{
			NGMessageBox.Inst.Open(string.Empty,
								StringDefine.Get(200213),
								NGMessageBox.eMessageBoxType.okey,
								null);
		}
		else
		{
			NGMessageBox.Inst.Open(string.Empty,
								StringDefine.Get(200208),
								NGMessageBox.eMessageBoxType.okey,
								null);
		}
	}

	private void SupportDeviceMsg()
	{
		NGMessageBox.Inst.Open(string.Empty,
							StringDefine.Get(2005006),
							NGMessageBox.eMessageBoxType.okey,
							null);
	}

	/// <summary>
	/// 메시지 API 메시지 보내기
	/// </summary>
	public void CallSendMessage(string id, string msg)
	{
		// Type -1 skips the type 0 branch and goes to the server check.
		CallSendMessage(id, msg, -1);
	}
	public void CallSendMessage(string id, string msg, int nType) 
	{
		// Stored before sending so the later msg_error or msg_result can choose its dialog.
		nSendMsgType = nType;
		
		if (nType == 0)
		{
			KakaoProfile value;
			dicFriends.TryGetValue(id, out value);
			if (value != null && value.bSupportDevice == false)
			{
				// Invoke finds the method by name, so the name must match; the 0.2 s delay shows
				// the dialog after this call returns.
				Invoke("SupportDeviceMsg", 0.2f);
				return;
			}

			// Only type 0 goes straight to the activity, with a dash before the id; other types
			// are checked by the server first.
			id = "-" + id;

			_plugins.Call( "CallSendMessage", id, msg );
			return;
		}

		Managers.Packet.SendKakaoMsgRevCheck(id, nType);
	}

	/// <summary>
	/// 톡야 초대하기
	/// </summary>
	public void CallSendLinkMessage(string id, string msg)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call("CallSendLinkMessage", id, msg, "34");
		}
	}

	/// <summary>
	/// 푸쉬
	/// </summary> 
	public void CallSendPush(string id, string msg)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call("CallSendPush", id, msg);
		}
	}
	


	public void CallCheckGps()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iPhone the user must have enabled location, otherwise a dialog shows; when
			// enabled GPS starts through GpsCheckService.
			if (Instance.CallGpsOnOff() != 1)
			{
				NGMessageBox.Inst.Open(string.Empty,
									StringDefine.Get(15030),
									NGMessageBox.eMessageBoxType.okey,
									null);
				return;
			}

			GpsCheckService("true");
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call("CallCheckGps");
		}
	}
	
	// Gps 설정 Check
	public int CallGpsOnOff()
	{
		// Android gives the activity's value, iPhone gives 1 or 0 for location enabled, and any
		// other platform gives 2.
		if (Application.platform == RuntimePlatform.Android)
		{
			return _plugins.Call<int>("CallCheckGps2");
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return Input.location.isEnabledByUser ? 1 : 0;
		}
		return 2;
	}

	public void CallGpsSetting()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "CallGpsSetting" );
		}
	}

	public void CallQuitAlter(string msg)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "CallQuitAlter", msg );
		}
	}

    public void CallAppStart()
    {
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call("CallAppStart");
		}
    }
    /// <summary>
	/// 버전 체크
	/// </summary>  
	public void CallResponseAlter(string msg, string response)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "CallResponseAlter", msg, response );
		}
	}

	public void CallResponseAlterOK(string msg, string response)
	{
		// Unlike its neighbours, this call has no platform check.
		_plugins.Call( "CallResponseAlterOK", msg, response );
	}

	public void ResponseAlterOK(string arg)
	{
		// "VER_QUIT" opens the download page, in the browser under the Windows editor and in a web
		// view otherwise, then quits after 2 seconds via Invoke by name. "QUIT" quits at once;
		// other words do nothing.
		if (arg == "VER_QUIT")
		{
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                Application.OpenURL(URLData.urlGoogleDownload);
            }
            else
            {
                EtceteraAndroid.showWebView(URLData.urlGoogleDownload);
            }
			
			Invoke("InvokeProcessKill",2);
		}
		else if (arg == "QUIT")
		{
			Managers.ThreadKill();
			Application.Quit();
		}
	}

	public void InvokeProcessKill()
	{
		Managers.ThreadKill();
		Application.Quit();
	}
	
	public void CallAlterGuestLogin()
	{
	}
	
	public void CallTokenCheck()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "CallTokenCheck" );
		}
	}
	
	public void CallStoryPost()
	{
		string szName = "capture_for_post_story.png";
		
		string szPath = Application.persistentDataPath + "/" + szName;
		
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "CallPostKakaoStory", szPath, StringDefine.Get(200206) );
		}
	}
	
	public void MyBlockMsg(string str)
	{
		// Started by name, so the coroutine name must stay BlockSetToggle.
		StartCoroutine("BlockSetToggle", str);
	}

	IEnumerator BlockSetToggle(string str)
	{
		// Waits frame by frame until the game socket connects before touching the option UI; "1"
		// turns the message toggle off, anything else turns it on.
		while (Managers.Packet.ConnectedSocket2((int)NetType.Game) == false)
		{
			yield return null;
		}

		if (str == "1")
			UIManager.Inst.ngOption.MsgToggle(false);
		else
			UIManager.Inst.ngOption.MsgToggle(true);
	}
	
	public void CallMyBlockMsg()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "CallMyBlockMsg" );
		}
	}

	/// <summary> 
	/// 어밸런치용 
	/// 카카오 네이티브 버전업 체크
	/// AssetBundle에서 에셋번들 리로드 실행시 처리 
	/// </summary>
	public void ResponseAlter(string arg)
	{
		// The string names a public AssetBundleManager method, invoked with no arguments on its
		// instance, so that method must take no parameters. "AlterClose" does nothing; any other
		// unmatched name quits the app.
		if (typeof(AssetBundleManager).GetMethod(arg) != null)
		{
			typeof(AssetBundleManager).GetMethod(arg).Invoke(AssetBundleManager.Instance, null);	
		}
		else
		{
			if (arg == "AlterClose")
			{
			}
			else 
			{
				Managers.ThreadKill();
				Application.Quit();
			}
		}
	}

	public void ADBrixEndSession()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "ADBrixEndSession" );
		}
	}

	public void ADBrixStartSession()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "ADBrixStartSession" );
		}
	}

	public void ADBrixBuying(string szInfo)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "ADBrixBuying", szInfo );
		}
	}

	public void ADBrixRetention(string szInfo)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "ADBrixRetention", szInfo );
		}
	}

	public void ADBrixFirstTimeExperience(string szInfo)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			_plugins.Call( "ADBrixFirstTimeExperience", szInfo );
		}
	}
#endregion

	public void SendFriendList()
	{
		// Clears the server list, then sends app-friend ids in packets of at most 50. Example: 120
		// friends send 50, 50 and 20, the last flushed when nCurrent reaches nMax. With no app
		// friends no packet goes out, but the list request still does.
		Managers.Packet.sendKakaoFriendClear();

		sendPck_KakaoFriend pak = new sendPck_KakaoFriend();
		int nMax = dicAppFriends.Count;
		int nCurrent = 0;
		foreach (KakaoProfile value in dicAppFriends.Values)
		{
			nCurrent++;

			KakaoFriend friend = new KakaoFriend();
			// Cast to byte, so only lengths up to 255 fit.
			friend.byLen = (byte)Managers.StrLength(value.szUserID);
			friend.strAccount = value.szUserID;
			pak.KakaoFriendList.Add(friend);
			pak.dwCount++;

			if (pak.dwCount == 50 || nCurrent == nMax)
			{
				Managers.Packet.sendKakaoAppFriend(pak);
				pak.dwCount = 0;
				pak.KakaoFriendList.Clear();
			}
		}

		PacketHandler handle = PacketHandler.Instance;
		handle.sendFriendListReq();
	}

    public static string GetPassedTimeHM(int t)
    {
        // t counts seconds from the Unix epoch shifted by nine hours, compared against local
        // DateTime.Now. A day or more shows the day count; less shows hours and minutes, e.g.
        // 3,900 s ago gives "01:05" plus a unit suffix.
        DateTime dt = new DateTime(1970, 1, 1, 9, 0, 0);
        dt = dt.AddSeconds(t);

        TimeSpan ts = DateTime.Now.Subtract(dt);

        if (ts.Days > 0)
            return ts.Days.ToString() + "일";
        else
            return string.Format("{0:00}:{1:00} 분", ts.Hours, ts.Minutes);
    }

    public static int GetPassedTime(int t)
    {
        // Same base; returns elapsed seconds, negative when t is in the future, with
        // Convert.ToInt32 rounding the fraction.
        DateTime dt = new DateTime(1970, 1, 1, 9, 0, 0);
        dt = dt.AddSeconds(t);

        TimeSpan ts = DateTime.Now.Subtract(dt);

        return Convert.ToInt32(ts.TotalSeconds);
    }

	public static string szRemainTime(int t)
	{
		// Measures time elapsed since t, including seconds: 3,725 s ago gives "01:02:05".
		DateTime dt = new DateTime(1970, 1, 1, 9, 0, 0);
		dt = dt.AddSeconds(t);
		
		TimeSpan ts = DateTime.Now.Subtract(dt);
		
		if (ts.Days > 0)
			return ts.Days.ToString() + "일";
		else
			return string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
	}

    public static int GetRemainTime(int t)
    {
        // Subtracts the other way, so a t 90 s ahead of now returns 90.
        DateTime dt = new DateTime(1970, 1, 1, 9, 0, 0);
        dt = dt.AddSeconds(t);

        TimeSpan ts = dt.Subtract(DateTime.Now);

        return Convert.ToInt32(ts.TotalSeconds);
    }

    public static int GetInitRemainTime()
    {
        // Current time in seconds from the same shifted base; KakaoCallSendMessage compares these
        // values, so both sides must use this base.
        DateTime dt = new DateTime(1970, 1, 1, 9, 0, 0);
		TimeSpan ts = DateTime.Now.Subtract(dt);

		return Convert.ToInt32(ts.TotalSeconds);
    }
}
