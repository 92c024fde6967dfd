/*
 * Normal event row with three reward triples of type, id and count: dERType, dEReword and dERCount
 * 1 to 3.
 */
using System;

namespace GameTableStruct
{
	// 일반 이벤트 (보상 3개)
	[Serializable]
	public class NORMALEVENT_TABLE
	{
		public uint	dwID;
		public string	szEventName;
		public string	szEInfo;
		public byte	bEventType1;
		public byte	bEventType2;
		public ushort	wEventCount;
		public uint	dERType1;
		public uint	dEReword1;
		public uint	dERCount1;
		public uint	dERType2;
		public uint	dEReword2;
		public uint	dERCount2;
		public uint	dERType3;
		public uint	dEReword3;
		public uint	dERCount3;
	}
}
