/*
 * Defines the tasks that ABScheduler drives: Start once, Excute polled until it returns something
 * other than eDownLoading, then End. ABTask only makes sure one bundle version is present in
 * Unity's cache, and it reports re-download or failure on errors. The three scene tasks each
 * obtain a bundle in a different way: by WWW download, through an ABResource, or from an
 * uncompressed file. Each then loads all the bundle's assets and loads the level, advancing one
 * state per Excute call. On End, the scene tasks clear AssetBundleManager.IsLoadingLevel and raise
 * OnSceneChange.
 */
using UnityEngine;
using System;




/// <summary>
/// The base Excute returns eReady, which the scheduler treats as a failure, so subclasses must
/// override it.
/// </summary>
public class ABTaskBase
{	
	public int m_Version;
	public long m_Size;
    public static string szFolderName = "/Assetbundle";
    public string m_URL;
	public string m_path;
	public string m_name;


    /// <summary>
    /// Shared attempt limit. Because ABTask.Excute increments before comparing, a task gets 14
    /// eReDownLoad results, and the 15th error becomes eFailed.
    /// </summary>
    protected static int MAX_DOWNLOD_ATTEMP = 15;
    protected int m_ReDownloadCount;
	public ABScheduler m_Owner;
	/// <summary>
	/// Results the scheduler branches on. eComplete ends the task, eReDownLoad requeues it,
	/// eDownLoading keeps polling, and eReady or eFailed take the failure path.
	/// </summary>
	public enum ABTaskRet
	{
		eReady,
		eComplete,
		eDownLoading,
		eReDownLoad,
		eFailed,
	}

    /// <summary>
    /// Read by ABScheduler on eComplete: when true, the task is restarted instead of the queue
    /// advancing.
    /// </summary>
    public bool bZipReDownload;
    public int iZipReDownloadCnt;
	public ABTaskRet m_State;
	public WWW m_CachedWWW;
    public float curDownloadPercent;
	/// <summary>
	/// True when the version was already cached at the first Excute; ABTask then completes without
	/// downloading and End releases nothing.
	/// </summary>
	protected bool m_Cached = false;
    protected bool bDownloadStart = false;
	public ABTaskBase()
	{

	}

    public virtual void Start() { }
	public virtual ABTaskRet Excute(){return ABTaskRet.eReady;}
	public virtual void End(){}

    /// <summary>
    /// Uses the same URL and version pair that ABTask.Excute checks.
    /// </summary>
    public bool Check(){return Caching.IsVersionCached(this.m_URL, this.m_Version);}
}

public class ABTask : ABTaskBase
{
	public ABTask()
	{

	}

    /// <summary>
    /// Resetting the flag makes a requeued task check the cache again and start a fresh download on
    /// its next Excute.
    /// </summary>
    public override void Start()
    {
        bDownloadStart = false;
    }

    public override ABTaskRet Excute()
	{
		// Until Unity's cache is ready the task just reports eDownLoading, so nothing is checked
		// or started.
		if (!Caching.ready)
		{ 
			m_State = ABTaskRet.eDownLoading;
			return m_State;
		}
        // The cache check and download start run once per Start, on the first Excute after the
        // cache is ready.
        if (!bDownloadStart)
        {
            m_Cached = Caching.IsVersionCached(m_URL, m_Version);
            if (!m_Cached)
            {
                m_CachedWWW = WWW.LoadFromCacheOrDownload(m_URL, m_Version);
            }
            bDownloadStart = true;
        }
		if (m_Cached )
		{
			m_State = ABTaskRet.eComplete;
			return ABTaskRet.eComplete;
		}
		else 
		{
			// An error sends the task back to the scheduler for a retry, or fails it once the
			// attempt limit is reached.
			if (m_CachedWWW == null || m_CachedWWW.error != null)
            {
                // A 404 or FileNotFound jumps the count to the limit. The increment then makes it
                // 16, and 15 > 16 is false, so the task fails without retrying.
                if (m_CachedWWW.error.Contains("404") || m_CachedWWW.error.Contains("FileNotFound"))
                {
                    m_ReDownloadCount = MAX_DOWNLOD_ATTEMP;
                }
				m_ReDownloadCount++;
				// For an ordinary error, the count goes 0 to 1 and 15 > 1 gives eReDownLoad. The
				// error that raises it to 15 gives eFailed.
				if (MAX_DOWNLOD_ATTEMP > m_ReDownloadCount)
				{
					m_State = ABTaskRet.eReDownLoad;
					return m_State;
				}
				else
				{
					m_State = ABTaskRet.eFailed;
					return m_State;
				}
			}
			// While the request is running, its progress (0 to 1) is copied to curDownloadPercent.
			if (!m_CachedWWW.isDone)
            {
                curDownloadPercent = m_CachedWWW.progress;
				m_State = ABTaskRet.eDownLoading;
				return m_State;
			}
			else
			{
				m_State = ABTaskRet.eComplete;
				return ABTaskRet.eComplete;
			}
		}
	}

