/*
 * Runs the festival lobby scene: on start it records which scene it came from, switches the shared
 * festival state to the lobby, and turns four child abilities into the two games' reward scores
 * and option values. It then shows the first ranking panel, either at once or, if the player's
 * total rank is still negative, after a request is sent and Update sees the rank arrive. The
 * handler registered in Awake receives the server's answer to a game request, stops the lobby
 * music and loads the chosen game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KFLobby : MonoBehaviour {

    /// <summary>
    /// Both panels are fetched from this same GameObject in Start, so they are null until then.
    /// </summary>
    private UIKFRanking uiRanking;
    private UIKFLastWeek uiLastWeekRanking;
    /// <summary>
    /// Set while waiting for the total-rank reply; Update polls only while it is true.
    /// </summary>
    private bool        bRequestMyInfo;

    void Init()
    {
        // Registered in Awake so the callback is in place before Start runs and before any game
        // request can be answered.
        Managers.kingdomFestival.OnRecv_GameReq = this.recv_GameReq;
    }
    void Awake()
    {
        Init();
    }
    /// <summary>
    /// Shows or hides the room menu, room input and status bar together; each piece is skipped when
    /// absent, and nothing happens without a UIManager.
    /// </summary>
    public void ShowUI(bool bShow)
    {
        if (UIManager.Inst == null)
            return;

        if (UIManager.Inst.ngRoomMenu != null)
        {
            UIManager.Inst.ngRoomMenu.Show(bShow);
        }

        if (UIManager.Inst.ngRoomInput != null)
        {
            UIManager.Inst.ngRoomInput.Show(bShow);
        }

        if (UIManager.Inst.ngStatus != null)
        {
            UIManager.Inst.ngStatus.gameObject.SetActive(bShow);
        }
    }

    IEnumerator Start()
    {
        if (UIManager.Inst != null)
            UIManager.Inst.ngEventFade.SceneInfoEnd();

        uiRanking = gameObject.GetComponent<UIKFRanking>();

        uiLastWeekRanking = gameObject.GetComponent<UIKFLastWeek>();

        // Waits one frame before reading and changing the festival state.
        yield return null;

        // Coming from MYROOM, the room UI and managers are turned off, both games' lobby rank and
        // sort index are reset, and the current background volume is saved for later use in
        // recv_GameReq.
        if (Managers.kingdomFestival.ePlayGame == eKFGAME.MYROOM)
        {
            ShowUI(false);

            Managers.kingdomFestival.EnableManagers(false);

            // Festival Ranking Initialize

            Managers.kingdomFestival.game[0].lobbyRanking = 1;
            Managers.kingdomFestival.game[1].lobbyRanking = 1;

            Managers.kingdomFestival.game[0].lobbySortIndex = 0;
            Managers.kingdomFestival.game[1].lobbySortIndex = 0;

            var myself = EntityMgr.Instance.GetEntityMySelf() as EntityMyself;
            if( myself != null)
            {
                myself.gen.gameObject.SetActive(false);
            }

            if( Managers.Audio != null)
            Managers.kingdomFestival.fBgVolume = Managers.Audio._BGVolume;
        }
        else
        {
            // Arriving from anywhere else, audio is re-enabled and the lobby background track is
            // started.
            Managers.Audio.enabled = true;
            Managers.Audio._skipSettinBGM = true;
            Managers.Audio.ChangeBGM("BG_Event003");
        }

        // The previous scene must be copied to the ranking panel before ePlayGame is overwritten
        // with LOBBY, or it would be lost.
        uiRanking.oldScene = Managers.kingdomFestival.ePlayGame;

        Managers.kingdomFestival.ePlayGame = eKFGAME.LOBBY;

        // Abilities 17 to 20 are cast to short and passed in this order as SetCharacterStat's four
        // parameters.
        short friendship_value = (short)Managers.FamilyData.child.ability.GetAbility(17);
        short wisdom_value     = (short)Managers.FamilyData.child.ability.GetAbility(18);
        short passion_value    = (short)Managers.FamilyData.child.ability.GetAbility(19);
        short stamina_value    = (short)Managers.FamilyData.child.ability.GetAbility(20);

        SetCharacterStat(friendship_value, wisdom_value, passion_value, stamina_value);

        // A negative total rank means the player's own info has not arrived; a request is sent and
        // Update shows the first panel once the rank becomes non-negative.
        if (Managers.FriendsData.myData.dwKF_TotalRank >= 0)
        {
            bRequestMyInfo = false;
            ShowFirstUI();
        }
        else
        {
            PacketHandler.Instance.SendReqTotalMyinfo();
            bRequestMyInfo = true;
        }

        UIKFLoading.Inst.StartCoroutineTextureLoading();
        Managers.kingdomFestival.LoadingImg(false);
    }

    void Update()
    {
        if (bRequestMyInfo)
        {
            // Checked every frame until the reply sets a non-negative rank; the flag is cleared
            // first so ShowFirstUI runs only once.
            if (Managers.FriendsData.myData.dwKF_TotalRank >= 0)
            {
                bRequestMyInfo = false;
                ShowFirstUI();
            }
        }
    }

    void ShowFirstUI()
    {
        // Last week's results are shown first whenever a last-ranking list exists; otherwise the
        // current ranking opens.
        if (Managers.kingdomFestival.lstLastRanking != null)
        {
            uiLastWeekRanking.Show(true);
        }
        else
            uiRanking.Show(true);
    }


    /// <summary>
    /// Each game's score is the sum of all four values plus half of two of them, each half rounded
    /// separately with Mathf.RoundToInt, which rounds halves to even. Example with 10, 20, 30, 41:
    /// base 101, stage 1 is 5 + 10 = 15, stage 2 is 15 + 20 (20.5 rounds to 20) = 35, so the scores
    /// are 116 and 136.
    /// </summary>
    public void SetCharacterStat(short nWarrior, short nMagic, short nSocial, short nHousework)
    {
        int nBaseAbility = nWarrior + nMagic + nSocial + nHousework;

        // (nWarrior * 0.5f) + (nMagic * 0.5f)
        int nMyGirlValueStage1 = Mathf.RoundToInt(nWarrior * 0.5f) + Mathf.RoundToInt(nMagic * 0.5f);

        // (nSocial * 0.5f) + (nHousework * 0.5f)
        int nMyGirlValueStage2 = Mathf.RoundToInt(nSocial * 0.5f) + Mathf.RoundToInt(nHousework * 0.5f);

        InitPangPangReward(nBaseAbility + nMyGirlValueStage1);

        InitSeseseReward(nBaseAbility + nMyGirlValueStage2);
    }

    /// <summary>
    /// Stores game 0's score, then looks up the reward row for that score and copies option types 5
    /// to 8 into the festival state.
    /// </summary>
    public void InitPangPangReward(int score)
    {
        Managers.kingdomFestival.game[0].rewordScore = score;

        _FestivalRewardInfo table = GetComponent<ClayPMMBene>().GetPMMBoneInfoPMOScore(score);
        // With no matching row, the reward index and options 5 to 8 keep their earlier values.
        if (table != null)
        {
            Managers.kingdomFestival.game[0].rewordIndex = table.wIndex;

            // Options are zeroed first so types missing from the row do not keep old values;
            // zero-valued options are skipped, and when a type repeats, the last entry wins.
            Managers.kingdomFestival.optType5 = 0;
            Managers.kingdomFestival.optType6 = 0;
            Managers.kingdomFestival.optType7 = 0;
            Managers.kingdomFestival.optType8 = 0;

            foreach (var item in table.lstOptions)
            {
                if (item.byOptVal == 0) { continue; }

                if (item.byOpttyp == 5)
                {
                    Managers.kingdomFestival.optType5 = item.byOptVal;
                }
                if (item.byOpttyp == 6)
                {
                    Managers.kingdomFestival.optType6 = item.byOptVal;
                }
                if (item.byOpttyp == 7)
                {
                    Managers.kingdomFestival.optType7 = item.byOptVal;
                }
                if (item.byOpttyp == 8)
                {
                    Managers.kingdomFestival.optType8 = item.byOptVal;
                }
            }
        }
    }

    /// <summary>
    /// Same as InitPangPangReward but for game 1, using option types 1 to 4 from the same lookup
    /// component.
    /// </summary>
    public void InitSeseseReward(int score)
    {
        Managers.kingdomFestival.game[1].rewordScore = score;

        _FestivalRewardInfo table = GetComponent<ClayPMMBene>().GetPMMBoneInfoPMOScore(score);
        if (table != null)
        {
            Managers.kingdomFestival.game[1].rewordIndex = table.wIndex;

            Managers.kingdomFestival.optType1 = 0;
            Managers.kingdomFestival.optType2 = 0;
            Managers.kingdomFestival.optType3 = 0;
            Managers.kingdomFestival.optType4 = 0;

            foreach (var item in table.lstOptions)
            {
                if (item.byOptVal == 0) { continue; }

                if (item.byOpttyp == 1)
                {
                    Managers.kingdomFestival.optType1 = item.byOptVal;
                }
                if (item.byOpttyp == 2)
                {
                    Managers.kingdomFestival.optType2 = item.byOptVal;
                }
                if (item.byOpttyp == 3)
                {
                    Managers.kingdomFestival.optType3 = item.byOptVal;
                }
                if (item.byOpttyp == 4)
                {
                    Managers.kingdomFestival.optType4 = item.byOptVal;
                }
            }
        }
    }

    /// <summary>
    /// A zero result ignores the reply. Any other result stops the lobby music, saves lobby
    /// rankings and loads a game scene: type 1 loads the PangPang scene, and any other type loads
    /// the Sesese scene.
    /// </summary>
    public void recv_GameReq(byte byResult, int gameType)
    {
        if (byResult == 0)
            return;

        Managers.Audio.enabled = false;
        Managers.Audio._skipSettinBGM = true;
        Managers.Audio._curBgAudioSrc.Stop();

        Managers.kingdomFestival.SetLobbyRanking();

        if (gameType == 1)
        {
            Managers.kingdomFestival.StartClear();

            Managers.kingdomFestival.ePlayGame = eKFGAME.PANGPANG;
            Managers.kingdomFestival.LoadingImg(true);
            AssetBundleManager.Instance.LoadScene("PMO_KF_PangPang");
        }
        else
        {
            Managers.kingdomFestival.StartClear();

            Managers.kingdomFestival.ePlayGame = eKFGAME.SESESE;
            Managers.kingdomFestival.LoadingImg(true);
            AssetBundleManager.Instance.LoadScene("PMO_KF_Sesese");

            // The Sesese path also restores the background volume that Start saved when arriving
            // from MYROOM.
            Managers.Audio._BGVolume = Managers.kingdomFestival.fBgVolume;
        }
    }
}
