/*
 * Counts distinct loaded item ids. Once ten are held, the next LoadItem call, whatever its id,
 * clears the ObjectLoader cache and the counter and sets a flag. The following Update then calls
 * Resources.UnloadUnusedAssets once.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemoryClear
{
    static HashSet<int> sResourceCheckCon = new HashSet<int>();
    static bool bUnloadResource = false;

    public static void LoadItem(int item)
    {
        // Repeated ids do not raise the count, and the id passed on the call that clears is not
        // recorded.
        if (sResourceCheckCon.Count >= 10)
        {
            AssetBundleManager.ObjectLoader.CacheClear();
            sResourceCheckCon.Clear();
            bUnloadResource = true;
        }
        else
        {
            bool check = sResourceCheckCon.Add(item);
        }
    }

    public static void Update()
    {
        if (bUnloadResource)
        {
            bUnloadResource = false;
            Resources.UnloadUnusedAssets();
        }
    }
}
