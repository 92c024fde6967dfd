// 스케줄 끝 (보낼 값 없음)
public class sendPck_ScheduleEnd
{
}
