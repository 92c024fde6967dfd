/*
 * NPC or monster row; fHeight is a float parsed with invariant culture, and blank strings load as
 * empty.
 */
using System;

namespace GameTableStruct
{
	// NPC, 몬스터
	[Serializable]
	public class NPCMOB_TABLE
	{
		public ushort	wID;
		public string	szName;
		public string	szModelName;
		public string	szFace;
		public float	fHeight;
		public ushort	wDlgType;
		public byte	bBossType;
		public byte	bBodyType;
	}
}
