using System;

namespace GameTableStruct
{
	// 게임 달력 (일자 인덱스 -> 날짜)
	[Serializable]
	public class CALENDAR_TABLE
	{
		public uint	dwID;
		public ushort	wYear;
		public byte	byMonth;
		public byte	byDay;
	}
}
