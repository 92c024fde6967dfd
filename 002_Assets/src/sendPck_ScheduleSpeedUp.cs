// 스케줄 빨리 감기 (보낼 값 없음)
public class sendPck_ScheduleSpeedUp
{
}
