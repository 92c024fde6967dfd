using System.Collections.Generic;

// 내 방에 초대된 딸들
public class revPck_InviteDaughterList
{
	/// <summary>
	/// byCount is a byte kept apart from InviteList, so it counts at most 255.
	/// </summary>
	public byte byCount;
	public List<InviteDaughterInfo> InviteList = new List<InviteDaughterInfo>();
}
