/*
 * Speech bubble row: text, face animation and voice names.
 */
using System;

namespace GameTableStruct
{
	// 말풍선 대사
	[Serializable]
	public class SPEECH_TABLE
	{
		public uint	dwID;
		public string	szText;
		public string	szFaceAni;
		public string	szVoice;
	}
}
