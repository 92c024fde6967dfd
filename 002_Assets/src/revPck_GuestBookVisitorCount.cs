/// <summary>
/// Visitor totals, today's friend and guest counts, the post total, and the notice.
/// </summary>
public class revPck_GuestBookVisitorCount
{
	public int dwTotalCount;
	public int dwFriendTodayCount;
	public int dwGuestTodayCount;
	public int dwTotalMessageCount;
	public byte byNoticeLen;
	public string szNotice;
}
