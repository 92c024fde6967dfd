/*
 * Two counted lists of CompletedBit int words, one list for quests and one for endings.
 */
using System.Collections.Generic;

// 완료한 퀘스트/엔딩 비트
public class revPck_CompletedQuest
{
	public short wQuestCount;
	public List<CompletedBit> completedQuestList = new List<CompletedBit>();
	public short wEndingCount;
	public List<CompletedBit> completedEndingList = new List<CompletedBit>();

	public class CompletedBit
	{
		/// <summary>
		/// A single int word that holds flags.
		/// </summary>
		public int dwBitField;
	}
}
