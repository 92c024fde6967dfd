/*
 * Ranking for one selected event: technique, art and final scores kept for each sid in a list.
 */
using System.Collections.Generic;

public class revPck_FestivalRank
{
	public byte bySelEvent;
	public byte byCount;
	public List<FestivalRank> festivalRankList = new List<FestivalRank>();

	public class FestivalRank
	{
		public int dwSid;
		public int nTechniqueScore;
		public int nArtScore;
		public int nFinalScore;
	}
}
