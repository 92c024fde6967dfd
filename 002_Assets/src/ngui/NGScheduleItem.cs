/*
 * Shows one schedule entry on the monthly schedule screen and handles touches on it.
 * SetData(index) reads the schedule table row for index and fills the name, cost, count, icon,
 * grade, type icon, age lock and success rate; the sub-type comes from the digits of the index.
 * Holding a press for TOOLTIP_WAIT_TIME counts down in Update and opens the tooltip, and bRelease
 * then makes SetSchedule ignore the click that ends that hold. A plain click does one of two
 * things: if the lock overlay is up, it offers to lift the age limit for rubies; otherwise it
 * clears the other selections, places this schedule on the calendar and highlights this entry.
 */
using UnityEngine;

public class NGScheduleItem : MonoBehaviour
{
	const string BG_NAME="Mui_rankarea02";
	const string BG_SELECT_NAME="Mui_rankarea01";
	const string COST_ICON_NAME="MUI_titleicon01";
	const string REWARD_ICON_NAME="MUI_titleicon02";
	/// <summary>
	/// Ruby price shown in the age-limit confirmation text; here the amount is only displayed,
	/// never charged.
	/// </summary>
	const int	AGE_BREAK_RUBY=3;
	[HideInInspector]
	public string szIcon = string.Empty;
    public UILabel uiLabelName;
    public UILabel uiLabelCost;
    public UILabel uiLabelCount;
    public UILabel uiLabelDisable;
	public UILabel uiLabelSuccessRate;
	public GameObject disableObj;
    public UISprite uiSpriteBackground;
    public UISprite uiSpriteIcon;
    public UISprite uiSpriteGrade;
    public UISprite uiSpriteType;
	public UIEventListener uiListenerTooltip;
	public UIEventListener uiListenerSetSchedule;
	
	[HideInInspector]
    public int nScheduleIndex;
	/// <summary>
	/// SetType() fills this from the index, not from the table's bytype: it holds the hundreds
	/// digits above 10000, and it is the value sent with the age-limit break request.
	/// </summary>
	public byte byType;
	string szName = string.Empty;
	
	/// <summary>
	/// bShowTooltip drives the hold countdown kept in fDelta; bRelease records that a hold has
	/// already opened the tooltip.
	/// </summary>
	bool bShowTooltip;
	bool bRelease;
	float fDelta;
	const float TOOLTIP_WAIT_TIME=0.5f;


	void Awake()
	{
		if(uiListenerTooltip)	uiListenerTooltip.onClick		= ShowTooltip;
		if(uiListenerSetSchedule)	uiListenerSetSchedule.onClick	= SetSchedule;
	}


	void Update()
	{
		if(bShowTooltip)
		{
			fDelta -= Time.deltaTime;
			// Fires once, because clearing bShowTooltip stops the countdown. bRelease makes the
			// next SetSchedule call return early, so lifting the finger does not also pick the
			// schedule.
			if(fDelta < 0)
			{
				if(UIManager.Inst.ngMonthlySchedule != null)
					UIManager.Inst.ngMonthlySchedule.SetTooltip(nScheduleIndex);
				bShowTooltip = false;
				bRelease = true;
			}
		}
	}

	void OnPress(bool isPressed)
	{
		// Locked entries ignore presses, so they never start the hold tooltip.
		if(disableObj)
			if(disableObj.activeSelf)
				return;
		
		if(isPressed)
		{
			bShowTooltip = true;
			fDelta = TOOLTIP_WAIT_TIME;
		}
		else
		{
			OnRelease();
		}
	}

	void OnRelease()
	{
		bShowTooltip = false;
		fDelta = 0;
		if(UIManager.Inst.ngMonthlySchedule != null)
			UIManager.Inst.ngMonthlySchedule.DeActiveTooltip();
	}

