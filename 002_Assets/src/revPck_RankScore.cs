/*
 * Each friend row carries an account behind its length byte, weekly and accrued scores, sex, grade
 * and a tiara flag.
 */
using System.Collections.Generic;

// 친구들의 주간 점수
public class revPck_RankScore
{
	public int dwCount;
	public List<RankScore> RankScoreList = new List<RankScore>();

	public class RankScore
	{
		public byte byAccountLen;
		public string szAccount;
		public int dwWeeklyScore;
		public int dwAccrueScore;
		public byte bySex;
		public byte byGrade;
		public byte byTiaraFlag;
	}
}
