/*
 * Furniture info position row; ITEM_TABLE.TypeName reads its szName using a slot byte as the key.
 */
using System;

namespace GameTableStruct
{
	// 가구 정보 위치 (도우미)
	[Serializable]
	public class FURNITUREINFOPOS_TABLE
	{
		public uint	dwID;
		public string	szName;
		public float	fX;
		public float	fY;
		public float	fZ;
		public float	fScale;
		public byte	byFamilyRank;
		public byte	byHelpOut;
		public string	szHelpOutIcon;
		public string	szHelpOutEffect;
	}
}
