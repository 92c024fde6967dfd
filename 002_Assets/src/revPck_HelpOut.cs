// 도움 보내기 결과
public class revPck_HelpOut
{
	public byte byResult;
	public byte byType;
	/// <summary>
	/// byAccountLen pairs with strAccount as that string's length byte.
	/// </summary>
	public byte byAccountLen;
	public string strAccount;
	public byte byFamilyPoint;
	public byte byTiara;
}
