/*
 * Festival speech row; a blank text, face, voice or animation cell loads as an empty string.
 */
using System;

namespace GameTableStruct
{
	// 킹덤 페스티벌 대사
	[Serializable]
	public class FESTIVALSPEECH_TABLE
	{
		public uint	dwID;
		public byte	byType;
		public ushort	wNpcID;
		public string	szSpeechType;
		public string	szText;
		public string	szFaceAni;
		public string	szVoice;
		public string	szAnimation;
	}
}
