using System;

namespace GameTableStruct
{
	// 엔딩 편지 평가
	[Serializable]
	public class LETTERSCORE_TABLE
	{
		public uint	dwID;
		public string	szName;
	}
}
