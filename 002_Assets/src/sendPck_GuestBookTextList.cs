// 방명록 글 목록 요청: dwID 글부터 byType 방향으로 byCount 개
public class sendPck_GuestBookTextList
{
	public byte byTargetAccountLen;
	public string szTargetAccount;
	public int dwTotalCount;
	public byte byCount;
	public int dwID;
	public byte byType;
}
