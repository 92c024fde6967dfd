/*
 * Shows a one-off special purchase offer chosen by FamilyData.bySpecialPurchaseStep.
 * OpenSpecialPurchase turns the step into pay table index 200 + step, fills the five info labels
 * and the icon, and shows the popup only when that row exists. In every case where the step is
 * nonzero, it then clears the step, so each step setting opens the offer at most once. Buying
 * records the pay index in FamilyData.nBuyItemPay, starts a Google Play purchase and hides the
 * popup; giving up asks for confirmation first.
 */
using UnityEngine;

public class SpecialPurchase : MonoBehaviour
{
    public GameObject objGiveUp;
    public GameObject objPurchase;
    public UILabel[] labelInfo = new UILabel[5];
    public UISprite spriteIcon;

    private string szProductID = string.Empty;
    /// <summary>
    /// Pay table index for the current offer: 200 plus the special purchase step.
    /// </summary>
    private int dwPayIndex = 0;

    void Awake()
    {
        UIEventListener.Get(objGiveUp).onClick = funcGiveUpClick;
        UIEventListener.Get(objPurchase).onClick = funcPurchaseClick;
    }

    private void funcGiveUpClick(GameObject obj)
    {
        NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(1125), NGMessageBox.eMessageBoxType.okeycancel, OnGiveUpResult);
    }

    private void funcPurchaseClick(GameObject obj)
    {
        // An empty product id means no pay row was found, so the click does nothing.
        if (szProductID == string.Empty)
            return;

        // The pay index is stored in FamilyData before the purchase request starts.
        Managers.FamilyData.nBuyItemPay = dwPayIndex;
        GoogleIAB.purchaseProduct(szProductID);

        gameObject.SetActive(false);
    }

    public void OpenSpecialPurchase()
    {
        if(Managers.FamilyData.bySpecialPurchaseStep == 0)
            return;

        // For example, step 3 looks up pay index 203.
        dwPayIndex = 200 + Managers.FamilyData.bySpecialPurchaseStep;

        szProductID = string.Empty;

        GameTableStruct.PAY_TABLE tblPay;
        if (Managers.table.m_tbl_Pay.TryGetValue(dwPayIndex, out tblPay))
        {
            szProductID = tblPay.sProductID;

            // The base count is the total divided by 1.5 and truncated, and the bonus is the rest.
            // A total of 150 shows 100 and "+50", while 100 shows 66 and "+34".
            int countGet = (int)(tblPay.dPayCount / 1.5f);
            labelInfo[0].text = countGet.ToString();
            labelInfo[1].text = tblPay.sBonus + "더";
            labelInfo[2].text = "+" + (tblPay.dPayCount - countGet).ToString();
            labelInfo[3].text = tblPay.dPayCount.ToString() + "개";
            labelInfo[4].text = TableHelper.GetCashPrice((uint)dwPayIndex);

            spriteIcon.spriteName = tblPay.dPayIconID.ToString();

            gameObject.SetActive(true);
        }

        // Runs whether or not the pay row was found, so a missing row also uses up the step.
        Managers.FamilyData.bySpecialPurchaseStep = 0;
    }

    void OnGiveUpResult(NGMessageBox.eMessageBoxType param)
    {
        // Any answer other than okey leaves the offer open.
        if (param == NGMessageBox.eMessageBoxType.okey)
        {
            gameObject.SetActive(false);
        }

        return;
    }
}
