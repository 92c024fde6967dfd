/*
 * Guestbook posts in a batch, with a byte count and an overall total.
 */
using System.Collections.Generic;

public class revPck_GuestBookTextList
{
	public int dwTotalMessageCount;
	public byte byTextCount;
	public List<PckGuestBookText> PckGuestBookTextList = new List<PckGuestBookText>();
}
