// 방명록 글 하나 (쓰기 결과)
public class revPck_GuestBookText
{
	/// <summary>
	/// A total post count is sent alongside this one post.
	/// </summary>
	public int dwTotalMessageCount;
	public int dwID;
	public int dwTime;
	/// <summary>
	/// Each string here follows its own length byte.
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
