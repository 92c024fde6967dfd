using UnityEngine;

// 방에 붙는 구글 결제 연결: 결제 결과를 받아 성공이면 서버에 루비 구매(PAY 테이블 번호)를 알리고, 아니면 취소를 알린다
public class InitializePayment : MonoBehaviour
{
	void OnEnable()
	{
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += purchaseFailed;
	}

	void OnDisable()
	{
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailed;
	}

	void purchaseSucceeded(GooglePurchase purchase)
	{
		GameTableStruct.PAY_TABLE tblPay;
		if (Managers.table.m_tbl_Pay.TryGetValue(Managers.FamilyData.nBuyItemPay, out tblPay) && tblPay.sProductID == purchase.productId)
			Managers.Packet.sendBuyItemPay(Managers.FamilyData.nBuyItemPay);
		Managers.FamilyData.nBuyItemPay = 0;
	}

	void purchaseFailed(string error, int response)
	{
		Managers.FamilyData.nBuyItemPay = 0;
		NGMessageBox.Inst.Open(string.Empty, "결제가 완료되지 않았습니다.", NGMessageBox.eMessageBoxType.okey, null);
	}
}
