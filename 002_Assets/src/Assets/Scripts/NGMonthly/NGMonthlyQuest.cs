/*
 * Builds the monthly schedule list. SetQuest walks the quest manager's entries and looks up each
 * target index in the schedule table. For each match it instantiates a row prefab under this
 * object, stacking the rows downward. nItemIndex counts the rows placed so far and sets each row's
 * vertical offset, and it advances only when a row is added. Rows are kept in questObjList and
 * destroyed when this component is disabled. GetFieldGrade separately maps a field type to the
 * family's stage level for that area.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGMonthlyQuest : MonoBehaviour
{
    /// <summary>
    /// Number of rows placed since SetQuest last reset it. CreatePrefab reads it for the offset,
    /// and the Add methods advance it.
    /// </summary>
    private int nItemIndex = 0;

    private List<GameObject> questObjList = new List<GameObject>();		//퀘스트 리스트

    private void OnDisable()
    {
        // Disabling the panel destroys the rows built by SetQuest, so showing it again needs a new
        // SetQuest call.
        ClearQuestData();
    }
	
	void ClearQuestData()
	{
        if ( null != questObjList )
        {
            for ( int i = 0; i < questObjList.Count; i++ )
            {
                if ( questObjList[ i ] != null )
                {
                    Destroy( questObjList[ i ] );
                }
            }
        }
	}

    public void SetQuest()
    {
        // Start stacking again from the first slot before building rows.
        nItemIndex = 0;

		for ( int i = 0; i < QuestManager.Instans.questData.Count; ++i )
		{
			// Null entries are skipped without taking a slot.
			if ( QuestManager.Instans.questData[ i ] != null )
			{
				// 퀘스트 아이템 만들기
                CreateQuestItem( QuestManager.Instans.questData[ i ].dwTargetIndex );
			}
		}
    }

    //퀘스트 아이템 만들기
    void CreateQuestItem( int index )
    {
        GameTableStruct.SCHEDULE_TABLE tblSchedule = null;

        // An index missing from the schedule table creates no row. So does a type that matches
        // none of the cases below.
        if ( Managers.table.m_tbl_Schedule.TryGetValue( index, out tblSchedule ) )
        {
            switch ( tblSchedule.bytype )
            {
                // Practice and after-school rows share one prefab and setup. Rest rows differ only
                // in prefab, while field rows use the NGFieldItem component.
                case (int)PMO.Monthly.MonthlyType.MONTHLY_TYPE_PRACTICE:
                case (int)PMO.Monthly.MonthlyType.MONTHLY_TYPE_AFTERSCHOOL:
                    CreateSchedulePrefab( index );
                	break;
                case (int)PMO.Monthly.MonthlyType.MONTHLY_TYPE_REST:
                    CreateRestPrefab( index );
                    break;
                case (int)PMO.Monthly.MonthlyType.MONTHLY_TYPE_FIELD:
                    CreateFieldPrefab( index );
                    break;
            }
        }
    }

    GameObject CreatePrefab( GameObject prefab )
    {
        GameObject obj = Instantiate( prefab ) as GameObject;

        obj.transform.parent = gameObject.transform;
        // The offset is added after parenting: 90 on x, and on y 15 minus 115 per earlier row. Row
        // 0 lands at +15 and row 2 at 15 - 230 = -215.
        obj.transform.position += new Vector3( 90, 15 + ( -115 * nItemIndex ), 0 );

        obj.SetActive( true );

        // A new row starts with its Disable and Count children hidden, when the prefab has them.
        Transform trfDisable = obj.transform.FindChild( "Disable" );

        if ( trfDisable != null )
            trfDisable.gameObject.SetActive( false );

        Transform trfCount = obj.transform.FindChild( "Count" );

        if ( trfCount != null )
        {
            trfCount.gameObject.SetActive( false );
        }

        return obj;
    }

    void AddScheduleItem( GameObject questObj, int index )
    {
        var item = questObj.GetComponent<NGScheduleItem>();

        if ( item != null )
        {
            item.SetData( index );
        }

        // The row is tracked even without an NGScheduleItem component, so OnDisable still destroys
        // it.
        questObjList.Add( questObj );
        ++nItemIndex;
    }

    void AddFieldItem( GameObject questObj, int index )
    {
        var item = questObj.GetComponent<NGFieldItem>();

        if ( item != null )
        {
            item.SetData( index );
            // Field rows are also switched to their enabled state after their data is set.
            item.FieldEnable( true );
        }

        questObjList.Add( questObj );
        ++nItemIndex;
    }

    //일정 만들기
    void CreateSchedulePrefab( int index )
    {
        // Nothing is built unless the monthly schedule UI and its prefab are both assigned.
        if ( UIManager.Inst.ngMonthlySchedule != null )
        {
            if ( UIManager.Inst.ngMonthlySchedule.schedulePrefab )
            {
                var questObj = CreatePrefab( UIManager.Inst.ngMonthlySchedule.schedulePrefab );

                if ( questObj )
                {
                    AddScheduleItem( questObj, index );
                }
            }
        }
    }

    //휴식
    void CreateRestPrefab( int index )
    {
        if ( UIManager.Inst.ngMonthlySchedule != null )
        {
            if ( UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab )
            {
                var questObj = CreatePrefab( UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab );

                if ( questObj )
                {
                    AddScheduleItem( questObj, index );
                }
            }
        }
    }

    //출진
    void CreateFieldPrefab( int index )
    {
        if ( UIManager.Inst.ngMonthlySchedule != null )
        {
            if ( UIManager.Inst.ngMonthlySchedule.scheduleFieldPrefab )
            {
                var questObj = CreatePrefab( UIManager.Inst.ngMonthlySchedule.scheduleFieldPrefab );

                if ( questObj )
                {
                    AddFieldItem( questObj, index );
                }
            }
        }
    }

    //해당하는 레벨 가져오기
    int GetFieldGrade( byte fieldType )
    {
        int level = 0;

        // Each field tier counts only once byMaxArea reaches its depth (1 to 4). For example,
        // FIELD_DEEP with byMaxArea 1 returns 0, and any other type also returns 0.
        switch ( fieldType )
        {
            case (byte)PMO.Place.Field.FIELD_NORMAL:
                if ( Managers.FamilyData.byMaxArea >= 1 )
                    level = Managers.FamilyData.byStage1;
                break;
            case (byte)PMO.Place.Field.FIELD_DEEP:
                if ( Managers.FamilyData.byMaxArea >= 2 )
                    level = Managers.FamilyData.byStage2;
                break;
            case (byte)PMO.Place.Field.FIELD_VERY_DEEP:
                if ( Managers.FamilyData.byMaxArea >= 3 )
                    level = Managers.FamilyData.byStage3;
                break;
            case (byte)PMO.Place.Field.FIELD_DEEPEST:
                if ( Managers.FamilyData.byMaxArea >= 4 )
                    level = Managers.FamilyData.byStage4;
                break;
        }

        return level;
    }
}
