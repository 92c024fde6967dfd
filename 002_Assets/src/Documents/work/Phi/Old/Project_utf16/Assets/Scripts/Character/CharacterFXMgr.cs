/*
 * Holds two FX resource paths, an int-keyed FX container and init fields; the constructor calls
 * InitCharacterFX, whose body is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterFXMgr
{
    public bool bInitFXMgr;
    public int nFXCount;

    public List<string> FXList = new List<string>() { "Common/FX_GirlStatus_Heart", "Common/FX_GirlStatus_Stress" };

    public Dictionary<int, GameObject> FXContainer = new Dictionary<int, GameObject>();

    const string szFXDirectory = "Data/FX";

    public CharacterFXMgr()
    {
        InitCharacterFX();
    }

    public void InitCharacterFX()
    {
    }
}
