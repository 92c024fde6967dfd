/*
 * Switches the field list between four regions and recomputes, for each of its items, the boss
 * icon, clear mark and whether the stage is unlocked. Each selection, from OnEnable or one of the
 * four click handlers, goes through SelectChanged. SelectChanged highlights the matching tab
 * button, pushes the region into every item, and then runs BossStage with the item's array
 * position as its stage. BossStage reads the family's progress values and decides both sprites and
 * the enabled state of each item.
 */
using UnityEngine;

using GameTableStruct;

public class NGFieldPanel : MonoBehaviour
{
    public enum BT
    {
        BT_EAST = 0,
        BT_WEST,
        BT_SOUTH,
        BT_NORTH
    }

    private const int MAX_FIELD_COUNT = 4;

    // Field On/Off Index
    public NGFieldItem[] fieldItems = new NGFieldItem[MAX_FIELD_COUNT];

    /// <summary>
    /// ChangeBtnSprite indexes all four entries without a null check, so each slot must be
    /// assigned.
    /// </summary>
    public UISprite[] fieldBtnSprite = new UISprite[MAX_FIELD_COUNT];
    private const string SELECT_SPRITE = "MiniButton03";
    private const string DESELECT_SPRITE = "MiniButton02";

    void Start() { }
    void OnEnable()
    {
        // The panel reopens on the east region every time it is enabled.
        SelectChanged(NGFieldPanel.BT.BT_EAST);
    }


	public void SelectChanged(NGFieldPanel.BT sel)
	{
        ChangeBtnSprite(sel);
        for (int i = 0; i < MAX_FIELD_COUNT; ++i)
		{
			NGFieldItem fieldItem = fieldItems[i];
			if( fieldItem != null )
			{
                // Set before BossStage because the item's icon and name setters read selectedBT.
                fieldItem.selectedBT = sel;
				BossStage(fieldItem, i, sel);
			}
		}
	}

	void ChangeBtnSprite(NGFieldPanel.BT sel)
    {
        for (int i = 0; i < MAX_FIELD_COUNT; ++i)
		{
			if( (int)sel == i )
			{
                fieldBtnSprite[i].spriteName = SELECT_SPRITE;
			}
			else
			{
                fieldBtnSprite[i].spriteName = DESELECT_SPRITE;
			}
		}
    }

    /// <summary>
    /// Stage is the item's array position, so item 0 shows the region's first stage.
    /// </summary>
    void BossStage(NGFieldItem fieldItem, int stage, NGFieldPanel.BT sel)
    {
        byte menu1 = 0;
        byte menu2 = 0;
        fieldItem.SetBossIcon(stage);
        fieldItem.SetFieldIcon();
        fieldItem.SetFieldName();

        // Region n uses stage values n and n + 1, and only when byMaxArea has reached that region;
        // otherwise both stay 0 and the item is locked.
        if (sel == NGFieldPanel.BT.BT_EAST)
        {
            if(Managers.FamilyData.byMaxArea >= 1)
            {
                menu1 = Managers.FamilyData.byStage1;
                menu2 = Managers.FamilyData.byStage2;
            }
            fieldItem.nSubType = 0;
        }
        else if(sel == NGFieldPanel.BT.BT_WEST)
        {
            if(Managers.FamilyData.byMaxArea >= 2)
            {
                menu1 = Managers.FamilyData.byStage2;
                menu2 = Managers.FamilyData.byStage3;
            }
            fieldItem.nSubType = 1;
        }
        else if (sel == NGFieldPanel.BT.BT_SOUTH)
        {
            if(Managers.FamilyData.byMaxArea >= 3)
            {
                menu1 = Managers.FamilyData.byStage3;
                menu2 = Managers.FamilyData.byStage4;
            }
            fieldItem.nSubType = 2;
        }
        else if (sel == NGFieldPanel.BT.BT_NORTH)
        {
            if(Managers.FamilyData.byMaxArea >= 4)
            {
                menu1 = Managers.FamilyData.byStage4;
                menu2 = Managers.FamilyData.byStage5;
            }
            fieldItem.nSubType = 3;
        }

        // For east with byStage1 = 3 and byStage2 = 0, stage 1 is cleared (3 > 2), stage 2 is not
        // (3 > 3 fails), and a non-zero second value marks every stage cleared.
        if ((menu1 != 1 && menu1 > stage + 1) ||
            menu2 != 0)
        {
            fieldItem.bossState.spriteName = "MUI_schedulelmark02";
        }
        else
        {
            fieldItem.bossState.spriteName = "MUI_schedulelmark01";
        }
        // Unlocked up to stage menu1 - 1, so menu1 = 3 enables items 0 to 2 and disables item 3.
        fieldItem.FieldEnable(menu1 >= stage + 1);
    }


    //==============================================
    #region Events
    public void OnClick1()
    {
        SelectChanged(NGFieldPanel.BT.BT_EAST);
    }
    public void OnClick2()
    {
        SelectChanged(NGFieldPanel.BT.BT_WEST);
    }
    public void OnClick3()
    {
        SelectChanged(NGFieldPanel.BT.BT_SOUTH);
    }
    public void OnClick4()
    {
        SelectChanged(NGFieldPanel.BT.BT_NORTH);
    }
    #endregion
    //==============================================

	public void DeSelectAll()
	{
		for(int i=0; i<fieldItems.Length; ++i)
		{
			if(fieldItems[i] != null)
			{
				fieldItems[i].SetSelect(false);
			}
		}
	}
}
