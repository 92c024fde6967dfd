// 좌담회 입장 (보낼 값 없음)
public class sendPck_EnterManConnection
{
}
