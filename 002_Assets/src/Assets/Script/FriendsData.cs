/*
 * Keeps the client's friend state: friends keyed by account ID, ranking lists, invite records,
 * schedule-help candidates and a paged window into the total ranking. Server packets arrive
 * through the Parser* and rev* methods, which create or update FriendData entries and then refresh
 * the friend-info UI panels if they exist. dicAppFriendData and dicFriendData can share one
 * FriendData object per friend, so an edit through one shows through the other. listRankData is
 * built separately, so flag changes are written into it as well. Several methods go through
 * Managers.FriendsData instead of this, so they act on whatever instance that holds.
 */
using System.Collections.Generic;

using UnityEngine;

public class FriendsData
{
    /// <summary>
    /// The local player's own row, refreshed from Managers.FamilyData in ParserFriendList and given
    /// the weekly score in UpdateMyPoint.
    /// </summary>
    public FriendData myData = new FriendData();
    /// <summary>
    /// Every known friend by account ID. ParserFriendList adds server friends and SetNoAppData
    /// overwrites by profile ID; awake times, BF flags, tiara, pester flags, names and images are
    /// all looked up here.
    /// </summary>
    public Dictionary<string, FriendData> dicFriendData = new Dictionary<string, FriendData>();
    /// <summary>
    /// Friends from the server friend-list packet, keyed by account. This is the source for
    /// schedule help, deletes and rank-score updates.
    /// </summary>
    public Dictionary<string, FriendData> dicAppFriendData = new Dictionary<string, FriendData>();
    public Dictionary<string, FriendData> dicUnInstallFriendData = new Dictionary<string, FriendData>();
    /// <summary>
    /// Users from the last ParserGpsLoad packet, replaced whole each time; UpdateImage falls back
    /// to it.
    /// </summary>
    public Dictionary<string, FriendData> dicGpsUserData = new Dictionary<string, FriendData>();
    /// <summary>
    /// Rebuilt by each ParserInviteList, keyed by strAccount; a repeated account within one packet
    /// makes Add throw.
    /// </summary>
    public Dictionary<string, revPck_FriendInviteList.FriendInviteInfo> dicInviteData = new Dictionary<string, revPck_FriendInviteList.FriendInviteInfo>();
    public List<FriendData> listFriendData = new List<FriendData>();
    public List<FriendData> listFriendDataUnInstall = new List<FriendData>();
    public List<FriendData> listFriendDataNear = new List<FriendData>();
    /// <summary>
    /// Friend ranking, rebuilt by SetRankData and kept in descending weekly-score order by
    /// SortWeeklyScore and UpdateMyPoint.
    /// </summary>
    public List<FriendData> listRankData = new List<FriendData>();
    /// <summary>
    /// The current page of the total ranking, replaced by each ParserUserTotalRank.
    /// </summary>
    public List<FriendData> listTotalRankData = new List<FriendData>();
    public List<FriendData> listScheduleHelp = new List<FriendData>();
    /// <summary>
    /// Friends already helped, matched to FriendData by comparing fname with szUserID.
    /// </summary>
    public List<revPck_SchedlueFriendHelpList.FriendInfo> listScheduleHelped = new List<revPck_SchedlueFriendHelpList.FriendInfo>();
    
    public FriendData curHelpFriend;
    public string curHelpFriendId = string.Empty;
    /// <summary>
    /// Own position in the total ranking, used to centre the window in ReqUserTotalRankMe.
    /// </summary>
    public int nMyTotalOrder = 0;
    public int nMyTotalRank = 0;
    public byte rankRefreshRemainDay = 0;
    /// <summary>
    /// Requested window of the total ranking, start and end order; ParserUserTotalRank compares
    /// nTREnd with the last returned order to detect the end.
    /// </summary>
    public int nTRStart = 0;
    public int nTREnd = 10;
    /// <summary>
    /// Only y is written here: 1400 after paging up, 120 after paging down, and half of 140 per row
    /// after a centred request.
    /// </summary>
    public Vector2 pos ;

    int invitedCount;
    /// <summary>
    /// Step size for one page up or down; the window requested is viewCount + 3 wide.
    /// </summary>
    private const int viewCount = 10;

