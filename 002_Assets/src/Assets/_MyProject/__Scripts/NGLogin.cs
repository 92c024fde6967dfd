using UnityEngine;

/// <summary>
/// Login screen. It shows the logo panels, then the agreement check box with Kakao or guest login.
/// </summary>
public class NGLogin : MonoBehaviour
{
    /// <summary>
    /// Values index goLoginState, so their order must match the panel array. eLoginStateMax stands
    /// for no panel.
    /// </summary>
    public enum eLoginState
    {
        eKakaoLogo,     // 개발사 로고 (카카오)
        eJalberixLogo,     // 퍼블리셔 로고(JALBERIX)
        eKakaoLogin,    // 게임 로그인 이미지
        eLoginStateMax
    }

    public GameObject[] goLoginState;
	public GameObject goLoginMenu;
    public GameObject goAgreeWeb;
    public UIButton btnGuestLogin;
    public UISprite sprAgreeCheck;
    public UISprite sprWebTitleBar;
    public UIEventListener listenerAgreeCheck;
    public UIEventListener listenerAgreeText;
    public UIEventListener listenerKokaoLogin;
    public UIEventListener listenerGuestLogin;
    public UIEventListener listenerWebBtnClose;
    
    public bool bOpenWeb = false;
    private eLoginState eCurState = eLoginState.eLoginStateMax;
    private bool bCurActive = false;
    private bool bAgreeCheck = false;
    private int iBlankX;
    private int iBlankY;
    private int iScrHeight;
    private int iBarHeight;

    /// <summary>
    /// Starts hidden until StartLogin or Show. The bar height is measured once here, so later
    /// screen size changes are not picked up.
    /// </summary>
    private void Awake()
    {
        this.listenerAgreeCheck.onClick     = OnClickAgreeCheck;
        this.listenerAgreeText.onClick      = OnClickAgreeText;
        this.listenerKokaoLogin.onClick     = OnClickKakaoLogin;
        this.listenerGuestLogin.onClick     = OnClickGuestLogin;
        this.listenerWebBtnClose.onClick    = OnClickWebBtnClose;

        this.eCurState      = NGLogin.eLoginState.eLoginStateMax;
        this.SetInlineWebPos();
        this.bOpenWeb = false;
        this.gameObject.SetActive(false);
    }

    public void StartLogin()
    {
        this.gameObject.SetActive(true);
    }

    private void SetInlineWebPos()
    {
        // Scales the title bar height from a 720-pixel-high layout to the real screen. For
        // example, a bar of 60 on a 1080-pixel screen gives 60*1080/720 = 90.
        iBarHeight = (int)((float)(this.sprWebTitleBar.height * Screen.height / 720) + 0.99f);
    }

    private void OpenURLPageInlineWeb()
    {
        // Uses the bar height computed in Awake as the first offset after the address.
        UIManager.Inst.InlineWebViewShow(URLData.urlAgreement, iBarHeight, 0, 0, 0);
    }

    private void OpenURLPageFullWeb()
    {
    }

    public void Show(bool bActive, NGLogin.eLoginState eState = NGLogin.eLoginState.eLoginStateMax)
    {
        // A repeated call with the same arguments does nothing, so panels are not toggled again.
        if ((this.bCurActive == bActive) && (this.eCurState == eState))
        {
            return;
        }
        this.bCurActive = bActive;
        this.eCurState = eState;
        if (bActive)
        {
            this.gameObject.SetActive(true);
            // Only the first three panels are touched. Exactly the one equal to eState is shown,
            // so eLoginStateMax shows none.
            for (int i = 0; i < 3; i++)
            {
                if (i == ((int)eState))
                {
                    this.goLoginState[i].SetActive(true);
                }
                else
                {
                    this.goLoginState[i].SetActive(false);
                }
            }
            this.SetState();
        }
        else
        {
            // Resetting to eLoginStateMax makes a later Show(false) with the default state a
            // no-op.
            this.eCurState = NGLogin.eLoginState.eLoginStateMax;
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows only the login image without its menu. The state is reset so that a later Show(true,
    /// eKakaoLogin) is not skipped.
    /// </summary>
    public void DrawOnlyBG()
    {
        this.gameObject.SetActive(true);
        this.eCurState = eLoginState.eLoginStateMax;
        for (int i = 0; i < 3; i++)
        {
            this.goLoginState[i].SetActive(false);
        }
        // Index 2 is the eKakaoLogin panel.
        this.goLoginState[2].SetActive(true);
		this.goLoginMenu.SetActive(false);
    }

    private void SetState()
    {
        switch (this.eCurState)
        {
            case NGLogin.eLoginState.eKakaoLogo:
            case NGLogin.eLoginState.eJalberixLogo:
                break;
            case NGLogin.eLoginState.eKakaoLogin: 
                {
                    // The guest login button is shown only on iOS.
                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        btnGuestLogin.gameObject.SetActive(true);
                    }
                    else
                    {
                        btnGuestLogin.gameObject.SetActive(false);
                    }
                    break;
                }
        }
    }

    private void OnClickAgreeCheck(GameObject go)
    {
        // Toggles the flag. The check sprite always mirrors it.
        this.bAgreeCheck = !this.bAgreeCheck;
        this.sprAgreeCheck.gameObject.SetActive(this.bAgreeCheck);
    }

    private void OnClickAgreeText(GameObject go)
    {
        // Stays true until KeyDownEscape or the close button clears it.
        this.bOpenWeb = true;
        this.goAgreeWeb.SetActive(true);
        this.OpenURLPageInlineWeb();
    }

    private void OnClickKakaoLogin(GameObject go)
    {
        // Both agreement keys are stored as "true" only when the box is checked. Login never
        // starts without the check.
        if (this.bAgreeCheck)
        {
            PlayerPrefs.SetString("Agreement", "true");
            PlayerPrefs.SetString("GpsAgreement", "true"); 
            KakaoManager.Instance.CallLogin();
        }
        else
        {
            KakaoManager.Instance.CallResponseAlter("동의 체크를 확인해 주세요", "AlterClose");
        }
    }

    private void OnClickGuestLogin(GameObject go)
    {
        // Same agreement rule as Kakao login.
        if (this.bAgreeCheck)
        {
            PlayerPrefs.SetString("Agreement", "true");
            PlayerPrefs.SetString("GpsAgreement", "true");
            KakaoManager.Instance.CallAlterGuestLogin();
        }
        else
        {
            KakaoManager.Instance.CallResponseAlter("동의 체크를 확인해 주세요", "AlterClose");
        }
    }

    /// <summary>
    /// Hides the agreement panel. Unlike OnClickWebBtnClose, it does not call InlineWebViewClose.
    /// </summary>
    public void KeyDownEscape()
    {
        this.bOpenWeb = false;
        this.goAgreeWeb.SetActive(false);
    }

    private void OnClickWebBtnClose(GameObject go)
    {
        this.bOpenWeb = false;
        UIManager.Inst.InlineWebViewClose();
        this.goAgreeWeb.SetActive(false);
    }

    public void OnApplicationResume()
    {
        this.gameObject.SetActive(true);
        // Reopens the agreement web view 0.2 s after resume, whether or not it was open. Invoke
        // looks the method up by its name string, so renaming OpenURLPageInlineWeb silently breaks
        // this.
        base.Invoke("OpenURLPageInlineWeb", 0.2f);
    }

    public void LoginSuccess()
    {
        // Only the menu is hidden. The background panels stay as they are.
        this.goLoginMenu.SetActive(false);
    }
}
