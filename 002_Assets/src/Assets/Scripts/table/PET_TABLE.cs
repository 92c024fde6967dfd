/*
 * Serializable pet table row for one pet at one level; Grade numbers its ranks from 1 to 7, with
 * no zero.
 */
using System;

namespace GameTableStruct
{
	// 펫 (레벨별)
	[Serializable]
	public class PET_TABLE
	{
		// 펫 등급
		public enum Grade : byte { Normal = 1, Rare = 2, Hero = 3, Dignity = 4, Legend = 5, Myth = 6, Epic = 7 }

		public uint		dwID;
		public uint		dwPetID;
		public byte		bPetLv;
		public ushort	wBasicOptionType1;
		public uint		dPetMoveType;
		public string	sPetTouchOgg;
	}
}
