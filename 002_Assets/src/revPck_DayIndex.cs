// 오늘 (달력 테이블 키)
public class revPck_DayIndex
{
	public int dwDayIndex;
}
