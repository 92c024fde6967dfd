/*
 * Ending row; EGroup must appear in the header under exactly this name, because the lookup is
 * case-sensitive.
 */
using System;

namespace GameTableStruct
{
	// 엔딩 (직업)
	[Serializable]
	public class PMO_ENDING_TABLE
	{
		public ushort	wEndIndex;
		public string	szName;
		public byte	EGroup;
		public byte	bEndingGradeType;
		public byte	bJobRank;
		public byte	bJobType;
		public string	szEl;
	}
}
