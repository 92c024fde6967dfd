// 결제 (보낼 값 없음)
public class sendPck_PurchaseData
{
}
