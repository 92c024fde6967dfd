using System;

namespace GameTableStruct
{
	// 필드 맵 (보스 아이콘)
	[Serializable]
	public class FIELDMAP_TABLE
	{
		public uint	dwID;
		public string	szFieldBossIcon;
	}
}
