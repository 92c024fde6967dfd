/*
 * An int count and a list of invite entries, each with account, family name, gender, grade and
 * preference bytes.
 */
using System.Collections.Generic;

// 나에게 온 친구 신청
public class revPck_FriendInviteList
{
	public int dwCount;
	public List<FriendInviteInfo> FriendInviteInfoList = new List<FriendInviteInfo>();

	public class FriendInviteInfo
	{
		public byte byAccountLen;
		public string strAccount;
		public byte byFamilyNameLen;
		public string strFamilyName;
		public byte gender;
		public byte familyGrade;
		public byte prefer;
	}
}