	/// <summary>
	/// After a successful download, the bundle is unloaded together with its objects and the
	/// request is disposed. The task keeps nothing in memory; only the cached copy remains.
	/// </summary>
	public override void End()
	{
		if( !m_Cached ) 
		{
			if (m_CachedWWW != null)
			{
				if (m_CachedWWW.error == null)
				{
					if (m_CachedWWW.assetBundle != null)
					{
						m_CachedWWW.assetBundle.Unload (true);
					}
					m_CachedWWW.Dispose ();
				}
			}
		}
	}
}

public class ABSceneTask : ABTaskBase
{

	public string m_SceneName;
	private SceneLoadState m_SceneLoadState = SceneLoadState.eReadUnload;
    private float fStartTime;

	public ABSceneTask()
	{

	}

	public override void Start()
	{
		// The download starts here, and Excute begins polling it only after the first state has
		// passed.
		m_CachedWWW = WWW.LoadFromCacheOrDownload(m_URL, m_Version);
		m_SceneLoadState = SceneLoadState.eReadUnload;
	}

	public override ABTaskRet Excute()
	{
        switch( m_SceneLoadState )
        {
            // 3d map 정보를 다운받기 위한 준비 단계
            case SceneLoadState.eReadUnload:
            {
                // The first poll only forces a garbage collection and moves on; the download is
                // checked on the next call.
                m_SceneLoadState = SceneLoadState.eLoadALL;
                System.GC.Collect();

                m_State = ABTaskRet.eDownLoading;
                return m_State;
            }

        case SceneLoadState.eUnloadAssets:
            {
                Resources.UnloadUnusedAssets();

                m_SceneLoadState = SceneLoadState.eLoadALL;
                m_State = ABTaskRet.eDownLoading;
                return m_State;
            }

            // 3d map 정보 다운로드 시작 지점.
            case SceneLoadState.eLoadALL:
            #region LoadAll
            {
                // Stays in this state, reporting progress, until the request finishes.
                if (!m_CachedWWW.isDone)
                {
                    curDownloadPercent = m_CachedWWW.progress;
                    m_State = ABTaskRet.eDownLoading;
                    return m_State;
                }
                // Timing starts just before LoadAll; the elapsed time is computed when the level
                // finishes loading.
                fStartTime = Time.realtimeSinceStartup;
                m_SceneLoadState = SceneLoadState.eLoadLevel;
                m_CachedWWW.assetBundle.LoadAll();

                //Mac의 Metal의 Fog 고질적 문제 해결방법. 그냥 Fog off
                if (Application.platform == RuntimePlatform.OSXPlayer)
                    RenderSettings.fog = false;

                m_State = ABTaskRet.eDownLoading;
                return m_State;
            }
            #endregion
        //level 만 로딩 (다른 에셋번들을 해당 Scene의 AssetBundle.LoadAll()로 로딩된 것 사용하기 위해)
            case SceneLoadState.eLoadLevel:
            #region LoadLevel
            {
                // After the LoadLevel call, the next state keeps polling until
                // Application.isLoadingLevel turns false.
                Application.LoadLevel(m_SceneName);
                if (Application.platform == RuntimePlatform.OSXPlayer)
                    RenderSettings.fog = false;
                m_SceneLoadState = SceneLoadState.eLoadingScene;

                m_State = ABTaskRet.eDownLoading;
                return m_State;
            }
            #endregion
            // 3d map 정보 다운로드 완료 지점.
            case SceneLoadState.eLoadingScene:
            #region LoadingScene
            {
                if (!Application.isLoadingLevel)
                {
                    if (Application.platform == RuntimePlatform.OSXPlayer)
                        RenderSettings.fog = false;
                    m_SceneLoadState = SceneLoadState.eLoadCompleted;
                    float loadTime = Time.realtimeSinceStartup - fStartTime;
                }

                m_State = ABTaskRet.eDownLoading;
                return m_State;
            }
            #endregion
            case SceneLoadState.eLoadCompleted:
            #region LoadCompleted
            {
                if (Application.platform == RuntimePlatform.OSXPlayer)
                    RenderSettings.fog = false;
                m_SceneLoadState = SceneLoadState.eCompleted;

                // Unloading unused assets is started but not awaited; the next call reports
                // eComplete regardless.
                AsyncOperation a = Resources.UnloadUnusedAssets();

                m_State = ABTaskRet.eDownLoading;
                return m_State;
            }
            #endregion
            case SceneLoadState.eCompleted:
            {
                m_State = ABTaskRet.eComplete;
                return ABTaskRet.eComplete;
            }
		}

		m_State = ABTaskRet.eDownLoading;
		return m_State;
	}

