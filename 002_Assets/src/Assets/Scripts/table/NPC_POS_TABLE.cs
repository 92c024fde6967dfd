/*
 * NPC placement row: NPC and zone ids, a scene name, a position, a direction, a scale and a mob
 * type.
 */
using System;

namespace GameTableStruct
{
	// NPC, 몬스터 배치
	[Serializable]
	public class NPC_POS_TABLE
	{
		public ushort	wID;
		public ushort	wNPCID;
		public ushort	wZoneID;
		public string	szScene;
		public float	fX;
		public float	fY;
		public float	fZ;
		public ushort	wDirection;
		public float	fScale;
		public byte	bMOBType;
	}
}
