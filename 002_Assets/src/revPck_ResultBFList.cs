using System.Collections.Generic;

// 베스트 프렌드: strSAccount 가 strRAccount 를 지목
public class revPck_ResultBFList
{
	/// <summary>
	/// dwCount is kept apart from BFList, and nothing here keeps them equal.
	/// </summary>
	public int dwCount;
	public List<BFInfo> BFList = new List<BFInfo>();

	public class BFInfo
	{
		public byte bySAccountLen;
		public string strSAccount;
		public byte byRAccountLen;
		public string strRAccount;
	}
}
