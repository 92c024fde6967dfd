// 내 총합 랭킹과 킹덤 페스티벌 기록
public class revPck_TotalRankMyinfo
{
	public int dwOrder;
	public int dwRank;
	public int dwKFOrder;
	public int dwKFRank;
	/// <summary>
	/// Two festival game scores, each with a daughter name and its length byte.
	/// </summary>
	public int dwKFGame1_Score;
	public int dwKFGame2_Score;
	public byte byKFGame1NameLen;
	public string strKFGame1DaughterName;
	public byte byKFGame2NameLen;
	public string strKFGame2DaughterName;
	/// <summary>
	/// The festival total rank and last ranks follow.
	/// </summary>
	public int dwKFTotalRank;
	public int dwKFLastRankIndex;
	public int dwKFLastRank;
}
