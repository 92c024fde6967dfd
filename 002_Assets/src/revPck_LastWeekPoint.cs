/*
 * Each entry pairs an account string, behind its length byte, with a point total.
 */
using System.Collections.Generic;

// 지난 주 점수
public class revPck_LastWeekPoint
{
	public int dwCount;
	public List<LastPoint> LastPointList = new List<LastPoint>();

	public class LastPoint
	{
		public byte byAccountLen;
		public string szAccount;
		public int dwPoint;
	}
}
