/*
 * Holds one account's ending records as a count byte and a list of TopRank entries. Each entry
 * carries the daughter's ending, names, birth data and condition bytes, score breakdown, and final
 * body and ability values.
 */
using System.Collections.Generic;

// 엔딩 기록 (딸마다 엔딩과 능력치)
public class revPck_EndingHighScores
{
	public byte byAccountLen;
	public string szAccount;
	public byte byTopCount;
	/// <summary>
	/// The list starts empty; this code does not tie it to byTopCount.
	/// </summary>
	public List<TopRank> topRankList = new List<TopRank>();

	public class TopRank
	{
		public int endingIdex;
		public int nTargetEnding;
		public byte byFamilyNameLen;
		public string familyName;
		public byte byNameLen;
		public string name;
		public byte birthMonth;
		public byte birthDay;
		public byte horoscope;
		public byte blood;
		public byte disease;
		public byte misdeed;
		/// <summary>
		/// Scores are int values; the body and ability fields below are short values.
		/// </summary>
		public int score;
		public int nDaughterScore;
		public int weddingScore;
		public int jobScore;
		public int nItemScore;
		public int wedding;
		public short height;
		public short breast;
		public short hip;
		public short stamina;
		public short strength;
		public short intelligence;
		public short grace;
		public short charm;
		public short morality;
		public short faith;
		public short destiny;
		public short sensitivity;
		public short stress;
		public short attackskill;
		public short attackpower;
		public short defence;
		public short magicskill;
		public short magicpower;
		public short magicdefence;
		public short warriorEstimate;
		public short magicEstimate;
		public short socialEstimate;
		public short houseworkEstimate;
		public short manner;
		public short art;
		public short speech;
		public short cook;
		public short cleaning;
		public short personality;
	}
}
