/*
 * Conversation row with a text, animation and sound, plus a 1517 set of the same three.
 */
using System;

namespace GameTableStruct
{
	// 대화 (15~17세는 1517 대사)
	[Serializable]
	public class CONVERSATION_TABLE
	{
		public uint	dwID;
		public string	szText;
		public string	szAnimation;
		public string	szSound;
		public string	szText1517;
		public string	szAnimation1517;
		public string	szSound1517;
	}
}