    public int InvitedCount
    {
        get
        {
            return this.invitedCount;
        }
        // The setter also refreshes the invite label, but only while the friend-info UI exists;
        // the text reads the count back through Managers.FriendsData.
        set
        {
            this.invitedCount = value;

            if (UIManager.Inst.ngFriendInfo != null)
                UIManager.Inst.ngFriendInfo.panelInvite.labelInvitedCount.text = string.Format("카카오톡 친구 초대 현재 {0}명", Managers.FriendsData.InvitedCount);
        }
    }

    /// <summary>
    /// Empties only the three friend dictionaries; lists, GPS, invite and rank data are kept.
    /// </summary>
    public void ClearFriendData()
    {
        dicFriendData.Clear();
        dicAppFriendData.Clear();
        dicUnInstallFriendData.Clear();
    }

    /// <summary>
    /// Rebuilds the help candidates as app friends minus those in listScheduleHelped minus
    /// curHelpFriendId. Run it again after either source changes, as ParserFriendList does.
    /// </summary>
    public void SetScheduleHelp()
    {
        listScheduleHelp.Clear();
        // Presizes the list so the copy below does not have to grow it.
        listScheduleHelp.Capacity = Managers.FriendsData.dicAppFriendData.Count;

        foreach (FriendData _fd in Managers.FriendsData.dicAppFriendData.Values)
            listScheduleHelp.Add(_fd);

        foreach (revPck_SchedlueFriendHelpList.FriendInfo _fd in listScheduleHelped)
        {
            // Only the first entry whose szUserID matches is removed for each helped record.
            FriendData _myFD = listScheduleHelp.Find((FriendData fd) => { if (fd.szUserID == _fd.fname) return true; return false; });

            if (_myFD != null)
                listScheduleHelp.Remove(_myFD);
        }

        if (!string.IsNullOrEmpty(curHelpFriendId))
        {
            FriendData _myFD = listScheduleHelp.Find((FriendData fd) => { if (fd.szUserID == curHelpFriendId) return true; return false; });
            if (_myFD != null)
                Managers.FriendsData.listScheduleHelp.Remove(_myFD);

            // On mobile curHelpFriend becomes the entry just removed, or null when no candidate
            // matched; on other platforms it keeps its old value.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                Managers.FriendsData.curHelpFriend = _myFD;
        }
    }

    public void SetAppData()
    {
    }

    /// <summary>
    /// Works on mobile only. It copies listFriendData, not dicAppFriendData, then appends a fresh
    /// own row from the profile with its grade name. The result is unsorted until SortWeeklyScore
    /// runs.
    /// </summary>
    public void SetRankData()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            SetAppData();

            listRankData.Clear();
            foreach (FriendData fd in listFriendData)
            {
                listRankData.Add(fd);
            }

