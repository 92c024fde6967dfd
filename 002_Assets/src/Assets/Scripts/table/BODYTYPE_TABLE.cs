/*
 * Body type row; ITEM_TABLE.BodyName shows the szName of the row keyed by bReqBody.
 */
using System;

namespace GameTableStruct
{
	// 체형 (키 구간별 몸무게)
	[Serializable]
	public class BODYTYPE_TABLE
	{
		public ushort	wID;
		public string	szName;
		public ushort	wMinHeight;
		public ushort	wMaxHeight;
		public int	nMinWeight;
		public int	nMaxWeight;
	}
}
