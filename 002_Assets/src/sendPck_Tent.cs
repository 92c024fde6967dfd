// 텐트 치기 (보낼 값 없음)
public class sendPck_Tent
{
}
