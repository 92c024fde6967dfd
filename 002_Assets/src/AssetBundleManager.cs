/*
 * Drives the startup patch flow and scene loading for a Unity client through one persistent
 * MonoBehaviour. LoadAssetBundleXML fetches the bundle catalog XML and rejects clients older than
 * its minimum version. It then takes one of two routes. The first downloads and extracts a set of
 * zip archives, through ZIPFileDownload and then either ZipDownloadCompleted with UnZipFiles or a
 * thread-pool worker, and ends in RePatchBundle. The second queues patch lists for each missing
 * resource version. Both routes reach StartDownloadAB, whose CheckDownLoadbundle loads JSON
 * tables, queues any bundles the version manager rejects, and passes StartDownloadAB as the
 * callback for those downloads, so the check repeats until versions match and the caller's
 * callback runs. ABScheduler, run from LateUpdate each frame, performs the downloads, while Update
 * turns the shared counters TotalBundleNum, CurLoadedBundleCount and fUnZipPercent into an intro
 * progress bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;
using System;
using Frankfort.Threading;
using ICSharpCode.SharpZipLib.Zip;

//-----------------------------------------------------------------------------
public delegate void OnSceneChangeCallBack();

public class AssetBundleManager : MonoBehaviour
{




    /// <summary>
    /// Overwritten from the catalog's ResourceVer attribute; int.TryParse leaves it 0 when that
    /// attribute is missing, and RePatchBundle then queues no patch lists.
    /// </summary>
    public int RESOURCE_VERSION = 0;//패치파일 버전

    /// <summary>
    /// Per-platform values; Awake copies one set into the static PMM_ZIP_VER, RESOURCE_CLEAN and
    /// CLIENT_VERSION below, and the rest of the class reads those statics.
    /// </summary>
    public const int PMM_ZIP_VER_ANDROID = 1;//압축된 세이브파일 버전 (추가용)
    public const int RESOURCE_CLEAN_ANDROID = 1;
    public const int CLIENT_VERSION_ANDROID = 4;///초기 설치파일 버전

    public const int PMM_ZIP_VER_IPHONE = 1;//압축된 세이브파일 버전 (추가용)
    public const int RESOURCE_CLEAN_IPHONE = 1;
    public const int CLIENT_VERSION_IPHONE = 1;///초기 설치파일 버전

    public const int PMM_ZIP_VER_EDITOR = 1;//압축된 세이브파일 버전 (추가용)
    public const int RESOURCE_CLEAN_EDITOR = 1;
    public const int CLIENT_VERSION_EDITOR = 10000;///초기 설치파일 버전

    /// <summary>
    /// Defaults until Awake sets them; CLIENT_VERSION is compared with the catalog's ClientMinVer
    /// and RESOURCE_CLEAN with the stored clean level in LoadAssetBundleXML.
    /// </summary>
    public static int PMM_ZIP_VER = 1;//압축된 세이브파일 버전 (추가용)
    public static int RESOURCE_CLEAN = 1;
    public static int CLIENT_VERSION = 1;///초기 설치파일 버전

    /// <summary>
    /// Base server folder for all downloads; Awake builds it from platform, GPU folder and the
    /// download-dir selector, then passes it through ConfigMgr.WebAddress. Catalog paths and
    /// patch-list names are appended to it directly.
    /// </summary>
    public string webAddr = "";


    /// <summary>
    /// Element and attribute names read from the catalog: each child of the root is one bundle
    /// element with a size attribute and Version and Path children, and the root carries
    /// ResourceVer and ClientMinVer.
    /// </summary>
    public const string PRE_LOAD =              "PreLoad";
    public const string VERSION =               "Version";
    public const string ASSET_BUNDLE_PATH =     "Path";
    public const string ATTRIBUTE_BUNDLE_NUM =  "BundleNum";
    public const string RESOURCES_VER =         "ResourceVer";
    public const string REQUIRE_MIN_VER =       "RequireMinVer";
    public const string CLIENT_MIN_VER =        "ClientMinVer";
    public const string ATTRIBUTE_ASSETBUNDLE_SIZE = "size";

    /// <summary>
    /// Denominator of the progress bar; each phase sets it (archive count, missing bundle count)
    /// and AddDownZipFile raises it per queued archive. LateUpdate runs MemoryClear only while it
    /// is zero, and LoadScene resets it to zero.
    /// </summary>
    int TotalBundleNum = 0;
    /// <summary>
    /// Starts at 1 rather than 0 so that Update's bar for the first item spans 0 to
    /// 1/TotalBundleNum; each phase resets it to 1.
    /// </summary>
    public int CurLoadedBundleCount = 1;

    /// <summary>
    /// Phase of the loader; CheckDownLoadbundle sets eChecking, the download starters set
    /// eDownloading, and Update reads it.
    /// </summary>
    public enum AssetbundleState
    {
        eLoading,
        eChecking,
        eDownloading,
    }

    public AssetbundleState mABState=AssetbundleState.eChecking;

    /// <summary>
    /// Overwritten in Awake from the graphics device name; selects the GPU subfolder of the Android
    /// download address.
    /// </summary>
    public GPUType _gpuType = new GPUType();

    public static int AvailHeapSize=0;
    public static int UsedHeapSize = 0;
    public static int HeapSize = 0;
    //-----------------------------------------------------------------------------
    const int MAX_DOWNLOD_ATTEMP = 2;

    float fTime = 1f;

    /// <summary>
    /// Fired when LoadSceneAsync finishes and when LoadScene is asked for the current scene; being
    /// static, its handlers stay attached across scene changes.
    /// </summary>
    public static OnSceneChangeCallBack OnSceneChange;

    public bool bWarpZoneChange = false;
    
    /// <summary>
    /// Last requested scene; LoadScene treats a repeat request for it as a reset rather than a
    /// load.
    /// </summary>
    public string curScene = string.Empty;
    /// <summary>
    /// Chooses between bundle-based scene loading and Unity's built-in level loading in LoadScene
    /// and IsLoadingLevel.
    /// </summary>
    public bool useAssetBundle = false;

    /// <summary>
    /// Set in Awake; Instance returns null before then, and a later instance's Awake would replace
    /// it.
    /// </summary>
    private static AssetBundleManager assetBundleMgr = null;

    //-----------------------------------------------------------------------------
    public GameObject gameRoom;
    public static HudFPS Hudfps = null;
    public static ObjectLoad ObjectLoader = null;//오브젝트 로더

    private PMOMemCheck memCheck;
    public LogManager clientLog = null;

    /// <summary>
    /// Catalog parsed in LoadAssetBundleXML; GetSize, GetVersion, GetAssetURL, GetAssetBundleName
    /// and GetAssetbundleAllPath read it, so they need that load to have finished, since
    /// DocumentElement is null before it.
    /// </summary>
    XmlDocument xmlAssetBundlesDoc = new XmlDocument();
    public AssetbundleVersion clientVersion;

    public string curLoading = string.Empty;

    /// <summary>
    /// Select which server folder Awake uses; on a platform whose branch does not handle the value,
    /// webAddr stays empty before ConfigMgr.WebAddress is applied.
    /// </summary>
    public int iDownloadDirIOS = 2;
    public int iDownloadDirAndroid = 1;

    /// <summary>
    /// Chooses the threaded path: ZipFileWorker on a thread pool, ABNormalZipFileTask downloads and
    /// no per-chunk yields in UnZipFiles; when false, ABNormalFileTask downloads and UnZipFiles
    /// yields a frame after each 2 KB chunk.
    /// </summary>
    bool bUseZipThread = true;

    #region ZIP Thread
    ThreadPoolScheduler zipScheduler = null;
    IThreadWorkerObject[] zipWorker;

    /// <summary>
    /// One archive to extract: name is its full local path under persistentDataPath/ZIP, and cnt is
    /// the entry count from the zip list, used as the denominator of fUnZipPercent.
    /// </summary>
    public class ZIPFileInfo 
    {
        public  string name;
        public int cnt;
    }

    /// <summary>
    /// Filled in ZIPFileDownload for every listed archive, whether downloaded now or earlier;
    /// ZipFileWorker or UnZipFiles reads it, and UnZipFiles clears it after extraction.
    /// </summary>
    List<ZIPFileInfo> _zipFileInfo = new List<ZIPFileInfo>();
    #endregion ZIP Thread
    /// <summary>
    /// Download queue; LateUpdate calls Run on it each frame, and StartReDownLoadbundle and the
    /// non-threaded zip path replace its ABDownloadCompleted callback.
    /// </summary>
    private ABScheduler m_ABScheduler;
    /// <summary>
    /// Callback from StartDownloadAB(OnEndCallback); invoked only when CheckDownLoadbundle finds
    /// the current version equal to nextVersion and the intro UI exists.
    /// </summary>
    private OnEndCallback ABLoadCompleted;

    /// <summary>
    /// Raw zip list text kept from ZIPFileDownloadMessage until ZIPFileDownload consumes it; the
    /// early return for a shown notice leaves it set, so ZIPFileDownload can be called again later.
    /// </summary>
    string saveZipFileList = null;

    /// <summary>
    /// While bUnZiping is true, Update shows fUnZipPercent instead of the current download percent.
    /// </summary>
    float fUnZipPercent;
    bool bUnZiping = false;

    string szDownState = string.Empty;

    //==========================================================================
    #region Property

    public static AssetBundleManager Instance
    {
        get { return assetBundleMgr; }
    }

    /// <summary>
    /// With bundles in use this reports the private flag that LoadSceneAsync clears, otherwise
    /// Unity's own flag; the setter always writes the private flag, even when the getter ignores
    /// it.
    /// </summary>
    public bool IsLoadingLevel
    {
        get { return (useAssetBundle) ? isLoadingLevel : Application.isLoadingLevel; }
        set { isLoadingLevel = value; }
    }

    /// <summary>
    /// Starts true, so LateUpdate skips MemoryClear until something sets IsLoadingLevel false, as
    /// LoadSceneAsync does.
    /// </summary>
    private bool isLoadingLevel = true;

    #endregion Property

    #region MonoBehaviour
    //-----------------------------------------------------------------------------
    void Awake()
    {
        // Logger, version manager and download queue are created first because every later phase
        // uses them without null checks.
        clientLog = new LogManager();
        clientVersion = new AssetbundleVersion();
        m_ABScheduler = new ABScheduler();
        Application.RegisterLogCallback(LogManager.funcConsole);
        UIConsole.funcConsole = LogManager.funcConsole;

        // Matches the lowercased device name in the order Adreno, PowerVR, Tegra; any other GPU,
        // including an empty name, falls back to Mali, which GetAssetbundlePath maps to "etc".
        if (SystemInfo.graphicsDeviceName.ToLower().Contains("adreno"))
        {
            _gpuType = GPUType.eAdreno;
        }
        else if (SystemInfo.graphicsDeviceName.ToLower().Contains("powervr"))
        {
            _gpuType = GPUType.ePowerVR;
        }
        else if (SystemInfo.graphicsDeviceName.ToLower().Contains("tegra"))
        {
            _gpuType = GPUType.eTegra;
        }
        else
        {
            _gpuType = GPUType.eMali;
        }
        // Each platform branch copies its version constants into the statics and builds webAddr;
        // iPhone always uses the PowerVR folder and the fallback branch the Adreno folder,
        // whatever GPU was detected.
        if (Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            PMM_ZIP_VER = PMM_ZIP_VER_EDITOR;
            RESOURCE_CLEAN = RESOURCE_CLEAN_EDITOR;
            CLIENT_VERSION = CLIENT_VERSION_EDITOR;

            webAddr = "http://cdn.example/PMOWeb";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            PMM_ZIP_VER = PMM_ZIP_VER_ANDROID;
            RESOURCE_CLEAN = RESOURCE_CLEAN_ANDROID;
            CLIENT_VERSION = CLIENT_VERSION_ANDROID;

            if (iDownloadDirAndroid == 1)
            {
                webAddr = "http://cdn.example/PrincessMakerAndroid/" +
                    GetAssetbundlePath(_gpuType) + "/";

            }
            else if (iDownloadDirAndroid == 3)
            {
                webAddr = "http://cdn.example/PrincessMakerAndroid2/" +
                  GetAssetbundlePath(_gpuType) + "/";
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PMM_ZIP_VER = PMM_ZIP_VER_IPHONE;
            RESOURCE_CLEAN = RESOURCE_CLEAN_IPHONE;
            CLIENT_VERSION = CLIENT_VERSION_IPHONE;

            if (iDownloadDirIOS == 2)
            {

                webAddr = "http://cdn.example/PrincessMakerIPhone/" +
                    GetAssetbundlePath(GPUType.ePowerVR) + "/";

            }
            else if (iDownloadDirIOS == 4)
            {
                webAddr = "http://cdn.example/PrincessMakerIPhone2/" +
                    GetAssetbundlePath(GPUType.ePowerVR) + "/";
            }

        }
        else
        {
            PMM_ZIP_VER = PMM_ZIP_VER_EDITOR;
            RESOURCE_CLEAN = RESOURCE_CLEAN_EDITOR;
            CLIENT_VERSION = CLIENT_VERSION_EDITOR;

            if (iDownloadDirAndroid == 1)
            {
                webAddr = "http://cdn.example/PrincessMakerAndroid/" +
                      GetAssetbundlePath(GPUType.eAdreno) + "/";
            }
            else if (iDownloadDirAndroid == 3)
            {
                webAddr = "http://cdn.example/PrincessMakerAndroid2/" +
                  GetAssetbundlePath(GPUType.eAdreno) + "/";
            }
        }
        // ConfigMgr may adjust the built address; its result is what every download prefixes.
        webAddr = ConfigMgr.WebAddress(webAddr);

        // Registers the singleton and keeps this object across scene loads, so the HudFPS and
        // ObjectLoad components added below and their static references stay valid.
        assetBundleMgr = this;
        DontDestroyOnLoad(gameObject);
        Hudfps = gameObject.AddComponent<HudFPS>();
        ObjectLoader = gameObject.AddComponent<ObjectLoad>();
        memCheck = new PMOMemCheck("AssetbundleMgr");
        UICommon.fontBig = (Font)Resources.Load("Data/Loader/MGBasicOnGUI");
        // Paired with MenuMgr.Save in OnDestroy.
        MenuMgr.Load();

    }

    
    /// <summary>
    /// Maps a GPU type to its bundle subfolder name; Mali and any unlisted value take the default.
    /// </summary>
    public static string GetAssetbundlePath(GPUType type)
    {
        switch (type)
        {
            case GPUType.eAdreno:
                return "adreno";


            case GPUType.ePowerVR:
                return "powervr";


            case GPUType.eTegra:
                return "tegra";


            default:
                return "etc";


        }
    }

    /// <summary>
    /// Entry point of the patch flow: stores the completion callback and starts LoadAssetBundleXML;
    /// func runs only after every phase, including any repeated bundle check, finds the version
    /// current.
    /// </summary>
    public void StartDownloadAB(OnEndCallback func)
    {
        ABLoadCompleted = func;

        Coroutine c = StartCoroutine(LoadAssetBundleXML());
    }

    /// <summary>
    /// Takes the whole zip list, keeps it in saveZipFileList and reads only the first line for an
    /// optional SIZE|n header before handing over to ZIPFileDownload; the text needs at least one
    /// line.
    /// </summary>
    void ZIPFileDownloadMessage(string fileList) 
    {
        int iSize = 250;

        saveZipFileList = fileList;
        StringReader sr = new StringReader(fileList);

        string line = sr.ReadLine();

        string[] words = line.Split('|');

        if (words[0] == "SIZE") 
        {
            int.TryParse(words[1],out iSize);
        }

        sr.Close();
        
        sr.Dispose();
        
        if (UIManager.Inst.ngIntro != null)
        {
            UIManager.Inst.ngIntro.DrawOnlyBG();
        }

        ZIPFileDownload();
    }
    

    public void ZIPFileDownload()
    {
        // Hides the login screen and makes sure the intro is loaded before showing download
        // progress.
        if(UIManager.Inst.ngLogin)
        {
            UIManager.Inst.ngLogin.Show(false, NGLogin.eLoginState.eLoginStateMax);
        }

        if (UIManager.Inst.ngIntro == null)
        {
            if (!UIManager.Inst.LoadIntro())
            { };
        }

        if (UIManager.Inst.ngIntro != null)
        {
		   // On mobile a shown notice aborts here, before any state changes or parsing.
		   if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (UIManager.Inst.ngIntro.bNotice)
                {
                    return;
                }
            }

            UIManager.Inst.ngIntro.Show(true, NGIntro.eIntroState.eDownload);

            UIManager.Inst.ngIntro.SetDownloadInfo(true);
        }

        UIManager.Inst.bPrologueFirstPlay = true;

        bool bLoadPrologue = UIManager.Inst.LoadPrologueManager();

        string saveFile = saveZipFileList;


        StringReader sr = new StringReader(saveFile);

        // Turns on Update's progress display in download mode before tasks are queued.
        downloadStart = true;
        mABState = AssetbundleState.eDownloading;
        clientVersion.PrepareData();

        string line = sr.ReadLine();
        bool bDown = false;

        // Each non-header line has the form name|entryCount|byteSize. Example: "ui|40|1048576"
        // queues ZIP/ui.zip with size 1048576 when "ui" is not in dicABVersion, and registers 40
        // entries to extract either way.
        while (line != null)
        {
            string[] words = line.Split('|');

            if(words[0] != "SIZE")
            {
                if (!clientVersion.dicABVersion.ContainsKey(words[0]))
                {
                    bDown = true;
                    
                    // Each queued archive raises TotalBundleNum by one inside AddDownZipFile.
                    AddDownZipFile(words[0], long.Parse(words[2]));
                }

                ZIPFileInfo fileInfo = new ZIPFileInfo();
                // cnt comes from the second field and becomes the denominator of fUnZipPercent in
                // UnZipFiles.
                fileInfo.name = Application.persistentDataPath + string.Format("/ZIP/{0}.zip", words[0]);
                fileInfo.cnt = int.Parse(words[1]);

                _zipFileInfo.Add(fileInfo);
            }


            line = sr.ReadLine();
        }

        //zip 파일을 다운받았으면 압축 파일 해제함
        if (!bDown)
        {
            // Nothing to download, so extraction of the listed archives starts at once.
            ZipDownloadCompleted();
        }
        else
        {
            // With downloads pending, the threaded path hands extraction to one ZipFileWorker
            // whose completion calls RePatchBundle(IThreadWorkerObject[]); its last argument is
            // true only on Android and iPhone.
            if (bUseZipThread)
            {
                if (!Directory.Exists(Application.persistentDataPath + "/AssetBundles"))
                {
                    DirectoryInfo di = Directory.CreateDirectory(Application.persistentDataPath + "/AssetBundles");
                }

                zipWorker = new IThreadWorkerObject[1];

                if (Application.platform == RuntimePlatform.Android ||
                    Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    zipWorker[0] = new ZipFileWorker(_zipFileInfo, clientVersion, true);
                }
                else
                {
                    zipWorker[0] = new ZipFileWorker(_zipFileInfo, clientVersion, false);
                }

                // The scheduler's GameObject is destroyed in RePatchBundle once the worker reports
                // back.
                zipScheduler = Loom.CreateThreadPoolScheduler();
                zipScheduler.ForceToMainThread = false;
                zipScheduler.StartASyncThreads(zipWorker, RePatchBundle);
            }
            else //SharpLib으로 UGUI Thread진행
            {
                // Non-threaded path: the download queue calls ZipDownloadCompleted when it
                // finishes, which then extracts through the UnZipFiles coroutine.
                m_ABScheduler.ABDownloadCompleted = ZipDownloadCompleted;
            }
        }


        sr.Close();
        sr.Dispose();

        saveZipFileList = string.Empty;
    }

    void UnZipThread() 
    {

    }

    /// <summary>
    /// Queues a movie file as a plain file task on a fixed host rather than webAddr, counting it in
    /// TotalBundleNum.
    /// </summary>
    void AddDownMp4File(string path)
    {
        TotalBundleNum++;
        ABNormalFileTask task = new ABNormalFileTask();

        task.m_URL = "http://cdn.example/" + string.Format("Movie/{0}.mp4", path);
        task.m_path = string.Format("Movie/{0}.mp4", path);
        task.m_name = path;
        task.m_Version = 1;
        task.versionMgr = clientVersion;

        m_ABScheduler.AddABTask(task);
    }
    /// <summary>
    /// Queues ZIP/&lt;path&gt;.zip relative to webAddr with version 1 and the listed byte size; the
    /// task type follows bUseZipThread, so the threaded path gets ABNormalZipFileTask.
    /// </summary>
    void AddDownZipFile(string path , long lSize)
    {
        TotalBundleNum++;

        if (bUseZipThread)
        {
            ABNormalZipFileTask task = new ABNormalZipFileTask();

            task.m_URL = webAddr + string.Format("ZIP/{0}.zip", path);
            task.m_path = string.Format("ZIP/{0}.zip", path);
            task.m_name = path;
            task.m_Version = 1;
            task.m_Size = lSize;
            task.versionMgr = clientVersion;

            m_ABScheduler.AddABTask(task);
        }
        else
        {
            ABNormalFileTask task = new ABNormalFileTask();

            task.m_URL = webAddr + string.Format("ZIP/{0}.zip", path);
            task.m_path = string.Format("ZIP/{0}.zip", path);
            task.m_name = path;
            task.m_Version = 1;
            task.m_Size = lSize;
            task.versionMgr = clientVersion;

            m_ABScheduler.AddABTask(task);
        }
    }
    /// <summary>
    /// Restarts progress for extraction: TotalBundleNum becomes the archive count and the bar
    /// resets, then UnZipFiles extracts into persistentDataPath, records catalog versions and calls
    /// RePatchBundle.
    /// </summary>
    void ZipDownloadCompleted()
    {
        bUnZiping = true;

        CurLoadedBundleCount = 1;
        curLoadingPos = 0;
        TotalBundleNum = _zipFileInfo.Count;

        if (!Directory.Exists(Application.persistentDataPath + "/AssetBundles"))
        {
            DirectoryInfo di = Directory.CreateDirectory(Application.persistentDataPath + "/AssetBundles");
        }

        StartCoroutine(UnZipFiles(Application.persistentDataPath + "/", null, true, RePatchBundle));
    }

    /// <summary>
    /// After a full zip install, queues patch lists from version 2 up to RESOURCE_VERSION, then
    /// runs the bundle check. Example: RESOURCE_VERSION 4 queues patchlist_2, patchlist_3 and
    /// patchlist_4; with 0 or 1 nothing is queued.
    /// </summary>
    void RePatchBundle()
    {
        bUnZiping = false;
        int iStart = 0;

        if (RESOURCE_VERSION > iStart)
        {
            iStart += 2;

            for (int i = iStart; i <= RESOURCE_VERSION; ++i)
            {
                clientVersion.AddPatchListAddr(webAddr + string.Format("AssetBundles/AssetBundleDatabase/patchlist_{0}_txt.assetbundle", i));
            }
        }


        StartDownloadAB();
    }

    /// <summary>
    /// Thread-pool completion: removes the scheduler and frees unused assets and managed memory,
    /// then does the same patch-list queueing as the parameterless overload.
    /// </summary>
    void RePatchBundle(IThreadWorkerObject[] finishedObjects)
    {
        if (zipScheduler != null)
        {
            Destroy(zipScheduler.gameObject);
            zipScheduler = null;

            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        

        bUnZiping = false;
        int iStart = 0;

         
        if (RESOURCE_VERSION > iStart)
        {
            iStart += 2;

            for (int i = iStart; i <= RESOURCE_VERSION; ++i)
            {
                clientVersion.AddPatchListAddr(webAddr + string.Format("AssetBundles/AssetBundleDatabase/patchlist_{0}_txt.assetbundle", i));
            }
        }

       
        StartDownloadAB();
    }
    /// <summary>
    /// Extracts every archive in _zipFileInfo into unZipTargetFolderPath, which must end in a
    /// separator because entry names are appended directly. With bUseZipThread true the loop never
    /// yields, so the whole extraction finishes inside the StartCoroutine call.
    /// </summary>
    public IEnumerator UnZipFiles(string unZipTargetFolderPath, string password,
        bool isDeleteZipFile, OnEndCallback func = null)
    {

        foreach (ZIPFileInfo info in _zipFileInfo)
        {
            ZipInputStream ZiPis = new ZipInputStream(File.OpenRead(info.name));

            int iUnzipFileCount = info.cnt;
            int iNowZipCount = 0;
            ZipEntry ze;

            while ((ze = ZiPis.GetNextEntry()) != null)
            {

                
                // Skips directory entries and any entry whose resolved full path falls outside the
                // target folder, such as a name starting with "../"; folders are created from file
                // paths instead.
                if (ze.IsDirectory || !Path.GetFullPath(unZipTargetFolderPath + ze.Name).StartsWith(Path.GetFullPath(unZipTargetFolderPath), StringComparison.Ordinal))
                {
                    continue;
                }

                string fileName = Path.GetFileName(ze.Name);
                string unZipDir = Path.GetDirectoryName(ze.Name);

                // Update shows this file name as the first download line.
                UnZipMessage = string.Format("{0}", fileName);

                // A failed folder creation is only logged, and the File.Create below needs that
                // folder.
                if (!Directory.Exists(unZipTargetFolderPath + unZipDir))
                {
                    try
                    {
                        DirectoryInfo di = Directory.CreateDirectory(unZipTargetFolderPath + unZipDir);
                    }
                    catch (System.Exception e)
                    {
                        PMONet.DebugWarning("[NetWork] createdir exception : " + unZipDir);
                    }
                    
                }

                string outFilePath = unZipTargetFolderPath + ze.Name;
                // Copies the entry in 2048-byte chunks; Read returns 0 at the end of the current
                // entry, which counts it as done. Example: with cnt 40, finishing the 10th entry
                // sets fUnZipPercent to 0.25.
                using (FileStream streamWriter = File.Create(outFilePath))
                {
                    int size = 2048;
                    byte[] data = new byte[2048];

                    while (true)
                    {
                        size = ZiPis.Read(data, 0, data.Length);

                        if (size > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            iNowZipCount++;
                            fUnZipPercent = (float)iNowZipCount / (float)iUnzipFileCount;
                            break;
                        }

                        if (bUseZipThread)
                        {
                            continue;
                        }
                        else
                        {
                            yield return null;
                        }


                    }
                }
             }

            ZiPis.Close();
            ZiPis.Dispose();
        }
        if (clientLog != null)
        {
            clientLog.Write("[ZipThread]ZipDownloadCompleted End");
        }


        
        // When set, the archive list is cleared and each catalog entry's version is recorded in
        // clientVersion before clientVersion.Update and the callback run.
        if (isDeleteZipFile)
        {
            _zipFileInfo.Clear();

            XmlElement element;

            for (int i = 0; i < xmlAssetBundlesDoc.DocumentElement.ChildNodes.Count; i++)
            {
                element = xmlAssetBundlesDoc.DocumentElement.ChildNodes.Item(i) as XmlElement;

                // Only elements whose name starts with a character code from 0x41 to 0x7a are
                // recorded, which is ASCII 'A' through 'z' and also [ \ ] ^ _ and `; the first
                // attribute is parsed as a long and the Version child as the version.
                if ((int)element.Name[0] >= 0x41
                    && (int)element.Name[0] <= 0x7a)
                {
                    clientVersion.PatchVersion(element.Name, long.Parse(element.Attributes.Item(0).InnerText),
                                           int.Parse(element.GetElementsByTagName(VERSION).Item(0).InnerText));
                }
            }
        }

        if (clientVersion != null)
        {
            clientVersion.Update();
        }

        if (func != null)
        {
            func.Invoke();
        }
    }

    /// <summary>
    /// Downloads the catalog bundle and picks the patch route: a full zip install when the stored
    /// resource version is 0 or the clean level is outdated, otherwise patch lists for each missing
    /// version. The notice, event and marketing loads run alongside and are not awaited.
    /// </summary>
    IEnumerator LoadAssetBundleXML()
    {
        Coroutine c = StartCoroutine(NGIntro.LoadNotice());
        Coroutine e = StartCoroutine(MEventPathImage.LoadEvent());
        Coroutine b = StartCoroutine(NGIntroMarketing.LoadXMLIntroMarketing());

        WWW www = new WWW(webAddr + "AssetBundles/AssetBundleDatabase/listInfo_xml.assetbundle");

        yield return www;

        // A network error shows a quit alert and the coroutine ends without queuing anything.
        if (www.error != null)
        {
            KakaoManager.Instance.CallQuitAlter("인터넷 연결을 확인하세요.");
        }
        else
        {
            
            TextAsset txtAsset2 = (TextAsset)www.assetBundle.mainAsset;
            xmlAssetBundlesDoc.LoadXml(txtAsset2.text);

            www.assetBundle.Unload(false);
            www.Dispose();

            // int.TryParse writes 0 over this 1 when the attribute is missing or not a number, and
            // 0 never exceeds CLIENT_VERSION, so the check then passes.
            int iMinVer = 1;

            string str_RequireMinVer = xmlAssetBundlesDoc.DocumentElement.GetAttribute(CLIENT_MIN_VER);
            int.TryParse(str_RequireMinVer, out iMinVer);

            // Example: on Android CLIENT_VERSION is 4, so a catalog ClientMinVer of 5 shows the
            // update alert and stops here.
            if (iMinVer > AssetBundleManager.CLIENT_VERSION )
            {
                UIManager.Inst.ngLogin.DrawOnlyBG();
                KakaoManager.Instance.CallResponseAlterOK("업데이트가 필요합니다", "VER_QUIT");
               
                yield break;
            }

            string szResourceVer = xmlAssetBundlesDoc.DocumentElement.GetAttribute(RESOURCES_VER);
            // A missing or unreadable ResourceVer leaves RESOURCE_VERSION at 0.
            int.TryParse(szResourceVer, out RESOURCE_VERSION);

            int iResourceVer = ConfigMgr.GetInt(PlayerConstValue.STR_PPMRESOURCEVER);
            int iResourceClean = ConfigMgr.GetInt(PlayerConstValue.STR_RESOURCE_CLEAN);

            // A stored clean level below RESOURCE_CLEAN forces iResourceVer to 0 on every
            // platform, which sends the flow to the full zip install below.
            if (iResourceClean < AssetBundleManager.RESOURCE_CLEAN)
            {
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    iResourceVer = 0;
                }
                else if (Application.platform == RuntimePlatform.Android ||
                    Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    iResourceVer = 0;
                }
                else
                {
                    iResourceVer = 0;
                }

                
            }
            else if((Application.platform == RuntimePlatform.Android)||
                (Application.platform == RuntimePlatform.IPhonePlayer))//바로 끝날수도 있어서 EDITOR에서는 사용하지 않도록함
            {
                ConfigMgr.ReadAdminSession();
            }

            // Resets the bar before either route starts counting.
            CurLoadedBundleCount = 1;
            curLoadingPos = 0f;

            // Zero means a fresh or cleaned install: the zip list is fetched and
            // ZIPFileDownloadMessage takes over, so StartDownloadAB is reached later through
            // RePatchBundle instead of below.
            if (iResourceVer == 0)
            {
                WWW wwwZIP = new WWW(webAddr + "ZIP/zipinfo.assetbundle");
                yield return wwwZIP;

                if (wwwZIP.error != null)
                {
                    KakaoManager.Instance.CallQuitAlter("인터넷 연결을 확인하세요.");
                    yield break;
                }

                TextAsset txtAsset = (TextAsset)wwwZIP.assetBundle.mainAsset;
                ZIPFileDownloadMessage( txtAsset.text );
                wwwZIP.Dispose();
                
                yield break;
            }
            else
            {
                // Queues one patch list per version newer than the stored one. Example: stored 3
                // and RESOURCE_VERSION 5 queue patchlist_4 and patchlist_5; when the stored one is
                // equal or newer, nothing is queued.
                if (RESOURCE_VERSION > iResourceVer)
                {
                    iResourceVer = iResourceVer + 1;

                    for (int i = iResourceVer; i <= RESOURCE_VERSION; ++i)
                    {
                        clientVersion.AddPatchListAddr(webAddr + string.Format("AssetBundles/AssetBundleDatabase/patchlist_{0}_txt.assetbundle", i));
                    }
                }
            }

            StartDownloadAB();
        }
    }

    /// <summary>
    /// Loads the intro if needed, returns early on mobile while a notice is shown, and otherwise
    /// starts CheckDownLoadbundle; as the completion callback of missing-bundle downloads it makes
    /// the check repeat after each download round.
    /// </summary>
    void StartDownloadAB()
    {
        if (UIManager.Inst.ngIntro == null)
        {
            if (!UIManager.Inst.LoadIntro())
            { };
        }

        if (UIManager.Inst.ngIntro != null)
        {
		    if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (UIManager.Inst.ngIntro.bNotice)
                {
                    return;
                }
            }

          UIManager.Inst.ngIntro.Show(true, NGIntro.eIntroState.eIntroStateMax);
        }

        Coroutine a = StartCoroutine(CheckDownLoadbundle());
    }

    /// <summary>
    /// Loads game tables from the version manager's path list, then compares GetCurrentVersion with
    /// nextVersion: a mismatch queues every bundle that bIsVaildPath rejects, and a match deletes
    /// config.ini, rereads the config, hides the intro and calls ABLoadCompleted.
    /// </summary>
    IEnumerator CheckDownLoadbundle()
    {
        yield return 0;

        downloadStart = false;
        mABState = AssetbundleState.eChecking;

        PMLog.Log("Start UV Check");
        clientVersion.PrepareData();

        List<string> loadJsonPath = clientVersion.GetPathList();
        foreach (string monsterJsonFile in loadJsonPath)
        {
            curLoading = string.Format("{0}.json", Path.GetFileName(monsterJsonFile));
            // Each table load is awaited in order; curLoading holds the file name being read.
            yield return StartCoroutine(GameData.LoadJSON(monsterJsonFile));
        }
        GameData.InitTable();
        GameData.ReLoadDB();
        yield return StartCoroutine(GameData.LoadVectorJson());

        if (clientVersion.GetCurrentVersion() != clientVersion.nextVersion)
        {
            List<ABVersion> listAB = GetAssetbundleAllPath();
            List<ABVersion> listBattleNPC = new List<ABVersion>();
            List<ABVersion> listNPC = new List<ABVersion>();

            foreach (ABVersion version in listAB)
            {

                ABVersion addInfo = null;

                // Derives one variant per aniFileName name by replacing the lowercased GameData.nm
                // in the URL and name; Replace is case-sensitive. Example: if GameData.nm
                // lowercases to "abc" and a name is "Xyz", "b/abc_1" becomes "b/xyz_1".
                foreach (string str in version.aniFileName)
                {
                    addInfo = new ABVersion();


                    addInfo.szURL = version.szURL.Replace(GameData.nm.ToLower(), str.ToLower());
                    addInfo.szName = version.szName.Replace(GameData.nm.ToLower(), str.ToLower());
                    addInfo.nVersion = version.nVersion;
                    listBattleNPC.Add(addInfo);
                }

                // The same substitution with GameData.cm.nm and its aniFileName fills listNPC when
                // GameData.cm is set.
                if (GameData.cm != null)
                {
                    foreach (string str in GameData.cm.aniFileName)
                    {
                        addInfo = new ABVersion();
                        addInfo.szURL = version.szURL.Replace(GameData.cm.nm.ToLower(), str.ToLower());
                        addInfo.szName = version.szName.Replace(GameData.cm.nm.ToLower(), str.ToLower());
                        addInfo.nVersion = version.nVersion;

                        listNPC.Add(addInfo);
                    }
                }
            }

            // Only the first derived variant of each list joins the check.
            if (listBattleNPC.Count > 0)
            {
                listAB.Add(listBattleNPC[0]);
            }

            if (listNPC.Count > 0)
            {
                listAB.Add(listNPC[0]);
            }

            HashSet<string> hdiffABPath = new HashSet<string>();

            List<ABVersion> listDownLoadPath = new List<ABVersion>();
            foreach (ABVersion version in listAB)
            {
                string path = version.szURL;

                // Third argument is true here and false in StartDownLoadbundle; rejected entries
                // are queued and their names kept for CheckBundleByName below.
                bool exist = clientVersion.bIsVaildPath(path, version.nVersion, true);
                if (exist == false)
                {
                    listDownLoadPath.Add(version);
                    hdiffABPath.Add(version.szName);
                    continue;
                }
            }

            // Adds to the count left by earlier phases rather than replacing it. Example: after
            // extracting 3 archives, 5 missing bundles make it 8.
            TotalBundleNum += listDownLoadPath.Count;
            downloadStart = true;

            CurLoadedBundleCount = 1;
            curLoadingPos = 0;

            PMLog.Log("[Download] listDownLoadPath = {0}", listDownLoadPath.Count);
            // StartDownloadAB is the completion callback, so the check runs again after these
            // downloads; with an empty list StartReDownLoadbundle calls it at once.
            StartReDownLoadbundle(listDownLoadPath, StartDownloadAB);

            // Runs while the queued downloads proceed in LateUpdate, then passes each missing
            // bundle name to CheckBundleByName with false.
            yield return StartCoroutine(GameData.LoadJSON("Data/Monsters/BattleMonExData.json"));

            foreach (string str in hdiffABPath)
            {
                GameData.CheckBundleByName(str, false);
            }

            
        }
        else
        {
            // Reached only when versions match: config.ini under persistentDataPath is deleted and
            // the config reread before the callback.
            FileUtil.DeleteFileOrDirectory(Application.persistentDataPath + "/config.ini");
            ConfigMgr.ReadConfig();

            // Without the intro UI the coroutine ends here and ABLoadCompleted is not called.
            if (UIManager.Inst.ngIntro != null)
            {
                UIManager.Inst.ngIntro.Show(false);
            }
            else
            {
                yield break;
            }

            if (ABLoadCompleted != null)
            {
                ABLoadCompleted.Invoke();
            }
        }
    }

    /// <summary>
    /// Public start of a plain download pass: switches the intro to download mode and runs
    /// StartDownLoadbundle, which has no completion callback; ngIntro must be loaded before this
    /// call.
    /// </summary>
    public void StartAssetbundleDownload()
    {
        if (UIManager.Inst.ngIntro != null)
        {
            UIManager.Inst.ngIntro.SetDownloadInfo(false);
        }


        mABState = AssetbundleState.eDownloading;
        UIManager.Inst.ngIntro.Show(true, NGIntro.eIntroState.eDownload);

        Coroutine a = StartCoroutine(StartDownLoadbundle());
    }

    /// <summary>
    /// Builds the same expanded bundle list as CheckDownLoadbundle but checks with false, sets
    /// TotalBundleNum to the missing count instead of adding to it, and queues them with no
    /// completion callback.
    /// </summary>
    IEnumerator StartDownLoadbundle()
    {
        downloadStart = true;
        CurLoadedBundleCount = 1;
        curLoadingPos = 0f;

        List<ABVersion> listAB = GetAssetbundleAllPath();
        List<ABVersion> listBattleNPC = new List<ABVersion>();
        List<ABVersion> listNPC = new List<ABVersion>();
        foreach (ABVersion version in listAB)
        {
            ABVersion addInfo = null;
            foreach (string str in version.aniFileName)
            {
                addInfo = new ABVersion();
                addInfo.szURL = version.szURL.Replace(GameData.nm.ToLower(), str.ToLower());
                addInfo.szName = version.szName.Replace(GameData.nm.ToLower(), str.ToLower());
                addInfo.nVersion = version.nVersion;
                listBattleNPC.Add(addInfo);
            }

            if (GameData.cm != null)
            {
                foreach (string str in GameData.cm.aniFileName)
                {
                    addInfo = new ABVersion();
                    addInfo.szURL = version.szURL.Replace(GameData.cm.nm.ToLower(), str.ToLower());
                    addInfo.szName = version.szName.Replace(GameData.cm.nm.ToLower(), str.ToLower());
                    addInfo.nVersion = version.nVersion;

                    listNPC.Add(addInfo);
                }
            }
        }

        if (listBattleNPC.Count > 0)
        {
            listAB.Add(listBattleNPC[0]);
        }

        if (listNPC.Count > 0)
        {
            listAB.Add(listNPC[0]);
        }

        List<ABVersion> listDownLoadPath = new List<ABVersion>();
        foreach (ABVersion version in listAB)
        {
            string path = version.szURL;

            bool exist = clientVersion.bIsVaildPath(path, version.nVersion, false);

            if (exist == false)
            {
                listDownLoadPath.Add(version);

                PMLog.Log("[Download] Path = {0}", version.szURL);
                continue;
            }
        }

        TotalBundleNum = listDownLoadPath.Count;
        PMLog.Log("!!!!!DownCount[{0}] = {1}", TotalBundleNum, listDownLoadPath.Count);
        StartReDownLoadbundle(listDownLoadPath, null);

        yield break;
    }

    /// <summary>
    /// Queues one ABFileTask per entry with a non-empty URL, prefixing webAddr, then installs func
    /// as the scheduler's completion callback, replacing any earlier one. An empty list skips the
    /// scheduler, calls func at once and leaves the previous callback in place.
    /// </summary>
    public void StartReDownLoadbundle(List<ABVersion> paths , OnEndCallback func)
    {
        if (paths.Count == 0)
        {
             if (func != null)
             {
                func.Invoke();
             }

             return;
        }

        foreach(ABVersion version in paths)
        {
            string szOrg = version.szURL;

            if (szOrg != string.Empty)
            {
                ABFileTask task = new ABFileTask();


                task.m_URL = webAddr + szOrg;
                task.m_path = szOrg;

                task.m_name = version.szName;
                task.m_Version = version.nVersion;
                m_ABScheduler.AddABTask(task);
            }
        }

        m_ABScheduler.ABDownloadCompleted = func;
    }

    /// <summary>
    /// Turns each child of the catalog root into an ABVersion: the tag gives the name, the first
    /// Path and Version descendants give URL and version, and the size attribute gives the size, 0
    /// when absent. Every child must be an element with Version and Path.
    /// </summary>
    public List<ABVersion> GetAssetbundleAllPath()
    {
        // Capacity 300 is only a preallocation; the list grows past it.
        List<ABVersion> list = new List<ABVersion>(300);

        XmlNodeList objectList = xmlAssetBundlesDoc.DocumentElement.ChildNodes;

        for (int i = 0; i < objectList.Count; i++)
        {
            XmlElement element = objectList.Item(i) as XmlElement;

            ABVersion ver = new ABVersion();
            ver.nVersion = int.Parse(element.GetElementsByTagName(VERSION).Item(0).InnerText);

            long lSize = 0;
            bool bFind = long.TryParse(element.GetAttribute(ATTRIBUTE_ASSETBUNDLE_SIZE), out lSize);

            ver.size = lSize;
            ver.szName = element.Name;
            XmlNodeList list2 = element.GetElementsByTagName(ASSET_BUNDLE_PATH);
            ver.szURL = list2.Item(0).InnerText;

            list.Add(ver);
        }

        return list;
    }

    /// <summary>
    /// Returns the last '/' segment up to its first '.', lowercased. Example:
    /// "Data/Maps/Town.Night.unity3d" gives "town".
    /// </summary>
    string GetAssetName(string fullPath)
    {
        string[] split = fullPath.Split('/');
        string[] names = split[split.Length - 1].Split('.');
        return names[0].ToLower();
    }
    /// <summary>
    /// Same as GetAssetName but keeps the original case, so the same example gives "Town".
    /// </summary>
    string GetAssetName2(string fullPath)
    {
        string[] split = fullPath.Split('/');
        string[] names = split[split.Length - 1].Split('.');
        return names[0];
    }
    /// <summary>
    /// GetElementsByTagName searches all descendants, so the first element with that tag anywhere
    /// under the root is used; a missing element or an unreadable size attribute gives 0.
    /// </summary>
    public long GetSize(string bundlePath)
    {   

        XmlElement element = xmlAssetBundlesDoc.DocumentElement.GetElementsByTagName(bundlePath).Item(0) as XmlElement;

        if (element == null)
        {
            return 0;
        }

        long lSize = 0;
        bool bFind = long.TryParse(element.GetAttribute(ATTRIBUTE_ASSETBUNDLE_SIZE), out lSize);

        return lSize;
    }

    /// <summary>
    /// Unknown names give 0; a found element needs a Version child.
    /// </summary>
    public int GetVersion(string bundlePath)
    {
        XmlElement element = xmlAssetBundlesDoc.DocumentElement.GetElementsByTagName(bundlePath).Item(0) as XmlElement;

        if (element == null)
        {
            return 0;
        }

        return int.Parse(element.GetElementsByTagName(VERSION).Item(0).InnerText);
    }

    /// <summary>
    /// Returns the Path text of the named entry, or an empty string when it is not in the catalog;
    /// LoadSceneAsync uses it to find a scene bundle.
    /// </summary>
    public string GetAssetURL(string assetName)
    {
        XmlElement element = xmlAssetBundlesDoc.DocumentElement.GetElementsByTagName(assetName).Item(0) as XmlElement;
        if (element == null)
        {
            return string.Empty;
        }

        return element.GetElementsByTagName(ASSET_BUNDLE_PATH).Item(0).InnerText;
    }

    /// <summary>
    /// Falls back to the given name when it is absent; otherwise InnerText joins the text of all
    /// descendants, so for a catalog entry it contains both its Version and Path text.
    /// </summary>
    public string GetAssetBundleName(string assetName)
    {
        XmlElement element = xmlAssetBundlesDoc.DocumentElement.GetElementsByTagName(assetName).Item(0) as XmlElement;
        if (element == null)
        {
            return assetName;
        }

        return element.InnerText;
    }

    /// <summary>
    /// Advances the download queue once per frame, after Update, and runs MemoryClear only when no
    /// level load is pending and TotalBundleNum is zero, as LoadScene sets it.
    /// </summary>
    void LateUpdate()
    {
        if (m_ABScheduler != null)
        {
            m_ABScheduler.Run();
        }


        if (!isLoadingLevel)
        {
            if (TotalBundleNum == 0) { MemoryClear.Update(); }
        }
    }

    /// <summary>
    /// Progress bar position; Update only raises it, and each phase start resets it to 0.
    /// </summary>
    float curLoadingPos = 0.0f;

    float toolTipTime = 0f;

    /// <summary>
    /// A repeat of the current scene clears entities unless Managers.Procedure.bDontClear is set
    /// and fires OnSceneChange without loading. A new scene clears caches and entities, resets
    /// counters and marks loading, then loads through an ABFileSceneTask or, when a movie player
    /// exists, LoadSceneAsync. Without bundles Unity loads it directly.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        if (useAssetBundle)
        {

            if (curScene == sceneName)
            {
                if (!Managers.Procedure.bDontClear)
                {
                    EntityMgr.Instance.RemoveObjects();
                }
                
                if (OnSceneChange != null)
                {
                    OnSceneChange();
                }

                return;
            }

            bWarpZoneChange = false;
            ObjectLoader.CacheClear();

            EntityMgr.Instance.RemoveAll();
            EntityMgr.Instance.petContainer.ClearAllPetObjs();

            curScene = sceneName;
            TotalBundleNum = 0;
            CurLoadedBundleCount = 1;

            curLoadingPos = 0;

            // Marks loading before the task or coroutine starts, so LateUpdate holds off
            // MemoryClear until the flag is cleared.
            isLoadingLevel = true;
            if (UIManager.Inst.moviePlayer == null)
            {
                ABFileSceneTask task2 = new ABFileSceneTask();
                task2.m_SceneName = sceneName;

                m_ABScheduler.AddABTask(task2);
            }
            else
            {
                Coroutine a = StartCoroutine(LoadSceneAsync(sceneName));
            }
        }
        else
        {
            curScene = sceneName;
            Application.LoadLevel(sceneName);
        }
    }

    /// <summary>
    /// Loads the scene bundle from persistentDataPath plus its catalog Path, loads the level
    /// asynchronously and keeps packet parsing paused throughout; the bundle is unloaded with false
    /// only after the level is up, so the loaded scene objects stay.
    /// </summary>
    private IEnumerator LoadSceneAsync(string sceneName)
    {
        PacketHandler.pauseParser = true;
        string szRealURL = AssetBundleManager.Instance.GetAssetURL(sceneName);

        string szRealWWW = "file://" + Application.persistentDataPath + "/" + szRealURL;
        WWW www = new WWW(szRealWWW);
        yield return www;
        {
            www.assetBundle.LoadAll();
            AsyncOperation async = Application.LoadLevelAsync(sceneName);
            yield return async;
            {
    
                // Started and not awaited; the remaining steps run without waiting for it.
                AsyncOperation unloadasync = Resources.UnloadUnusedAssets();
    
                if (Camera.main != null)
                {
                    // Clears the GUI and MiniMap layer bits from the main camera's mask. Example:
                    // if GUI is layer 5, the mask loses bit 0x20.
                    Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer(Layers.GUI));
                    Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer(Layers.MiniMap));
                }
    
                // The property setter writes the private flag that IsLoadingLevel and LateUpdate
                // read.
                IsLoadingLevel = false;
                PacketHandler.pauseParser = false;
    
                www.assetBundle.Unload(false);

                www.Dispose();

                if (OnSceneChange != null)
                {
                    OnSceneChange();
                }
                
            }
        }
    }

    /// <summary>
    /// Enables Update's bar; set when downloads start and cleared at the start of each check.
    /// </summary>
    public bool downloadStart = false;

    /// <summary>
    /// Master switch for Update; while false no progress UI is touched.
    /// </summary>
    public bool loadingEnable = false;

    /// <summary>
    /// Draws the intro progress bar from the shared counters while downloadStart is set and the
    /// intro is in download state; ngIntro must be loaded whenever loadingEnable is true.
    /// </summary>
    void Update()
    {
        if (!loadingEnable)
        {
            return;
        }
            float speed = 2f;
            if (mABState == AssetbundleState.eDownloading)
            {
                UIManager.Inst.ngIntro.SetDotSpeed(2f);
            }
            else if (mABState == AssetbundleState.eLoading)
            {
                UIManager.Inst.ngIntro.SetDotSpeed(2f);
            }

            if(loadingEnable && downloadStart)
            {
                
                // The bar for item CurLoadedBundleCount spans (count-1)/total to count/total.
                // Example: count 3 of 10 spans 0.2 to 0.3, and 50% progress gives 0.25; Mathf.Max
                // keeps the bar from moving backwards between frames.
                float newPos = (float)CurLoadedBundleCount / (float)TotalBundleNum;
                float prevPos = Mathf.Max(0,(float)(CurLoadedBundleCount - 1) / (float)TotalBundleNum);

                if (UIManager.Inst.ngIntro.GetState() == NGIntro.eIntroState.eDownload)
                {
                    if (bUnZiping)
                    {
                        UIManager.Inst.ngIntro.SetDownloadInfo1( "압축 푸는중... ");
                        // The percent prints with two decimals, so fUnZipPercent 0.5 shows as
                        // 50.00.
                        szDownState = string.Format("({0:f}%    {1}/{2})", fUnZipPercent * 100, CurLoadedBundleCount, TotalBundleNum);
                        

                        UIManager.Inst.ngIntro.SetDownloadInfo2(szDownState);
                        curLoadingPos = Mathf.Max(curLoadingPos, Mathf.Lerp(prevPos, newPos, fUnZipPercent));

                        UIManager.Inst.ngIntro.SetProgressPos(curLoadingPos);
                    }
                    else
                    {
                        float f = 0f;
                        // Uses the active task's percent, or 0 when no task is running.
                        if (m_ABScheduler.m_CurABTask != null && m_ABScheduler.m_CurABTask.curDownloadPercent != 0)
                        {
                            f = m_ABScheduler.m_CurABTask.curDownloadPercent;
                        }


                        // Shows UnZipMessage, the last extracted file name, even in this download
                        // branch.
                        UIManager.Inst.ngIntro.SetDownloadInfo1(UnZipMessage);

                        szDownState = string.Format("({0:f}%    {1}/{2})", f * 100, CurLoadedBundleCount, TotalBundleNum);
                        UIManager.Inst.ngIntro.SetDownloadInfo2(szDownState);
                        curLoadingPos = Mathf.Max(curLoadingPos, Mathf.Lerp(prevPos, newPos, f));



                        UIManager.Inst.ngIntro.SetProgressPos(curLoadingPos);
                        
                    }
                }
       
            }

        

    }

    /// <summary>
    /// Shared with UnZipFiles, which writes each extracted file name here.
    /// </summary>
    public static string UnZipMessage = "";






    /// <summary>
    /// Saves the menu state that Awake loaded, when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        MenuMgr.Save();
    }
    #endregion MonoBehaviour
}
