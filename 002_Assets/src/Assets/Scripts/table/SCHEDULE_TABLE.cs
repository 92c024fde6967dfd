/*
 * Schedule row: a cost, two required ability and value pairs, six ability and max value pairs,
 * then the reward fields. The max values are ints, so negative cells load. The ushort and byte
 * fields reject negatives and throw.
 */
using System;

namespace GameTableStruct
{
	// 스케줄 (교육, 아르바이트, 휴식 ...)
	[Serializable]
	public class SCHEDULE_TABLE
	{
		public uint	dwID;
		public string	szName;
		public string	szIcon;
		public byte	bytype;
		public byte	byclass;
		public ushort	wcost;
		public byte	byreqability1;
		public ushort	wreqvalue1;
		public byte	byreqability2;
		public ushort	wreqvalue2;
		public byte	byability1;
		public int	nmaxvalue1;
		public byte	byability2;
		public int	nmaxvalue2;
		public byte	byability3;
		public int	nmaxvalue3;
		public byte	byability4;
		public int	nmaxvalue4;
		public byte	byability5;
		public int	nmaxvalue5;
		public byte	byability6;
		public int	nmaxvalue6;
		public byte	bygoldg;
		public ushort	woncereward;
		public ushort	wsuccesssize;
		public uint	dwaminig;
		public ushort	wagetsize;
		public uint	dwbminig;
		public ushort	wbgetsize;
		public uint	dwforceofspirit;
		public ushort	wcgetsize;
	}
}
