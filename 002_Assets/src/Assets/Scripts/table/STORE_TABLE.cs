/*
 * Store row: an item index, a tab type byte and an item count.
 */
using System;

namespace GameTableStruct
{
	// 상점 진열
	[Serializable]
	public class STORE_TABLE
	{
		public uint	dwID;
		public uint	dwItemIndex;
		public byte	bItemTapType;
		public uint	dwItemCount;
	}
}
