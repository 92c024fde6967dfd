using System.Collections.Generic;

// 도움 주고받은 목록
public class revPck_ResultHelpList
{
	/// <summary>
	/// dwCount is kept apart from HelpList, and nothing here keeps them equal.
	/// </summary>
	public int dwCount;
	public List<HelpAC> HelpList = new List<HelpAC>();
}
