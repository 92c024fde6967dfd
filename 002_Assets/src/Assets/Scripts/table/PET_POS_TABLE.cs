using System;

namespace GameTableStruct
{
	// 펫 배치 (씬별 크기)
	[Serializable]
	public class PET_POS_TABLE
	{
		public uint	dwID;
		public string	szScene;
		public float	fScale;
	}
}
