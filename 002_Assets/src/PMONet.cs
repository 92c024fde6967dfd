using UnityEngine;

// 네트워크(다운로드) 경고 로그
public static class PMONet
{
	public static void DebugWarning(string szMsg)
	{
		Debug.LogWarning(szMsg);
	}
}
