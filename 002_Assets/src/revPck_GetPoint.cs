// 출석 보상
public class revPck_GetPoint
{
	public int dwMoney;
	public int dwSocial;
	public int dwTiara;
}
