// 지난 순위 한 줄 (revPck_KFLastRank, makeClass 가 필드 순서대로 읽는다)
public class KFLastRanking
{
	public byte byKakaoIdLen;
	public string strKakaoId;
	public byte byFamilyNameLen;
	public string strFamilyName;
	public byte byNameGirl1Len;
	public string strNameGirl1;
	public byte byNameGirl2Len;
	public string strNameGirl2;
	public byte wEmblem;
	public int dwScore1;
	public int dwScore2;
}
