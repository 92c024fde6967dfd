using System.Collections.Generic;

// 엔딩 순위 (byLast 1 이면 마지막 묶음)
public class revPck_EndingRank
{
	public byte byLast;
	/// <summary>
	/// byCount is a byte kept apart from the list, and nothing here keeps the two equal.
	/// </summary>
	public byte byCount;
	public List<EndingRank> listEndingRank = new List<EndingRank>();
}
