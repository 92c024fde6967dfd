/*
 * Wedding partner row: an id and a name, read from the Wedding text.
 */
using System;

namespace GameTableStruct
{
	// 결혼 상대
	[Serializable]
	public class WEDDING_TABLE
	{
		public uint	dwID;
		public string	szWeddingName;
	}
}
