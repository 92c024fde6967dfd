/// <summary>
/// Paid item purchase reply: result byte and payment index.
/// </summary>
public class revPck_BuyItemPay
{
	public byte byResult;
	public int dwPayIndex;
}
