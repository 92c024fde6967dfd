using UnityEngine;

// 네트워크 디버그 로그
public static class GFDebug
{
	public static void Log(string szMsg)
	{
		Debug.Log(szMsg);
	}
}
