// 좌담회 입장
public class revPck_EnterManConnection
{
	public byte byResult;
	public byte byPrince;
}
