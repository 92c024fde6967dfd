// 방명록 글 (revPck_GuestBookTextList 의 항목)
public class PckGuestBookText
{
	public int dwID;
	/// <summary>
	/// Post time is kept as an int.
	/// </summary>
	public int dwTime;
	/// <summary>
	/// Each string follows a byte field that holds its length.
	/// </summary>
	public byte byWriterAccountLen;
	public string szWriterAccount;
	public byte byFamilyNameLen;
	public string szFamilyName;
	public byte byMessageLen;
	public string szMessage;
	public byte byEmblem;
	public byte bySex;
}
