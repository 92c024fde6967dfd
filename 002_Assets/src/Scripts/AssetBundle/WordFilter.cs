/*
 * Fills the word set from a Resources text file, one trimmed non-empty line each; a missing file
 * leaves the set empty.
 */
using System.Collections.Generic;
using UnityEngine;

// 금칙어 목록 (Resources Data/WordFilter, 한 줄에 하나)
public static class WordFilter
{
	public static HashSet<string> words = new HashSet<string>();

	public static void Init()
	{
		words.Clear();
		TextAsset txt = Resources.Load("Data/WordFilter") as TextAsset;
		if (txt == null)
			return;
		foreach (string line in txt.text.Split('\n'))
		{
			string word = line.Trim();
			if (word.Length > 0)
				words.Add(word);
		}
	}
}
