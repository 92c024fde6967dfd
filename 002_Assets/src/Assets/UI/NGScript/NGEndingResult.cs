/*
 * Shows the end-of-game evaluation, with five score widgets for daughter, wedding, job, item and
 * total, filled in one of two ways. OpenEndResult with a packet fills all five at once from server
 * top-rank data, copies that character's stats into the family data's Endchild, and hides the
 * boast, share and help buttons. OpenEndResult with an index uses the player's own child: it saves
 * an ending card, shows the buttons, and then animates the widgets one at a time, each finishing
 * into the next through the Est2 to Est5 callbacks. Depth keeps the panels above the album, and
 * funcClose resets the widgets and may start the ending flow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NGEndingResult : MonoBehaviour {
    public UILabel uiLabelFName;
    public UILabel uiLabelMyName;

    public UISprite uiSpriteFamilyRank;
    string          szRankSpriteName    = string.Empty;

    /// <summary>
    /// Widget order is 1 daughter, 2 wedding, 3 job, 4 item, 5 total; the animated path runs them
    /// as 1, 3, 2, 4, 5.
    /// </summary>
    public NGEndingEstimate ngEstimate_1;
    public NGEndingEstimate ngEstimate_2;
    public NGEndingEstimate ngEstimate_3;
    public NGEndingEstimate ngEstimate_4;
    public NGEndingEstimate ngEstimate_5;

    ChildData                  saveChid;
    public                     NGEndingEstimateDetail ngEndingEstimateDetail;

    /// <summary>
    /// Slot 0 opens the boast list and slot 1 shares. Both are hidden when a server-supplied
    /// top-rank result is shown.
    /// </summary>
    public GameObject[]        objBtn              = new GameObject[2];
    public string              szEndingName        = string.Empty;
    
    /// <summary>
    /// Help buttons for the five scores. They share one parent, which is shown or hidden as a
    /// group.
    /// </summary>
    public UIButton[]         btHelp               = new UIButton[5];


    /// <summary>
    /// All five help labels get the same string. The help group starts hidden and the detail view
    /// closed; each OpenEndResult sets the group's visibility again.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(objBtn[0]).onClick = funcBoast;
        UIEventListener.Get(objBtn[1]).onClick = funcShare;

        EventDelegate.Set(btHelp[0].onClick, funcDaughterDetail);
        EventDelegate.Set(btHelp[1].onClick, funcWeddingDetail);
        EventDelegate.Set(btHelp[2].onClick, funcJobDetail);
        EventDelegate.Set(btHelp[3].onClick, funcItemDetail);
        EventDelegate.Set(btHelp[4].onClick, funcTotalDetail);

        btHelp[0].gameObject.GetComponentInChildren<UILabel>().text = StringDefine.Get(200108);
        btHelp[1].gameObject.GetComponentInChildren<UILabel>().text = StringDefine.Get(200108);
        btHelp[2].gameObject.GetComponentInChildren<UILabel>().text = StringDefine.Get(200108);
        btHelp[3].gameObject.GetComponentInChildren<UILabel>().text = StringDefine.Get(200108);
        btHelp[4].gameObject.GetComponentInChildren<UILabel>().text = StringDefine.Get(200108);

        btHelp[0].transform.parent.gameObject.SetActive(false);

        ngEndingEstimateDetail.Close();
    }

    /// <summary>
    /// Toggles both the object and the UI manager's record for this screen, so the two stay
    /// matched.
    /// </summary>
    public void Show(bool bShow)
    {
        this.gameObject.SetActive(bShow);
        UIManager.Inst.ShowUI(UIManager.NGType.EndingResult, bShow);
    }

    /// <summary>
    /// Opens the rank panel in mode 0, the boast list.
    /// </summary>
    void funcBoast(GameObject go)
    {
        Managers.Audio.PushButtonSnd();

        //랭킹
        UIManager.Inst.ngEndingRank.Show(0);
    }

    /// <summary>
    /// Asks for confirmation first. Only the okey result starts the story post; any other choice
    /// does nothing.
    /// </summary>
    void funcShare(GameObject go)
    {
        Managers.Audio.PushButtonSnd();
        //카카오 스토리 포스트를 진행.
        NGMessageBox.Inst.Open("알림", StringDefine.Get(200203), NGMessageBox.eMessageBoxType.okeycancel, flags => {
            if (flags == NGMessageBox.eMessageBoxType.okey)
            {
                KakaoManager.Instance.CallStoryPost();
 	        }
        });
    }

    /// <summary>
    /// Each help button opens the matching section of the shared detail view.
    /// </summary>
    void funcDaughterDetail() { ngEndingEstimateDetail.EstimateDaughter(); }
    void funcWeddingDetail()  { ngEndingEstimateDetail.EstimateWedding(); }
    void funcJobDetail()      { ngEndingEstimateDetail.EstimateJob(); }
    void funcItemDetail()     { ngEndingEstimateDetail.EstimateItem(); }
    void funcTotalDetail()    { ngEndingEstimateDetail.EstimateTotal(); }

    /// <summary>
    /// Resets all five widgets and clears widget 4's grid before hiding, so the next opening starts
    /// from a reset state.
    /// </summary>
    public void funcClose(GameObject go)
    {
        Managers.Audio.PushButtonSnd();

        ngEstimate_1.ActiveInit();
        ngEstimate_2.ActiveInit();
        ngEstimate_3.ActiveInit();
        ngEstimate_4.ActiveInit();
        ngEstimate_5.ActiveInit();
        ngEstimate_4.GridObjDel();

        Show(false);

        // When bIsEndDirect is set and AlbumSlotCheck is false, it sends the ending start, shows
        // the album's job collection and hides the room menu and status objects.
        if (Managers.FamilyData.bIsEndDirect && !Managers.FamilyData.AlbumSlotCheck)
        {
            Managers.Packet.sendEndingStart();
            UIManager.Inst.ngAlbum.EndingJobCollectionShow();
            UIManager.Inst.ngRoomMenu.gameObject.SetActive(false);   //튜토리얼 작업
            UIManager.Inst.ngStatus.gameObject.SetActive(false);
        }

        // A tutorial at the result-panel step is advanced after the screen closes.
        if (Managers.FamilyData.IsTutorial((int)Tutorial_Data.eConditionCheck.UnionResultPanel))
        {
            Managers.uiDialog.NextData();
        }
    }

    public void funcEndingInfo(GameObject go)
    {
        UIManager.Inst.LoadStatusDetail(true);
    }

    /// <summary>
    /// Each label is set only if it is assigned. The family name comes from szName here, while
    /// OpenEndResult with an index reads FamilyName.
    /// </summary>
    public void SetFamilyName()
    {
        if (uiLabelFName != null)
            uiLabelFName.text = Managers.FamilyData.szName;
        if(uiLabelMyName != null)
            uiLabelMyName.text = Managers.FamilyData.child.name;
    }

    /// <summary>
    /// Ranks 1 to 7 map to their own mark sprite. Any other value falls through default to the rank
    /// 1 sprite, so 0 or 9 both give MUI_markfamily01.
    /// </summary>
    public void SetFamilyRank()
    {
        switch (Managers.FamilyData.FamilyRank)
        {
            default:
            case 1: szRankSpriteName = "MUI_markfamily01";   break;
            case 2: szRankSpriteName = "MUI_markfamily02";   break;
            case 3: szRankSpriteName = "MUI_markfamily03";   break;
            case 4: szRankSpriteName = "MUI_markfamily04";   break;
            case 5: szRankSpriteName = "MUI_markfamily05";   break;
            case 6: szRankSpriteName = "MUI_markfamily06";   break;
            case 7: szRankSpriteName = "MUI_markfamily07";   break;
        }
        if(uiSpriteFamilyRank != null)
            uiSpriteFamilyRank.spriteName = szRankSpriteName;
    }

    /// <summary>
    /// Shows a server-supplied result without animation. Each entry of topRankList overwrites the
    /// labels, widgets and Endchild, so with several entries the last one stays shown. With an
    /// empty list, only the button visibility changes before the screen opens.
    /// </summary>
    public void OpenEndResult(revPck_EndingHighScores data)
    {
        // Depth runs first, so the screen already sits above the album when it becomes visible.
        Depth(); 

        btHelp[0].transform.parent.gameObject.SetActive(false);

        foreach (revPck_EndingHighScores.TopRank rank in data.topRankList)
        {
            uiLabelFName.text = rank.familyName;                   //가문명
            uiLabelMyName.text = rank.name;                       //캐릭터명

            ngEstimate_1.SetDescription(StringDefine.Get(200101)); //평가설명
            ngEstimate_1.SetEstimateData(rank.nDaughterScore, eEstimateType.Daughter); //등급별 색상
            ngEstimate_1.SetDescEstimate(string.Format(StringDefine.Get(200106), rank.name)); //평가명

            ngEstimate_2.SetDescription(StringDefine.Get(200102));
            ngEstimate_2.SetEstimateData(rank.weddingScore, eEstimateType.Wedding);

            // Wedding ids 7 through 11 all read as 미혼. Other ids use the wedding table name, and
            // an id missing from the table sets no estimate text.
            if (rank.wedding >= 7 && rank.wedding <= 11)
            {
                ngEstimate_2.SetDescEstimate("미혼");
            }
            else
            {
                if (Managers.table.m_tbl_Wedding.ContainsKey((int)rank.wedding))
                {
                    ngEstimate_2.SetDescEstimate(Managers.table.m_tbl_Wedding[(int)rank.wedding].szWeddingName);
                }
            }

            ngEstimate_3.SetDescription(StringDefine.Get(200103));
            ngEstimate_3.SetEstimateData(rank.jobScore, eEstimateType.Job);
            // The job widget's estimate text is the reached ending's name from the ending table.
            if (Managers.table.m_tbl_Ending.ContainsKey((int)rank.endingIdex))
            {
                ngEstimate_3.SetDescEstimate(Managers.table.m_tbl_Ending[(int)rank.endingIdex].szName);
            }

            ngEstimate_4.SetDescription(StringDefine.Get(200104));
            ngEstimate_4.SetEstimateData(rank.nItemScore, eEstimateType.Item);
            ngEstimate_4.SetDescEstimate(string.Format(StringDefine.Get(200106), rank.familyName));

            ngEstimate_5.SetDescription(StringDefine.Get(200105));
            ngEstimate_5.SetEstimateData(rank.score, eEstimateType.Horoscope);
            ngEstimate_5.SetDescEstimate("총 점");

            // From here the shown character is copied into the family data's Endchild, with age
            // fixed at 18.
            Managers.FamilyData.Endchild.name = rank.name;
            Managers.FamilyData.Endchild.age = 18;
            // Only month and day carry data, since the year is fixed at 1200. Month is clamped to
            // 1..12 and day to 1..31, so a month of 0 becomes 1 and a month of 15 becomes 12.
            Managers.FamilyData.Endchild.birthday = new DateTime(1200, Mathf.Clamp((int)rank.birthMonth,1,12), Mathf.Clamp((int)rank.birthDay,1,31));
            Managers.FamilyData.Endchild.horoscope = rank.horoscope;
            Managers.FamilyData.Endchild.blood = rank.blood;
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.PERSONALITY_TYPE, rank.personality);
            Managers.FamilyData.Endchild.Disease = rank.disease;
            Managers.FamilyData.Endchild.Misdeed = rank.misdeed;
            Managers.FamilyData.Endchild.endingid = rank.endingIdex;
            Managers.FamilyData.Endchild.targetEndingid = rank.nTargetEnding;
            // The hope choice is the target ending's job type from the ending table.
            Managers.FamilyData.Endchild.byHopeSelect = Managers.table.m_tbl_Ending[rank.nTargetEnding].bJobType;

            // The same height fills both the starting and the current height entries.
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.HEIGHT, rank.height); //처음 키 - 초기화에서만 사용 "height" 사용불가.
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.CURRENT_HEIGHT, rank.height);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.BREAST, rank.breast);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.HIP, rank.hip);

            //op능력치
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.STAMINA, rank.stamina);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.STRENGTH, rank.strength);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.INTELLIGENCE, rank.intelligence);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.GRACE, rank.grace);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.CHARM, rank.charm);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.WARRIOR_FORCE, rank.warriorEstimate);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.ATTACK_SKILL, rank.attackskill);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.ATTACK_POWER, rank.attackpower);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.DEFENCE, rank.defence);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.SOCIAL_FORCE, rank.socialEstimate);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.MANNER, rank.manner);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.ART, rank.art);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.SPEECH, rank.speech);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.MORALITY, rank.morality);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.FAITH, rank.faith);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.DESTINY_INDEX, rank.destiny);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.SENSITIVITY, rank.sensitivity);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.STRESS, rank.stress);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.MAGIC_FORCE, rank.magicEstimate);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.MAGIC_SKILL, rank.magicskill);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.MAGIC_POWER, rank.magicpower);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.MAGIC_DEFENCE, rank.magicdefence);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.HOUSE_WORK, rank.houseworkEstimate);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.COOK, rank.cook);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.CLEANING, rank.cleaning);
            Managers.FamilyData.Endchild.ability.SetAbility((int)eAbility.PERSONALITY, rank.personality);

            //성장기 능력치
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.STAMINA, rank.stamina);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.STRENGTH, rank.strength);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.INTELLIGENCE, rank.intelligence);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.GRACE, rank.grace);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.CHARM, rank.charm);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.WARRIOR_FORCE, rank.warriorEstimate);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.ATTACK_SKILL, rank.attackskill);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.ATTACK_POWER, rank.attackpower);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.DEFENCE, rank.defence);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.SOCIAL_FORCE, rank.socialEstimate);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.MANNER, rank.manner);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.ART, rank.art);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.SPEECH, rank.speech);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.MORALITY, rank.morality);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.FAITH, rank.faith);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.DESTINY_INDEX, rank.destiny);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.SENSITIVITY, rank.sensitivity);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.STRESS, rank.stress);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.MAGIC_FORCE, rank.magicEstimate);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.MAGIC_SKILL, rank.magicskill);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.MAGIC_POWER, rank.magicpower);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.MAGIC_DEFENCE, rank.magicdefence);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.HOUSE_WORK, rank.houseworkEstimate);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.COOK, rank.cook);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.CLEANING, rank.cleaning);
            Managers.FamilyData.Endchild.abilityBase.SetAbility((int)eAbility.PERSONALITY, rank.personality);
        }

        // Boast and share stay hidden for this server-supplied result.
        objBtn[0].SetActive(false);
        objBtn[1].SetActive(false);
        Show(true);
    }
    
	/// <summary>
	/// 점수에 따라 평가될 결과설정
	/// 그리고 저장하기
	/// </summary>
    public void OpenEndResult(int endIndex)
    {
        // A tutorial at the result-panel step is advanced before anything else is set up.
        if (Managers.FamilyData.IsTutorial((int)Tutorial_Data.eConditionCheck.UnionResultPanel))
        {
            Managers.uiDialog.NextData();
        }
        Depth();

        // Help buttons are shown only on this path.
        btHelp[0].transform.parent.gameObject.SetActive(true);

        // The ending card is saved from the child's current ending id.
        SaveEndingCard(Managers.FamilyData.child.endingid); //엔딩카드 저장하기

        objBtn[0].SetActive(true);
        objBtn[1].SetActive(true);


        uiLabelFName.text = Managers.FamilyData.FamilyName;
        uiLabelMyName.text = Managers.FamilyData.child.name;

        // Headings for all five widgets are set up front; only the scores and estimate texts
        // arrive through the animation chain.
        ngEstimate_1.SetDescription(StringDefine.Get(200101));
        ngEstimate_2.SetDescription(StringDefine.Get(200102));
        ngEstimate_3.SetDescription(StringDefine.Get(200103));
        ngEstimate_4.SetDescription(StringDefine.Get(200104));
        ngEstimate_5.SetDescription(StringDefine.Get(200105));

        Show(true);
        // Each step hands its widget a one-item queue. AniEstimateData animates it and then calls
        // the given callback, which starts the next widget.
        Queue<EstimateData> data = new Queue<EstimateData>();

        string szEstimateTemp = string.Empty;
        if (Managers.table.m_tbl_Ending.ContainsKey(Managers.FamilyData.child.endingid))
        {
            // The daughter estimate text comes from the letter-score table at 10 plus the ending's
            // job type; for example, job type 3 reads key 13. If either lookup misses, the text
            // stays empty.
            int Estimatekey = 10 + Managers.table.m_tbl_Ending[Managers.FamilyData.child.endingid].bJobType;

            if (Managers.table.m_tbl_LetterScore.ContainsKey(Estimatekey))
                szEstimateTemp = Managers.table.m_tbl_LetterScore[Estimatekey].szName;
        }
        
        data.Enqueue(new EstimateData(eEstimateType.Daughter, Managers.FamilyData.child.nDaughterScore, szEstimateTemp));
        ngEstimate_1.AniEstimateData(data, Est2, false);    // 완료되면 Est2() 호출
    }
    /// <summary>
    /// The second step fills widget 3 with the job score and the ending name, which is also kept in
    /// szEndingName.
    /// </summary>
    void Est2()
    {
        Queue<EstimateData> data = new Queue<EstimateData>();

        szEndingName = string.Empty;
        if (Managers.table.m_tbl_Ending.ContainsKey(Managers.FamilyData.child.endingid))
        {
            szEndingName = Managers.table.m_tbl_Ending[Managers.FamilyData.child.endingid].szName;
        }
        data.Enqueue(new EstimateData(eEstimateType.Job, Managers.FamilyData.child.nJobScore, szEndingName));
        ngEstimate_3.AniEstimateData(data, Est3, false);    // 완료되면 Est3() 호출
    }

    void Est3()
    {
        Queue<EstimateData> data = new Queue<EstimateData>();
        string szEstimateTemp = string.Empty;

        // As in the packet path, wedding ids 7 through 11 read as 미혼, and an id missing from the
        // wedding table gives empty text.
        if (Managers.FamilyData.child.weddingid >= 7 &&
            Managers.FamilyData.child.weddingid <= 11)
        {
            szEstimateTemp = "미혼";
        }
        else if (Managers.table.m_tbl_Wedding.ContainsKey((int)Managers.FamilyData.child.weddingid))
        {
            szEstimateTemp = Managers.table.m_tbl_Wedding[Managers.FamilyData.child.weddingid].szWeddingName;
        }

        data.Enqueue(new EstimateData(eEstimateType.Wedding, Managers.FamilyData.child.nWeddingScore, szEstimateTemp));
        ngEstimate_2.AniEstimateData(data, Est4, false);    // 완료되면 Est4() 호출
    }

    /// <summary>
    /// The fourth step shows the item score, with the family name placed into string 200106.
    /// </summary>
    void Est4()
    {
        Queue<EstimateData> data = new Queue<EstimateData>();

        string szEstimateTemp = string.Format(StringDefine.Get(200106), Managers.FamilyData.FamilyName);

        data.Enqueue(new EstimateData(eEstimateType.Item, Managers.FamilyData.child.nItemEndingScore, szEstimateTemp));
        ngEstimate_4.AniEstimateData(data, Est5, true);    // 완료되면 Est5() 호출 //4번부터 움직임없는 효과 사용.
    }

    /// <summary>
    /// The last step shows the total score and passes no callback, so the chain stops here.
    /// </summary>
    void Est5()
    {
        Queue<EstimateData> data = new Queue<EstimateData>();
        data.Enqueue(new EstimateData(eEstimateType.Horoscope, Managers.FamilyData.child.nTotalScore, "총 점"));
        ngEstimate_5.AniEstimateData(data, null, false);
    }

	#region 저장하기 카드 생성

    /// <summary>
    /// Loads the SaveEndingCard prefab from the NGPrefab bundle. In the load callback it
    /// instantiates the prefab and hands it the ending index; if the resource is null, nothing is
    /// created.
    /// </summary>
    public void SaveEndingCard(int endIndex)
    {
        AssetBundleManager.ObjectLoader.LoadBundleObject("NGPrefab", (param1, param2) =>
        {
            ABResource resource = param1 as ABResource;

            if (resource != null)
            {
                GameObject obj = resource.GetObject((string)param2, typeof(GameObject)) as GameObject;
                GameObject obj2 = Instantiate(obj) as GameObject;
                obj2.GetComponent<SaveEndingCard>().SetData(endIndex);
            }
        }, "Data/NGPrefab/NGPrefab/SaveEndingCard");
    }

	#endregion
    
    /// <summary>
    /// Sets every panel under this object, including inactive ones, relative to the album panel's
    /// depth: this root at +1000, the detail view at +1002 and all others at +1001. With an album
    /// depth of 10 that gives 1010, 1012 and 1011, so the detail view draws over the rest and all
    /// of them draw over the album.
    /// </summary>
    void Depth()
    {
        int depth = UIManager.Inst.ngAlbum.gameObject.GetComponent<UIPanel>().depth;

        UIPanel[] panels = this.GetComponentsInChildren<UIPanel>(true);
        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i].gameObject == this.gameObject)
            {
                panels[i].depth = depth + 1000;
            }
            else if (panels[i].gameObject == ngEndingEstimateDetail.gameObject)
            {
                panels[i].depth = depth + 1002;
            }
            else
            {
                panels[i].depth = depth + 1001;
            }
        }
    }
}
