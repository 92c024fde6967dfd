/*
 * Holds the friends found, each with account, name and URL strings, each string behind its own
 * length byte, plus sex and emblem bytes.
 */
using System.Collections.Generic;

// 근처(또는 이름으로 찾은) 친구
public class revPck_GpsLoad
{
	public int dwCount;
	public List<GpsFriend> GpsFriendList = new List<GpsFriend>();

	public class GpsFriend
	{
		public byte byAccountLen;
		public string szAccount;
		public byte byNameLen;
		public string szName;
		public byte byUrlLen;
		public string szUrl;
		public byte bySex;
		public byte byEmblem;
	}
}
