/*
 * An int count and a list of friend entries, each with account, family name, status bytes, scores
 * and two daughter names.
 */
using System.Collections.Generic;

// 친구 목록
public class revPck_FriendList
{
	public int dwCount;
	public List<FriendInfo> FriendInfoList = new List<FriendInfo>();

	public class FriendInfo
	{
		public byte byAccountLen;
		public string strAccount;
		public byte byFamilyNameLen;
		public string strFamilyName;
		public byte friendType;
		public byte gender;
		public byte familyGrade;
		public byte tiaraFlag;
		public byte amblem;
		public byte byLoginState;
		/// <summary>
		/// Weekly score, last play time and both game scores are int values.
		/// </summary>
		public int weeklyScore;
		public int dwLastPlayTime;
		public int dwKFGame1_Score;
		public int dwKFGame2_Score;
		/// <summary>
		/// Each daughter name follows its own length byte.
		/// </summary>
		public byte byKFGame1NameLen;
		public string strKFGame1DaughterName;
		public byte byKFGame2NameLen;
		public string strKFGame2DaughterName;
	}
}
