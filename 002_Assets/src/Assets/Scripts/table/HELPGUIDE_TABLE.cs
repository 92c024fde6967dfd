/*
 * Hope job guide row: ten ability entries, each an index byte with plus and under ushort values,
 * then five condition string and type pairs, and a short condition count. Header names must match
 * these fields exactly, capital W included, because the field lookup is case-sensitive. An
 * unmatched column is dropped, and its field stays 0 or empty.
 */
using System;

namespace GameTableStruct
{
	// 희망 직업 가이드
	[Serializable]
	public class HELPGUIDE_TABLE
	{
		public uint	dwID;
		public string	szName;
		public byte	byAbilityIndex01;
		public ushort	WAbilityvaluePlus01;
		public ushort	WAbilityvalueUnder01;
		public byte	byAbilityIndex02;
		public ushort	WAbilityvaluePlus02;
		public ushort	WAbilityvalueUnder02;
		public byte	byAbilityIndex03;
		public ushort	WAbilityvaluePlus03;
		public ushort	WAbilityvalueUnder03;
		public byte	byAbilityIndex04;
		public ushort	WAbilityvaluePlus04;
		public ushort	WAbilityvalueUnder04;
		public byte	byAbilityIndex05;
		public ushort	WAbilityvaluePlus05;
		public ushort	WAbilityvalueUnder05;
		public byte	byAbilityIndex06;
		public ushort	WAbilityvaluePlus06;
		public ushort	WAbilityvalueUnder06;
		public byte	byAbilityIndex07;
		public ushort	WAbilityvaluePlus07;
		public ushort	WAbilityvalueUnder07;
		public byte	byAbilityIndex08;
		public ushort	WAbilityvaluePlus08;
		public ushort	WAbilityvalueUnder08;
		public byte	byAbilityIndex09;
		public ushort	WAbilityvaluePlus09;
		public ushort	WAbilityvalueUnder09;
		public byte	byAbilityIndex10;
		public ushort	WAbilityvaluePlus10;
		public ushort	WAbilityvalueUnder10;
		public string	sConditionString01;
		public byte	byConditiontype01;
		public string	sConditionString02;
		public byte	byConditiontype02;
		public string	sConditionString03;
		public byte	byConditiontype03;
		public string	sConditionString04;
		public byte	byConditiontype04;
		public string	sConditionString05;
		public byte	byConditiontype05;
		public short	sConditionCount;
	}
}
