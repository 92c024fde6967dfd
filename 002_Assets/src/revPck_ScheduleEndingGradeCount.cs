// 엔딩 등급별 횟수와 최고 엔딩
public class revPck_ScheduleEndingGradeCount
{
	public int dwBounsStat;
	/// <summary>
	/// Counts of endings reached at each grade, S through D.
	/// </summary>
	public short wCountS;
	public short wCountA;
	public short wCountB;
	public short wCountC;
	public short wCountD;
	/// <summary>
	/// The grade, index and score of a single ending.
	/// </summary>
	public byte byEndingGrade;
	public int dwEndingIndex;
	public int dwScore;
}
