/*
 * Roulette reward row: a reward type, id, count and name, plus a bDolimID byte.
 */
using System;

namespace GameTableStruct
{
	// 룰렛 보상
	[Serializable]
	public class RULLET_TABLE
	{
		public uint	dwID;
		public byte	bDolimID;
		public byte	bDlRewardType;
		public uint	dDlReward;
		public uint	dDlRewardCount;
		public string	sDlRewardName;
	}
}
