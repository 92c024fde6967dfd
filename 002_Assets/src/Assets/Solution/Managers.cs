/*
 * Serves as the persistent hub that the rest of the game reaches through static members. Awake
 * caches the sibling components and keeps the object alive across scene loads; Start runs
 * InitResource, which loads three asset bundles one after another and then creates the dialog and
 * debug helpers before setting IsReady. Update and OnGUI check IsReady before touching those
 * helpers. reStart and the RSState steps in reStartTask rebuild the session over several frames,
 * while Destroy records flags that ReCreate later reads to pick the next state. Four tag-based
 * object lists are switched on and off by the character's map quadrant.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// These attributes make Unity add the five components to this GameObject, so the GetComponent
/// calls in Awake find them.
/// </summary>
[RequireComponent(typeof(GameProcedure))]
[RequireComponent(typeof(TableManager))]
[RequireComponent(typeof(GoogleIABEventListener))]
[RequireComponent(typeof(EnvManager))]
[RequireComponent(typeof(EventMgr))]
public class Managers : MonoBehaviour {
    public static int deviceWidth = 0;  //게임실행 단말기의 가로 해상도 
    public static int deviceHeight = 0; //게임실행 단말기의 세로 해상도 
    /// <summary>
    /// StartTask sets this to the device width divided by 1280 when the width is over 1280;
    /// otherwise it stays 1.
    /// </summary>
    public static float scaleFactorWidth = 1f; //단말기의 해상도를 게임내에서 1280(고정)으로 나눠준 값
    /// <summary>
    /// Device height divided by the height scaled to a 1280 width; a 1920x1080 screen gives 1080 /
    /// 720 = 1.5.
    /// </summary>
    public static float scaleFactorHeight = 1f; //단말기의 해상도를 게임내에서 고정된 값(1280)을 비율로 해서 변경된 세로 해상도
    static GameProcedure gameProcedure; //게임의 진행 사항(현재 진행 상황에 대한 정보를 가지고 있는 클래스)
    static TableManager tableManager;   //엑셀데이타 관리 클래스
    public static FamilyData FamilyData = new FamilyData(); //가족공유 시스템
    public static FriendRoomData FriendRoomData;    //아지트 방문 정보
    public static FriendsData FriendsData = new FriendsData();  //친구 리스트 데이터
    static EnvManager evnManager;   //배경과 관련된 처리를 담당
    public static int nServerSelect = 0;    //0: Live, 1: Beta, 2: LiveTest
    public static UIDialog uiDialog;    //튜토리얼 대사 출력에 사용되는 UIDialog 변수(클래스)
    public static UIDevelop uiDevelop;
    public static UIRubyManager uiRubyManager;    //다마고치 루비 획득보상 연출을 실행하는 Manager
    public static ScheduleDialog scheduleDialog;    //다마고치 스케줄 관련 Dialog 연출을 담당하는 클래스
    public static bool s_bPrologueMode = false; //PrologueMode or InGame Mode.

    static DebugMessage debugMessage;
    public static bool bGuiLock = false;
    public static KingdomFestival kingdomFestival = null;   //킹덤 페스티발 관련 클래스

    /// <summary>
    /// Keyed by shader name. InitShader fills it and ShaderSetting reads it to swap the shader on
    /// materials.
    /// </summary>
    public static Dictionary<string, Shader> dicShaders = new Dictionary<string, Shader>();
    public static GameProcedure Procedure { get { return gameProcedure; } }
    public static PacketHandler Packet { get { return PacketHandler.Instance; } }
    public static AudioManager Audio { get { return AudioManager.Instance; } }
    public static TableManager table { get { return tableManager; } }
    public static EnvManager evnMgr { get { return evnManager; } }
    public static DebugMessage debugMsg { get { return debugMessage; } }


    static EventMgr eventManager;
    public static EventMgr eventMgr { get { return eventManager; } }

    UIManagers _uiMgr;

    ABResourceMgr _abResMgr;
    /// <summary>
    /// Becomes true only at the end of InitResource. Update's re-layout step and OnGUI return early
    /// until then, because uiDevelop and the other helpers they use are created there.
    /// </summary>
    public bool IsReady = false;

    void Awake()
    {
        _uiMgr = new UIManagers();
        _abResMgr = new ABResourceMgr();
        tableManager = GetComponent<TableManager>();
        gameProcedure = GetComponent<GameProcedure>();
        eventManager = GetComponent<EventMgr>();
        evnManager = GetComponent<EnvManager>();
        // The four area lists must exist before AddGameFieldAreaObjLists or
        // SetGameFieldAreaObjLists index into them.
        StartGameFieldAreaObjLists();
        // Keeps this object, and the components cached in statics, alive through the
        // Application.LoadLevel calls made in reStart and Destroy.
        DontDestroyOnLoad(gameObject);
        kingdomFestival = gameObject.AddComponent<KingdomFestival>();
    }
	// Use this for initialization
	void Start () {
        StartCoroutine(InitResource());
	}

    /// <summary>
    /// Walks every renderer of type T under go, including go itself. Each shared material whose
    /// shader name is a key in dicShaders gets the cached shader, and other materials are left as
    /// they are. Because the materials are shared, every object using them changes too. InitShader
    /// must run first or the dictionary is empty and nothing changes.
    /// </summary>
    public static void ShaderSetting<T>(GameObject go) where T : Renderer
    {
        T[] renderers = go.GetComponentsInChildren<T>();
        foreach (T renderer in renderers)
        {
            foreach (Material sharedMaterial in renderer.sharedMaterials)
            {
                if (null != sharedMaterial)
                {
                    if (null != sharedMaterial.shader)
                    {
                        if (dicShaders.ContainsKey(sharedMaterial.shader.name))
                        {
                            sharedMaterial.shader = dicShaders[sharedMaterial.shader.name];
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Each bundle is polled once per frame until IsDone, so the skin, character base and idle
    /// animation load one after another. The helpers and IsReady are set only after all three have
    /// loaded.
    /// </summary>
    IEnumerator InitResource()
    {
        ABResource skinRes = new ABResource("Skin");

        while (!skinRes.IsDone())
            yield return null;

        // The instantiated copy, not the bundle asset itself, is stored, and Rate.Skin then
        // processes that copy.
        UIMacro.commonSkin = Instantiate(skinRes.GetObject("Data/GUI/Skin/Common/CommonSkin")) as GUISkin;
        UIMacro.commonSkin = Rate.Skin(UIMacro.commonSkin);
        skinRes.Close();
        skinRes = null;

        if (!UIManager.Inst.bPrologueFirstPlay)
        {
            UIManager.Inst.StartLoadingMovie();
        }

        WeaponLocusData.LocusDataInit();

        ABResource CharBaseRes = new ABResource("Girl_characterbase");
        while (!CharBaseRes.IsDone())
            yield return null;
        // The character base bundle is handed to _abResMgr and kept, unlike the skin and animation
        // bundles, which are closed once their asset is taken.
        _abResMgr.AddResource(CharBaseRes);

        ABResource CharAniRes = new ABResource(CharacterCommon.szPlayerIdleAnimation);
        while (!CharAniRes.IsDone())
            yield return null;
        CharacterCommon.idleClip = CharAniRes.GetObject() as AnimationClip;
        CharAniRes.Close();

        uiDialog = gameObject.AddComponent<UIDialog>();
        uiDevelop = new UIDevelop(9801);
        debugMessage = new DebugMessage();
        uiRubyManager = new UIRubyManager();
        scheduleDialog = new ScheduleDialog();
        FriendRoomData = new FriendRoomData();

        IsReady = true;
    }//IEnumerator InitResource()

    /// <summary>
    /// Loads fifteen toon shaders from Resources, each stored under its shader name. It then adds
    /// six shaders looked up by Shader.Find; any of those six that is not found gets no entry.
    /// </summary>
    public static void InitShader()
    {
        dicShaders["Toon/PMO_toon_1pass"]				= Resources.Load("Common/Shaders/Character/PMO_toon_1pass")				as Shader;
        dicShaders["Toon/PMO_toon_1pass_custom"]		= Resources.Load("Common/Shaders/Character/PMO_toon_1pass_custom")		as Shader;
        dicShaders["Toon/PMO_toon_1pass_sticker"]		= Resources.Load("Common/Shaders/Character/PMO_toon_1pass_sticker")		as Shader;
        dicShaders["Toon/PMO_toon_2pass"]				= Resources.Load("Common/Shaders/Character/PMO_toon_2pass")				as Shader;
        dicShaders["Toon/PMO_toon_2pass_sticker"]		= Resources.Load("Common/Shaders/Character/PMO_toon_2pass_sticker")		as Shader;
        dicShaders["Toon/PMO_toon_basic"]				= Resources.Load("Common/Shaders/Character/PMO_toon_basic")				as Shader;
        dicShaders["Toon/PMO_toon_face"]				= Resources.Load("Common/Shaders/Character/PMO_toon_face")				as Shader;
        dicShaders["Toon/PMO_toon_face_Makeup"]			= Resources.Load("Common/Shaders/Character/PMO_toon_face_Makeup")		as Shader;
        dicShaders["Toon/PMO_toon_hair_1pass"]			= Resources.Load("Common/Shaders/Character/PMO_toon_hair_1pass")		as Shader;
        dicShaders["Toon/PMO_toon_hair_2pass"]			= Resources.Load("Common/Shaders/Character/PMO_toon_hair_2pass")		as Shader;
        dicShaders["Toon/PMO_toon_mask"]				= Resources.Load("Common/Shaders/Character/PMO_toon_mask")				as Shader;
        dicShaders["Toon/PMO_toon_mask_skin"]			= Resources.Load("Common/Shaders/Character/PMO_toon_mask_skin")			as Shader;
		dicShaders["Toon/PMO_toon_mask_skin_custom"]	= Resources.Load("Common/Shaders/Character/PMO_toon_mask_skin_custom")	as Shader;
        dicShaders["Toon/PMO_toon_specular"]			= Resources.Load("Common/Shaders/Character/PMO_toon_specular")			as Shader;		
        dicShaders["Toon/PMO_toon_transparent"]			= Resources.Load("Common/Shaders/Character/PMO_toon_transparent")		as Shader;
        
		Shader tempShader = null;
        string[] shaders = new string[6] { "Mobile/Unlit (Supports Lightmap)", "Unlit/Transparent Cutout", "Custom/Mobile_Window/Unlit_Diffuse", "Custom/FX/Multiply", "Mobile/Diffuse", "Custom/Diffuse1Side" };
        for (int index = 0; index < shaders.Length; index++)
        {
            tempShader = Shader.Find(shaders[index]);
            if (null != tempShader)
            {
                dicShaders[shaders[index]] = Shader.Find(shaders[index]);
            }
        }
    }

    public static void DebugLog(object msg)
    {
        DebugLog(msg, 0);
    }

    /// <summary>
    /// Only ntype 1, 2 and 3 map to a switch; any other value, including the 0 passed by the
    /// one-argument overload, leaves flag false and logs nothing. With the defaults only MSG1
    /// messages reach debugMessage.
    /// </summary>
    public static void DebugLog(object msg, int ntype)
    {
        if (msg == null)
            return;

        bool flag = false;
        switch (ntype)
        {
            case DebugMsg.MSG1: flag = DebugMsg.SHOWMSG1; break;
            case DebugMsg.MSG2: flag = DebugMsg.SHOWMSG2; break;
            case DebugMsg.MSG3: flag = DebugMsg.SHOWMSG3; break;
        }

        if (flag == true)
        {
            debugMessage.AddMsg(msg.ToString());
        }
    }

    public static void DebugLogError(object msg)
    {

    }

    /// <summary>
    /// When Rate reports a resolution change, the message boxes and develop window are laid out
    /// again, but only after IsReady. Touch input, the Escape key and the restart step machine are
    /// then processed every frame.
    /// </summary>
    void Update()
    {
        if (Rate.isChange())
        {
            if (IsReady == false)
                return;
            UIMessageBox.sRerect();
            uiDevelop.Rerect();
        }
        TouchEvent.Update();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The session ended here is started again in the cancel branch, so dismissing the box
            // restores it.
            KakaoManager.Instance.ADBrixEndSession();
            // If the exit-game object exists, it is shown instead of the generic confirmation box.
            if (UIManager.Inst.ngExitGame)
            {
                UIManager.Inst.ngExitGame.gameObject.SetActive(true);
            }
            else
            {
                NGMessageBox.Inst.Open(string.Empty, "종료 하시겠습니까?", NGMessageBox.eMessageBoxType.okeycancel,
                                        (param) =>
                                        {
                                            if (param == NGMessageBox.eMessageBoxType.okey)
                                            {
                                                // Saving comes first because ThreadKill ends the
                                                // process off iPhone, so Application.Quit is reached
                                                // only on iPhone.
                                                MenuMgr.Save();
                                                ThreadKill();
                                                Application.Quit();
                                            }
                                            else
                                            {
                                                KakaoManager.Instance.ADBrixStartSession();
                                            }
                                        });
            }
        }

        reStartTask();
    }

    void OnGUI()
    {
        if (IsReady == false)
            return;

        // Rate.ScaleGUI runs before any drawing so every window below is drawn with the same
        // scaling.
        Rate.ScaleGUI();
        GUI.depth = 0;
        UIWindow.ForceWindow();
        UIMessageBox.sOnGUI();
        uiDevelop.Window();
        // In debug builds, a two-finger multi-drag opens the develop window.
        if (Debug.isDebugBuild && !uiDevelop.active)
        {
            if (TouchEvent.IsMultiDrag(2))
            {
                uiDevelop.active = true;
            }
        }
    }

    /// <summary>
    /// Counts UTF-8 bytes, not characters: "abc" gives 3, while one Hangul syllable alone gives 3.
    /// Encoding.GetBytes throws on a null string.
    /// </summary>
    public static int StrLength(string str)
    {
        return System.Text.Encoding.UTF8.GetBytes(str).Length;
    }

    public static void MusicOnOff()
    {
        Audio.MusicOnOff();
    }

    /// <summary>
    /// Returns at once on iPhone. Elsewhere it disposes the thread wrappers and then kills the
    /// current process, so no code after the call runs.
    /// </summary>
    public static void ThreadKill()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }

        System.Diagnostics.ProcessThreadCollection pcc = System.Diagnostics.Process.GetCurrentProcess().Threads;

        foreach (System.Diagnostics.ProcessThread pc in pcc)
        {
            pc.Dispose();
        }
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    enum RSState
    {
        NONE = 0,
        LOADSCENE,
        LOADDONE
    }

    /// <summary>
    /// Drives reStartTask: reStart sets LOADSCENE, and NONE makes the per-frame call return at
    /// once.
    /// </summary>
    static RSState rsState = RSState.NONE;

    /// <summary>
    /// Called every frame from Update. LOADSCENE waits until Application.isLoadingLevel is false
    /// and moves to LOADDONE. The next frame unloads unused assets, returns to NONE and
    /// authenticates again with "restart", so the restart spans at least two frames after the load.
    /// </summary>
    void reStartTask()
    {
        switch (rsState)
        {
            case RSState.NONE:
                return;
            case RSState.LOADSCENE:
                if (Application.isLoadingLevel == false)
                {
                    rsState = RSState.LOADDONE;
                }
                break;
            case RSState.LOADDONE:
                AsyncOperation asyncOperation = Resources.UnloadUnusedAssets();
                rsState = RSState.NONE;
                KakaoManager.Instance.authentication("restart");
                break;
        }
    }

    public static bool bIsReStart = false;
    /// <summary>
    /// Sets the restart and first-login flags, moves the procedure to the splash state, and
    /// destroys the entity and GPS objects and the game room. The manager object is destroyed
    /// immediately rather than at frame end. Then it loads the start scene.
    /// </summary>
    public static void reStart()
    {
        bIsReStart = true;
        FamilyData.bFirstLogin = true;
        Managers.Procedure.SetState(typeof(KakaoSplash));
        string[] objs = {"EntityMgr", "GPSManager" };
        foreach (string str in objs)
        {
            GameObject go = GameObject.Find(str);
            if (go)
            {
                Destroy(go);
            }
        }

        Destroy(AssetBundleManager.Instance.gameRoom);
        GameObject KakaoManagerObj = GameObject.Find("KakaoManager");
        if (KakaoManagerObj)
            DestroyImmediate(KakaoManagerObj);
        
        AssetBundleManager.Instance.curScene = "PM_Kakao";
        Application.LoadLevel("PM_Kakao");
        // LoadLevel does not finish within this call, so LOADSCENE lets reStartTask wait for the
        // load before unloading assets.
        rsState = RSState.LOADSCENE;
    }

    // 처리할 수 없는 메시지(잘못된 토큰) 뒤: 처음(카카오 로그인)부터 다시 시작한다
    public static void DisposeMessage()
    {
        reStart();
    }

    public void ReCreateResource()
    {
        StartCoroutine(ReCreate());
    }

    /// <summary>
    /// Reloads the common skin and rebuilds the helpers. GetComponent is tried before AddComponent
    /// so the surviving object does not get a second UIDialog. It then reads the flags left by
    /// Destroy: from the start scene it returns to GameStart or calls StartPMO, and from any other
    /// zone it reconnects.
    /// </summary>
    public IEnumerator ReCreate()
    {
        ABResource skinRes = new ABResource("Skin");

        while (!skinRes.IsDone())
            yield return null;

        UIMacro.commonSkin = Instantiate(skinRes.GetObject("Data/GUI/Skin/Common/CommonSkin")) as GUISkin;
        UIMacro.commonSkin = Rate.Skin(UIMacro.commonSkin);
        skinRes.Close();
        skinRes = null;

        uiDialog = gameObject.GetComponent<UIDialog>();
        if (uiDialog == null)
            uiDialog = gameObject.AddComponent<UIDialog>();

        {
            uiDevelop = new UIDevelop(9801);
            debugMessage = new DebugMessage();
            uiRubyManager = new UIRubyManager();
            scheduleDialog = new ScheduleDialog();
            FriendRoomData = new FriendRoomData();
        }


        if (bStartScene)
        {
            bStartScene = false;
            if (bGameStartScene)
            {
                bGameStartScene = false;
                Managers.Procedure.SetState(typeof(GameStart));
            }
            else
            {
                Managers.Procedure.StartPMO();
            }
        }
        else
        {
            Managers.Packet.reConnect();
        }
    }

    bool bStartScene;
    bool bGameStartScene;
    /// <summary>
    /// A zone ID of 0 marks the start scene: it records whether GameStart was current, for
    /// ReCreate, and disconnects the socket when ServerType is 0. Any other zone sets the ID to -1.
    /// The method then tears the scene down and loads the "Empty" scene.
    /// </summary>
    public void Destroy()
    {
        EntityMgr.Instance.RemoveAll();
        if (0 == Procedure.sCurZoneID)
        {
            bStartScene = true;
            if (Procedure.CurrentStateType == typeof(GameStart))
            {
                bGameStartScene = true;
            }
            else
            {
                bGameStartScene = false;
            }
            if (0 == Packet.ServerType)
                Packet.DisConnectSocket(0, "Session");
        }
        else
        {
            Procedure.sCurZoneID = -1;
        }
        AssetBundleManager.Instance.curScene = string.Empty;
        Procedure.OnDestroy();
        Application.LoadLevel("Empty");
        AssetBundleManager.ObjectLoader.Clear();
        UIManagers.Instance.Clear();
        AsyncOperation asyncOperation = Resources.UnloadUnusedAssets();
    }

    //////////////////////////////////////////////////////////////////////
    //		In Game에서 사용되는 앱상의 Memory 최적화
    //////////////////////////////////////////////////////////////////////
    const int MAXFIELDAREA = 4;
    /// <summary>
    /// One list per area, indices 0 to 3, filled from the tags FieldCullingArea01 to
    /// FieldCullingArea04.
    /// </summary>
    static List<GameObject>[] FieldAreaObjLists = null;
    /// <summary>
    /// A value of -1 matches no area, so the first UpdateGameFieldCullingArea call always applies a
    /// set.
    /// </summary>
    static int iCurFieldArea = -1;

    static void StartGameFieldAreaObjLists()
    {       
        FieldAreaObjLists = new List<GameObject>[MAXFIELDAREA];
        for (int i = 0; i < MAXFIELDAREA; ++i)
        {
            FieldAreaObjLists[i] = new List<GameObject>();
        }
    }

    /// <summary>
    /// Activates every object in the new area's list and deactivates the objects in the other three
    /// lists.
    /// </summary>
    static void SetGameFieldAreaObjLists(int iNewFieldArea)
    {
        iCurFieldArea = iNewFieldArea;
        for (int i = 0; i < MAXFIELDAREA; ++i)
        {
            if (i == iCurFieldArea)
            {
                for (int index = 0; index < FieldAreaObjLists[i].Count; ++index)
                {
                    FieldAreaObjLists[i][index].SetActive(true);
                }
            }
            else
            {
                for (int index = 0; index < FieldAreaObjLists[i].Count; ++index)
                {
                    FieldAreaObjLists[i][index].SetActive(false);
                }
            }
        }
    }

    public static bool bCheckFieldArea = false;
    public static void ClearGameFieldAreaObjLists()
    {
        bCheckFieldArea = false;
        // Resetting to -1 makes the next position update switch the lists again, even within the
        // same area.
        iCurFieldArea = -1;

        if (FieldAreaObjLists != null)
        {
            for (int i = 0; i < MAXFIELDAREA; ++i)
            {
                FieldAreaObjLists[i].Clear();
            }
        }
    }

    /// <summary>
    /// For i = 0 the tag is "FieldCullingArea01". Objects are appended, so calling this twice
    /// without ClearGameFieldAreaObjLists lists them twice.
    /// </summary>
    public static void AddGameFieldAreaObjLists()
    {
        string objStrName;
        GameObject[] objs;

        for (int i = 0; i < MAXFIELDAREA; ++i)
        {
            objStrName = string.Format("FieldCullingArea{0:D2}", i + 1);
            objs = GameObject.FindGameObjectsWithTag(objStrName);
            foreach (GameObject obj in objs)
            {
                FieldAreaObjLists[i].Add(obj);
            }
        }// for (int i = 0; i < MAXFIELDAREA; ++i)
    }

    /// <summary>
    /// Splits the 250x250 XZ plane into 125-unit quadrants. For example, (130, y, 40) falls in area
    /// 1 and (40, y, 200) in area 2. Any position outside 0 to 250 falls back to area 0. Lists are
    /// switched only when the area differs from iCurFieldArea.
    /// </summary>
    public static void UpdateGameFieldCullingArea(Vector3 vCharPos)
    {
        int iCharFieldArea = 0;

        if (vCharPos.x >= 0f && 
            vCharPos.x < 125f &&
            vCharPos.z >= 0f &&
            vCharPos.z < 125f)
        {
            iCharFieldArea = 0;
        }
        else if (vCharPos.x >= 125f &&
                vCharPos.x < 250f &&
                vCharPos.z >= 0f &&
                vCharPos.z < 125f)
        {
            iCharFieldArea = 1;
        }
        else if (vCharPos.x >= 0f &&
                vCharPos.x < 125f &&
                vCharPos.z >= 125f &&
                vCharPos.z < 250f)
        {
            iCharFieldArea = 2;
        }
        else if (vCharPos.x >= 125f &&
                vCharPos.x < 250f &&
                vCharPos.z >= 125f &&
                vCharPos.z < 250f)
        {
            iCharFieldArea = 3;
        }      

        if (iCurFieldArea != iCharFieldArea)
        {
            SetGameFieldAreaObjLists(iCharFieldArea);
        }
    }
    //////////////////////////////////////////////////////////////////////

	public static void AppicationQuit() {
		// The very large depth puts this panel in front of panels with lower depth, so the quit
		// box appears above everything else.
		UIManager.Inst.ngMessageBox.GetComponent<UIPanel>().depth = 100000000;	
		NGMessageBox.Inst.Open(string.Empty, "게임을 종료합니다.", NGMessageBox.eMessageBoxType.okey, (param) => {
			if (param == NGMessageBox.eMessageBoxType.okey) 
			{
				Managers.ThreadKill();
				Application.Quit();
			}
		});
	}
}
