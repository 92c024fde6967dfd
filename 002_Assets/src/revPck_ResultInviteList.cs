/*
 * Each InviteInfo entry holds just an account string and its length byte.
 */
using System.Collections.Generic;

// 초대 메시지를 보낸 친구
public class revPck_ResultInviteList
{
	public int dwCount;
	public List<InviteInfo> InviteList = new List<InviteInfo>();

	public class InviteInfo
	{
		public byte byAccountLen;
		public string szAccount;
	}
}
