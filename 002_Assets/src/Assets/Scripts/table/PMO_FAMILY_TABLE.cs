/*
 * Family rank row. Its key in m_tbl_Family is the row's first cell, whatever the header calls it,
 * while the fields themselves are filled by name.
 */
using System;

namespace GameTableStruct
{
	// 가문 등급
	[Serializable]
	public class PMO_FAMILY_TABLE
	{
		public byte	bFamilyIndex;
		public string	szFamilyName;
		public uint	dwFamilyResultMax;
		public uint	dwFamilySalary;
		public uint	dwMapId;
		public ushort	wFamilyAbilityMax;
		public byte	bBestFriend;
		public byte	bEduGrade;
		public byte	bJobGrade;
		public byte	bSuccessCooperationStats;
	}
}