            FriendData fdMyData = new FriendData();
            fdMyData.Set(KakaoManager.Instance.myProfile);
            fdMyData.szGrade = this.GetStringGrade(Managers.FamilyData.FamilyRank);
            listRankData.Add(fdMyData);
        }
    }

    /// <summary>
    /// Makes a new FriendData for each profile, mobile only. The write into dicFriendData replaces
    /// any object shared with dicAppFriendData, so later edits through dicFriendData no longer
    /// reach that entry.
    /// </summary>
    public void SetNoAppData()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            dicUnInstallFriendData.Clear();
            foreach (KakaoProfile kp in KakaoManager.Instance.dicFriends.Values)
            {
                FriendData fd = new FriendData();
                fd.Set(kp);
                dicFriendData[kp.szUserID] = fd;
                // dicUnInstallFriendData is cleared first, so Add throws only if two profiles
                // share one ID.
                dicUnInstallFriendData.Add(fd.szUserID, fd);
            }
        }
    }

    /// <summary>
    /// Copies a single invite broadcast into the recommend panel. It is not stored in dicInviteData
    /// and is dropped if the UI is closed.
    /// </summary>
    public void ParserInviteBoard(revPck_FriendInviteBroad pck)
    {
        revPck_FriendInviteList.FriendInviteInfo info = new revPck_FriendInviteList.FriendInviteInfo();
        info.strAccount = pck.strAccount;
        info.strFamilyName = pck.strFamilyName;
        info.gender = pck.gender;
        info.familyGrade = pck.familyGrade;
        info.prefer = pck.prefer;
        if (UIManager.Inst.ngFriendInfo != null)
            UIManager.Inst.ngFriendInfo.panelRecommendFriend.InviteAdd(info);
    }

    public void ParserInviteList(revPck_FriendInviteList pck)
    {
        dicInviteData.Clear();
        for (int i = 0; i < pck.FriendInviteInfoList.Count; i++)
        {
            dicInviteData.Add(pck.FriendInviteInfoList[i].strAccount, pck.FriendInviteInfoList[i]);
        }
    }

    /// <summary>
    /// Acts only on accounts in dicAppFriendData. friendType 1 and 2 pick the UI panel; any other
    /// type is removed from the data only.
    /// </summary>
    public void ParserFriendDelete(string account)
    {
        if (!dicAppFriendData.ContainsKey(account))
            return;

        if (UIManager.Inst.ngFriendInfo != null)
        {
            if (dicAppFriendData[account].friendType == 1)
            {
                UIManager.Inst.ngFriendInfo.panelMyFriendKakao.DeleteFriend(account);
            }
            else if (dicAppFriendData[account].friendType == 2)
            {
                UIManager.Inst.ngFriendInfo.panelMyFriendGame.DeleteFriend(account);
            }
        }

        dicAppFriendData.Remove(account);
        if (dicFriendData.ContainsKey(account))
            dicFriendData.Remove(account);
    }

    /// <summary>
    /// Upserts every friend in the packet. Existing objects are updated in place, so other
    /// collections holding them see the new values. Score and girl-name arrays use slots 1 and 2
    /// only. A repeated account in one packet takes the update path.
    /// </summary>
    public void ParserFriendList(revPck_FriendList pck)
    {
        myData.szUserID = Managers.FamilyData.Userid;
        myData.familyName = Managers.FamilyData.FamilyName;
        myData.bySex = Managers.FamilyData.Sex;
        myData.byGrade = (byte)Managers.FamilyData.FamilyRank;
        for (int i = 0; i < pck.FriendInfoList.Count; i++)
        {
            FriendData fd = null;
            if (!dicAppFriendData.ContainsKey(pck.FriendInfoList[i].strAccount))
            {
                fd = new FriendData();
                fd.szUserID = pck.FriendInfoList[i].strAccount;
                fd.dwWeeklyScore = pck.FriendInfoList[i].weeklyScore;
                fd.bySex = pck.FriendInfoList[i].gender;
                fd.byGrade = pck.FriendInfoList[i].familyGrade;
                fd.byTiaraFlag = pck.FriendInfoList[i].tiaraFlag;
                fd.friendType = pck.FriendInfoList[i].friendType;
                fd.familyName = pck.FriendInfoList[i].strFamilyName;
                fd.byPrefer = pck.FriendInfoList[i].amblem;
                fd.dwKF_Score[1] = pck.FriendInfoList[i].dwKFGame1_Score;
                fd.dwKF_Score[2] = pck.FriendInfoList[i].dwKFGame2_Score;
                fd.strKF_BestGirlName[1] = pck.FriendInfoList[i].strKFGame1DaughterName;
                fd.strKF_BestGirlName[2] = pck.FriendInfoList[i].strKFGame2DaughterName;
                fd.dwLastPlayTime = pck.FriendInfoList[i].dwLastPlayTime;
                fd.byLoginState = pck.FriendInfoList[i].byLoginState;
                dicAppFriendData.Add(fd.szUserID, fd);
            }
            else
            {
                fd = dicAppFriendData[pck.FriendInfoList[i].strAccount];
                fd.szUserID = pck.FriendInfoList[i].strAccount;
                fd.dwWeeklyScore = pck.FriendInfoList[i].weeklyScore;
                fd.bySex = pck.FriendInfoList[i].gender;
                fd.byGrade = pck.FriendInfoList[i].familyGrade;
                fd.byTiaraFlag = pck.FriendInfoList[i].tiaraFlag;
                fd.friendType = pck.FriendInfoList[i].friendType;
                fd.familyName = pck.FriendInfoList[i].strFamilyName;
                fd.byPrefer = pck.FriendInfoList[i].amblem;
                fd.dwKF_Score[1] = pck.FriendInfoList[i].dwKFGame1_Score;
                fd.dwKF_Score[2] = pck.FriendInfoList[i].dwKFGame2_Score;
                fd.strKF_BestGirlName[1] = pck.FriendInfoList[i].strKFGame1DaughterName;
                fd.strKF_BestGirlName[2] = pck.FriendInfoList[i].strKFGame2DaughterName;
                fd.dwLastPlayTime = pck.FriendInfoList[i].dwLastPlayTime;
                fd.byLoginState = pck.FriendInfoList[i].byLoginState;
            }
            // If dicFriendData already holds an object for this account, such as one from
            // SetNoAppData, it is kept and not replaced by fd.
            if (!dicFriendData.ContainsKey(pck.FriendInfoList[i].strAccount))
                dicFriendData.Add(fd.szUserID, fd);

            if (UIManager.Inst.ngFriendInfo != null)
            {
                if (fd.friendType == 1)
                {
                    UIManager.Inst.ngFriendInfo.panelMyFriendKakao.UpdateFriend(fd);
                }
                else if (fd.friendType == 2)
                {
                    UIManager.Inst.ngFriendInfo.panelMyFriendGame.UpdateFriend(fd);
                }
            }
        }

        // Rebuilds the help candidates, since the app-friend set may have changed.
        SetScheduleHelp();
    }

    /// <summary>
    /// Sets wake-up times for known friends; unknown accounts are ignored.
    /// </summary>
    public void ParserFriendAwakeList(revPck_FriendAwakeList pck)
    {
        for (int i = 0; i < pck.listAwake.Count; i++)
        {
            if (dicFriendData.ContainsKey(pck.listAwake[i].strAccount))
            {
                dicFriendData[pck.listAwake[i].strAccount].dwWakeupTime = pck.listAwake[i].dwTime;
            }
        }
    }

    /// <summary>
    /// Drops the first helped record for the account, so the friend becomes a candidate again at
    /// the next SetScheduleHelp. listScheduleHelp itself is not rebuilt here.
    /// </summary>
    public void ParserFriendResetHelp(revPck_SchedlueFriendResetHelp pck)
    {
        revPck_SchedlueFriendHelpList.FriendInfo _fd = null;
        for (int i = 0; i < Managers.FriendsData.listScheduleHelped.Count; i++)
            if (Managers.FriendsData.listScheduleHelped[i].fname == pck.szAccount)
            {
                _fd = Managers.FriendsData.listScheduleHelped[i];
                break;
            }

        if (Managers.FriendsData.listScheduleHelped.Contains(_fd))
            Managers.FriendsData.listScheduleHelped.Remove(_fd);
    }

    /// <summary>
    /// Replaces all GPS users; when an account repeats, the last entry wins.
    /// </summary>
    public void ParserGpsLoad(revPck_GpsLoad pck)
    {
        dicGpsUserData.Clear();

        for (int i = 0; i < pck.GpsFriendList.Count; i++)
        {
            FriendData fd = new FriendData();
            fd.szUserID = pck.GpsFriendList[i].szAccount;
            fd.familyName = pck.GpsFriendList[i].szName;
            fd.szImgUrl = pck.GpsFriendList[i].szUrl;
            fd.bySex = pck.GpsFriendList[i].bySex;
            fd.byPrefer = pck.GpsFriendList[i].byEmblem;
            if (!dicGpsUserData.ContainsKey(fd.szUserID))
                dicGpsUserData.Add(fd.szUserID, fd);
            else
                dicGpsUserData[fd.szUserID] = fd;
        }
    }

    /// <summary>
    /// For each pair the receiver account gets sendBF and the sender account gets revBF. Accounts
    /// not in dicFriendData are skipped, and the loop runs to dwCount.
    /// </summary>
    public void RevBFList(revPck_ResultBFList data)
    {
        for (int i = 0; i < data.dwCount; i++)
        {
            if (dicFriendData.ContainsKey(data.BFList[i].strRAccount))
            {
                dicFriendData[data.BFList[i].strRAccount].sendBF = true;
            }
            if (dicFriendData.ContainsKey(data.BFList[i].strSAccount))
            {
                dicFriendData[data.BFList[i].strSAccount].revBF = true;
            }
        }
    }

    /// <summary>
    /// byType 10 sets revBF and any other value clears it. The first matching rank row is mirrored,
    /// but no UI panel is refreshed, unlike sendAddDelBF.
    /// </summary>
    public void revAddDelBF(string szAccount, byte byType)
    {
        if (!dicFriendData.ContainsKey(szAccount))
            return;

        FriendData fData = dicFriendData[szAccount];
        fData.revBF = (byType == (byte)10) ? true : false;

        for (int i = 0; i < Managers.FriendsData.listRankData.Count; i++)
        {
            if (Managers.FriendsData.listRankData[i].szUserID == szAccount)
            {
                Managers.FriendsData.listRankData[i].revBF = (byType == (byte)10) ? true : false;
                break;
            }
        }
    }

    /// <summary>
    /// Sets sendBF, refreshes the friend's panel by friendType, and mirrors the flag into the first
    /// matching rank row.
    /// </summary>
    public void sendAddDelBF(string szAccount, bool bAdd)
    {
        if (!dicFriendData.ContainsKey(szAccount))
            return;

        dicFriendData[szAccount].sendBF = bAdd;

        if (UIManager.Inst.ngFriendInfo != null)
        {
            if (dicFriendData[szAccount].friendType == 1)
            {
                UIManager.Inst.ngFriendInfo.panelMyFriendKakao.UpdateFriend(dicFriendData[szAccount]);
            }
            else if (dicFriendData[szAccount].friendType == 2)
            {
                UIManager.Inst.ngFriendInfo.panelMyFriendGame.UpdateFriend(dicFriendData[szAccount]);
            }
        }

        for (int i = 0; i < Managers.FriendsData.listRankData.Count; i++)
        {
            if (Managers.FriendsData.listRankData[i].szUserID == szAccount)
            {
                Managers.FriendsData.listRankData[i].sendBF = bAdd;
                break;
            }
        }
    }

    /// <summary>
    /// Updates the tiara flag in dicFriendData and in the first matching rank row; unknown accounts
    /// are ignored.
    /// </summary>
    public void setTiaraFlag(string szAccount, byte flag)
    {
        if (!dicFriendData.ContainsKey(szAccount))
            return;
        dicFriendData[szAccount].byTiaraFlag = flag;
        for (int i = 0; i < Managers.FriendsData.listRankData.Count; i++)
        {
            if (Managers.FriendsData.listRankData[i].szUserID == szAccount)
            {
                Managers.FriendsData.listRankData[i].byTiaraFlag = flag;
                break;
            }
        }
    }

    /// <summary>
    /// Only clears flags: PT_HEART clears bPesterRuby and PT_TIARA clears bPesterTiara. Other types
    /// and unknown accounts are ignored.
    /// </summary>
    public void ParserReqPesterList(revPck_PesterList data)
    {
        for (int i = 0; i < data.dwCount; i++)
        {
            if (dicFriendData.ContainsKey(data.PesterList[i].szAccount))
            {
                if (data.PesterList[i].byType == (byte)PesterManager.ePesterType.PT_HEART)
                {
                    dicFriendData[data.PesterList[i].szAccount].bPesterRuby = false;
                }
                else if (data.PesterList[i].byType == (byte)PesterManager.ePesterType.PT_TIARA)
                {
                    dicFriendData[data.PesterList[i].szAccount].bPesterTiara = false;
                }
            }
        }
    }

    /// <summary>
    /// Fills the collections with 30 generated entries, three per index: fd goes to app friends and
    /// rank, fd2 to uninstalled, fd3 to GPS. All three go into listTotalRankData, which is not
    /// cleared first.
    /// </summary>
    public void SetDummyData()
    {
        string[] profileDummy = {"http://img.example/profile/01.gif",
                            "http://img.example/profile/02.jpg",
                            "http://img.example/profile/03.jpg",
                            "http://img.example/profile/04.jpg",
                            "http://img.example/profile/05.jpg",
                            "http://img.example/profile/06.gif",
                            "http://img.example/profile/07.jpg",
                            "http://img.example/profile/08.jpeg",
                            "http://img.example/profile/09.jpg",
                            "http://img.example/profile/10.png",
                            "http://img.example/profile/01.gif",
                            "http://img.example/profile/02.jpg",
                            "http://img.example/profile/03.jpg",
                            "http://img.example/profile/04.jpg",
                            "http://img.example/profile/05.jpg",
                            "http://img.example/profile/06.gif",
                            "http://img.example/profile/07.jpg",
                            "http://img.example/profile/08.jpeg",
                            "http://img.example/profile/09.jpg",
                            "http://img.example/profile/10.png",
                            "http://img.example/profile/01.gif",
                            "http://img.example/profile/02.jpg",
                            "http://img.example/profile/03.jpg",
                            "http://img.example/profile/04.jpg",
                            "http://img.example/profile/05.jpg",
                            "http://img.example/profile/06.gif",
                            "http://img.example/profile/07.jpg",
                            "http://img.example/profile/08.jpeg",
                            "http://img.example/profile/09.jpg",
                            "http://img.example/profile/10.png"};

        listFriendData.Clear();
        listFriendDataUnInstall.Clear();
        listFriendDataNear.Clear();
        listRankData.Clear();

        for (int i = 0; i < profileDummy.Length; i++)
        {
            FriendData fd = new FriendData();
            // IDs append the index to a fixed prefix, so i = 12 gives TESTACCOUNT0000012.
            // friendType alternates 1, 2, 1, …
            fd.Set(new KakaoProfile("TESTACCOUNT00000" + i.ToString(), "Friend" + i.ToString(), profileDummy[i], false,true));
            fd.byGrade = 1;
            fd.nTotalRank = i + 1;
            fd.bySex = 2;
            fd.friendType = (i % 2 == 0) ? (byte)1 : (byte)2;
            fd.byPrefer = (byte)Random.Range(1, 10);
            if (!dicAppFriendData.ContainsKey("TESTACCOUNT00000" + i.ToString()))
                dicAppFriendData.Add("TESTACCOUNT00000" + i.ToString(), fd);

            System.DateTime now = System.DateTime.Now;
            // Seconds from 1970-01-01 09:00 to (now minus i+5 days), so entry 0 last played five
            // days ago.
            fd.dwLastPlayTime = (int)(now.Subtract(System.TimeSpan.FromDays(i + 5)) - (new System.DateTime(1970, 1, 1, 9, 0, 0))).TotalSeconds;                
            listRankData.Add(fd);

            FriendData fd2 = new FriendData();
            fd2.Set(new KakaoProfile("TESTACCOUNT00010" + i.ToString(), "Friend" + i.ToString(), profileDummy[i], false, true));
            fd2.byGrade = 2;
            fd2.bySex = 1;
            if (!dicUnInstallFriendData.ContainsKey("TESTACCOUNT00010" + i.ToString()))
                dicUnInstallFriendData.Add("TESTACCOUNT00010" + i.ToString(), fd2);

            FriendData fd3 = new FriendData();
            fd3.Set(new KakaoProfile("TESTACCOUNT00020" + i.ToString(), "Friend" + i.ToString(), profileDummy[i], false,true));
            fd3.byGrade = 4;
            fd3.bySex = 1;
            if (!dicGpsUserData.ContainsKey("TESTACCOUNT00020" + i.ToString()))
                dicGpsUserData.Add("TESTACCOUNT00020" + i.ToString(), fd3);

            listTotalRankData.Add(fd);
            listTotalRankData.Add(fd2);
            listTotalRankData.Add(fd3);
        }

        FriendData fdMyData = new FriendData();
        fdMyData.nTotalRank = 9999;
        fdMyData.bySex = 1;
        fdMyData.Set(new KakaoProfile(Managers.FamilyData.Userid, Managers.FamilyData.szName, string.Empty, false,true));
        listRankData.Add(fdMyData);
        // The loop has added 90 entries by now, so index 20 is in range.
        listTotalRankData.Insert(20, fdMyData);
    }

    /// <summary>
    /// Refreshes the own row in both friend panels, then moves the own rank row to its place in the
    /// descending list. Example: other scores [500, 300, 100] and own score 300 gives [500, own,
    /// 300, 100], because ties place own above. If there is no own row it returns after the UI
    /// update.
    /// </summary>
    public void UpdateMyPoint()
    {
        myData.dwWeeklyScore = Managers.FamilyData.WeeklyScore;    // 친구 목록과 친구 랭킹의 내 줄
        if (UIManager.Inst.ngFriendInfo != null)
        {
            UIManager.Inst.ngFriendInfo.panelMyFriendKakao.UpdateFriend(myData);
            UIManager.Inst.ngFriendInfo.panelMyFriendGame.UpdateFriend(myData);
        }
        FriendData fdMyData = null;
        for (int i = 0; i < listRankData.Count; i++)
        {
            if (listRankData[i].szUserID == Managers.FamilyData.Userid)
            {
                listRankData[i].dwWeeklyScore = Managers.FamilyData.WeeklyScore;
                listRankData[i].szGrade = GetStringGrade(Managers.FamilyData.FamilyRank);
                fdMyData = listRankData[i];
                break;
            }
        }

        if (fdMyData == null)
            return;

        listRankData.Remove(fdMyData);

        for (int i = 0; i < listRankData.Count; i++)
        {
            if (listRankData[i].dwWeeklyScore <= fdMyData.dwWeeklyScore)
            {
                listRankData.Insert(i, fdMyData);
                return;
            }
        }
        listRankData.Add(fdMyData);
    }

    /// <summary>
    /// Positive last-week points gathered across ParserLastWeekPoint calls until sendLastWeekReword
    /// clears them.
    /// </summary>
    List<int> LastScoreList = new List<int>();
    public void ParserLastWeekPoint(revPck_LastWeekPoint data)
    {
        // Upper-cased for matching, and the compare below is case-sensitive, so packet accounts
        // must also be upper case to match.
        string szMyAccountID = Managers.FamilyData.Account.id.ToUpper();
        for (int i = 0; i < data.LastPointList.Count; i++)
        {
            if(data.LastPointList[i].dwPoint > 0)
            {
                LastScoreList.Add(data.LastPointList[i].dwPoint);
                if (data.LastPointList[i].szAccount == szMyAccountID)
                    dwLastRankScore = data.LastPointList[i].dwPoint;
            }
        }
    }

    private int dwLastRankScore = 0;
    /// <summary>
    /// With no own score the order sent is the count, that is last place. Otherwise it sorts
    /// descending and takes the first equal score, so ties share the best place. Example: [50, 80,
    /// 80, 20] with own 80 sorts to [80, 80, 50, 20] and sends order 1 of 4. Both stores are reset
    /// afterwards.
    /// </summary>
    public void sendLastWeekReword()
    {
        int order = LastScoreList.Count;
        if (dwLastRankScore > 0)
        {
            LastScoreList.Sort(CompareScore);
            order = LastScoreList.FindIndex(FindMyScore)+1;
        }
        Managers.Packet.sendLastWeekReword(order, LastScoreList.Count);
        LastScoreList.Clear();
        dwLastRankScore = 0;
    }
    
    private bool FindMyScore(int score)
    {
        if (dwLastRankScore == score)
            return true;
        return false;    
    }
    
    /// <summary>
    /// Gives descending order; CompareWeeklyScore and CompareAccrueScore below use the same rule.
    /// </summary>
    private int CompareScore(int a, int b)
    {
        return b - a;
    }

    public void SortWeeklyScore()
    {
        listRankData.Sort(CompareWeeklyScore);
    }

    public void SortAccrueScore()
    {
        listRankData.Sort(CompareAccrueScore);
    }

    int CompareWeeklyScore(FriendData a, FriendData b)
    {
        return b.dwWeeklyScore - a.dwWeeklyScore;
    }

    int CompareAccrueScore(FriendData a, FriendData b)
    {
        return b.dwAccrueScore - a.dwAccrueScore;
    }

    /// <summary>
    /// Looks up the family table by grade and falls back to grade 1; if grade 1 is also missing,
    /// the indexer throws.
    /// </summary>
    public string GetStringGrade(int nGrade)
    {
        GameTableStruct.PMO_FAMILY_TABLE _pft = null;

        if (Managers.table.m_tbl_Family.TryGetValue(nGrade, out _pft))
            return _pft.szFamilyName;
        else
            return Managers.table.m_tbl_Family[1].szFamilyName;
    }

    /// <summary>
    /// Returns an empty string for unknown IDs.
    /// </summary>
    public string GetFriendName(string szID)
    {
        FriendData fd;
        if (dicFriendData.TryGetValue(szID, out fd))
            return fd.familyName;
        else
            return string.Empty;
    }

    /// <summary>
    /// dicFriendData takes precedence over GPS users; unknown IDs are ignored.
    /// </summary>
    public void UpdateImage(string userid, Texture2D tex)
    {
        if (dicFriendData.ContainsKey(userid))
            dicFriendData[userid].image = tex;
        else if (dicGpsUserData.ContainsKey(userid))
            dicGpsUserData[userid].image = tex;
    }

    public void ReqMyTotalRank()
    {
        Managers.Packet.SendReqTotalMyinfo();
    }

    /// <summary>
    /// Requests a window around own order. Order 20 asks for 14..27; order 3 clamps the start to 0
    /// and asks for 0..10. bRankMe makes the parser centre pos.y.
    /// </summary>
    public void ReqUserTotalRankMe()
    {
        bRankMe = true;
        nTRStart = nMyTotalOrder - 6;
        if(nTRStart <0)
            nTRStart = 0;
        nTREnd = nMyTotalOrder + 7;
        Managers.Packet.SendReqTotalUserInfo(nTRStart, nTREnd);
    }

    private bool bRankMe = false;
    private bool bEndOrder = false;
    /// <summary>
    /// Paging up stops at start 0; otherwise start -= 10, clamped, and end = start + 13. Start 25
    /// gives 15..28 and start 5 gives 0..13. Paging down stops once bEndOrder is set; otherwise end
    /// += 10 and start = end − 13, so end 10 gives 7..20. Each page overlaps the last.
    /// </summary>
    public void ReqUserTotalRank(bool bUp)
    {
        bRankMe = false;
        if (bUp)
        {
            if (nTRStart == 0)
                return;
            nTRStart = nTRStart - viewCount;
            if (nTRStart < 0)
                nTRStart = 0;
            nTREnd = nTRStart + viewCount + 3;
            pos.y = 1400;
        }
        else
        {
            if(bEndOrder)
                return;
            nTREnd = nTREnd + viewCount;
            nTRStart = nTREnd - 13;
            if (nTRStart < 0)
                nTRStart = 0;
            pos.y = 120;
        }
        // Keeps the range non-inverted before it is sent.
        if (nTRStart > nTREnd)
            nTREnd = nTRStart;

        Managers.Packet.SendReqTotalUserInfo(nTRStart, nTREnd);
    }

    /// <summary>
    /// Replaces the page with the server rows. bEndOrder ends true unless the last row's order
    /// equals nTREnd, so a short page stops further downward paging. With zero rows it stays as it
    /// was.
    /// </summary>
    public void ParserUserTotalRank(revPck_TotalRankUserInfo data)
    {
        listTotalRankData.Clear();
        for (int i = 0; i < data.dwCount; i++)
        {
            FriendData fd = new FriendData();
            fd.nTotalOrder = data.TotalRankList[i].dwOrder;
            fd.nTotalRank = data.TotalRankList[i].dwRank;
            fd.szUserID = data.TotalRankList[i].szAccount;
            fd.dwWeeklyScore = data.TotalRankList[i].dwScore;
            fd.bySex = data.TotalRankList[i].bySex;
            fd.byGrade = data.TotalRankList[i].byGrade;
            fd.szImgUrl = data.TotalRankList[i].szUrl;
            fd.familyName = data.TotalRankList[i].szFName;
            listTotalRankData.Add(fd);
            bEndOrder = (nTREnd == fd.nTotalOrder) ? false : true;
        }
        
        if (UIManager.Inst.ngFamilyIInfo != null)
            UIManager.Inst.ngFamilyIInfo.panelRanking.InitRankingAllGrid(listTotalRankData);

        if (bRankMe)
            pos.y = (140* data.dwCount)/2;
    }

    /// <summary>
    /// Updates scores only for accounts in dicAppFriendData, then rebuilds the ranking (mobile
    /// only) and sorts it by weekly score.
    /// </summary>
    public void ParserRankScore(revPck_RankScore pck)
    {
        for (int i = 0; i < pck.dwCount; i++)
        {
            FriendData fd = null;
            if (!dicAppFriendData.TryGetValue(pck.RankScoreList[i].szAccount, out fd))
            {
            }
            else
            {
                fd.dwWeeklyScore = pck.RankScoreList[i].dwWeeklyScore;
                fd.dwAccrueScore = pck.RankScoreList[i].dwAccrueScore;
                fd.bySex = pck.RankScoreList[i].bySex;
                fd.byGrade = pck.RankScoreList[i].byGrade;
                fd.byTiaraFlag = pck.RankScoreList[i].byTiaraFlag;
            }
        }
        SetRankData();
        SortWeeklyScore();
    }

    /// <summary>
    /// The setter refreshes the label first. Counts 10, 20, 30 and 40 pick table strings and any
    /// other count shows the fixed default text. Pressing OK asks the server for letters.
    /// </summary>
    public void SetInviteCount(int count)
    {
        InvitedCount = count;
        string sTemp = string.Empty;
        switch (InvitedCount)
        {
            case 10:
                sTemp = StringDefine.Get(20005);
                break;
            case 20:
                sTemp = StringDefine.Get(20006);
                break;
            case 30:
                sTemp = StringDefine.Get(20008);
                break;
            case 40:
                sTemp = StringDefine.Get(20078);
                break;
            default:
                sTemp = "친구 초대 1명 완료!\n티아라1개가 지급 되었습니다.";
                break;
        }
        NGMessageBox.Inst.Open(string.Empty, sTemp,
            NGMessageBox.eMessageBoxType.okey, (NGMessageBox.eMessageBoxType _param) => {
            Managers.Packet.sendLoadLetter();
        });
    }
}
