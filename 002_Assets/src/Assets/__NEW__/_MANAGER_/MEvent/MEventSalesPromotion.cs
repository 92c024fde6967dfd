/*
 * Sales promotion panel. SetEvent stores the dates and the table row. CheckActive opens the panel
 * once per arming, only when the stored day count is above zero, and records the current time as
 * the new last time. Show fills an expiry range and three reward slots from the item that the row
 * references. OnShop and OnClose hide the panel, and OnShop then opens the shop popup.
 */
using UnityEngine;
using System;

public class MEventSalesPromotion : MonoBehaviour
{
	public static bool eventFirst = true;
	public static bool eventActive;
	public static DateTime startDate;
	public static DateTime endDate;
	/// <summary>
	/// SetEvent sets this row, and Show reads its dEReword1 as an item table key, so SetEvent must
	/// run first.
	/// </summary>
	public static GameTableStruct.NORMALEVENT_TABLE tbl;
	
	public UILabel labelExpiry;
	public UILabel labelMessage;
	
	public UISprite[] spriteItem = new UISprite[3];
	public UILabel[] labelCount = new UILabel[3];
	
	public bool IsEnabled
	{
		get
		{
			return eventFirst && eventActive;
		}
	}
	
	public static void SetEvent( DateTime _startDate, DateTime _endDate, GameTableStruct.NORMALEVENT_TABLE _tbl )
	{
		eventActive = true;
		startDate = _startDate;
		endDate = _endDate;
		tbl = _tbl;
	}
	
	void Start()
	{
	}
	
	public bool CheckActive( bool bShow )
	{
		if(bShow)
		{
			DateTime date;
			int day = UICommon.GetDay("PMMSalesPromotion_lastTime", out date);
			
			// day comes from the last stored show time, and a new time is saved only when the
			// panel actually opens.
			if(IsEnabled && day > 0)
			{
				UICommon.SetDay("PMMSalesPromotion_lastTime", DateTime.Now);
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

		// The cast truncates, so a start and end less than a minute apart count as equal and give
		// an empty expiry label.
		if((long)(startDate - endDate).TotalMinutes != 0)
		{
			// The end date drops the parts it shares with the start. The same year and month with
			// a different day prints only the end's day and time, and a same-day range prints only
			// the end's time.
			if(startDate.Year != endDate.Year)
			{
				labelExpiry.text = string.Format("{0} ~ {1}까지", startDate.ToString("yyyy.MM.dd HH:mm"), endDate.ToString("yyyy.MM.dd HH:mm"));
			}
			else if(startDate.Month != endDate.Month)
			{
				labelExpiry.text = string.Format("{0} ~ {1}까지", startDate.ToString("yyyy.MM.dd HH:mm"), endDate.ToString("MM.dd HH:mm"));
			}
			else if(startDate.Day != endDate.Day)
			{
				labelExpiry.text = string.Format("{0} ~ {1}까지", startDate.ToString("yyyy.MM.dd HH:mm"), endDate.ToString("dd HH:mm"));
			}
			else
			{
				labelExpiry.text = string.Format("{0} ~ {1}까지", startDate.ToString("yyyy.MM.dd HH:mm"), endDate.ToString("HH:mm"));
			}
		}
		else
		{
			labelExpiry.text = string.Empty;
		}
		
		GameTableStruct.ITEM_TABLE tblItem;
		// A missing item leaves the slots and the message as they were.
		if(Managers.table.m_tbl_Item.TryGetValue((int)tbl.dEReword1, out tblItem))
		{
			spriteItem[0].spriteName = tblItem.dwIconNumber.ToString();
			spriteItem[1].spriteName = tblItem.dwIconNumber.ToString();
			spriteItem[2].spriteName = tblItem.dwIconNumber.ToString();
			
			labelCount[0].text = tblItem.dwSupplyCount.ToString();
			labelCount[1].text = tblItem.dwSupplyCount.ToString();
			// The third slot shows double the supply count, so a count of 10 shows 10, 10 and 20.
			labelCount[2].text = (tblItem.dwSupplyCount*2).ToString();
			
			labelMessage.text = string.Format("{0} {1}개 구매시 추가 {1} 지급!", tblItem.szName, tblItem.dwSupplyCount); 
		}
		
		return true;
	}
	
	public void OnShop()
	{
		bool r = Show(false);
		UIManager.Inst.LoadShopPopup(true);
	}
	
	public void OnClose()
	{
		bool r = Show(false);
	}
}
