/*
 * Drives one field entry on the monthly schedule screen, showing its region icon, title, grade,
 * boss icon and state, and its selected background. SetData derives the region from a schedule
 * index and fills the sprites from the schedule and field map tables. NGFieldPanel also rewrites
 * selectedBT and nSubType, calls the icon setters and toggles the item with FieldEnable. A click
 * runs SetSchedule, which sends the combined index and current map icon to the calendar only while
 * the item is enabled.
 */
using UnityEngine;

using GameTableStruct;

public class NGFieldItem : MonoBehaviour
{

#region public
    public UISprite bossIcon;
    public UISprite bossState;
    public UISprite fieldIcon;
    public UISprite fieldName;
    public UISprite uiSpriteGrade;
    public UISprite uiSpriteBackground;
    public UIEventListener uiListenerSetSchedule;

    /// <summary>
    /// Written by SetData and by NGFieldPanel.SelectChanged; SetFieldIcon, SetFieldName and
    /// SetBossIcon read it, so it must be set before they are called.
    /// </summary>
    [HideInInspector]
    public NGFieldPanel.BT selectedBT;

    public GameObject diableSprite;
    /// <summary>
    /// SetSchedule combines these as nScheduleIndex + nSubType * 100 before handing the value to
    /// the calendar.
    /// </summary>
    public int nScheduleIndex;
    public int nSubType;
#endregion
#region private & const
	/// <summary>
	/// Set only through FieldEnable; while false, clicks reaching SetSchedule are ignored.
	/// </summary>
	bool bEnable = false;
    private const string BG_NAME = "Mui_rankarea02";
    private const string BG_SELECT_NAME = "Mui_rankarea01";

    private const string BOSS_CLEAR_ICON = "MUI_schedulelmark02";
    private const string BOSS_NOT_CLEAR_ICON = "MUI_schedulelmark01";
#endregion

    /// <summary>
    /// Replaced by SetFieldIcon with the icon of the current region and sent along with the
    /// schedule in SetSchedule.
    /// </summary>
    private string szMapIcon = "UIiconmap01";

    void Awake()
    {
		if(uiListenerSetSchedule) uiListenerSetSchedule.onClick = SetSchedule;
    }

    public void FieldEnable(bool enable)
    {
        UIButtonMessage uiBtnMessage = GetComponent<UIButtonMessage>();
        if (uiBtnMessage != null)
        {
            uiBtnMessage.enabled = enable;
        }
        // The overlay is shown exactly when the item is disabled.
        diableSprite.SetActive(!enable);
        bEnable = enable;
    }

    public void SetData(int index)
    {
        nScheduleIndex = index;
		// Assigned before the setters below because their switches read selectedBT.
		selectedBT = GetBTType(index);
        
		SetFieldIcon();
		SetFieldName();

        SCHEDULE_TABLE table;
        if (Managers.table.m_tbl_Schedule.TryGetValue(index, out table))
        {
            SetGrade(table.byclass);
            // Grades are stored from 1, so byclass 3 becomes stage 2, and SetBossIcon adds 1 back
            // to look up map index 3 for the east region.
            SetBossIcon(table.byclass - 1);
        }

        // Every fresh item starts with the not-cleared boss mark and unselected background.
        SetBossClear(false);
        SetSelect(false);
    }

    private NGFieldPanel.BT GetBTType(int index)
    {
        // Integer division keeps the hundreds digit above 50000, so 50203 gives 2, which is
        // BT_SOUTH.
        int idx = (index - 50000) / 100;
        return (NGFieldPanel.BT)idx;
    }

    private void SetGrade(byte byGrade)
    {
		// The "0#" format pads to two digits, so grade 3 produces the suffix 03.
		if(uiSpriteGrade != null)
			uiSpriteGrade.spriteName = string.Format("MUI_gradeicon{0:0#}", byGrade);
    }

    public void SetFieldIcon()
    {
        string fieldIconName = string.Empty;

        switch (selectedBT)
		{
		case NGFieldPanel.BT.BT_EAST:
            fieldIconName = "UIiconmap01";
			break;
		case NGFieldPanel.BT.BT_WEST:
            fieldIconName = "UIiconmap02";
			break;
		case NGFieldPanel.BT.BT_SOUTH:
            fieldIconName = "UIiconmap03";
			break;
		case NGFieldPanel.BT.BT_NORTH:
            fieldIconName = "UIiconmap04";
			break;
		}

        // Stored even when empty, which happens when selectedBT matches no case.
        szMapIcon = fieldIconName;
		if(fieldIcon != null)
			fieldIcon.spriteName = fieldIconName;
    }

