/*
 * Animation row: an id and a name, filled by matching header names.
 */
using System;

namespace GameTableStruct
{
	// 애니메이션
	[Serializable]
	public class ANIMATION_TABLE
	{
		public uint	dwID;
		public string	szName;
	}
}
