using System.Collections.Generic;

// 개발자 창에 보여줄 디버그 메시지 (최근 MAX 개)
public class DebugMessage
{
	const int MAX = 50;
	public List<string> listMsg = new List<string>();

	public void AddMsg(string szMsg)
	{
		if (listMsg.Count >= MAX)
			listMsg.RemoveAt(0);
		listMsg.Add(szMsg);
	}
}
