/// <summary>
/// Carries one guestbook notice string together with its paired length byte.
/// </summary>
public class revPck_GuestBookNoticeWrite
{
	public byte byNoticeLen;
	public string szNotice;
}
