using System;

namespace GameTableStruct
{
	// 아기 만들기 꾸미기 (헤어, 문신, 색)
	[Serializable]
	public class CUSTOMIZING_TABLE
	{
		public uint	dwID;
		public byte	byType;
		public string	szName;
		public string	szTexture2;
		public float	fR;
		public float	fG;
		public float	fB;
	}
}
