/*
 * Downloads a zip archive, stages it as a temporary file, and copies it to its final path under
 * the persistent data path only when its byte count equals m_Size. Excute uses the same polling
 * and retry rules as the other file tasks. On a size mismatch, End deletes the staged file,
 * increments iZipReDownloadCnt and sets bZipReDownload, so the caller can request the file again.
 * On a match, End records the version.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;


//오로지 파일로 저장만하는 Task
//메모리에 불러오거나 하는게 아님
//assetbundle, 이미지 등등 
public class ABNormalZipFileTask : ABTaskBase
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
            if (m_CachedWWW.error.Contains("404") || m_CachedWWW.error.Contains("FileNotFound"))
                m_ReDownloadCount = MAX_DOWNLOD_ATTEMP;

            ++m_ReDownloadCount;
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
            // The staged name keeps only the text before the first dot. For example,
            // "data/pack.zip" becomes "data/pack_Temp.zip" in the same folder.
            string[] temp  = m_path.Split('.');
            string tempFileName = string.Format("{0}_Temp.zip", temp[0]);
            string tempPath = UnityEngine.Application.persistentDataPath + "/" + tempFileName;
            string path = UnityEngine.Application.persistentDataPath + "/" + m_path;

			ABFileTask.MakeAssetBundleDirectory(tempPath);

            FileStream fs = new FileStream(tempPath, FileMode.Create);
            fs.Write(m_CachedWWW.bytes, 0, m_CachedWWW.bytes.Length);
            fs.Flush();
            fs.Close();
            fs.Dispose();

            if (m_Size != m_CachedWWW.bytes.Length)
            {
                ++iZipReDownloadCnt;
                File.Delete(tempPath);
                bZipReDownload = true;
                m_CachedWWW.Dispose();
            }
            else
            {
                // Copying with overwrite replaces any older copy at the final path before the
                // staged file is removed.
                File.Copy(tempPath, path, true);
                File.Delete(tempPath);

                if (versionMgr != null)
                {
                    versionMgr.AppendVersionInfo(m_Version, m_name);
                }

                m_CachedWWW.Dispose();
            }
        }
    }
}
