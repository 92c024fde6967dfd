using UnityEngine;
using System.Collections.Generic;

// 무기 궤적(트레일) 데이터: 무기 모델 이름 -> 궤적의 시작/끝 점 (무기 로컬 좌표). 시작할 때 한 번 읽는다.
public class WeaponLocusData
{
	/// <summary>
	/// Filled by LocusDataInit. A later line with the same weapon name replaces an earlier one.
	/// </summary>
	public static Dictionary<string, Vector3[]> locusData = new Dictionary<string, Vector3[]>();

	// Common/GameData/WeaponLocus: 한 줄에 "이름 x1 y1 z1 x2 y2 z2"
	public static void LocusDataInit()
	{
		// Cleared first so that calling this again reloads instead of keeping old entries. A
		// missing asset leaves the map empty.
		locusData.Clear();
		TextAsset ta = Resources.Load("Common/GameData/WeaponLocus") as TextAsset;
		if (ta == null)
			return;

		foreach (string line in ta.text.Split('\n'))
		{
			string[] v = line.Trim().Split(' ');
			// Lines with fewer than seven space-separated tokens, such as blank lines, are
			// skipped.
			if (v.Length < 7)
				continue;
			// InvariantCulture makes "1.5" parse the same on devices whose locale uses a comma for
			// decimals.
			locusData[v[0]] = new Vector3[] {
				new Vector3(float.Parse(v[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(v[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(v[3], System.Globalization.CultureInfo.InvariantCulture)),
				new Vector3(float.Parse(v[4], System.Globalization.CultureInfo.InvariantCulture), float.Parse(v[5], System.Globalization.CultureInfo.InvariantCulture), float.Parse(v[6], System.Globalization.CultureInfo.InvariantCulture)) };
		}
	}
}
