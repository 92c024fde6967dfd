/*
 * Warp row: an id and a go-home type byte.
 */
using System;

namespace GameTableStruct
{
	// 워프
	[Serializable]
	public class WARP_TABLE
	{
		public uint	dwID;
		public byte	byGoHomeType;
	}
}
