/*
 * Rows of order, rank, account, score, sex, grade, URL and family name, each string behind its
 * length byte.
 */
using System.Collections.Generic;

public class revPck_TotalRankUserInfo
{
	public int dwCount;
	public List<TotalRankInfo> TotalRankList = new List<TotalRankInfo>();

	public class TotalRankInfo
	{
		public int dwOrder;
		public int dwRank;
		public byte byAccountLen;
		public string szAccount;
		public int dwScore;
		public byte bySex;
		public byte byGrade;
		public byte byUrlLen;
		public string szUrl;
		public byte byFNameLen;
		public string szFName;
	}
}
