/// <summary>
/// A result byte, an int id, and an account string with its length.
/// </summary>
public class revPck_Tiara
{
	public byte byResult;
	public int ufId;
	public byte byAccountLen;
	public string strAccount;
}
