/*
 * Pet option row: a name, a string type, eight option strings and twelve type and value pairs.
 * Every pair field is a byte, so a cell outside 0 to 255, a negative one included, throws during
 * load. Blank string cells read as empty.
 */
using System;

namespace GameTableStruct
{
	// 펫 옵션
	[Serializable]
	public class PETOPTION_TABLE
	{
		public uint	dwID;
		public string	szOptionName;
		public byte	bStringType;
		public string	szOptionString01;
		public string	szOptionString02;
		public string	szOptionString03;
		public string	szOptionString04;
		public string	szOptionString05;
		public string	szOptionString06;
		public string	szOptionString07;
		public string	szOptionString08;
		public byte	bAOptionType01;
		public byte	bAOptionValue01;
		public byte	bAOptionType02;
		public byte	bAOptionValue02;
		public byte	bAOptionType03;
		public byte	bAOptionValue03;
		public byte	bAOptionType04;
		public byte	bAOptionValue04;
		public byte	bAOptionType05;
		public byte	bAOptionValue05;
		public byte	bAOptionType06;
		public byte	bAOptionValue06;
		public byte	bAOptionType07;
		public byte	bAOptionValue07;
		public byte	bAOptionType08;
		public byte	bAOptionValue08;
		public byte	bAOptionType09;
		public byte	bAOptionValue09;
		public byte	bAOptionType10;
		public byte	bAOptionValue10;
		public byte	bAOptionType11;
		public byte	bAOptionValue11;
		public byte	bAOptionType12;
		public byte	bAOptionValue12;
	}
}
