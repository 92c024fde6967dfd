/*
 * Festival total ranking rows, each with real rank, score, account, family and child names behind
 * their length bytes, and a preference byte.
 */
using System.Collections.Generic;

// 킹덤 페스티벌 종합 순위 (이번/지난)
public class revPck_KFGameTotalRank
{
	public int dwCount;
	public List<KFTotalRanking> KFTotalRankingList = new List<KFTotalRanking>();

	public class KFTotalRanking
	{
		public int dwRealRank;
		public int dwScore;
		public byte byAccountLen;
		public string strAccount;
		public byte byFamilyNameLen;
		public string strFamilyName;
		public byte byChildNameLen;
		public string strChildName;
		public byte byPrefer;
	}
}
