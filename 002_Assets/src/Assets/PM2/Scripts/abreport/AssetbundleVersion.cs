/*
 * Keeps a record of which asset bundles are installed locally and at what version, stored in
 * version_list.dat as "version|name" lines. PrepareData loads the file into dicABVersion.
 * CheckPathList compares records with versions reported by AssetBundleManager and queues outdated
 * or unknown bundles in pathList. GetPathList downloads patch lists, deletes the patched files,
 * drops their records and rewrites the file. ConfigMgr separately keeps "key|value" options in
 * pmoconfig.config and reads a session flag file. Close deletes the version file and nulls two
 * collections, so the object is unusable afterwards.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// AB버전 정보
/// </summary>
public class ABVersion
{
    /// <summary>
    /// AB이름
    /// </summary>
    public string szName;
    /// <summary>
    /// AB경로
    /// </summary>
    public string szURL;
    /// <summary>
    /// AB버전
    /// </summary>
    public int nVersion;
    /// <summary>
    /// Byte size of the bundle, as given by GetSize or passed to PatchVersion.
    /// </summary>
    public long size;
    public List<string> aniFileName = new List<string>();	// 같이 받을 애니메이션 번들 이름
}

/// <summary>
/// AB 이름목록
/// </summary>
public class AssetbundleVersion
{
    /// <summary>
    /// Set by Close, so the finalizer does not close a second time.
    /// </summary>
    private bool _close;
    //패치용
    public Dictionary<string, ABVersion> dicABVersion = new Dictionary<string, ABVersion>();

    //patch
    public List<string> patchListAddr = new List<string>();
    /// <summary>
    /// A set, so a path named by several patch lists is handled once.
    /// </summary>
    public HashSet<string> patchFileList = new HashSet<string>();
    /// <summary>
    /// Bundles that need downloading, filled by CheckPathList with the version and size reported by
    /// the manager.
    /// </summary>
    public List<ABVersion> pathList = new List<ABVersion>();

    public AssetbundleVersion()
    {
    }

    /// <summary>
    /// If Close was never called, collecting this object runs Close, which deletes version_list.dat
    /// from disk.
    /// </summary>
    ~AssetbundleVersion()
    {
        if (!_close)
            Close();
    }

    public void AddPatchListAddr(string url)
    {
        patchListAddr.Add(url);
    }

    /// <summary>
    /// Every line becomes an entry, including empty lines.
    /// </summary>
    public void ParsePatchList(string text)
    {
        var r = new StringReader(text);

        string str;

        while ((str = r.ReadLine()) != null)
        {
            patchFileList.Add(str);
        }
        r.Close();

    }

    /// <summary>
    /// OpenOrCreate means a missing file yields an empty dictionary and leaves an empty file
    /// behind. Reading stops at the first empty line. A version that fails to parse becomes 0. A
    /// name seen again overwrites the earlier version, so "3|ui" followed by "5|ui" loads as 5.
    /// </summary>
    public void PrepareData()
    {
        string fileName = Application.persistentDataPath + "/" + "version_list.dat";

        FileStream file = new FileStream(fileName, FileMode.OpenOrCreate);
        StreamReader reader = new StreamReader(file);
        string str;
        while (string.IsNullOrEmpty(str = reader.ReadLine()) == false)
        {
            string[] array = str.Split('|');

            int v;

            int.TryParse(array[0], out v);

            if (dicABVersion.ContainsKey(array[1]) == false)
            {
                ABVersion info = new ABVersion();

                info.nVersion = v;
                info.szName = array[1];

                dicABVersion.Add(info.szName, info);
            }
            else
            {
                dicABVersion[array[1]].nVersion = v;
            }
        }
        reader.Close();
        file.Close();
    }

    /// <summary>
    /// The record is looked up by the path exactly as given. If the bundle reports a newer version
    /// than the record, for example 5 against 3, the record is removed and the bundle is queued
    /// with version 5. An equal or older bundle version leaves everything unchanged. An unrecorded
    /// path is always queued.
    /// </summary>
    public void CheckPathList(string path)
    {
        ABVersion ab;
        if (dicABVersion.TryGetValue(path, out ab))
        {
            int n = AssetBundleManager.Instance.GetVersion(path);			//번들안의 버전
            if (ab.nVersion < n)
            {
                long size = AssetBundleManager.Instance.GetSize(path);

                // Removing the record means WriteVersionInfo leaves this bundle out until it is
                // recorded again.
                dicABVersion.Remove(path);
                AddPathInfo(n, path, size);					//업데이트 해야하는 파일들
            }

        }
        else
        {
            int n = AssetBundleManager.Instance.GetVersion(path);
            long size = AssetBundleManager.Instance.GetSize(path);
            AddPathInfo(n, path, size);
        }
    }

    void AddPathInfo(int version, string name, long size)
    {
        ABVersion info = new ABVersion();

        info.nVersion = version;
        info.szName = name;
        info.size = size;

        pathList.Add(info);
    }

    /// <summary>
    /// FileMode.Create truncates the file, so the whole dictionary is rewritten. Any exception is
    /// swallowed, so callers get no sign that the save failed.
    /// </summary>
    public void WriteVersionInfo()
    {
        try
        {
            string fileName = Application.persistentDataPath + "/" + "version_list.dat";

            FileStream file = new FileStream(fileName, FileMode.Create);
            StreamWriter writer = new StreamWriter(file);

            foreach (var i in dicABVersion.Values)
            {
                string buff = string.Format("{0}|{1}", i.nVersion, i.szName);
                writer.WriteLine(buff);
            }

            writer.Flush();
            writer.Close();
            file.Close();
        }
        catch { }
    }

    /// <summary>
    /// Only appends to the file, without touching dicABVersion. Because PrepareData lets later
    /// lines override earlier ones, this version takes effect on the next load.
    /// </summary>
    public void AppendVersionInfo(int version, string name)
    {
        string fileName = Application.persistentDataPath + "/" + "version_list.dat";

        FileStream file = new FileStream(fileName, FileMode.Append);
        StreamWriter writer = new StreamWriter(file);

        string buff = string.Format("{0}|{1}", version, name);
        writer.WriteLine(buff);

        writer.Flush();
        writer.Close();
        file.Close();
    }

    /// <summary>
    /// Set at the end of GetPathList from the manager's RESOURCE_VERSION, and returned by
    /// GetCurrentVersion when no bundle is missing.
    /// </summary>
    public int nextVersion;	// 서버 리소스 버전

    // 패치리스트를 받아 바뀐 파일은 다시 받게 하고, 다시 읽을 json 경로를 돌려준다
    public List<string> GetPathList()
    {
        List<string> failedAddr = new List<string>();
        foreach (string url in patchListAddr)
        {
            WWW www = new WWW(url);
            while (!www.isDone)
                System.Threading.Thread.Sleep(1);
            if (www.error == null)
                ParsePatchList(((TextAsset)www.assetBundle.mainAsset).text);
            else
                failedAddr.Add(url);
        }
        // Only the URLs that failed stay queued, so the next call retries just those.
        patchListAddr.Clear();
        patchListAddr.AddRange(failedAddr);

        List<string> list = new List<string>();
        // A patched path such as "data/ui.unity3d" drops the record "ui" and deletes the local
        // file, so the bundle counts as not downloaded. Paths ending in ".json" are returned for
        // the caller to reload.
        foreach (string path in patchFileList)
        {
            dicABVersion.Remove(GetName(path));
            if (File.Exists(Application.persistentDataPath + "/" + path))
                File.Delete(Application.persistentDataPath + "/" + path);
            if (path.EndsWith(".json"))
                list.Add(path);
        }
        // The file is rewritten only when some record may have been dropped.
        if (patchFileList.Count > 0)
            WriteVersionInfo();
        patchFileList.Clear();

        nextVersion = AssetBundleManager.Instance.RESOURCE_VERSION;
        return list;
    }

    // 받을 번들이 없으면 서버 버전, 있으면 저장된 버전
    public int GetCurrentVersion()
    {
        foreach (ABVersion v in AssetBundleManager.Instance.GetAssetbundleAllPath())
        {
            if (!bIsVaildPath(v.szURL, v.nVersion, true))
                return ConfigMgr.GetInt("PMMResourceVer");
        }
        return nextVersion;
    }

    // 받아둔 번들인가 (bFileCheck: 기록이 없어도 파일이 있으면 받은 것으로 본다)
    public bool bIsVaildPath(string path, int nVersion, bool bFileCheck)
    {
        ABVersion ab;
        if (dicABVersion.TryGetValue(GetName(path), out ab))
            return ab.nVersion >= nVersion;

        return bFileCheck && File.Exists(Application.persistentDataPath + "/" + path);
    }

    // 압축 파일로 설치된 번들 버전 기록
    public void PatchVersion(string szName, long size, int nVersion)
    {
        ABVersion ab;
        if (!dicABVersion.TryGetValue(szName, out ab))
        {
            ab = new ABVersion();
            ab.szName = szName;
            dicABVersion.Add(szName, ab);
        }
        ab.nVersion = nVersion;
        ab.size = size;
    }

    public void Update()
    {
        WriteVersionInfo();
    }

    /// <summary>
    /// For example, "bundles/ui.main.unity3d" becomes "ui"; a name without a dot is returned whole.
    /// </summary>
    static string GetName(string path)
    {
        string name = Path.GetFileName(path);
        int n = name.IndexOf('.');
        return n < 0 ? name : name.Substring(0, n);
    }

    /// <summary>
    /// Failures while deleting are ignored. After the fields are nulled, any method that uses
    /// dicABVersion or pathList throws.
    /// </summary>
    public void Close()
    {
        try
        {
            string fileName = Application.persistentDataPath + "/" + "version_list.dat";
            if (File.Exists(fileName))
                File.Delete(fileName);

        }
        catch
        {
        }

        patchFileList.Clear();
        patchListAddr.Clear();
        dicABVersion.Clear();
        pathList.Clear();

        dicABVersion = null;
        pathList = null;

        _close = true;
    }
}

/// <summary>
/// Every getter rereads pmoconfig.config, and every setter reads the file, changes one key and
/// rewrites the whole file.
/// </summary>
public class ConfigMgr
{

    static string configFileName = "pmoconfig.config";
    static string sessionFileName = "AdminLogin.config";

    /// <summary>
    /// Set by ReadAdminSession from the first field of the session file's first line.
    /// </summary>
    public static bool bAdminSessionPort = false;	//관리자 계정

    public static bool bIgnoreWebNotice = false;
    /// <summary>
    /// string형 옵션값 가져오기
    /// </summary>
    /// <param name="szKey">옵션키값</param>
    /// <param name="defaultValue">value없을때 기본값</param>
    /// <returns>szKey에 해당하는 옵션정보 없을경우 defaultValue로 반환</returns>
    public static string GetString(string szKey, string defaultValue)
    {

        Dictionary<string, string> config = GetValues();

        if (config != null)
        {
            string value;
            if (config.TryGetValue(szKey, out value))
                return value;
        }

        return defaultValue;
    }

    /// <summary>
    /// string형 옵션값 저장
    /// </summary>
    /// <param name="szKey">옵션키값</param>
    /// <param name="szValue">저장하려는 값</param>
    public static void SetString(string szKey, string szValue)
    {
        Dictionary<string, string> config = GetValues();

        if (config != null)
        {
            if (config.ContainsKey(szKey))
                config[szKey] = szValue;
            else
                config.Add(szKey, szValue);
        }
        else
        {
            config = new Dictionary<string, string>();
            config.Add(szKey, szValue);
        }

        SaveValues(config);
    }

    /// <summary>
    /// int형 옵션값 가져오기
    /// </summary>
    /// <param name="szKey">옵션키값</param>
    /// <param name="defaultValue">value없을때 기본값</param>
    /// <returns>szKey에 해당하는 옵션정보 없을경우 defaultValue로 반환</returns>
    public static int GetInt(string szKey)
    {
        return GetInt(szKey, 0);
    }

    /// <summary>
    /// A missing key or a value that does not parse as an int, such as "abc", returns defaultValue.
    /// </summary>
    public static int GetInt(string szKey, int defaultValue)
    {
        Dictionary<string, string> config = GetValues();

        if (config != null)
        {
            string value;
            if (config.TryGetValue(szKey, out value))
            {
                int result;
                if (int.TryParse(value, out result))
                    return result;
            }
        }

        return defaultValue;
    }

    /// <summary>
    /// int형 옵션값 저장
    /// </summary>
    /// <param name="szKey">옵션키값</param>
    /// <param name="nValue">저장하려는 값</param>
    public static void SetInt(string szKey, int nValue)
    {
        Dictionary<string, string> config = GetValues();

        if (config != null)
        {
            if (config.ContainsKey(szKey))
                config[szKey] = nValue.ToString();
            else
                config.Add(szKey, nValue.ToString());
        }
        else
        {
            config = new Dictionary<string, string>();
            config.Add(szKey, nValue.ToString());
        }

        SaveValues(config);
    }

    /// <summary>
    /// 옵션정보 파일로 저장
    /// </summary>
    /// <param name="dicValues">저장할 옵션정보</param>
    static void SaveValues(Dictionary<string, string> dicValues)
    {
        if (dicValues != null)
        {
            FileStream file = new FileStream(Application.persistentDataPath + "/" + configFileName, FileMode.Create, FileAccess.Write);
            StreamWriter writer = new StreamWriter(file);

            foreach (KeyValuePair<string, string> v in dicValues)
            {
                writer.WriteLine(string.Format("{0}|{1}", v.Key, v.Value));
            }

            writer.Flush();
            writer.Close();
            file.Close();
        }
    }

    /// <summary>
    /// 파일에서 옵션정보 읽어오기
    /// </summary>
    /// <returns>파일로부터 읽어온 옵션정보</returns>
    static Dictionary<string, string> GetValues()
    {
        Dictionary<string, string> config = new Dictionary<string, string>();

        FileStream file = new FileStream(Application.persistentDataPath + "/" + configFileName, FileMode.OpenOrCreate, FileAccess.Read);
        StreamReader reader = new StreamReader(file);

        string str;
        while ((str = reader.ReadLine()) != null)
        {
            string[] split = str.Split('|');

            if (split.Length == 2)
            {
                if (config.ContainsKey(split[0]) == false)
                    config.Add(split[0], split[1]);
            }
        }

        reader.Close();
        file.Close();

        return config;
    }

    /// <summary>
    /// Null means either not read yet or not configured. In both cases the next call reads the file
    /// again.
    /// </summary>
    static string szServerAddress;	// 서버 주소 설정 (없으면 게임에 적힌 주소를 쓴다)
    static string szWebAddress;		// 웹(CDN) 주소 설정 "http://host:port"

    public static void ReadConfig()
    {
        szServerAddress = GetString("ServerAddress", null);
        szWebAddress = GetString("WebAddress", null);
    }

    /// <summary>
    /// When no ServerAddress is configured, every call rereads the file and falls back to szAddr.
    /// </summary>
    public static string ServerAddress(string szAddr)
    {
        if (szServerAddress == null)
            ReadConfig();
        return szServerAddress ?? szAddr;
    }

    // 세션 서버 포트 설정 (없으면 게임에 적힌 포트)
    public static int ServerPort(int port)
    {
        return GetInt("ServerPort", port);
    }

    public static string WebAddress(string szURL)
    {
        if (szWebAddress == null)
            ReadConfig();
        if (szWebAddress == null)
            return szURL;
        int n = szURL.IndexOf('/', szURL.IndexOf("//") + 2);
        return szWebAddress.TrimEnd('/') + (n < 0 ? "" : szURL.Substring(n));
    }

    /// <summary>
    /// Clears both flags and then reads only the first line. "AdminLogin|IgnoreNotice" sets both
    /// flags, while "AdminLogin|x" sets only the admin flag. When neither flag is set, the file is
    /// deleted, which also removes the empty file that OpenOrCreate may have just made.
    /// </summary>
    public static void ReadAdminSession()
    {
        FileStream file = new FileStream(Application.persistentDataPath + "/" + sessionFileName, FileMode.OpenOrCreate, FileAccess.Read);
        StreamReader writer = new StreamReader(file);

        bAdminSessionPort = false;
        bIgnoreWebNotice = false;

        string str;

        if (writer == null)
        {
            if (file != null)
            {
                file.Close();
                file.Dispose();

                File.Delete(Application.persistentDataPath + "/" + sessionFileName);
            }

            if (File.Exists(Application.persistentDataPath + "/" + sessionFileName))
            {
                File.Delete(Application.persistentDataPath + "/" + sessionFileName);
            }

            return;
        }

        if ((str = writer.ReadLine()) != null)
        {
            string[] split = str.Split('|');
            if (split.Length == 2)
            {
                if (split[0] == "AdminLogin")
                    bAdminSessionPort = true;

                if (split[1] == "IgnoreNotice")
                    bIgnoreWebNotice = true;
            }
        }

        writer.Close();
        file.Close();

        if (!bAdminSessionPort && !bIgnoreWebNotice)
        {
            File.Delete(Application.persistentDataPath + "/" + sessionFileName);
        }
    }
}
