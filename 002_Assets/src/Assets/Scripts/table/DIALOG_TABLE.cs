using System;

namespace GameTableStruct
{
	// 대사 (일반, 엔딩, 결혼, 편지, 별자리, 이벤트, 전투, 개인)
	[Serializable]
	public class DIALOG_TABLE
	{
		public uint	dwID;
		public string	szType;
		public string	szDataType;
		public ushort	wNpcID;
		public string	szText;
		public float	fDelay;
		public string	listAnswer;
		public string	funcAnswer;
		public string	szAnimation;
		public string	szSound;
	}
}
