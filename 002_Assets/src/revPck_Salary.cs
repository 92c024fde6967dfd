// 급료
public class revPck_Salary
{
	public byte byResult;
	/// <summary>
	/// The money amount as an int, beside the result byte.
	/// </summary>
	public int nMoney;
}
