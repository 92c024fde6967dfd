/*
 * Holds Letter entries with a four-byte count before them.
 */
using System.Collections.Generic;

public class revPck_LoadLetter
{
	public int dwCount;
	public List<Letter> LetterList = new List<Letter>();
}
