/*
 * Drop item row holding up to thirty item indexes, nItemIndex1 to nItemIndex30. Load fills only
 * the columns named in the header, so a blank cell or a missing column leaves that index at 0.
 */
using System;

namespace GameTableStruct
{
	// 드롭 아이템 묶음
	[Serializable]
	public class DROPITEM_TABLE
	{
		public uint	dwID;
		public uint	nItemIndex1;
		public uint	nItemIndex2;
		public uint	nItemIndex3;
		public uint	nItemIndex4;
		public uint	nItemIndex5;
		public uint	nItemIndex6;
		public uint	nItemIndex7;
		public uint	nItemIndex8;
		public uint	nItemIndex9;
		public uint	nItemIndex10;
		public uint	nItemIndex11;
		public uint	nItemIndex12;
		public uint	nItemIndex13;
		public uint	nItemIndex14;
		public uint	nItemIndex15;
		public uint	nItemIndex16;
		public uint	nItemIndex17;
		public uint	nItemIndex18;
		public uint	nItemIndex19;
		public uint	nItemIndex20;
		public uint	nItemIndex21;
		public uint	nItemIndex22;
		public uint	nItemIndex23;
		public uint	nItemIndex24;
		public uint	nItemIndex25;
		public uint	nItemIndex26;
		public uint	nItemIndex27;
		public uint	nItemIndex28;
		public uint	nItemIndex29;
		public uint	nItemIndex30;
	}
}
