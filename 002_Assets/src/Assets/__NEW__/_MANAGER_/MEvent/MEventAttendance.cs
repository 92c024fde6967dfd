/*
 * Builds the attendance calendar panel. SetEvent arms the static flags and dates, and CheckActive
 * lets the panel open once. Show then rebuilds 25 day cells from the attendance gift table, stamps
 * the days before startDate.Day, animates the stamp for that day itself, and queues a reward
 * message. SetReword builds the reward text and stores it in strMessage, and funcMessageBox shows
 * it one second later through Invoke.
 */
using UnityEngine;
using System;

public class MEventAttendance : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares it. CheckActive clears it, so the panel opens at most once
	/// until something sets it back to true.
	/// </summary>
	public static bool eventFirst = true;
	public static bool eventActive;
	public static DateTime startDate;
	public static DateTime endDate;
	public UIGrid gridItem;
	public MEventAttendanceItem baseItem;
	string strMessage = string.Empty;
	
	public bool IsEnabled
	{
		get
		{
			return eventFirst && eventActive;
		}
	}
	
	/// <summary>
	/// Must run before Show can succeed, because IsEnabled needs eventActive. Show treats
	/// startDate.Day as the current attendance day.
	/// </summary>
	public static void SetEvent( DateTime _startDate, DateTime _endDate )
	{
		eventActive = true;
		startDate = _startDate;
		endDate = _endDate;
	}
	
	void Start()
	{
	}
	
	/// <summary>
	/// Returns true only when asked to show and IsEnabled holds. Any other call hides the panel and
	/// returns false.
	/// </summary>
	public bool CheckActive( bool bShow )
	{
		if(bShow)
		{
			if(IsEnabled)
			{
				gameObject.SetActive(true);
				eventFirst = false;
				return true;
			}
		}
		
		gameObject.SetActive(false);
		return false;
	}
	
	public bool Show( bool bShow )
	{
		if(false == CheckActive( bShow ))
		{
			return false;
		}
		
		// Walks backwards because destroying a child shifts the indices of later children.
		// Inactive children are left in place.
		for( int i = gridItem.transform.childCount - 1; i >= 0; i-- )
		{
			if(gridItem.transform.GetChild(i).gameObject.activeSelf)
			{
				DestroyImmediate( gridItem.transform.GetChild(i).gameObject );
			}
		}
		
		GameTableStruct.ATTEND_GIFT_TABLE tbl;
		MEventAttendanceItem tr;
		for( int i = 0; i < 25; i++ )
		{
			tr = (MEventAttendanceItem)Instantiate(baseItem);
			tr.gameObject.SetActive(true);
			tr.transform.parent = gridItem.transform;
			tr.labelDay.text = (i+1).ToString();
			
			// Random.Range with int arguments excludes the upper bound, so the tilt runs from -30
			// to 29 degrees.
			tr.spriteSuccess.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(-30, 30)));
			
			// Table keys are offset by two, so cell 0 (day 1) reads key 2. Rows with type 0 leave
			// the icon and name as cloned.
			if(Managers.table.m_tbl_AttendGift.TryGetValue(i+2, out tbl) && tbl.byCheckItemType != 0 )
			{
				tr.spriteItem.spriteName = tbl.dwCheckIcon.ToString();
				tr.labelName.text = tbl.sCheckExplanation;
			}
			
			// Example: with startDate.Day 5, cells 0 to 3 get a still stamp, cell 4 replays the
			// scale tween, and cells 5 to 24 get no stamp.
			if(i < startDate.Day-1)
			{
				tr.spriteSuccess.gameObject.SetActive(true);
				tr.tweenSuccessScale.enabled = false;
				tr.tweenSuccessAlpha.enabled = false;
			}
			else if(i == startDate.Day-1)
			{
				tr.spriteSuccess.gameObject.SetActive(true);
				tr.tweenSuccessScale.enabled = false;
				tr.tweenSuccessScale.ResetToBeginning();
				tr.tweenSuccessScale.Play();
			}
			else
			{
				tr.spriteSuccess.gameObject.SetActive(false);
			}
		}
		
		gridItem.repositionNow = true;
		
		// Key startDate.Day + 1 matches the cell offset, so day 5 reads key 6. A type 0 row falls
		// back to row 1, and a missing key queues no message.
		if(Managers.table.m_tbl_AttendGift.TryGetValue(startDate.Day+1, out tbl))
		{
			if(tbl.byCheckItemType != 0 )
			{
				SetReword(tbl.byCheckItemType, (int)tbl.dwItemIndex, tbl.dwCheckItemCount);
			}
			else
			{
				if(Managers.table.m_tbl_AttendGift.TryGetValue(1, out tbl))
				{
					SetReword(tbl.byCheckItemType, (int)tbl.dwItemIndex, tbl.dwCheckItemCount);
				}
				
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Types 1 to 4, 6 and 0 format the count directly, and type 5 adds the item name from the item
	/// table. Any other type, or a missing item, leaves the reward text empty.
	/// </summary>
	void SetReword( int byCheckItemType, int dwItemIndex, int dwCheckItemCount )
	{
		string sz = string.Empty;
		switch( byCheckItemType )
		{
		case 1: sz = string.Format("티아라{0}개", dwCheckItemCount ); break;
		case 2: sz = string.Format("{0}골드", dwCheckItemCount ); break;
		case 3: sz = string.Format("{0} {1}", Ability.GetAbilityString((int)dwItemIndex), dwCheckItemCount); break;
		case 4: sz = string.Format("가문 경험치 {0}", dwCheckItemCount); break;
		case 5:
			GameTableStruct.ITEM_TABLE tbl;
			if(Managers.table.m_tbl_Item.TryGetValue(dwItemIndex, out tbl))
			{
				sz = string.Format("{0} {1}개", tbl.szName,dwCheckItemCount);
			}
			break;
		case 6: case 0: sz = string.Format("루비 {0}개", dwCheckItemCount); break;
		}
		
		strMessage = string.Format("{0}일 출석체크 완료!\n{1}가 지급 되었습니다.",startDate.Day, sz);
		// Invoke calls the method by name, so renaming funcMessageBox breaks the delayed message.
		Invoke("funcMessageBox", 1f);
	}
	
	void funcMessageBox()
	{
		NGMessageBox.Inst.Open(string.Empty, strMessage, NGMessageBox.eMessageBoxType.okey, null);
	}
	
}
