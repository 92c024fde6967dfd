/*
 * Bundles an eEstimateType with a score and text, all set by the constructor.
 */
using UnityEngine;

public class EstimateData
{
	public eEstimateType eType;
	public int nScore;
	public string szText;

	public EstimateData(eEstimateType type, int score, string text)
	{
		eType = type;
		nScore = score;
		szText = text;
	}
}
