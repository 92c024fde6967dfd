/*
 * Loads a festival reward table from XML into a list of entries, each holding an index, a score
 * threshold and a list of named option rewards, and answers lookups by index or by score. Awake
 * loads it from the assigned TextAsset, and ReLoad empties the list before loading again, because
 * LoadTable only appends. The source depends on the platform: a Windows player reads an XML file
 * next to the data folder, other platforms use the asset, and Android falls back to persistent
 * storage when no asset is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class _FestivalReward
{
    public string szName;
    public int byOpttyp;
    public int byOptVal;
    public _FestivalReward(string _szName, int _byOpttyp, int _byOptVal)
    {
        szName = _szName;
        byOpttyp = _byOpttyp;
        byOptVal = _byOptVal;
    }
}

public class _FestivalRewardInfo
{
    public int wIndex;
    public int wScroe;
    public List<_FestivalReward> lstOptions;

    public _FestivalRewardInfo()
    {
        wIndex = -1;
        wScroe = 0;
        lstOptions = new List<_FestivalReward>();
    }
}

public class ClayPMMBene : MonoBehaviour 
{
    public TextAsset txt_PMMBeneTable;
	private List<_FestivalRewardInfo> lstPMMBone;
    
	void Awake () 
	{	
        LoadTable(txt_PMMBeneTable);
	}

    public _FestivalRewardInfo GetPMMBeneInfo(int index)
    {
		foreach(_FestivalRewardInfo element in lstPMMBone)
		{
            if (element.wIndex == index)
			{
				return element;
			}
		}
		return null;
    }
	
    /// <summary>
    /// Walks the list in stored order and returns the first entry whose wScroe is strictly above
    /// score. If none is above it, the last entry is returned, and null only when the list is
    /// empty. With thresholds 100, 200 and 300, a score of 150 gives the 200 entry, and a score of
    /// 300 gives the 300 entry because it is the last one.
    /// </summary>
    public _FestivalRewardInfo GetPMMBoneInfoPMOScore(int score)
	{
		_FestivalRewardInfo ret = null;
		foreach(_FestivalRewardInfo element in lstPMMBone)
		{
			ret = element;
			if(element.wScroe > score)
			{
				return element;
			}
		}
		
		return ret;
	}

	public void ReLoad(TextAsset _TextAsset)
	{
		foreach(_FestivalRewardInfo element in lstPMMBone)
		{
			element.lstOptions.Clear();
		}
		lstPMMBone.Clear();
		
		LoadTable(_TextAsset);	
	}
    
    public void LoadTable(TextAsset _TextAsset)
    {
        if (null == lstPMMBone)
        {
            lstPMMBone = new List<_FestivalRewardInfo>();
        }
        TinyXmlReader xmlReader = null;

        // A Windows player always reads the external file, even when an asset is assigned.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            StreamReader sr = new StreamReader(Application.dataPath + "/../xml/PMMBene.xml");
            xmlReader = new TinyXmlReader(sr.ReadToEnd());
        }
        else if (_TextAsset != null)
        {
            xmlReader = new TinyXmlReader(_TextAsset.text);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            StreamReader sr = new StreamReader(Application.persistentDataPath + "/xml/" + "PMMBene.xml");
            xmlReader = new TinyXmlReader(sr.ReadToEnd());
        }
		else
		{
			// With no source the list stays empty but not null, so the lookups still work.
			return;
		}
            
        string valStr = string.Empty;
        string tmpStr = string.Empty;
        int valInt = 0;
        int valOpt = 0;

        while (xmlReader.Read())
        {
            if (xmlReader.tagName == "Info" && xmlReader.isOpeningTag)
            {
                _FestivalRewardInfo info = new _FestivalRewardInfo();

                valStr = xmlReader.GetAttribute("wIndex");
                if (valStr != string.Empty) info.wIndex = int.Parse(valStr);

                valStr = xmlReader.GetAttribute("wScroe");
                if (valStr != string.Empty) info.wScroe = int.Parse(valStr);

                // Option attributes are numbered 1 to 19, and the loop stops at the first missing
                // szName.
                for (int i = 1; i < 20; i++)
                {
                    valStr = xmlReader.GetAttribute("szName" + i.ToString());
                    if (valStr != string.Empty) tmpStr = valStr;
                    else break;

                    valStr = xmlReader.GetAttribute("byOpttyp" + i.ToString());
                    // valOpt and valInt are declared outside both loops, so a missing byOpttyp or
                    // byOptVal keeps the value from the previous option or the previous Info.
                    if (valStr != string.Empty) valOpt = int.Parse(valStr);

                    valStr = xmlReader.GetAttribute("byOptVal" + i.ToString());
                    if (valStr != string.Empty) valInt = int.Parse(valStr);
					
					// An option whose type is 0 is not added.
					if (valOpt != 0)
					{
						info.lstOptions.Add(new _FestivalReward(tmpStr, valOpt, valInt));
					}
                }
		
                lstPMMBone.Add(info);
            }
        }
    }
}
