/*
 * A match count and a list of entries, each an sid and a dead flag.
 */
using System.Collections.Generic;

public class revPck_FestivalMatchList
{
	public byte byCount;
	public List<FestivalMatch> festivalMatchList = new List<FestivalMatch>();

	public class FestivalMatch
	{
		public int dwSid;
		public byte byDead;
	}
}
