/*
 * Each helper carries fname behind its length byte fnamelen, plus a time value.
 */
using System.Collections.Generic;

// 스케줄을 도와준 친구
public class revPck_SchedlueFriendHelpList
{
	public int dwCount;
	public List<FriendInfo> helpFriendList = new List<FriendInfo>();

	public class FriendInfo
	{
		public byte fnamelen;
		public string fname;
		public int dwTime;
	}
}
