/*
 * Drives startup loading. On the first Update it starts the asset bundle download, and the
 * download callback runs a coroutine that saves version settings, creates the Managers object and
 * loads tables, UI, audio and word-filter data. The coroutine waits in turn for the managers, the
 * table bundle, the UI resources, a default table loaded on a separate thread, the character
 * generator and any intro movie. It then clears loadingEnable and calls MenuMgr.CheckStoreNew.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleLoader : MonoBehaviour
{
	PMOMemCheck memCheck;
    private bool isDefaultTableLoaded = false;
    private bool bLoadStart = false;
    void Awake()
    {

    }

    void Update()
    {
        // bLoadStart makes the download start only once, even though Update runs every frame.
        if (!bLoadStart)
        {
            bLoadStart = true;
            AssetBundleManager.Instance.loadingEnable = true;
            AssetBundleManager.Instance.StartDownloadAB(OnABDownLoadCompleteCallBack);
        }
    }

    void OnABDownLoadCompleteCallBack()
    {
        StartCoroutine(ResourceLoading());
    }

    IEnumerator ResourceLoading()
    {
        ConfigMgr.SetInt("PMM_ZIP_VER", AssetBundleManager.PMM_ZIP_VER );
        ConfigMgr.SetInt("RESOURCE_CLEAN", AssetBundleManager.RESOURCE_CLEAN );
        ConfigMgr.SetInt("CLIENT_VERSION", AssetBundleManager.CLIENT_VERSION );
        ConfigMgr.SetInt("PMMResourceVer", AssetBundleManager.Instance.RESOURCE_VERSION);

        AssetBundleManager.Instance.downloadStart = false;
        AssetBundleManager.Instance.mABState = AssetBundleManager.AssetbundleState.eLoading;
        if( UIManager.Inst.ngIntro) UIManager.Inst.ngIntro.Show(true,NGIntro.eIntroState.eLoading);
		memCheck = new PMOMemCheck("AssetBundleLoader");

        GameObject go = new GameObject("Manager");
        Managers m = go.AddComponent<Managers>();

		while(!m.IsReady){
			yield return null;
		}
		memCheck.CheckAndReset("After Add Managers");
        // The table bundle must finish loading before InitTableData runs, and the default-table
        // thread starts only after that.
        ABResource abRes = new ABResource("TblData");
        while (!abRes.IsDone())
        {
            yield return null;
        }
        Managers.table.InitTableData(abRes);

		System.Threading.Thread loadDefaultTableThread = Loom.StartSingleThread(LoadDefultTable, System.Threading.ThreadPriority.Normal, true);
		UIManagers.Instance.ResourceLoad();
		WordFilter.Init();
		AssetBundleManager.Instance.curLoading = string.Empty;
		AudioManager.Instance.LoadAudioClip();

        

        yield return null;

        UnsetRef();

		yield return StartCoroutine(UIManager.Inst.LoadUIRes());
		
		// LoadDefultTable sets isDefaultTableLoaded on the worker thread, so this loop is where
		// the coroutine waits for that thread to finish.
		while(!isDefaultTableLoaded){
			yield return null;
		}

        while( !CharacterGenerator.ReadyToUse )
        {
            yield return null;
        }

        //인트로 영상 플레이 중이면 끝날때까지 기다린다..
        if (UIManager.Inst.moviePlayer != null)
        {
            while (UIManager.Inst.moviePlayer != null && UIManager.Inst.moviePlayer.isPlaying)
                yield return null;
        }

        AssetBundleManager.Instance.loadingEnable = false;
        MenuMgr.CheckStoreNew();
    }
    void LoadDefultTable()
    {
        Managers.table.TBL_LOAD(0);
        isDefaultTableLoaded = true;
    }
    void UnsetRef()
    {
        AssetBundleManager.Instance.clientVersion.Close();
        AssetBundleManager.Instance.clientVersion = null;
    }
}
