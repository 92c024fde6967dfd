/*
 * Downloads a scene asset bundle through Unity's WWW cache, then loads the named scene over
 * several Excute calls. Start must run first: it sets the initial step and begins the download.
 * Each Excute call advances at most one step and reports eDownLoading until the scene has finished
 * loading. End releases the bundle and tells AssetBundleManager the level change is over.
 */
using UnityEngine;


public class ABSceneBundleTask : ABTaskBase
{
    enum SceneLoadState
    {
        eReadUnload,
        eUnloadAssets,
        eLoadLevel,
        eLoadingScene,
        eLoadCompleted
    }
    SceneLoadState m_SceneLoadState;
    public string m_SceneName;
    public override void Start()
    {
        m_SceneLoadState = SceneLoadState.eReadUnload;
        m_CachedWWW = WWW.LoadFromCacheOrDownload(m_URL, m_Version);
    }
    public override ABTaskRet Excute()
    {
        if (null == m_CachedWWW || null != m_CachedWWW.error)
        {
            // The test is strictly greater, so one more redownload is requested after the count
            // reaches the limit before the task reports failure.
            if (MAX_DOWNLOD_ATTEMP < m_ReDownloadCount)
            {
                m_State = ABTaskRet.eFailed;
                return m_State;
            }
            else
            {
                ++m_ReDownloadCount;
                m_State = ABTaskRet.eReDownLoad;
                return m_State;
            }
        }
        if (!m_CachedWWW.isDone)
        {
            curDownloadPercent = m_CachedWWW.progress;
            m_State = ABTaskRet.eDownLoading;
            return m_State;
        }
        else
        {
            switch (m_SceneLoadState)
            {
                // This step and the next do no work; each only costs one call before the scene
                // load starts.
                case SceneLoadState.eReadUnload:
                    {
                        m_SceneLoadState = SceneLoadState.eUnloadAssets;
                        m_State = ABTaskRet.eDownLoading;
                        return m_State;
                    }
                case SceneLoadState.eUnloadAssets:
                    {
                        m_SceneLoadState = SceneLoadState.eLoadLevel;
                        m_State = ABTaskRet.eDownLoading;
                        return m_State;
                    }
                case SceneLoadState.eLoadLevel:
                    {
                        Application.LoadLevel(m_SceneName);
                        m_SceneLoadState = SceneLoadState.eLoadingScene;
                        m_State = ABTaskRet.eDownLoading;
                        return m_State;
                    }
                // After LoadLevel, each call checks Application.isLoadingLevel until loading ends.
                case SceneLoadState.eLoadingScene:
                    {
                        if (Application.isLoadingLevel)
                        {
                            m_State = ABTaskRet.eDownLoading;
                            return m_State;
                        }
                        else
                        {
                            // The step is not moved to eLoadCompleted, so a later call would check
                            // isLoadingLevel again.
                            m_State = ABTaskRet.eComplete;
                            return ABTaskRet.eComplete;
                        }
                    }
                default:
                    {
                        m_State = ABTaskRet.eDownLoading;
                        return m_State;
                    }
            }
        }
    }
    public override void End()
    {
        if (null == m_CachedWWW)
            return;

        // Unload(false) frees the bundle's compressed data but keeps any objects already loaded
        // from it.
        if (null != m_CachedWWW.assetBundle)
            m_CachedWWW.assetBundle.Unload(false);

        AssetBundleManager.Instance.IsLoadingLevel = false;
        if (AssetBundleManager.OnSceneChange != null)
            AssetBundleManager.OnSceneChange();
    }

}
