/*
 * Attendance gift row; dwCheckItemCount is an int, so a negative count still loads.
 */
using System;

namespace GameTableStruct
{
	// 출석 선물 (일차별)
	[Serializable]
	public class ATTEND_GIFT_TABLE
	{
		public uint	dwID;
		public byte	byCheckItemType;
		public uint	dwItemIndex;
		public int	dwCheckItemCount;
		public uint	dwCheckIcon;
		public string	sCheckExplanation;
	}
}
