/*
 * Buff row: an id, a type byte, an icon name and the icon's explanation.
 */
using System;

namespace GameTableStruct
{
	// 버프
	[Serializable]
	public class BUFF_TABLE
	{
		public uint	dwID;
		public byte	bBuffType;
		public string	szBuffIcon;
		public string	szBuffIconExplan;
	}
}
