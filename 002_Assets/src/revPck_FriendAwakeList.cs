/*
 * A list of accounts, each with an int time; the count field is an int, not a byte.
 */
using System.Collections.Generic;

// 깨우기를 보낸 친구
public class revPck_FriendAwakeList
{
	public int dwCount;
	public List<AwakeInfo> listAwake = new List<AwakeInfo>();

	public class AwakeInfo
	{
		public byte byAccountLen;
		public string strAccount;
		public int dwTime;
	}
}
