/*
 * Star sign row: a name, a comment, and two month and day byte pairs.
 */
using System;

namespace GameTableStruct
{
	// 별자리
	[Serializable]
	public class CREATE_STARSIGN_TABLE
	{
		public uint	dwID;
		public string	szStarName;
		public byte	bMonth01;
		public byte	bDay01;
		public byte	bMonth02;
		public byte	bDay02;
		public string	szMent;
	}
}
