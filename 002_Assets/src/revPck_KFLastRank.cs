/*
 * Holds KFLastRanking rows; dwCount is an int, unlike the byte counts elsewhere.
 */
using System.Collections.Generic;

public class revPck_KFLastRank
{
	public int dwCount;
	public List<KFLastRanking> KFLastRankingList = new List<KFLastRanking>();
}
