/*
 * Converts between hair indices and zero-padded bundle names such as hair_0003_00_00. Index 0, or
 * 11 and above, gets a fallback name, and a name that matches no prefix gives index 0.
 */
using UnityEngine;

public class AssetBundleHelper : MonoBehaviour
{
    private const byte MAX_HAIR_COUNT = 11;


    public static string GetHairBundleName(int nIdx)
    {
        if (0 == nIdx || MAX_HAIR_COUNT <= nIdx)
            return "hair_9999_00_00";

        return string.Format("hair_{0:D4}_00_00", nIdx);
    }

    public static byte GetHairIndexByName(string szHairName)
    {
        szHairName = szHairName.ToLower();
        for (byte i = 0; i < MAX_HAIR_COUNT; ++i)
        {
            if (szHairName.StartsWith(string.Format("hair_{0:D4}", i)))
                return i;
        }
        return 0;
    }
}
