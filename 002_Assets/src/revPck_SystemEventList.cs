/*
 * Each entry gives an event index and its start and end dates, with years as shorts and months and
 * days as bytes.
 */
using System.Collections.Generic;

// 진행 중인 이벤트와 기간
public class revPck_SystemEventList
{
	public int dwCount;
	public List<SystemEventDate> systemEventInfoDate = new List<SystemEventDate>();

	public class SystemEventDate
	{
		public int dwIndex;
		public short startYear;
		public byte startMonth;
		public byte startDay;
		public short endYear;
		public byte endMonth;
		public byte endDay;
	}
}
