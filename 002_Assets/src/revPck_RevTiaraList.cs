/*
 * Each TiaraInfo holds the sender's account, its length byte, and a time; revPck_ResSendTiaraList
 * reuses it.
 */
using System.Collections.Generic;

// 받은 티아라
public class revPck_RevTiaraList
{
	public int dwCount;
	public List<TiaraInfo> RevTiaraList = new List<TiaraInfo>();

	public class TiaraInfo
	{
		public byte bySenderAccountLen;
		public string strSenderAccount;
		public int dwTime;
	}
}
