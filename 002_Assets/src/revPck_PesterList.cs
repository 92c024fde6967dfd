/*
 * Each entry gives a friend's account, behind its length byte, and a type byte.
 */
using System.Collections.Generic;

// 조르기를 보낸 친구
public class revPck_PesterList
{
	public int dwCount;
	public List<PesterInfo> PesterList = new List<PesterInfo>();

	public class PesterInfo
	{
		public byte byAccountLen;
		public string szAccount;
		public byte byType;
	}
}
