/*
 * Field event area row: a zone, two event types, and X and Z bounds as floats.
 */
using System;

namespace GameTableStruct
{
	// 필드 이벤트 영역
	[Serializable]
	public class EVENTS_TABLE
	{
		public uint	dwID;
		public ushort	wZoneID;
		public uint	dwEventType1;
		public uint	dwEventType2;
		public float	fMinX;
		public float	fMaxX;
		public float	fMinZ;
		public float	fMaxZ;
	}
}
