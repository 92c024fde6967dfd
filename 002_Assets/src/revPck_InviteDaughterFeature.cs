/*
 * A byte count, which can express at most 255, precedes the entries.
 */
using System.Collections.Generic;

// 초대된 딸들의 모습
public class revPck_InviteDaughterFeature
{
	public byte byCount;
	public List<InviteDaughterFeature> InviteList = new List<InviteDaughterFeature>();
}