	/// <summary>
	/// Unload(false) releases the bundle but keeps the objects already loaded from it, which the
	/// new scene uses. IsLoadingLevel is cleared only after the bundle is released.
	/// </summary>
	public override void End()
	{
		if (m_CachedWWW == null)
			return;

		if (m_CachedWWW.assetBundle != null)
		{
			m_CachedWWW.assetBundle.Unload(false);
		}
		m_CachedWWW.Dispose();

		AssetBundleManager.Instance.IsLoadingLevel = false;
        if (AssetBundleManager.OnSceneChange != null)
            AssetBundleManager.OnSceneChange();
	}

	private enum SceneLoadState
	{
		eReadUnload,
        eUnloadAssets,
		eLoadALL,
		eLoadLevel,
		eLoadingScene,
		eLoadCompleted,
		eCompleted,
	}
}


/// <summary>
/// Runs the same staged scene load as ABSceneTask, but takes the bundle from an ABResource and
/// pauses packet parsing for the whole task.
/// </summary>
public class ABFileSceneTask : ABTaskBase
{

	public string m_SceneName;
    
    private ABResource abScene = null;

    private SceneLoadState m_SceneLoadState = SceneLoadState.eReadUnload;
    private float fStartTime;

	public ABFileSceneTask()
	{

	}

	public override void Start()
	{
        // pauseParser stays true from Start until End sets it back to false.
        PacketHandler.pauseParser = true;

        // A null or empty scene name selects the ABResource(bool) constructor instead of a bundle
        // named after the scene.
        if(m_SceneName != null && m_SceneName != string.Empty)
            abScene = new ABResource(m_SceneName);
        else
            abScene = new ABResource(true);
        
		m_SceneLoadState = SceneLoadState.eReadUnload;
	}

	public override ABTaskRet Excute()
	{
        // Every state, including the first, waits until the ABResource reports done before the
        // state machine can advance.
        if (!abScene.IsDone())
        {
            m_State = ABTaskRet.eDownLoading;
            return m_State;
        }
            
        switch (m_SceneLoadState)
        {
            case SceneLoadState.eReadUnload:
            {
                // Unlike ABSceneTask, this first step does not force a garbage collection.
                m_SceneLoadState = SceneLoadState.eLoadALL;

                m_State = ABTaskRet.eDownLoading;
                return m_State;
            }
            case SceneLoadState.eLoadALL:
            #region LoadAll
            {
                fStartTime = Time.realtimeSinceStartup;
                m_SceneLoadState = SceneLoadState.eLoadLevel;
                // The loaded bundle is read from the ABResource rather than from a WWW request.
                abScene.assetBundle.LoadAll();
                //Mac의 Metal의 Fog 고질적 문제 해결방법. 그냥 Fog off
                if (Application.platform == RuntimePlatform.OSXPlayer)
                    RenderSettings.fog = false;

                m_State = ABTaskRet.eDownLoading;
                return m_State;
            }
            #endregion
            case SceneLoadState.eLoadLevel:
            #region LoadLevel
            {
                Application.LoadLevel(m_SceneName);
                if (Application.platform == RuntimePlatform.OSXPlayer)
                    RenderSettings.fog = false;
                m_SceneLoadState = SceneLoadState.eLoadingScene;

                m_State = ABTaskRet.eDownLoading;
                return m_State;
            }
            #endregion
            case SceneLoadState.eLoadingScene:
            #region LoadingScene
            {
                if (!Application.isLoadingLevel)
                {
                    if (Application.platform == RuntimePlatform.OSXPlayer)
                        RenderSettings.fog = false;
                    m_SceneLoadState = SceneLoadState.eLoadCompleted;
                    float loadTime = Time.realtimeSinceStartup - fStartTime;
                }

                m_State = ABTaskRet.eDownLoading;
                return m_State;
            }
            #endregion
            case SceneLoadState.eLoadCompleted:
            #region LoadCompleted
            {
                if (Application.platform == RuntimePlatform.OSXPlayer)
                    RenderSettings.fog = false;
                m_SceneLoadState = SceneLoadState.eCompleted;

                AsyncOperation a = Resources.UnloadUnusedAssets();

                m_State = ABTaskRet.eDownLoading;
                return m_State;
            }
            #endregion
            case SceneLoadState.eCompleted:
            {
                m_State = ABTaskRet.eComplete;
                return ABTaskRet.eComplete;
            }
        }

        m_State = ABTaskRet.eDownLoading;
        return m_State;
	}

