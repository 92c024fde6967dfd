/*
 * Maps an asset path to the name of the AssetBundle that holds it by matching the path against a
 * static list of root prefixes. The lookup calls InitData on first use, which empties the list and
 * sets the init flag, so a later call to InitData wipes every prefix entry again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AssetBundle을 경로별로 관리하는 리더
/// </summary>
public class SceneListData
{
    /// <summary>
    /// AssetBundle정보
    /// </summary>
    public class SceneBundleData
    {
        public string prefix;               //AssetBundle Root경로
        public string assetBundleName;      //AssetBundle 파일명

        public SceneBundleData(string prefix, string assetBundleName)
        {
            this.prefix = prefix;
            this.assetBundleName = assetBundleName;
        }
    }

    public static bool init = false;


    public static List<SceneBundleData> _sceneBundleData = new List<SceneBundleData>();
    public static void InitData()
    {
        _sceneBundleData.Clear();

        init = true;
    }

    /// <summary>
    /// Entries are tried in list order and the first prefix that starts the path wins, so when
    /// prefixes overlap the earlier entry decides. With no match, assetBundleName is set to an
    /// empty string and the result is false.
    /// </summary>
    public static bool IsSceneBundleAndAssetBundleName(string path, out string assetBundleName)
    {
        if (init == false)
        {
            InitData();
        }

        foreach (var data in _sceneBundleData)
        {
            if (path.StartsWith(data.prefix))
            {
                assetBundleName = data.assetBundleName;
                return true;
            }
        }

        assetBundleName = string.Empty;
        return false;

    }
}