	public void SetData(int index)
	{
		nScheduleIndex = index;
		// Runs before the table lookup, so byType changes even when index has no table row; in
		// that case nothing else on the entry is updated.
		SetType();

		GameTableStruct.SCHEDULE_TABLE tbl = null;
		if(Managers.table.m_tbl_Schedule.TryGetValue(index, out tbl))
		{
			szName = tbl.szName;
			SetName(tbl.szName);
			
			// Type 3 entries go to the overload that can compute a penalty from family rank and
			// child age; all others show the raw table cost.
			if(tbl.bytype == 3)
				SetCost(tbl.wcost, index);
			else
				SetCost(tbl.wcost.ToString());	

			SetScheduleCount(index);

			SetIcon(tbl.szIcon);
			SetGrade(tbl.bytype, index);
			SetType(tbl.bytype);

			SetEnable(index);

			SetSelect(false);

			if(tbl.bytype == (byte)E_SCHEDULE_TYPE.ALBA)
			{
				SetSuccessRate(	tbl.byreqability1,	tbl.wreqvalue1,
					tbl.byreqability2,	tbl.wreqvalue2);
			}
			else if(tbl.bytype == (byte)E_SCHEDULE_TYPE.TRAIN)
			{

				SetSuccessRate();
			}	
		}
	}

	void SetType()
	{
		// Indexes from 20000 up keep the previous byType. Example: 10305 gives (10305 - 10000) /
		// 100 = 3.
		if(nScheduleIndex >= 20000)
			return;

		byType = (byte)((nScheduleIndex - 10000) / 100);
	}

	void SetName(string name)
	{
		if(uiLabelName != null)
			uiLabelName.text = name;
	}

	void SetCost(ushort cost, int index)
	{
		if(uiLabelCost != null)
		{
			// Only indexes whose remainder by 30000 lies in 100..199 use the formula; for example,
			// 30105 gives 105 / 100 = 1. With FamilyRank 2 and child age 12 the cost is 200 + 20*1
			// + (10 + 5*1) * (12 - 10) = 250.
			if(index % 30000 / 100 == 1)
			{
				int penalty = 200 + 20 * (Managers.FamilyData.FamilyRank - 1) + ( 10 + 5 * (Managers.FamilyData.FamilyRank - 1) ) * (Managers.FamilyData.child.age - 10);
				uiLabelCost.text = penalty.ToString();
			}
			else
			{
                // Every other entry of this type shows ten times the table cost, so wcost 15 shows
                // 150.
                uiLabelCost.text = (cost * 10).ToString();
			}
		}
	}

	void SetCost(string cost)
	{
		if(uiLabelCost != null)
			uiLabelCost.text = cost;
	}

	void SetScheduleCount(int index)
	{
		if(uiLabelCount != null)
		{
			// The label shows whatever count ScheduleDialog reports for this index.
			int count = ScheduleDialog.GetScheduleCount(index);

				uiLabelCount.text = string.Format("횟수: {0}",count);
		}	
	}