	/// <summary>
	/// End closes the ABResource only after OnSceneChange has run, and resumes packet parsing last.
	/// </summary>
	public override void End()
	{
        if (Camera.main != null)
        {
            // Each line clears one layer's bit from the main camera's mask. For a layer index n,
            // ~(1 << n) keeps every bit except n; for example, n = 3 removes the value 8.
            Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("GUI"));
            Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("MiniMap"));
        }
        AssetBundleManager.Instance.IsLoadingLevel = false;
        if (AssetBundleManager.OnSceneChange != null)
            AssetBundleManager.OnSceneChange();

        abScene.Close();

        PacketHandler.pauseParser = false;
	}

	private enum SceneLoadState
	{
        eReadUnload,
        eUnloadAssets,
        eLoadALL,
        eLoadLevel,
        eLoadingScene,
        eLoadCompleted,
        eCompleted,
	}
}

/// <summary>
/// Runs the same staged scene load, but opens the bundle through UnCompressedAB, which reads a
/// local file and falls back to an ABResource.
/// </summary>
public class ABUnCompressFileSceneTask : ABTaskBase
{

    public string m_SceneName;

    private UnCompressedAB abScene = null;
    private AssetBundle sceneBundle;
    private SceneLoadState m_SceneLoadState = SceneLoadState.eReadUnload;
    private float fStartTime;

    public ABUnCompressFileSceneTask()
    {

    }

    public override void Start()
    {
        // The bundle name is the scene name plus "_unity"; for example, "Town" opens "Town_unity".
        abScene = new UnCompressedAB(string.Format("{0}_unity", m_SceneName));
        m_SceneLoadState = SceneLoadState.eReadUnload;
    }

    public override ABTaskRet Excute()
    {
        // Until the fallback download (if any) is done, no state runs.
        if (!abScene.IsDone())
        {
            m_State = ABTaskRet.eDownLoading;
            return m_State;
        }
        switch (m_SceneLoadState)
        {
            case SceneLoadState.eReadUnload:
                {
                    m_SceneLoadState = SceneLoadState.eLoadALL;
                    System.GC.Collect();

                    m_State = ABTaskRet.eDownLoading;
                    return m_State;
                }
            case SceneLoadState.eLoadALL:
            #region LoadAll
                {
                    fStartTime = Time.realtimeSinceStartup;
                    m_SceneLoadState = SceneLoadState.eLoadLevel;
                    // GetAB returns either the file-loaded bundle or the fallback resource's
                    // bundle.
                    abScene.GetAB().LoadAll();
                    //Mac의 Metal의 Fog 고질적 문제 해결방법. 그냥 Fog off
                    if (Application.platform == RuntimePlatform.OSXPlayer)
                        RenderSettings.fog = false;

                    m_State = ABTaskRet.eDownLoading;
                    return m_State;
                }
            #endregion
            case SceneLoadState.eLoadLevel:
            #region LoadLevel
                {
                    Application.LoadLevel(m_SceneName);
                    if (Application.platform == RuntimePlatform.OSXPlayer)
                        RenderSettings.fog = false;
                    m_SceneLoadState = SceneLoadState.eLoadingScene;

                    m_State = ABTaskRet.eDownLoading;
                    return m_State;
                }
            #endregion
            case SceneLoadState.eLoadingScene:
            #region LoadingScene
                {
                    if (!Application.isLoadingLevel)
                    {
                        if (Application.platform == RuntimePlatform.OSXPlayer)
                            RenderSettings.fog = false;
                        m_SceneLoadState = SceneLoadState.eLoadCompleted;
                        float loadTime = Time.realtimeSinceStartup - fStartTime;
                    }

                    m_State = ABTaskRet.eDownLoading;
                    return m_State;
                }
            #endregion
            case SceneLoadState.eLoadCompleted:
            #region LoadCompleted
                {
                    if (Application.platform == RuntimePlatform.OSXPlayer)
                        RenderSettings.fog = false;
                    m_SceneLoadState = SceneLoadState.eCompleted;

                    AsyncOperation a = Resources.UnloadUnusedAssets();

                    m_State = ABTaskRet.eDownLoading;
                    return m_State;
                }
            #endregion
            case SceneLoadState.eCompleted:
                {
                    m_State = ABTaskRet.eComplete;
                    return ABTaskRet.eComplete;
                }
        }

        m_State = ABTaskRet.eDownLoading;
        return m_State;
    }

    /// <summary>
    /// Unlike ABFileSceneTask, End here leaves the camera mask and packet parser untouched.
    /// </summary>
    public override void End()
    {
        AssetBundleManager.Instance.IsLoadingLevel = false;
        if (AssetBundleManager.OnSceneChange != null)
            AssetBundleManager.OnSceneChange();

        abScene.Close();
    }

    private enum SceneLoadState
    {
        eReadUnload,
        eUnloadAssets,
        eLoadALL,
        eLoadLevel,
        eLoadingScene,
        eLoadCompleted,
        eCompleted,
    }
}
