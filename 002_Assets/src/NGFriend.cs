/*
 * Shows one friend row in the helper selection list: name, tooltip, portrait, best-friend badge,
 * check mark and a countdown while that friend's help is still in use. NGFriendSelect creates or
 * reuses the row and calls InitFriendData and then SetParentPanel. Clicks go back through
 * funcSelectFriend to the parent list. If the friend appears in the shared helped list,
 * SetRemainTime disables the row and starts a countdown. Update advances it about once a second
 * and, when it runs out, calls ResetFriend to re-enable the row and drop the entry from that list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameTableStruct;

public class NGFriend : NGFriendSelect
{
    private const float ONE_SECOND = 1.0f;
	
	public GameObject checkObj;

    public UISprite uiBFsprite;

    private NGFriendSelect ngFriendSelect;
	public string szFamilyName = string.Empty;

    public GameObject disableObj;
	public UILabel uiLabelRemainTime;
    public UIButtonMessage uiButtonMessage;

    private TimeSpan timeSpan;
    private TimeSpan addTimeSpan;
    private FriendData friendData;

    /// <summary>
    /// Collects frame time and spends it one second at a time on the countdown.
    /// </summary>
    private float fDelta = 0.0f;

	public bool bChecked = false;

    void Awake()
    {
        this.gameObject.SetActive(false);
        // Rows start hidden until InitFriendData activates them; the negative one-second span is
        // what AddSecond adds on every tick.
        addTimeSpan = new TimeSpan(0, 0, -1);
    }

    void Update()
    {
        // A zero span, the default when no countdown was started, does nothing.
        if (timeSpan.TotalSeconds > 0)
        {
            fDelta += Time.deltaTime;
            if (fDelta > ONE_SECOND)
            {
                AddSecond();
                fDelta = 0.0f;
            }
            if (timeSpan.TotalSeconds <= 0)
            {
                ResetFriend();
            }
        }
        else if (timeSpan.TotalSeconds < 0)
        {
            // A deadline that had already passed when the row was set up gives a negative span, so
            // the row is reset right away.
            ResetFriend();
        }
    }

    void ResetFriend()
    {
        if( disableObj )disableObj.SetActive(false);
        if (uiButtonMessage != null)
            this.uiButtonMessage.enabled = true;
        // Matching ignores case; friendData must already have been stored by SetRemainTime.
        for (int i = 0; i < Managers.FriendsData.listScheduleHelped.Count; ++i)
        {
            if (Managers.FriendsData.listScheduleHelped[i].fname.ToLower() == friendData.szUserID.ToLower())
            {
                bool bRemove = Managers.FriendsData.listScheduleHelped.Remove(Managers.FriendsData.listScheduleHelped[i]);
            }
        }
    }

    public void InitFriendData(FriendData data)
    {
        // Activated even when data is null, in which case the row keeps whatever content it had.
        this.gameObject.SetActive(true);
        if (data != null)
        {
            ActiveCheckBox(data.bAssistor);
            SetFriendData(data);
            SetRemainTime(data);
        }
    }

    public void SetParentPanel(GameObject go)
    {
        if (go)
            ngFriendSelect = go.GetComponent<NGFriendSelect>();
    }

    public void ActiveCheckBox(bool bActive)
    {
        if (checkObj)
        {
            checkObj.SetActive(bActive);
        }
        bChecked = bActive;
    }

    public void SetFriendData(FriendData friendData)
    {
        szFamilyName = friendData.familyName;
        // Labels are chosen by child object name; any other label is left unchanged.
        UILabel[] uiLabels = this.gameObject.GetComponentsInChildren<UILabel>();

        for (int i=0; i < uiLabels.Length; ++i)
        {
            if (uiLabels[i]!= null)
            {
                switch( uiLabels[i].name )
                {
                case "Name"		:	uiLabels[i].text = szFamilyName; break;
                case "Tooltip"	:	uiLabels[i].text = GetTooltip(friendData); break;
                }
            }
        }


        UITexture texImage = this.gameObject.GetComponentInChildren<UITexture>();
        // Rows of friend type 2 show a texture loaded from the preference table icon; all other
        // rows use a profile image.
        if (friendData.friendType == 2)
        {
            PREFER_TABLE prfData = null;

            if (Managers.table.m_tbl_Prefer.TryGetValue((int)friendData.byPrefer, out prfData))
            {
                // The asset name is the table icon name with "_png" added; a load that yields no
                // texture shows the placeholder image.
                AssetBundleManager.ObjectLoader.LoadObject(prfData.szIcon + "_png", delegate(object param1, object param2)
                {
                    Texture tex = param1 as Texture;

                    if (tex != null)
                        texImage.mainTexture = tex;
                    else
                        texImage.mainTexture = KakaoManager.Instance.tempImg;
                }, prfData.dwIndex);
            }
            else
            {
                texImage.mainTexture = KakaoManager.Instance.tempImg;
            }
        }
        else
        {
            if (KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID))
            {
                texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
            }
            else
            {
                texImage.mainTexture = KakaoManager.Instance.tempImg;

                // The placeholder is shown first and swapped for the profile image when the
                // request calls back with one.
                KakaoManager.Instance.GetProfileImg(friendData.szUserID, delegate(string param)
                {
                    Texture2D profileImg = KakaoManager.Instance.GetProfileImg(param);

                    if (profileImg != null)
                        texImage.mainTexture = profileImg;
                });
            }
        }

        SetBestFriend(friendData);
    }

    #region Tooltip
	public string GetTooltip(FriendData friendData)
	{
		string strTooltip = string.Empty;
		// The format string comes from string table entry 1120 and is filled with the count for
		// the friend's grade.
		strTooltip = string.Format(StringDefine.Get(1120), GetScheduleSuccessCount(friendData.byGrade));
		return strTooltip;
	}

    public static byte GetScheduleSuccessCount(byte byGrade)
    {
        byte bCount = 0;

        PMO_FAMILY_TABLE table = null;
        if (Managers.table.m_tbl_Family.TryGetValue((int)byGrade, out table))
        {
            // Grades without a family table row give 0.
            bCount = table.bSuccessCooperationStats;
        }

        return bCount;
    }

    public static byte GetScheduleFriendSuccessCount()
    {
        // Returns the count for the first friend, in dictionary order, that is marked as assistor
        // or matches curHelpFriendId ignoring case; 0 if none does.
        foreach (FriendData appFriend in Managers.FriendsData.dicAppFriendData.Values)
        {
            if (appFriend == null)
                continue;

            if (appFriend.bAssistor == false &&
               appFriend.szUserID.ToLower() != Managers.FriendsData.curHelpFriendId.ToLower())
                continue;

            return GetScheduleSuccessCount(appFriend.byGrade);
        }

        return 0;
    }
    #endregion

    #region Best friend (BF)
    private void SetBestFriend(FriendData friendData)
    {
        if (uiBFsprite != null)
        {
            // Both flags show one badge and only sendBF shows another; revBF alone hides the
            // badge.
            if (friendData.sendBF && friendData.revBF)
            {
                uiBFsprite.gameObject.SetActive(true);
                uiBFsprite.spriteName = "MUI_rankfriend03";
            }
            else if (friendData.sendBF)
            {
                uiBFsprite.gameObject.SetActive(true);
                uiBFsprite.spriteName = "MUI_rankfriend04";
            }
            else
            {
                uiBFsprite.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region Remaining help time
    private void SetRemainTime(FriendData data)
    {
        bool bOpen = false;
        // Kept for ResetFriend, which needs the user ID when the countdown ends.
        this.friendData = data;
        revPck_SchedlueFriendHelpList.FriendInfo friend = null;
        for (int i = 0; i < Managers.FriendsData.listScheduleHelped.Count; ++i)
        {
            if (Managers.FriendsData.listScheduleHelped[i].fname.ToLower() == data.szUserID.ToLower())
            {
                friend = Managers.FriendsData.listScheduleHelped[i];
                bOpen = true;
                break;
            }
        }

        // The overlay is shown exactly when the friend is found in the helped list.
        if( disableObj )
        	disableObj.SetActive(bOpen);

        if (friend != null)
        {
            SetTime(friend.dwTime);
            if (uiButtonMessage != null)
                this.uiButtonMessage.enabled = false;
        }
    }

    private void SetTime(int time)
    {
        if (uiLabelRemainTime != null)
        {
            // The countdown only starts when the label exists, because timeSpan is assigned only
            // here.
            timeSpan = GetTimeSpan(time);
            uiLabelRemainTime.text = string.Format("{0:00}:{1:00}:{2:00}",
                timeSpan.Hours,
                timeSpan.Minutes,
                timeSpan.Seconds);
        }
    }

    private TimeSpan GetTimeSpan(int t)
    {
        // The deadline is this fixed base plus t seconds plus 12 hours; the result is that
        // deadline minus the current local time, so a deadline 90 minutes ahead shows 01:30:00.
        DateTime dt = new DateTime(1970, 1, 1, 9, 0, 0);
        dt = dt.AddSeconds(t);
        dt = dt.AddHours(12);
        TimeSpan ts = dt - DateTime.Now;
        return ts;
    }

    private void AddSecond()
    {
        // Adding the negative one-second span counts down by one second.
        timeSpan = timeSpan.Add(addTimeSpan);
        if (uiLabelRemainTime != null)
        {
            uiLabelRemainTime.text = string.Format("{0:00}:{1:00}:{2:00}",
                timeSpan.Hours,
                timeSpan.Minutes,
                timeSpan.Seconds);
        }
    }
    #endregion


    /// <summary>
    /// Clicks are forwarded to the list that SetParentPanel found, which toggles this row and
    /// clears the others.
    /// </summary>
    public void funcSelectFriend(GameObject go)
    {
        if(ngFriendSelect != null)
            ngFriendSelect.funcSelect(go);
    }
}