    public void SetFieldName()
    {
        string fieldNameName = string.Empty;

        switch (selectedBT)
		{
		case NGFieldPanel.BT.BT_EAST:
			fieldNameName = "MUI_maptitle01";
			break;
		case NGFieldPanel.BT.BT_WEST:
			fieldNameName = "MUI_maptitle02";
			break;
		case NGFieldPanel.BT.BT_SOUTH:
			fieldNameName = "MUI_maptitle03";
			break;
		case NGFieldPanel.BT.BT_NORTH:
			fieldNameName = "MUI_maptitle04";
			break;
		}

        if(fieldName != null)
            fieldName.spriteName = fieldNameName;
    }

    public void SetBossIcon(int stage)
    {
        FIELDMAP_TABLE data = null;
        int mapIdx = 0;
        string bossIconName = string.Empty;

        // Map keys are region base (0, 100, 200, 300) plus stage + 1, so west stage 2 looks up
        // 103; a missing row falls back to a region-specific default icon.
        switch (selectedBT)
        {
        case NGFieldPanel.BT.BT_EAST:
            mapIdx += stage + 1;
            if (Managers.table.m_tbl_FieldMap.TryGetValue(mapIdx, out data))
            {
                bossIconName = data.szFieldBossIcon;
            }
            else
            {
                bossIconName = "UIiconwanted01";
            }
			break;
		case NGFieldPanel.BT.BT_WEST:
            mapIdx += 100 + (stage + 1);
            if (Managers.table.m_tbl_FieldMap.TryGetValue(mapIdx, out data))
            {
				bossIconName = data.szFieldBossIcon;
			}
			else
			{
                bossIconName = "UIiconwanted02";
			}
			break;
        case NGFieldPanel.BT.BT_SOUTH:
            mapIdx += 200 + (stage + 1);
            if (Managers.table.m_tbl_FieldMap.TryGetValue(mapIdx, out data))
            {
				bossIconName = data.szFieldBossIcon;
			}
			else
			{
                bossIconName = "UIiconwanted03";
			}
			break;
        case NGFieldPanel.BT.BT_NORTH:
            mapIdx += 300 + (stage + 1);
            if (Managers.table.m_tbl_FieldMap.TryGetValue(mapIdx, out data))
            {
				bossIconName = data.szFieldBossIcon;
			}
			else
			{
                bossIconName = "UIiconwanted04";
			}
			break;
		}

        if (bossIcon != null)
            bossIcon.spriteName = bossIconName;
    }

    void SetBossClear(bool bClear)
    {
        if (bossState != null)
            bossState.spriteName = (bClear == true ? BOSS_CLEAR_ICON : BOSS_NOT_CLEAR_ICON);
    }

    public void SetSelect(bool bSelect)
    {
        if (uiSpriteBackground != null)
            uiSpriteBackground.spriteName = (bSelect == true ? BG_SELECT_NAME : BG_NAME);
    }

	public void SetSchedule(GameObject go)
	{
		// Disabled items do nothing on click, so locked stages cannot be scheduled.
		if(bEnable == false) return;

		if (UIManager.Inst.ngMonthlySchedule != null)
		{
			// With nScheduleIndex 50001 and nSubType 2 the calendar receives 50201 together with
			// the current map icon.
			UIManager.Inst.ngMonthlySchedule.ngCalendar.SetSchedule(nScheduleIndex + nSubType * 100, szMapIcon);

			if (UIManager.Inst.ngMonthlySchedule.uiFieldPanel != null)
			{
				NGFieldPanel ngFieldPanel = UIManager.Inst.ngMonthlySchedule.uiFieldPanel.GetComponent<NGFieldPanel>();
				if (ngFieldPanel)
				{
					// Every item in the panel is unselected, and this one is also reset below.
					ngFieldPanel.DeSelectAll();
				}
			}
		
			SetSelect(false);
		}
	}
}
