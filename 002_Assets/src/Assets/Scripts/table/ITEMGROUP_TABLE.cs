/*
 * Item group row: ten item ids, each with a byte count. The header must spell these field names
 * exactly as they stand, dGropuItem included, or the column is ignored. A count above 255 throws
 * during load.
 */
using System;

namespace GameTableStruct
{
	// 아이템 묶음 (패키지)
	[Serializable]
	public class ITEMGROUP_TABLE
	{
		public uint	dwID;
		public uint	dGropuItem01;
		public byte	bGroupItemCount01;
		public uint	dGropuItem02;
		public byte	bGroupItemCount02;
		public uint	dGropuItem03;
		public byte	bGroupItemCount03;
		public uint	dGropuItem04;
		public byte	bGroupItemCount04;
		public uint	dGropuItem05;
		public byte	bGroupItemCount05;
		public uint	dGropuItem06;
		public byte	bGroupItemCount06;
		public uint	dGropuItem07;
		public byte	bGroupItemCount07;
		public uint	dGropuItem08;
		public byte	bGroupItemCount08;
		public uint	dGropuItem09;
		public byte	bGroupItemCount09;
		public uint	dGropuItem10;
		public byte	bGroupItemCount10;
	}
}
