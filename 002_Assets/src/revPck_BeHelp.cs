// 도움 받기 결과
public class revPck_BeHelp
{
	/// <summary>
	/// Result, type, account string, and a family point byte.
	/// </summary>
	public byte byResult;
	public byte byType;
	public byte byAccountLen;
	public string strAccount;
	public byte byFamilyPoint;
}
