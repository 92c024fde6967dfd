/*
 * Family summary panel. Awake wires the close and friend buttons and sets the title labels once.
 * OnEnable refreshes everything from FamilyData and the family and ending tables, so each showing
 * reflects current data. Rank progress is shown relative to the previous rank's maximum, and Show
 * toggles the panel and reports the change to UIManager.
 */
using UnityEngine;

public class NGFamilyInfo : MonoBehaviour
{
    public UILabel labelTitleSalary;
    public UILabel labelTitleBestFriend;
    public UILabel labelTitleBuff;
    public UILabel labelTitleTopJob;

    public UILabel labelFamilyRank;
    public UILabel labelSchedulePoint;
    public UILabel labelSalary;
    public UILabel labelBestFriend;
    public UILabel labelBuff;

    public UILabel labelTopJob;
    public UILabel labelTopScore;

    public UILabel labelCountS;
    public UILabel labelCountA;
    public UILabel labelCountB;
    public UILabel labelCountC;
    public UILabel labelCountD;


    public UISlider sliderFamilyPoint;
    public UILabel labelSliderFamilyPoint;
    public UISprite sprFamilyMark;

    public UISprite sprTopJob;

    public UIEventListener listenerClose;
    public UIEventListener listenerFriend;

    public PanelRanking panelRanking;
	public static bool isLoading = false;

    public void Show( bool bShow )
    {
        if (bShow == true)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        // UIManager is told about both showing and hiding so it can track the FriendInfo slot.
        UIManager.Inst.ShowUI(UIManager.NGType.FriendInfo, bShow);
    }

    public bool IsShow()
    {
        return this.gameObject.activeSelf;
    }

    private void Awake()
    {
        InitFamilyInfo();
    }

    private void InitFamilyInfo()
    {
        this.listenerClose.onClick = this.OnClickClose;
        this.listenerFriend.onClick = this.OnClickFriend;

        this.labelTitleSalary.text = StringDefine.Get(4502);
        this.labelTitleBestFriend.text = "절친";
        this.labelTitleBuff.text = "가문능력";
        this.labelTitleTopJob.text = "최고직업";
    }

    private void OnEnable()
    {
        UpdateFamilyInfo();
    }

    private void OnClickClose(GameObject go)
    {
        Managers.Audio.PushButtonSnd();
        Show(false);

        // After closing, the ending sequence continues if an ending direction is pending.
        if ( Managers.FamilyData.bIsEndDirect )
        {
            UIManager.Inst.ngEndDirect.Nurture();
        }
    }

    private void OnClickFriend(GameObject go)
    {
        Managers.Audio.PushButtonSnd();

        Show(false);

        // The friend panel is reused if it exists; otherwise UIManager loads it and shows it.
        if ( UIManager.Inst.ngFriendInfo != null )
        {
            UIManager.Inst.ngFriendInfo.Show(true);
        }
        else
        {
            UIManager.Inst.LoadFriendInfo(true);
        }
    }

    private void UpdateFamilyInfo()
    {
        GameTableStruct.PMO_FAMILY_TABLE data = null;
        // If the current rank has no table row, the rank, progress, salary and buff labels keep
        // their previous text.
        if (Managers.table.m_tbl_Family.TryGetValue((int)Managers.FamilyData.FamilyRank, out data))
        {
            // Rank names are string IDs offset from 4100 by the rank number.
            this.labelFamilyRank.text = StringDefine.Get(4100 + Managers.FamilyData.FamilyRank);

            
            GameTableStruct.PMO_FAMILY_TABLE prevLevelData = null;
            // Progress counts from the previous rank's max: with a previous max of 100, a current
            // max of 250 and 160 points, the label reads "60 / 150" and the slider reads 0.4.
            if (Managers.FamilyData.FamilyRank > 1 &&
                Managers.table.m_tbl_Family.TryGetValue( Managers.FamilyData.FamilyRank - 1, out prevLevelData ))
            {
                this.labelSliderFamilyPoint.text = string.Format("{0} / {1}", Managers.FamilyData.familyPoint - prevLevelData.dwFamilyResultMax, data.dwFamilyResultMax - prevLevelData.dwFamilyResultMax);
                this.sliderFamilyPoint.value = (float)(Managers.FamilyData.familyPoint - prevLevelData.dwFamilyResultMax) / (float)(data.dwFamilyResultMax - prevLevelData.dwFamilyResultMax);
                
            }
            else
            {
                // At rank 1, or when the previous row is missing, raw points are shown against
                // this rank's max.
                this.labelSliderFamilyPoint.text = string.Format("{0} / {1}", Managers.FamilyData.familyPoint, data.dwFamilyResultMax);
                this.sliderFamilyPoint.value = Managers.FamilyData.familyPoint / (float)data.dwFamilyResultMax;
            }

            this.labelSchedulePoint.text = string.Format("스케줄 달성 수치: {0}", data.wFamilyAbilityMax);

            this.labelSalary.text = string.Format("{0:N0}{1}", data.dwFamilySalary, StringDefine.Get(4510));


            this.labelBestFriend.text = string.Format("{0}명 까지 등록 가능", data.bBestFriend.ToString());
            this.labelBuff.text = Managers.FamilyData.GetTotalFamilyBuff();

            // D2 pads the rank to two digits, so rank 3 selects "MUI_markfamily03".
            this.sprFamilyMark.spriteName = string.Format("MUI_markfamily{0:D2}", Managers.FamilyData.FamilyRank);
        }

        // An ending index of 0 means no best job is recorded.
        if (Managers.FamilyData.highistEndingIndex == 0)
        {
            this.labelTopJob.text = "없음";
        }
        else
        {
            GameTableStruct.PMO_ENDING_TABLE endingInfo;
            // If the ending index is missing from the table, the top job label keeps its previous
            // text.
            if (Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.highistEndingIndex, out endingInfo))
            {
                this.labelTopJob.text = endingInfo.szName;
            }
        }

        this.labelTopScore.text = string.Format("{0:N0}", Managers.FamilyData.highistEndingScore);

        if (Managers.FamilyData.highistEndingGrade == 0)
        {
            // Grade 0 clears the grade sprite; other grades map to a two-digit sprite name.
            this.sprTopJob.spriteName = null;
        }
        else
        {
            this.sprTopJob.spriteName = string.Format("MUI_grademark{0:D2}", Managers.FamilyData.highistEndingGrade);
        }

        this.labelCountS.text = string.Format("{0} {1}", Managers.FamilyData.wCountS, StringDefine.Get(4512));
        this.labelCountA.text = string.Format("{0} {1}", Managers.FamilyData.wCountA, StringDefine.Get(4512));
        this.labelCountB.text = string.Format("{0} {1}", Managers.FamilyData.wCountB, StringDefine.Get(4512));
        this.labelCountC.text = string.Format("{0} {1}", Managers.FamilyData.wCountC, StringDefine.Get(4512));
        this.labelCountD.text = string.Format("{0} {1}", Managers.FamilyData.wCountD, StringDefine.Get(4512));
    }

    
}
