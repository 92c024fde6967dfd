/*
 * Preference row; dwIndex is an ordinary field, while the dictionary key comes from the first
 * cell.
 */
using System;

namespace GameTableStruct
{
	// 취향 (엠블럼)
	[Serializable]
	public class PREFER_TABLE
	{
		public uint	dwIndex;
		public string	szName;
		public string	szExplain;
		public string	szIcon;
		public string	szTexture;
		public byte	bySex;
		public byte	bySubIndex;
	}
}
