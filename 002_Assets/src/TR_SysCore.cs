/*
 * Parses text such as "x,y,z" or "(x, y, z)" into a Vector3, reading each number with invariant
 * culture.
 */
using UnityEngine;
using System.Globalization;

public static class TR_SysCore
{
	// "x,y,z" 또는 "(x, y, z)" -> Vector3
	public static Vector3 strTovec3(string str)
	{
		// Only parentheses and spaces at the two ends are trimmed.
		string[] v = str.Trim('(', ')', ' ').Split(',');
		return new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture));
	}
}
