/*
 * Holds festival state between the lobby and the mini games: the per-game ranking records in game,
 * the player's best scores stored in Managers.FriendsData.myData, packet send wrappers and
 * handlers for the replies. Ranks are computed locally by comparing scores against the app friend
 * dictionary. SetLobbyRanking sets the baseline rank that IsRankUp later compares against, so it
 * should run before results are sent. recvLastRankList builds the last-month list that GetLastRank
 * reads, and StartClear drops the callbacks and that list and schedules an unload of unused
 * assets.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KingdomFestival : MonoBehaviour
{
    public delegate void delegate_GameReq(byte byResult, int gameType);
    public delegate void delegate_GameTotalRank(revPck_KFGameTotalRank recv);
    public delegate void delegate_KFFriendFeature(revPck_KFFriendFeature recv);
    public enum eSchIndex { FESTIVAL_START = 1 }   // 로비에 들어간 동안의 스케줄 번호

    public eKFGAME ePlayGame = eKFGAME.MYROOM;

    //기사단 옵션 체크 플래그
    [HideInInspector]
    public int optType1;
    [HideInInspector]
    public int optType2;
    [HideInInspector]
    public int optType3;
    [HideInInspector]
    public int optType4;
    [HideInInspector]
    public int optType5;
    [HideInInspector]
    public int optType6;
    [HideInInspector]
    public int optType7;
    [HideInInspector]
    public int optType8;

    /// <summary>
    /// Only Go_Lobby and StartClear reset these callbacks, and Go_Lobby resets just OnRecv_GameReq.
    /// </summary>
    public KingdomFestival.delegate_GameReq OnRecv_GameReq = null;                            //게임결과보내기 응답 이벤트
    public KingdomFestival.delegate_GameTotalRank OnRecv_GameTotalRank = null;                //이달의 게임 순위 응답 이벤트
    public KingdomFestival.delegate_GameTotalRank OnRecv_GameLastTotalRank = null;            //이달의 지난 순위 응답 이벤트
    public KingdomFestival.delegate_KFFriendFeature OnRecv_GameFriendFeature = null;          //다른 기사단 응답 이벤트

    //킹덤 페스티발 게임 타입 배열
    public stKFGame[] game;

    //최초 시작할때 받은 메인 로비 이달의 불꽃싸움 순위
    public int startTotalRanking = 1;

    #region 이전 순위 관련
    public List<FriendData> lstLastRanking;
    private FriendData myLastFriendData;
    #endregion

    #region 다른 기사단
    public string strEnemyID = string.Empty;
    public string strEnemyName = string.Empty;
    public Texture texEnemyIcon;
    #endregion

    public float fBgVolume = 1f;

    void Awake()
    {
        ePlayGame = eKFGAME.MYROOM;
        //전당맞추기 2개 form 초기화
        game = new stKFGame[2] { new stKFGame(), new stKFGame() };

        Init();
    }

    /// <summary>
    /// Resets the eight option flags to 0. Awake calls it, and callers can call it again between
    /// rounds.
    /// </summary>
    public void Init()
    {
        optType1 = 0;
        optType2 = 0;
        optType3 = 0;
        optType4 = 0;
        optType5 = 0;
        optType6 = 0;
        optType7 = 0;
        optType8 = 0;
    }

    /// <summary>
    /// 공주 능력치 리턴.
    /// </summary>
    public int GetTiria()
    {
        return Managers.FamilyData.child.actingPower;
    }

    /// <summary>
    /// Y , S Game 별달 점수
    /// </summary>
    public int GetMyScore(eKFGameType type)
    {
        return Managers.FriendsData.myData.GetKFScore(type);
    }

    /// <summary>
    /// Y , S 게임 별 내 점수 저장
    /// </summary>
    private void SetMyScore(eKFGameType type, int score)
    {
        // The score arrays are indexed with (int)type directly, not type minus one. The current
        // child's name is stored with the score as the best girl for that game.
        Managers.FriendsData.myData.dwKF_Score[(int)type] = score;
        Managers.FriendsData.myData.strKF_BestGirlName[(int)type] = Managers.FamilyData.child.name;
    }

    /// <summary>
    /// 랭킹 보드에서의 Index
    /// </summary>
    public int GetRankIndex(eKFGameType type, int score)
    {
        // Gives a zero-based position among app friends. It counts friends with a higher score,
        // and for equal scores it also counts a friend whose familyName sorts before the player's
        // family name. With friend scores 500 and 300 (named A) and the player at 300 (family B),
        // the result is 2.
        int ranking = 0;
        foreach (FriendData data in Managers.FriendsData.dicAppFriendData.Values)
        {
            int s = data.GetKFScore(type);
            if (s > score)
            {
                ranking++;
            }
            else if (s == score)
            {
                if (string.Compare(data.familyName, Managers.FamilyData.FamilyName) < 0)
                    ranking++;
            }
        }
        return ranking;
    }

    public int GetRank(eKFGameType type, int score)
    {
        // Gives 1 plus the number of friends with a strictly higher score, so tied scores share a
        // rank. With scores 500 and 300 and a player score of 300, the rank is 2.
        int ranking = 1;
        foreach (FriendData data in Managers.FriendsData.dicAppFriendData.Values)
        {
            if (data.GetKFScore(type) > score)
                ranking++;
        }
        return ranking;
    }

    public bool IsRankUp(eKFGameType type, int score)
    {
        int ranking = GetRank(type, score);
        // A lower number is a better rank, so the stored rank changes only when it improves.
        if(game[(int)type-1].ranking>ranking)
        {
            game[(int)type-1].ranking = ranking;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 로비에서 받은 랭킹(최초 얻은 랭킹)
    /// </summary>
    public void SetLobbyRanking()
    {
        // Each game gets its lobby sort index and rank from the stored best score, and its reward
        // flag is cleared.
        int lobbySortIndex = GetRankIndex(eKFGameType.PangPang, GetMyScore(eKFGameType.PangPang));
        game[0].lobbySortIndex = lobbySortIndex;
        int lobbyRanking = GetRank(eKFGameType.PangPang, GetMyScore(eKFGameType.PangPang));
        game[0].lobbyRanking = lobbyRanking;
        game[0].ranking = lobbyRanking;
        game[0].bSendRankingReward = false;

        lobbySortIndex = GetRankIndex(eKFGameType.SeSeSe, GetMyScore(eKFGameType.SeSeSe));
        game[1].lobbySortIndex = lobbySortIndex;
        lobbyRanking = GetRank(eKFGameType.SeSeSe, GetMyScore(eKFGameType.SeSeSe));
        game[1].lobbyRanking = lobbyRanking;
        game[1].ranking = lobbyRanking;
        game[1].bSendRankingReward = false;
    }

    public void Go_Lobby()
    {
        OnRecv_GameReq = null;
        // The callback is cleared first so that a late game reply does not reach a handler from
        // the scene being left.
        LoadingImg(true);
        AssetBundleManager.Instance.LoadScene("PMO_KF_Lobby");
    }

    public void Send_GameStart(eKFGAME type)
    {
        PacketHandler.Instance.Send_KFGameReq((int)type);
    }

    public bool Send_GameResult(eKFGameType type, int score)
    {
        // Only a strictly higher score is stored, sent and checked for a rank-up reward. Otherwise
        // nothing is sent and the method returns false.
        if (score > GetMyScore(type))
        {
            SetMyScore(type, score);
            PacketHandler.Instance.send_KFGameRecord(Managers.FamilyData.child.name, (int)type, score);

            //랭킹 오르면 보상받아야할 때 쓰이는 코드
            if (IsRankUp(type, score))
            {
                PacketHandler.Instance.send_KFGameMaxPointReward();
                game[(int)type - 1].bSendRankingReward = true;
            }
            return true;
        }
        return false;
    }

    public void Send_GameRewardGive(int rewardIndex, string name)
    {
        PacketHandler.Instance.send_KFGameReward_Give(rewardIndex, name);
    }

    //이달의 순위(하는 중) 요청
    public void Send_KFGameTotalRank(int dwLow, int dwHigh)
    {
        // These requests are skipped quietly while PacketHandler.Instance is null.
        if (PacketHandler.Instance != null)
            PacketHandler.Instance.send_KFGameTotalRank(dwLow, dwHigh);
    }

    //이달의 이전순위 요청
    public void Send_KFGameLastTotalRank(int dwLow, int dwHigh)
    {
        if (PacketHandler.Instance != null)
            PacketHandler.Instance.send_KFGameLastTotalRank(dwLow, dwHigh);
    }

    //그 외 기사단 info
    public void send_KFFriendFeature(string strAccount, string strName)
    {
        if (PacketHandler.Instance != null)
            PacketHandler.Instance.send_KFFriendFeature(strAccount, strName);
    }

    //게임 결과
    public void recvGameRecord(byte byResult, int dwType, int dwScore, int dwPredicRank)
    {
        // Only a result of 1 updates the stored predicted total rank, and the other values are
        // ignored.
        if (byResult == 1)
        {
            Managers.FriendsData.myData.dwKF_TotalRank = dwPredicRank;
        }
    }

    public void recvGameMaxPointReward(byte byResult)
    {
    }

    //암것도 안함
    public void recvGameRewardGive(byte byResult, int wRank, string szName)
    {
    }

    public void recvLastRankList(revPck_KFLastRank pck)
    {
        // Every call replaces the list. Each entry's friendType is copied from the app friend with
        // the same ID, or set to NoTask when there is none.
        lstLastRanking = new List<FriendData>();

        foreach (KFLastRanking info in pck.KFLastRankingList)
        {
            FriendData data = new FriendData();
            data.szUserID = info.strKakaoId;
            data.familyName = info.strFamilyName;
            data.strKF_BestGirlName[(int)eKFGameType.PangPang] = info.strNameGirl1;
            data.strKF_BestGirlName[(int)eKFGameType.SeSeSe] = info.strNameGirl2;
            data.byPrefer = info.wEmblem;
            data.dwKF_Score[(int)eKFGameType.PangPang] = info.dwScore1;
            data.dwKF_Score[(int)eKFGameType.SeSeSe] = info.dwScore2;
            FriendData appFriendData = null;
            if (Managers.FriendsData.dicAppFriendData.TryGetValue(info.strKakaoId, out appFriendData))
            {
                data.friendType = appFriendData.friendType;
            }
            else
            {
                data.friendType = FriendData.eFriendType.NoTask; // 아직 직접 안한 사람 타입
            }

            lstLastRanking.Add(data);
        }
    }

    private void GetLastRankMyData()
    {
        if (null == lstLastRanking) return;

        foreach (FriendData fData in lstLastRanking)
        {
            // When several entries match, the last one wins. When none match, myLastFriendData
            // keeps its earlier value until LastRankingClear or StartClear resets it.
            if (Managers.FamilyData.Userid == fData.szUserID)
            {
                myLastFriendData = fData;
            }
        }
    }

    /// <summary>
    /// Returns false with the default outputs when the list or the player's own entry is missing.
    /// Rank is 1 plus the other entries with a higher Sum score, and recorderCount counts the other
    /// entries whose Sum is above 0. With others at 0, 120 and 80 and the player at 100,
    /// recorderCount is 2 and rank is 2.
    /// </summary>
    public bool GetLastRank(out int recorderCount, out int rank, out string recorderName, out int score)
    {
        recorderName = string.Empty;
        recorderCount = 0;
        rank = 1;
        score = 0;

        GetLastRankMyData();

        if (null == lstLastRanking) return false;
        if (null == myLastFriendData) return false;

        // 기록자 수는 최고 기록이 0이 아닌 친구 수. 최고 기록과 순위는 기록 보유자.
        score = myLastFriendData.GetKFScore(eKFGameType.Sum);
        recorderName = myLastFriendData.GetKFBestGirl(eKFGameType.Sum);

        foreach (FriendData fData in lstLastRanking)
        {
            if (fData == myLastFriendData)
                continue;

            int total = fData.GetKFScore(eKFGameType.Sum);
            if (total > 0)
                recorderCount++;

            if (total > score)
                rank++;
        }

        return true;
    }

    public void LastRankingClear()
    {
        if (null != lstLastRanking)
            lstLastRanking.Clear();
        lstLastRanking = null;
        myLastFriendData = null;
    }

    public void LoadingImg(bool visible)
    {
        UIKFLoading.Inst.LoadingImg2(visible);
    }

    public void DestroyLoadingImg()
    {
        UIKFLoading.Inst.DestroyLoadingImg();
    }

    public void EnableManagers(bool bEnable)
    {
        // Looks up the scene object by the name "Manager". It toggles that object's Managers
        // component and the whole EntityMgr object.
        GameObject manager = GameObject.Find("Manager");
        if (manager != null)
        {
            Managers m = manager.GetComponent<Managers>();
            m.enabled = bEnable;
        }

        EntityMgr.Instance.gameObject.SetActive(bEnable);
    }

    #region StartClear
    public void StartClear()
    {
        // Polls every 0.5 seconds until the current state is GameRoom or OnRecv_GameReq is
        // assigned again, then calls Resources.UnloadUnusedAssets.
        StartCoroutine(ClearMemory());

        OnRecv_GameReq = null;
        OnRecv_GameTotalRank = null;
        OnRecv_GameLastTotalRank = null;
        OnRecv_GameFriendFeature = null;

        if (null != lstLastRanking)
        {
            for (int i = 0; i < lstLastRanking.Count; i++)
            {
                lstLastRanking[i] = null;
            }
            lstLastRanking.Clear();
            lstLastRanking = null;
        }
        myLastFriendData = null;

    }

    private IEnumerator ClearMemory()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            if (Managers.Procedure.CurrentStateType == typeof(GameRoom)) break;
            if (OnRecv_GameReq != null) break;
        }
        AsyncOperation async = Resources.UnloadUnusedAssets();
    }
    #endregion
}