	/// <summary>
	/// Splits index into type (the ten-thousands) and sub-type (the hundreds), so 10305 gives type
	/// 1 and sub-type 3. The ALBA sub-types Grave, Tutor, Hof, Npub and Nclub scale realCount, and
	/// the cast truncates toward zero (3 at 1.5 becomes 4). Every other case returns realCount
	/// unchanged.
	/// </summary>
	int GetAdditionalCount(int index, int realCount)
	{
		int count = 0;
		int type = index / 10000;
		int subType = (index - (type * 10000)) / 100;

		count = realCount;

		GameTableStruct.SCHEDULE_TABLE tbl;
		if(Managers.table.m_tbl_Schedule.TryGetValue(index, out tbl))
		{
			if(tbl.bytype == (byte)E_SCHEDULE_TYPE.ALBA)
			{
				switch((AlbaSubType)subType)
				{
				case AlbaSubType.Housework:
					break;
				case AlbaSubType.Nanny:
					break;
				case AlbaSubType.Inn:
					break;
				case AlbaSubType.Farm:
					break;
				case AlbaSubType.Church:
					break;
				case AlbaSubType.Cook:
					break;
				case AlbaSubType.Woodcutter:
					break;
				case AlbaSubType.Beauty:
					break;
				case AlbaSubType.Plastering:
					break;
				case AlbaSubType.Hunter:
					break;
				case AlbaSubType.Grave:
					count = (int)(count * 1.5f);
					break;
				case AlbaSubType.Tutor:
					count = (int)(count * 2.0f);
					break;
				case AlbaSubType.Hof:
					count = (int)(count * 2.0f);
					break;
				case AlbaSubType.Npub:
					count = (int)(count * 2.5f);
					break;
				case AlbaSubType.Nclub:
					count = (int)(count * 4.0f);
					break;
				}
			}
			else if(tbl.bytype == (byte)E_SCHEDULE_TYPE.TRAIN)
			{
				switch((EduSubType)subType)
				{
				case EduSubType.Science:
					break;
				case EduSubType.Poem:
					break;
				case EduSubType.Theology:
					break;
				case EduSubType.Army:
					break;
				case EduSubType.Fencing:
					break;
				case EduSubType.Fighter:
					break;
				case EduSubType.Magic:
					break;
				case EduSubType.Manner:
					break;
				case EduSubType.Picture:
					break;
				case EduSubType.Dance:
					break;
				}
			}
		}

		return count;
	}

	void SetIcon(string iconName)
	{
		szIcon = iconName;
		if(uiSpriteIcon != null)
			uiSpriteIcon.spriteName = iconName;
	}

	void SetGrade(byte byType, int index)
	{
		int grade = 1;
		// grade is what remains of index after removing the type, the sub-type and a rank offset
		// of 10 per family rank above 1. Example: byType 1, index 10213 and FamilyRank 2 give
		// sub-type 2, rank 10 and grade 10213 - 10210 = 3, shown as MUI_gradeicon03 because {0:0#}
		// pads to two digits.
		int subType = (index - (byType * 10000))/ 100;
		int rank = (Managers.FamilyData.FamilyRank - 1) * 10;
		grade = index - ( ((byType * 10000) + (subType * 100) ) + rank);

		if(uiSpriteGrade != null)
			uiSpriteGrade.spriteName = string.Format("MUI_gradeicon{0:0#}", grade);
	}

	void SetType(byte byType)
	{
		if(uiSpriteType != null)
		{
			// Type 1 gets the reward icon and types 2 and 3 get the cost icon; any other type
			// leaves the sprite unchanged.
			switch(byType)
			{
			case 1:		// 보상
				uiSpriteType.spriteName = REWARD_ICON_NAME;		
				break;
			case 2:		// 소비
				uiSpriteType.spriteName = COST_ICON_NAME;		
				break;
			case 3:		// 패널티
				uiSpriteType.spriteName = COST_ICON_NAME;		
				break;
			}
		}
	}

	public void SetSelect(bool bSelect)
	{
		if(uiSpriteBackground != null)
			uiSpriteBackground.spriteName = bSelect ? BG_SELECT_NAME : BG_NAME;
	}

	public void SetSchedule(GameObject go)
	{
		// Swallows the click that ends a long press which already opened the tooltip, and clears
		// the flag so the next click works normally.
		if(bRelease)
		{
			bRelease = false;
			return;
		}

		if(disableObj)
		{
			if(disableObj.activeSelf)
			{
				// For a locked entry, pressing OK asks the server to lift the age limit for
				// byType. The overlay is not hidden here; BreakAgeLimit is what hides it.
				NGMessageBox.Inst.Open("알림", string.Format("[FF0000]{0} 루비[FFFFFF]로 {1} 아르바이트\n나이 제한을 해제 하시겠습니까?", AGE_BREAK_RUBY, szName), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param) {
					if (param == NGMessageBox.eMessageBoxType.okey)
					{
						
						Managers.Packet.SendBreakAgeLimit(byType);
					}
				});
				return;
			}
		}

