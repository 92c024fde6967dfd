/*
 * Ending ability row: a name, a job type byte, 25 byte ability slots from bAbilityType01 to
 * bAbilityType25, and 25 ushort values from wStamina to wPersonality. Load fills a field only when
 * its name is in the header, so a missing column reads as 0. Each byte cell must be 0 to 255 and
 * each ushort cell 0 to 65535, or the conversion throws and loading stops.
 */
using System;

namespace GameTableStruct
{
	// 엔딩 목표 능력치
	[Serializable]
	public class ENDINGABILITY_TABLE
	{
		public uint	dwID;
		public string	szName;
		public byte	bJobType;
		public byte	bAbilityType01;
		public byte	bAbilityType02;
		public byte	bAbilityType03;
		public byte	bAbilityType04;
		public byte	bAbilityType05;
		public byte	bAbilityType06;
		public byte	bAbilityType07;
		public byte	bAbilityType08;
		public byte	bAbilityType09;
		public byte	bAbilityType10;
		public byte	bAbilityType11;
		public byte	bAbilityType12;
		public byte	bAbilityType13;
		public byte	bAbilityType14;
		public byte	bAbilityType15;
		public byte	bAbilityType16;
		public byte	bAbilityType17;
		public byte	bAbilityType18;
		public byte	bAbilityType19;
		public byte	bAbilityType20;
		public byte	bAbilityType21;
		public byte	bAbilityType22;
		public byte	bAbilityType23;
		public byte	bAbilityType24;
		public byte	bAbilityType25;
		public ushort	wStamina;
		public ushort	wStrength;
		public ushort	wIntelligence;
		public ushort	wGrace;
		public ushort	wCharm;
		public ushort	wMorality;
		public ushort	wFaith;
		public ushort	wDestiny;
		public ushort	wSensitivity;
		public ushort	wAttackskill;
		public ushort	wAttackpower;
		public ushort	wDefence;
		public ushort	wMagicskill;
		public ushort	wMagicpower;
		public ushort	wMagicdefence;
		public ushort	wWarriorEstimate;
		public ushort	wMagicEstimate;
		public ushort	wSocialEstimate;
		public ushort	wHouseworkEstimate;
		public ushort	wManner;
		public ushort	wArt;
		public ushort	wSpeech;
		public ushort	wCook;
		public ushort	wCleaning;
		public ushort	wPersonality;
	}
}
