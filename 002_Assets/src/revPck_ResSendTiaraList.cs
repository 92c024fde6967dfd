/*
 * Reuses revPck_RevTiaraList.TiaraInfo, so sent entries share its sender-account and time layout.
 */
using System.Collections.Generic;

// 보낸 티아라
public class revPck_ResSendTiaraList
{
	public int dwCount;
	public List<revPck_RevTiaraList.TiaraInfo> SendTiaraList = new List<revPck_RevTiaraList.TiaraInfo>();
}
