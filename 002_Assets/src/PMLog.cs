/*
 * Formats only when arguments are given, so lone braces log unchanged.
 */
using UnityEngine;

// 패치 진행 로그
public static class PMLog
{
	public static void Log(string szFormat, params object[] args)
	{
		Debug.Log(args.Length == 0 ? szFormat : string.Format(szFormat, args));
	}
}
