/*
 * Downloads one file from m_URL with a WWW request and, if it finishes without error, writes its
 * bytes under the persistent data path and records its version. The caller calls Start once, then
 * Excute until it returns eComplete or eFailed (eReDownLoad means retry), then End.
 * MakeAssetBundleDirectory is shared with the other file tasks.
 */
using UnityEngine;

using System.IO;

public class ABFileTask : ABTaskBase
{
    public AssetbundleVersion versionMgr;
    public override void Start()
    {
        m_CachedWWW = new WWW(m_URL);
    }
    public override ABTaskRet Excute()
    {
        if (null == m_CachedWWW || null != m_CachedWWW.error)
        {
            // A 404 or missing-file error jumps the counter to the limit, so the increment below
            // pushes it past and the task fails at once.
            if( m_CachedWWW.error.Contains("404") || m_CachedWWW.error.Contains("FileNotFound") )
				m_ReDownloadCount = MAX_DOWNLOD_ATTEMP;

            ++m_ReDownloadCount;
            // Example: if the limit were 3, the first two errors return eReDownLoad and the third
            // returns eFailed.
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
        if (!m_CachedWWW.isDone)
        {
            curDownloadPercent = m_CachedWWW.progress;
            m_State = ABTaskRet.eDownLoading;
            return m_State;
        }
        m_State = ABTaskRet.eComplete;
        return ABTaskRet.eComplete;
    }
    public override void End()
    {
        if (null != m_CachedWWW && null == m_CachedWWW.error)
        {
            string path = UnityEngine.Application.persistentDataPath + "/" + m_path;

            MakeAssetBundleDirectory(path);

            FileStream fs = new FileStream(path, FileMode.Create);
            fs.Write(m_CachedWWW.bytes, 0, m_CachedWWW.bytes.Length);
            fs.Flush();
            fs.Close();
            fs.Dispose();

            if (versionMgr != null)
            {
                versionMgr.AppendVersionInfo(m_Version,m_name);                
            }
            m_CachedWWW.Dispose();
        }
    }

    public static void MakeAssetBundleDirectory(string assetBundlePath)
    {
        string[] DirectoryStrs = assetBundlePath.Split('/');
        string directorytemp = string.Empty;

        // The last segment is the file name, so the loop stops one short and creates each prefix
        // in turn. For example, "a/b/c.bundle" creates "a/" and then "a/b/".
        for (int i = 0; i < DirectoryStrs.Length - 1; ++i)
        {
            directorytemp += DirectoryStrs[i] + "/";
            if (!Directory.Exists(directorytemp))
            {
                DirectoryInfo dir = Directory.CreateDirectory(directorytemp);
            }
        }

    }
}
