/*
 * Quest row of the Quest text. It holds three start conditions (type, ability value and quest
 * value), three drops with a rate each, and five goals, each with a name, purpose text, type, two
 * values and a shortcut byte. Load converts by the declared type, not by the name prefix, so
 * bAttainType01Value01 takes a uint and bAttainType01Value02 a ushort. A value beyond a field's
 * range, such as 70000 in a ushort, throws during load.
 */
using System;

namespace GameTableStruct
{
	// 퀘스트
	[Serializable]
	public class QUEST_TABLE
	{
		public uint	dwID;
		public uint	dServerIndex;
		public string	szName;
		public byte	bQuestType;
		public byte	bCompletion;
		public byte	bQuestStartType01;
		public uint	dValueability01;
		public ushort	wQuestValue01;
		public byte	bQuestStartType02;
		public uint	dValueability02;
		public ushort	wQuestValue02;
		public byte	bQuestStartType03;
		public uint	dValueability03;
		public ushort	wQuestValue03;
		public byte	bDropType01;
		public uint	dDropValue01;
		public ushort	nRate1;
		public byte	bDropType02;
		public uint	dDropValue02;
		public ushort	nRate2;
		public byte	bDropType03;
		public uint	dDropValue03;
		public ushort	nRate3;
		public string	sAttainName01;
		public string	sExplainPurpose01;
		public byte	bAttainType01;
		public uint	bAttainType01Value01;
		public ushort	bAttainType01Value02;
		public byte	bQuestShortcut01;
		public string	sAttainName02;
		public string	sExplainPurpose02;
		public byte	bAttainType02;
		public uint	bAttainType02Value01;
		public ushort	bAttainType02Value02;
		public byte	bQuestShortcut02;
		public string	sAttainName03;
		public string	sExplainPurpose03;
		public byte	bAttainType03;
		public uint	bAttainType03Value01;
		public ushort	bAttainType03Value02;
		public byte	bQuestShortcut03;
		public string	sAttainName04;
		public string	sExplainPurpose04;
		public byte	bAttainType04;
		public uint	bAttainType04Value01;
		public ushort	bAttainType04Value02;
		public byte	bQuestShortcut04;
		public string	sAttainName05;
		public string	sExplainPurpose05;
		public byte	bAttainType05;
		public uint	bAttainType05Value01;
		public ushort	bAttainType05Value02;
		public byte	bQuestShortcut05;
	}
}
