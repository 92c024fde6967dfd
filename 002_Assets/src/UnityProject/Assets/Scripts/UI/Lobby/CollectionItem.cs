using System;

// 엔딩 도감 수집 정보 (revPck_ReadCollection.listCollection 항목)
public class CollectionItem
{
	public int dwEndingIndex;
	public byte byNameLen;
	public string szName;
}
