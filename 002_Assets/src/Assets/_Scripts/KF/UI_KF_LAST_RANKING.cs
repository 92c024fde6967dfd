/*
 * Loads a reward table from XML and finds the reward that matches a friend count and a rank. Each
 * Info row expands into up to six entries that share the row's wID, and each entry holds a
 * friend-count band and an inclusive rank range. GetReward returns the first entry in load order
 * that matches, or null when none match.
 */
using System.Collections.Generic;
using UnityEngine;

public class _LastRewardInfo
{
    public int wID;

    public int byFriendCount;

    public int byFriendRkMin;

    public int byFriendRkMax;

    public _LastRewardInfo()
    {
    }
}

public class KfLastRewardTable : MonoBehaviour
{
    public TextAsset txt_LastReward;

    private List<_LastRewardInfo> lstLastReward;

    public KfLastRewardTable()
    {
    }

    private void Awake()
    {
        this.LoadTable(this.txt_LastReward);
    }

    public _LastRewardInfo GetReward(int friendCount, int ranking)
    {
        foreach (_LastRewardInfo reward in this.lstLastReward)
        {
            // The friend-count band is five wide, from byFriendCount to byFriendCount + 4. With
            // byFriendCount 10 and ranks 1 to 3, a count of 12 at rank 2 matches, but a count of
            // 15 does not.
            if (friendCount >= reward.byFriendCount && friendCount < reward.byFriendCount + 5
                && ranking >= reward.byFriendRkMin && ranking <= reward.byFriendRkMax)
            {
                return reward;
            }
        }
        return null;
    }

    public void LoadTable(TextAsset _TextAsset)
    {
        if (this.lstLastReward == null)
        {
            this.lstLastReward = new List<_LastRewardInfo>();
        }
        TinyXmlReader tinyXmlReader = null;
        // The list is created before this check, so with a null asset GetReward finds an empty
        // list and returns null.
        if (_TextAsset == null)
        {
            return;
        }
        else
        {
            tinyXmlReader = new TinyXmlReader(_TextAsset.text);
        }
        string valStr = string.Empty;
        // id and friendCount carry over between rows and slots, so a missing wID or byFriendCountN
        // reuses the last parsed value, and id is 1 until one is read.
        int id = 1;
        int friendCount = 0;
        while (tinyXmlReader.Read())
        {
            if (tinyXmlReader.tagName != "Info" || !tinyXmlReader.isOpeningTag)
            {
                continue;
            }
            valStr = tinyXmlReader.GetAttribute("wID");
            if (valStr != string.Empty)
            {
                id = int.Parse(valStr);
            }
            for (int i = 1; i <= 6; i++)
            {
                valStr = tinyXmlReader.GetAttribute(string.Concat("byFriendCount", i.ToString()));
                if (valStr != string.Empty)
                {
                    friendCount = int.Parse(valStr);
                }
                // A count of 0 skips only that slot, and the later numbered slots are still read.
                if (friendCount == 0)
                {
                    continue;
                }
                _LastRewardInfo info = new _LastRewardInfo();
                valStr = tinyXmlReader.GetAttribute(string.Concat("byFriendRkMin", i.ToString()));
                if (valStr != string.Empty)
                {
                    info.byFriendRkMin = int.Parse(valStr);
                }
                valStr = tinyXmlReader.GetAttribute(string.Concat("byFriendRkMax", i.ToString()));
                if (valStr != string.Empty)
                {
                    info.byFriendRkMax = int.Parse(valStr);
                }
                info.wID = id;
                info.byFriendCount = friendCount;
                this.lstLastReward.Add(info);
            }
        }
    }
}
