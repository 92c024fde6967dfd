// 좌담회 대화 결과
public class revPck_TalkManConnection
{
	public byte byResult;
	public byte byPrince;
	public short sValue;
}
