// revPck_EndingRank 의 친구 엔딩 점수 항목
public class EndingRank
{
	public byte byAccountLength;
	public string szAccount;
	public int dwScore;
}
