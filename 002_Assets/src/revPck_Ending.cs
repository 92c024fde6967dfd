// 엔딩 점수
public class revPck_Ending
{
	/// <summary>
	/// Ending and wedding ids are short values; all scores are int.
	/// </summary>
	public short wEndingId;
	public short wWeddingId;
	public int nBasicScore;
	public int nWeddingScore;
	public int nJobScore;
	public int nSuccessScore;
	public int nTotalScore;
	public int nFirstEndingScore;
	public int nDaughterScore;
	public int nItemScore;
	/// <summary>
	/// Holds 18 detail scores, allocated when the object is created.
	/// </summary>
	public int[] DetailScore = new int[18];
}
