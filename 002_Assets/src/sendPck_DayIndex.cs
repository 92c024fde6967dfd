// 오늘 요청 (보낼 값 없음)
public class sendPck_DayIndex
{
}
