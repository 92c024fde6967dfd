/*
 * Quest condition row holding a job type, an ending index and a job class type.
 */
using System;

namespace GameTableStruct
{
	// 희망 직업 조건
	[Serializable]
	public class QUESTCONDITION_TABLE
	{
		public uint	dwID;
		public string	szName;
		public byte	byJobType;
		public ushort	wEndIndex;
		public byte	byJobClassType;
	}
}
