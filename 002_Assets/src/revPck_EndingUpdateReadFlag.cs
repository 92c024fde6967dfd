/// <summary>
/// Read flag reply: a result, then deactivated and activated strings, each with its own length
/// byte.
/// </summary>
public class revPck_EndingUpdateReadFlag
{
	public byte byResult;
	public byte byDeactiveLen;
	public string szDeactive;
	public byte byActiveLen;
	public string szActive;
}
