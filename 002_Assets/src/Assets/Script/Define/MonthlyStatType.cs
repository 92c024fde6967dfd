// 월초에 보여줄 능력치 변화 묶음
public enum MonthlyStatType
{
	Stamina,
	Blood,
	ManConnection,
}
