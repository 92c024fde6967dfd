/*
 * Pet upgrade row; probability and ruby count are bytes, and the upgrade money is a ushort up to
 * 65535.
 */
using System;

namespace GameTableStruct
{
	// 펫 강화
	[Serializable]
	public class PETUPGRADE_TABLE
	{
		public uint	dwID;
		public uint	dwPetID;
		public byte	bUpgradeValue;
		public byte	bUpgradeProbability;
		public string	sUpgradeString;
		public byte	bRubyCount;
		public ushort	wUpgradeMoney;
	}
}
