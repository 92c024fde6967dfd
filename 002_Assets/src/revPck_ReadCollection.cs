using System.Collections.Generic;

// 엔딩 수집 (직업 컬렉션)
public class revPck_ReadCollection
{
	/// <summary>
	/// dwCount is kept apart from listCollection, and nothing here keeps them equal.
	/// </summary>
	public int dwCount;
	public List<CollectionItem> listCollection = new List<CollectionItem>();
}
