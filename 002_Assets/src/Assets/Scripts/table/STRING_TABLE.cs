/*
 * String row; a blank szText cell loads as an empty string, not null.
 */
using System;

namespace GameTableStruct
{
	// 문자열
	[Serializable]
	public class STRING_TABLE
	{
		public uint	dwID;
		public string	szText;
	}
}