		if(UIManager.Inst.ngMonthlySchedule != null)
		{
			// The schedule screen's DeSelectAllSchedule runs before SetSelect(true), so this
			// entry's highlight is set last.
			UIManager.Inst.ngMonthlySchedule.DeSelectAllSchedule(nScheduleIndex);
			UIManager.Inst.ngMonthlySchedule.ngCalendar.SetSchedule(nScheduleIndex, szIcon);
			SetSelect(true);
		}
	}

	void SetEnable(int index)
	{
		if(disableObj != null)
		{
			// Only indexes below 20000 can be age-locked; the required age is looked up from the
			// type and sub-type of the index.
			if(index < 20000)
			{
				byte type = (byte)(index / 10000);
				byte subType = (byte)((index - (type * 10000)) / 100);

				int age = ScheduleDialog.GetScheduleAge(type, subType);

				// 나이 제한을 푼 스케줄이면 풀어준다.
				if(IsAgeBreak(subType))
				{
					if(disableObj != null)
						disableObj.SetActive(false);
				}
				else
				{
					// If the limit was not lifted, the entry is locked only while the child is
					// younger than the required age, and the lock label names the schedule and
					// that age.
					if(Managers.FamilyData.child.age < age)
					{
						if(disableObj != null)
							disableObj.SetActive(true);
						if(uiLabelDisable != null)
							uiLabelDisable.text = string.Format("{0} : [FF0000]{1}세 이상", szName, age);
					}
					else
					{
						if(disableObj != null)
							disableObj.SetActive(false);
					}
				}
			}
			else
			{
				if(disableObj != null)
					disableObj.SetActive(false);
			}
		}
	}

	bool IsAgeBreak(byte bySubType)
	{
		// Each sub-type owns one bit; sub-type 3 tests flag 1 << 3 = 8 against dwBreakAgeFlag.
		int flag = 1;
		flag = flag << bySubType;

		if(Managers.FamilyData.dwBreakAgeFlag == 0)
			return false;

		if((Managers.FamilyData.dwBreakAgeFlag & flag) != 0)
			return true;

		return false;
	}

	public void BreakAgeLimit()
	{
		if(disableObj != null)
		{
			disableObj.SetActive(false);
		}
	}

	public void ShowTooltip(GameObject go)
	{
		if(UIManager.Inst.ngMonthlySchedule != null)
		{
			if(UIManager.Inst.ngMonthlySchedule.ngScheduleTooltip != null)
			{
				// Works as a toggle: a visible tooltip is hidden, and otherwise this entry's
				// tooltip is opened.
				if(UIManager.Inst.ngMonthlySchedule.ngScheduleTooltip.gameObject.activeSelf == true)
				{
					UIManager.Inst.ngMonthlySchedule.DeActiveTooltip();
				}
				else
				{
					UIManager.Inst.ngMonthlySchedule.SetTooltip(nScheduleIndex);
				}
			}
		}
	}	

	void SetSuccessRate(byte reqAbil_1, ushort reqValue_1,byte reqAbil_2,ushort reqValue_2)
	{
		if(uiLabelSuccessRate)
		{
			int rate = NGScheduleTooltip.GetAlbaSuccess(
				reqAbil_1,
				reqValue_1,
				reqAbil_2,
				reqValue_2);

			// Rates above 50 show green; a rate of exactly 50 or less uses FAIL_COLOR.
			if(rate > 50)
				uiLabelSuccessRate.text = string.Format("[00FF0E]{0}%", rate);
			else
				uiLabelSuccessRate.text = string.Format(NGScheduleTooltip.FAIL_COLOR + "{0}%", rate);
		}
	}

	void SetSuccessRate()
	{
		if(uiLabelSuccessRate)
		{
			// GetEduSuccess receives nothing from this entry's table row, unlike the ALBA
			// overload.
			int rate =
				NGScheduleTooltip.GetEduSuccess();
			
			if(rate > 50)
				uiLabelSuccessRate.text = string.Format("[00FF0E]{0}%", rate);
			else
				uiLabelSuccessRate.text = string.Format(NGScheduleTooltip.FAIL_COLOR + "{0}%", rate);
		}
	}
}
