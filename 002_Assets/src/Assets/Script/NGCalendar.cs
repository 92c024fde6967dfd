/*
 * Builds one day object for each day of the child's current month and spreads up to three
 * schedules across it in consecutive slots. Refresh recomputes each schedule's start day and
 * length from its position in the list and paints the icon on each day. InitCalendar must run
 * first so the month length and day objects exist. SetSchedule and CookNomoneyEvent change the
 * list and then refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 월간 스케줄 달력: 최대 3개의 스케줄을 한 달에 나누어 배치
public class NGCalendar : MonoBehaviour
{
	public class CalendarSchedule
	{
		public int nIndex;
		public string szIcon;
		public int nStartDay;
		public int nDays;
	}

	public const int MAX_SCHEDULE = 3;

	public UILabel uiLabelMonth;
	public GameObject uiDayPrefab;
	public bool bConfirmMode;

	public List<CalendarSchedule> listSchedule = new List<CalendarSchedule>();
	List<GameObject> listDayObj = new List<GameObject>();
	int nMonthDays = 30;

	public void InitCalendar()
	{
		DateTime date = Managers.FamilyData.child.curDate;
		nMonthDays = DateTime.DaysInMonth(date.Year, date.Month);
		if (uiLabelMonth != null)
			uiLabelMonth.text = string.Format("{0}/{1}", date.Year, date.Month);
		ClearAllDayObjects();
		if (uiDayPrefab == null)
			return;
		for (int day = 1; day <= nMonthDays; day++)
		{
			GameObject go = Instantiate(uiDayPrefab) as GameObject;
			go.transform.parent = transform;
			go.name = "Day" + day;
			go.SetActive(true);
			UILabel label = go.GetComponentInChildren<UILabel>();
			if (label != null)
				label.text = day.ToString();
			listDayObj.Add(go);
		}
		Refresh();
	}

	// 다음 스케줄이 차지할 일수 (한 달을 3등분, 마지막은 나머지)
	public int GetScheduleDays()
	{
		// The count is capped at the last slot, so once the calendar is full the next schedule is
		// sized like the last one.
		int slot = Mathf.Min(listSchedule.Count, MAX_SCHEDULE - 1);
		return GetSlotDays(slot);
	}

	int GetSlotDays(int slot)
	{
		int days = nMonthDays / MAX_SCHEDULE;
		// For 31 days, 31 / 3 = 10, so the slots are 10, 10 and 31 - 20 = 11.
		return slot == MAX_SCHEDULE - 1 ? nMonthDays - days * (MAX_SCHEDULE - 1) : days;
	}

	public void SetSchedule(int index, string szIcon)
	{
		if (bConfirmMode || index == 0)	// 표에 없는 스케줄의 빈 카드
			return;
		// When the calendar is full the last schedule is replaced, and the earlier ones keep their
		// slots.
		if (listSchedule.Count >= MAX_SCHEDULE)
			listSchedule.RemoveAt(MAX_SCHEDULE - 1);
		CalendarSchedule sch = new CalendarSchedule();
		sch.nIndex = index;
		sch.szIcon = szIcon;
		listSchedule.Add(sch);
		Refresh();
	}

	// 돈벌레(요리) 스케줄을 첫 칸에 넣는다
	public void CookNomoneyEvent()
	{
		CalendarSchedule sch = new CalendarSchedule();
		sch.nIndex = NGMonthlySchedule.COOK_NOMONEY_INDEX;
		sch.szIcon = string.Empty;
		// Inserting at the front moves the others back one slot; whichever one is pushed past the
		// third slot is dropped. Its empty icon leaves its days blank.
		listSchedule.Insert(0, sch);
		if (listSchedule.Count > MAX_SCHEDULE)
			listSchedule.RemoveAt(MAX_SCHEDULE);
		Refresh();
	}

	void Refresh()
	{
		int start = 1;
		for (int i = 0; i < listSchedule.Count; i++)
		{
			listSchedule[i].nStartDay = start;
			listSchedule[i].nDays = GetSlotDays(i);
			start += listSchedule[i].nDays;
		}
		for (int d = 0; d < listDayObj.Count; d++)
		{
			UISprite icon = listDayObj[d].GetComponentInChildren<UISprite>();
			if (icon == null)
				continue;
			icon.spriteName = string.Empty;
			foreach (CalendarSchedule sch in listSchedule)
			{
				// Day objects are zero-based while nStartDay is one-based, hence d + 1.
				if (d + 1 >= sch.nStartDay && d + 1 < sch.nStartDay + sch.nDays)
					icon.spriteName = sch.szIcon;
			}
		}
	}

	public void ClearAllSchedule()
	{
		listSchedule.Clear();
		Refresh();
	}

	public void ClearAllDayObjects()
	{
		// Day objects are destroyed and the list emptied, but the schedule list is kept.
		foreach (GameObject go in listDayObj)
			Destroy(go);
		listDayObj.Clear();
	}
}
