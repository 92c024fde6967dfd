/*
 * Shows the monthly growth report. Show(true) fills in body measurements, a body-type gauge,
 * personality text and a title naming the previous month. UpdateInfo then builds ability and item
 * reward rows from the child's month data and stores the money and family-point totals. Update
 * counts those four totals up one after another, each over fAniDeltaStart seconds, starting from
 * the state Show resets. OnClose destroys the rows, advances the dialog queue, hides the panel,
 * and may then open a tutorial dialog or the special purchase window.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGMonthlyResult : MonoBehaviour
{
	/// <summary>
	/// Seconds each of the four totals takes to count up from zero.
	/// </summary>
	private const float fAniDeltaStart = 0.5f;

    public UILabel labelTitle;
	public UILabel labelIncome;
	public UILabel labelExpenditure;
	public UILabel labelFamilyPoint;
	public UILabel labelSum;
	public UILabel labelBlood;
	public UILabel labelBodyType;
	public UILabel labelBloodName;
    public StatusDetailItem itemHeight;
    public StatusDetailItem itemWeight;
    public StatusDetailItem itemBreast;
    public StatusDetailItem itemWaist;
    public StatusDetailItem itemHip;
    public UISprite sprWeight;	
    public UIScrollView scrollviewAbility;
    public UIScrollView scrollviewItem;
    public UIGrid gridAbility;
    public UIGrid gridItem;
    public RewardAbility baseRewardAbility;
    public RewardItem baseRewardItem;
    private GameTableStruct.PMO_FAMILY_TABLE tbl;
	/// <summary>
	/// Targets for the count-up animation: UpdateInfo sets them and Update reads them.
	/// </summary>
	private int daltaIncome;
	private int daltaExpense;
	private int daltaSum;
	private int daltaFamily;
	/// <summary>
	/// fAniDelta is the time left in the current count-up. nAniDelta selects the total being
	/// animated: 0 income, 1 expenditure, 2 sum, 3 family points, 4 finished.
	/// </summary>
	private float fAniDelta;
	private int nAniDelta;

    List<RewardAbility> listAbility = new List<RewardAbility>();
    List<RewardItem> listItem = new List<RewardItem>();

    /// <summary>
    /// Result cap for the family rank, taken from the family table. It falls back to 1 when the
    /// rank has no row.
    /// </summary>
    private uint dwFamilyResultMax = 1;

	// Use this for initialization
	void Start ()
	{
	}

    public void InitInfo()
    {
        // Measurement titles come from the string table, except the waist, which uses a fixed
        // label.
        itemHeight.labelTitle.text = StringDefine.Get( 10073 );
        itemWeight.labelTitle.text = StringDefine.Get( 4009 );
        itemBreast.labelTitle.text = StringDefine.Get( 10071 );
        itemWaist.labelTitle.text = "허리";
        itemHip.labelTitle.text = StringDefine.Get( 4010 );
    }

	public void Show(bool bShow)
	{
        gameObject.SetActive( bShow );
        UIManager.Inst.ShowUI( UIManager.NGType.MonthlyResult, bShow );

        // Hiding also closes the reward box and skips all of the refresh work below.
        if ( !bShow )
        {
            UIManager.Inst.ShowUI( UIManager.NGType.RewardBox, false );
            return;
        }

        // Both scroll views return to their start before new rows are added.
        scrollviewAbility.SetDragAmount( 0f, 0f, false );
        scrollviewItem.SetDragAmount( 0f, 0f, false );

		ChildData data = Managers.FamilyData.child;

		if ( data != null )
		{
			// Stored ability values are scaled: height, chest and hip by 0.01, weight by 0.001. A
			// stored height of 16000 reads as 160, and a weight of 50000 as 50.
			float height = (int)data.ability.GetAbility( (int)PMO.Profile.AbilityList.ABILITY_HEIGHT ) * 0.01f;
			float weight = (int)data.ability.GetAbility( (int)PMO.Profile.AbilityList.ABILITY_WEIGHT ) * 0.001f;

            itemHeight.Set( StringDefine.Get( 10073 ), (int)height, 171 );
            itemWeight.Set( StringDefine.Get( 4009 ), (int)weight, 80 );
            itemBreast.Set( StringDefine.Get( 10071 ), (int)((int)data.ability.GetAbility( (int)PMO.Profile.AbilityList.ABILITY_CHEST ) * 0.01f), 127 );
            itemWaist.Set( "허리", data.Waist, 78 );
            itemHip.Set( StringDefine.Get( 4010 ), (int)((int)data.ability.GetAbility( (int)PMO.Profile.AbilityList.ABILITY_HIP ) * 0.01f), 127 );

            // Ratio of weight to (height - 100) * 0.85. For example, height 160 and weight 50 give
            // 50 / 51 ≈ 0.98.
            float BMI = weight / ( ( height - 100 ) * 0.85f );

            // The gauge has three bands. Ratios below 0.9 fill 0 to 0.4, ratios from 0.9 to 1.1
            // fill 0.4 to 0.72, and ratios above 1.1 start at 0.72 and reach full at 1.3. The 0.98
            // example fills 0.4 + 0.08 / 0.2 * 0.32 = 0.528.
            if ( BMI < 0.9f )
            {
                labelBodyType.text = StringDefine.Get( 213 );
                sprWeight.fillAmount = ( BMI / 0.9f ) * 0.4f;
            }
            else if ( BMI > 1.1f )
            {
                labelBodyType.text = StringDefine.Get( 215 );
                sprWeight.fillAmount = 0.72f + ( BMI - 1.1f ) / 0.2f * 0.28f;
            }
            else
            {
                labelBodyType.text = StringDefine.Get( 214 );
                sprWeight.fillAmount = 0.4f + ( BMI - 0.9f ) / 0.2f * 0.32f;
            }

            labelBloodName.text = Managers.FamilyData.child.BloodName() + "형";

            // A blood value matching none of the four cases leaves the label's previous text in
            // place.
            switch ( data.blood )
            {
                case (int)PMO.Child.PersonalitiesList.Sanguine:
	                labelBlood.text = "도덕심" + " [0000ff]+3\n" +"[ffffff]" + "스트레스" + " [ff0000]+2";
	                break;
                case (int)PMO.Child.PersonalitiesList.Choleric:
	                labelBlood.text = "스트레스" + " [0000ff]-2";
	                break;
                case (int)PMO.Child.PersonalitiesList.Phlegmatic:
	                labelBlood.text = "없음";
	                break;
                case (int)PMO.Child.PersonalitiesList.Melancholic:
	                labelBlood.text = "감수성" + " [0000ff]+2";
	                break;
            }


            // The title names the month just finished. A current month of 5 gives 4, and January
            // wraps to 12.
            int month = data.curDate.Month-1; if ( month == 0 ) month = 12;

            labelTitle.text = month + "월 성장보고서";

            // 현재 가문레벨 적용된 내용 세팅
            dwFamilyResultMax = 1;

            GameTableStruct.PMO_FAMILY_TABLE tbl = null;

            if ( Managers.table.m_tbl_Family.TryGetValue( (int)Managers.FamilyData.FamilyRank, out tbl ) )
            {
                dwFamilyResultMax = tbl.dwFamilyResultMax;
            }
		}

        // Restart the animation at the first total with a full interval. The labels stay blank
        // until Update writes them.
        nAniDelta = 0;
        fAniDelta = fAniDeltaStart;

        labelIncome.text = string.Empty;
        labelExpenditure.text = string.Empty;
        labelSum.text = string.Empty;
        labelFamilyPoint.text = string.Empty;

		UpdateInfo();

		Managers.Packet.sendMainQuestCompleteReward();

        //튜토리얼에서 Effect가 후면에 보이지 않도록 처리
        if (Managers.FamilyData.IsTutorial((int)TutorialDef.Step_Type.MonthlyResult))
        {
            // During the monthly-result tutorial step, every panel under this object, inactive
            // ones included, is raised to depth 43000 so effects draw in front.
            UIPanel[] aPanel = gameObject.GetComponentsInChildren<UIPanel>(true);

            foreach (UIPanel panel in aPanel)
            {
                panel.depth = 43000;
            }
        }
    }
	
	void Update()
	{
		// Runs until all four totals have finished. falpha rises from 0 to 1 as the interval
		// drains, so each label shows its target scaled by that fraction.
		if ( nAniDelta < 4 )
		{
			fAniDelta -= Time.deltaTime;
			fAniDelta = Mathf.Clamp( fAniDelta, 0f, fAniDeltaStart );

			float falpha = ( fAniDeltaStart - fAniDelta ) / fAniDeltaStart;

			switch ( nAniDelta )
			{
				case 0:
					// The format sections put an explicit + on positive values and - on negative
					// ones.
					labelIncome.text = string.Format( "{0:+0;-0;0;}", (int)( daltaIncome * falpha ) );
					break;
				case 1:
					labelExpenditure.text = string.Format( "{0:+0;-0;0;}", (int)( daltaExpense * falpha ) );
					break;
				case 2:
					labelSum.text = string.Format( "{0:+0;-0;0;}", (int)( daltaSum * falpha ) );
					break;
				case 3:
					labelFamilyPoint.text = string.Format( "{0:+0;-0;0;}", (int)( daltaFamily * falpha ) );
					break;
			}

			// The clamp makes the interval land exactly on 0. The last frame of each total
			// therefore shows the full target before the next total starts with a fresh interval.
			if ( fAniDelta == 0f )
			{
				fAniDelta = fAniDeltaStart;
				++nAniDelta;
			}
		}
	}


    void UpdateInfo()
    {
		MonthData monthData = Managers.FamilyData.child.monthData;
		// Month data is loaded through the local reference, and GetMonthDelta then gives the
		// per-field changes used below.
		MonthData.Load( ref monthData );

		MonthData deltaMonthData = monthData.GetMonthDelta();

		// Old rows are destroyed before rebuilding, so repeated Show calls do not stack rows.
		ClearList();

		// An ability gets a row only when its monthly change is nonzero; AddRewardAbility returns
		// early otherwise. Each row carries both the value and the change.
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_STAMINA, monthData.LastStamina, deltaMonthData.LastStamina );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_STRENGTH, monthData.LastStrength, deltaMonthData.LastStrength );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_INTELLIGENCE, monthData.LastIntelligence, deltaMonthData.LastIntelligence );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_GRACE, monthData.LastGrace, deltaMonthData.LastGrace );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_CHARM, monthData.LastCharm, deltaMonthData.LastCharm );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_MORALITY, monthData.LastMorality, deltaMonthData.LastMorality );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_FAITH, monthData.LastFaith, deltaMonthData.LastFaith );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_DESTINY, monthData.LastDestiny, deltaMonthData.LastDestiny );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_SENSITIVITY, monthData.LastSensitivity, deltaMonthData.LastSensitivity );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_STRESS, monthData.LastStress, deltaMonthData.LastStress );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_ATK_SKILL, monthData.LastAttackskill, deltaMonthData.LastAttackskill );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_ATK_POWER, monthData.LastAttackpower, deltaMonthData.LastAttackpower );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_DEF, monthData.LastDefence, deltaMonthData.LastDefence );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_WILL_ATK_SKILL, monthData.LastMagicskill, deltaMonthData.LastMagicskill );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_WILL_ATK_POWER, monthData.LastMagicpower, deltaMonthData.LastMagicpower );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_WILL_DEF, monthData.LastMagicdefence, deltaMonthData.LastMagicdefence );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_MANNER, monthData.LastManner, deltaMonthData.LastManner );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_ART, monthData.LastArt, deltaMonthData.LastArt );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_SPEECH, monthData.LastSpeech, deltaMonthData.LastSpeech );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_COOK, monthData.LastCook, deltaMonthData.LastCook );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_CLEANING, monthData.LastCleaning, deltaMonthData.LastCleaning );
		AddRewardAbility( (int)PMO.Profile.AbilityList.ABILITY_PERSONALITY, monthData.LastPersonality, deltaMonthData.LastPersonality );

		// Lay out this call's new rows in each grid once all of them are added.
		gridAbility.Reposition();

		foreach(MonthData.DataValue dataValue in monthData.listItem)
		{
			AddRewardItem( dataValue );
		}

		gridItem.Reposition();

		daltaIncome = monthData.income;
		daltaExpense = monthData.expense;
		// The sum adds the two values as stored. A negative sum takes the expenditure label's
		// colour; otherwise it takes the income colour.
		daltaSum = daltaIncome + daltaExpense;
		daltaFamily = deltaMonthData.LastFamilyPoint;

		if ( daltaSum < 0 )
		{
			labelSum.color = labelExpenditure.color;
		}
		else
		{
			labelSum.color = labelIncome.color;
		}

		// The child's month data is cleared only after every value above has been copied out.
		MonthData.Clear( ref Managers.FamilyData.child.monthData );

    }

	void AddRewardAbility(int abilityType, int nValue, int nDelta)
	{
		if ( nDelta == 0 )
			return;

		RewardAbility item = ( RewardAbility )Instantiate( baseRewardAbility );

		item.transform.parent = gridAbility.transform;
		item.gameObject.SetActive( true );
		// Names are zero-padded: ability type 7 becomes AbilityType07, and item type 123 becomes
		// RewardItem00000123.
		item.name = "AbilityType" + abilityType.ToString("00");

        item.Set( abilityType, nValue, nDelta );
        listAbility.Add( item );
	}

	void AddRewardItem(MonthData.DataValue dataValue)
	{
		RewardItem item = ( RewardItem )Instantiate( baseRewardItem );

		item.transform.parent = gridItem.transform;
		item.gameObject.SetActive( true );
		item.name = "RewardItem" + dataValue.Type.ToString("00000000");

		item.Set( dataValue.Type, dataValue.Value );
        listItem.Add( item );
	}

    public void OnClose()
    {
		//스크롤뷰에 있는 목록을 모두 지운다
		ClearList();

        // The dialog queue advances before the panel is hidden.
        Managers.uiDialog.NextData();
        Show( false );

		//튜토리얼 일때 Dialog열기
        if (Managers.FamilyData.nTutorialStep == (int)TutorialDef.Step_Type.NewMonthly)
        {
            // In the new-month tutorial step, the tutorial dialog is set up once the report
            // closes.
            UIManager.Inst.ngTutorial.DialogSetting();
        }

        //월간 정보 탭 창 닫을 때 
        if (UIManager.Inst.ngSpecialPurchase != null)
            UIManager.Inst.ngSpecialPurchase.OpenSpecialPurchase();
    }

    /// <summary>
    /// Destroys every reward row and empties both lists, so the lists never hold destroyed objects.
    /// </summary>
    void ClearList()
    {
        foreach ( RewardAbility r in listAbility )
        {
            Destroy( r.gameObject );
        }
        foreach ( RewardItem r in listItem )
        {
            Destroy( r.gameObject );
        }
        listAbility.Clear();
        listItem.Clear();
    }
}
