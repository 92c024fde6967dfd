/// <summary>
/// Weekly score, a grade byte, and the days left before ranks refresh.
/// </summary>
public class revPck_RankMyScore
{
	public int dwWeeklyScore;
	public byte byGrade;
	public byte byRankRefreshRemainDay;
}
