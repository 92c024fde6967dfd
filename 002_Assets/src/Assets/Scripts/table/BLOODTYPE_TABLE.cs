/*
 * Blood type row: an id and comment text, filled by header name.
 */
using System;

namespace GameTableStruct
{
	// 혈액형 멘트
	[Serializable]
	public class BLOODTYPE_TABLE
	{
		public uint	dwID;
		public string	szMent;
	}
}
