/*
 * Pet compose row: two pet ids and a money value.
 */
using System;

namespace GameTableStruct
{
	// 펫 합성
	[Serializable]
	public class PETCOMPOSE_TABLE
	{
		public uint	dwID;
		public uint	dcomposepet1;
		public uint	dcomposepet2;
		public uint	dcomposemoney;
	}
}
