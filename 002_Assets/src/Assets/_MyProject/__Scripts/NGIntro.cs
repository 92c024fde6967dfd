using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;


/// <summary>
/// Intro screen that shows a notice popup, download and loading progress, and animated dots. Only
/// the download and loading states animate each frame.
/// </summary>
public class NGIntro : MonoBehaviour
{
    /// <summary>
    /// Values double as indexes into goIntroState. eIntroStateMax is both the state count and the
    /// "no state" marker used while hidden.
    /// </summary>
    public enum eIntroState
    {
        eNotice = 0,
        eDownload,
        eLoading,

        eIntroStateMax
    };


    public GameObject   goBG01;
    public GameObject   goBG02;
    public UISprite     sprLogoBG01;
    public UISprite     sprLogoBG02;
    public UISprite[]   sprDot;
    public GameObject[] goIntroState;

    public UISprite sprLoadingInfoBG;
    public UILabel  labelLoadingInfo;

    // 다운로드 정보
    public UILabel[]    labelDownloadInfo;
    public UISprite[]   sprDownloadImg;
    public GameObject   goDownloadImg;
    public GameObject   goProgressBar;
    public UILabel      labelZipInfo;
    public UILabel      labelPatchInfo;

    // 공지사항 정보
    public UILabel labelMessage;
    public UIEventListener listenerType01Quit;
    public UIEventListener listenerType02Quit;
    public UIEventListener listenerType02Notice;
    public GameObject goType01;
    public GameObject goType02;

    public bool bNotice = false;

    private bool        bCurActive = false;
    private eIntroState eCurState = eIntroState.eIntroStateMax;

    private float   fDotAccTime = 0.0f;
    private float   fImgAccTime = 0.0f;
    private float   fDotSpeed = 2.0f;        // (점 4개, 초)
    private float   fImgSpeed = 0.1f;

    // 로딩 부분 정보 연출
    private bool    bOutputLoadingInfo = false;
    private float   fLoadingInfoAccTime = 0.0f;
    private float   fLoadingInfoTime = 2.0f;    // (초)
    private int     iLoadingInfoIDX = 0;

    // 공지사항 XML (시간이 좀 걸릴 것 같으므로 따로 로딩)
    private static XmlClass.NoticeData noticeData = null;

    private void Awake()
    {
        this.listenerType01Quit.onClick    = this.OnClickType01Quit;
        this.listenerType02Quit.onClick    = this.OnClickType02Quit;
        this.listenerType02Notice.onClick  = this.OnClickType02Notice;

        // Starts hidden; StartIntro, Show or DrawOnlyBG make it visible.
        this.gameObject.SetActive(false);
    }

    public void StartIntro()
    {
        this.gameObject.SetActive(true);

        ChangeIntroBG(0);

        // noticeData is static and is only set once LoadNotice finishes, so the notice appears
        // only if that coroutine completed first and the first entry passes Check().
        if (noticeData != null && noticeData.listNotice[0].Check())
        {
            SetNotice();
        }
    }

    public bool IsShow()
    {
        return this.gameObject.activeSelf;
    }

    public void Show(bool bActive)
    {
        this.Show(bActive, eIntroState.eIntroStateMax);
    }

    public void Show(bool bActive, eIntroState eState)
    {
        // Repeating the same call does nothing, so children are not re-toggled every frame.
        if (bCurActive == bActive && eCurState == eState)
        {
            // 같다면 아무일도 벌어지지 않게 한다.
            return;
        }

        bCurActive = bActive;
        eCurState = eState;

        if (bActive)
        {
            this.gameObject.SetActive(true);

            // goIntroState needs one entry per state, in enum order. Exactly the requested one is
            // enabled.
            for (int i = 0; i < (int)(NGIntro.eIntroState.eIntroStateMax); ++i)
            {
                if (i == (int)(eState))
                {
                    goIntroState[i].SetActive(true);
                }
                else
                {
                    goIntroState[i].SetActive(false);
                }
            }

            SetState();
        }
        else
        {
            // Hidden is always recorded as eIntroStateMax, so UpdateState stops animating.
            eCurState = eIntroState.eIntroStateMax;

            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 0 shows BG01 with no logo, 1 shows BG01 with logo 1, and 2 shows BG02 with logo 2. Any other
    /// value leaves everything as it is.
    /// </summary>
    public void ChangeIntroBG(int iType)
    {
        if (iType == 0)
        {
            goBG01.SetActive(true);
            goBG02.SetActive(false);

            sprLogoBG01.gameObject.SetActive(false);
            sprLogoBG02.gameObject.SetActive(false);
        }
        else if (iType == 1)
        {
            goBG01.SetActive(true);
            goBG02.SetActive(false);

            sprLogoBG01.gameObject.SetActive(true);
            sprLogoBG02.gameObject.SetActive(false);
        }
        else if (iType == 2)
        {
            goBG01.SetActive(false);
            goBG02.SetActive(true);

            sprLogoBG01.gameObject.SetActive(false);
            sprLogoBG02.gameObject.SetActive(true);
        }
    }

    //-----------------------------------------------------------------
    // Notice

    private void SetNotice()
    {
        // When the config flag is set, the notice is not shown and bNotice stays false.
        if (ConfigMgr.bIgnoreWebNotice)
        {
            return;
        }

        // sprDot must hold at least three entries. The same holds in DrawOnlyBG and UpdateDot.
        for (int i = 0; i < 3; ++i)
            sprDot[i].gameObject.SetActive(false);

        goIntroState[(int)(NGIntro.eIntroState.eNotice)].SetActive(true);
        goIntroState[(int)(NGIntro.eIntroState.eDownload)].SetActive(false);
        goIntroState[(int)(NGIntro.eIntroState.eLoading)].SetActive(false);

        bNotice = true;

        string szMessage = noticeData.listNotice[0].Message;
        // Server text may carry a literal backslash-n or <BR>; both become real line breaks.
        szMessage = szMessage.Replace("\\n", "\n");
        szMessage = szMessage.Replace("<BR>", "\n");
        labelMessage.text = szMessage;

        // Types 1 and 2 use the quit-only layout. Every other type uses the layout with both quit
        // and link buttons.
        if (noticeData.listNotice[0].Type == 1 || noticeData.listNotice[0].Type == 2)
        {
            goType01.SetActive(true);
            goType02.SetActive(false);
        }
        else
        {
            goType01.SetActive(false);
            goType02.SetActive(true);
        }
    }

    private void OnClickType01Quit(GameObject go)
    {
        Managers.ThreadKill();
        Application.Quit();
    }

    private void OnClickType02Quit(GameObject go)
    {
        Managers.ThreadKill();
        Application.Quit();
    }

    private void OnClickType02Notice(GameObject go)
    {
        string szURL = noticeData.listNotice[0].Link;
        
        // The editor opens the system browser. Every other platform goes through the
        // EtceteraAndroid web view.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Application.OpenURL(szURL);
        }
        else
        {
            EtceteraAndroid.showCustomWebView(szURL, true, false);
        }
    }

    //-----------------------------------------------------------------
    // Progress Bar

    public void DrawOnlyBG()
    {
        this.gameObject.SetActive(true);

        // Recording no state keeps UpdateState from animating while only the background is shown.
        eCurState = eIntroState.eIntroStateMax;

        for (int i = 0; i < 3; ++i)
            sprDot[i].gameObject.SetActive(false);

        for (int i = 0; i < (int)(NGIntro.eIntroState.eIntroStateMax); ++i)
        {
            goIntroState[i].SetActive(false);
        }
    }

    void UpdataLoadingInfo()
    {
        if (!bOutputLoadingInfo)
            return;

        // LoadingInfoStart sets the timestamp to 0, not Time.time. The first step therefore fires
        // on the first call after Time.time passes fLoadingInfoTime.
        if ((Time.time - fLoadingInfoAccTime) > fLoadingInfoTime)
        {
            ++iLoadingInfoIDX;
            // Stays on the last message (3) once reached.
            if (iLoadingInfoIDX > 3)
                iLoadingInfoIDX = 3;

            SetLoadingInfo(iLoadingInfoIDX);

            fLoadingInfoAccTime = Time.time;
        }
    }

    public void LoadingInfoStart()
    {
        bOutputLoadingInfo = true;
        fLoadingInfoAccTime = 0.0f;
        iLoadingInfoIDX = 0;

        SetLoadingInfo(iLoadingInfoIDX);
    }

    /// <summary>
    /// Indexes 0 to 3 show a message over the backdrop. Any other index clears the text and hides
    /// the backdrop.
    /// </summary>
    public void SetLoadingInfo(int iIdx)
    {
        switch (iIdx)
        {
            case 0:
                sprLoadingInfoBG.gameObject.SetActive(true);
                labelLoadingInfo.text = "최신 리소스를 확인중입니다.";
                break;
            case 1:
                sprLoadingInfoBG.gameObject.SetActive(true);
                labelLoadingInfo.text = "서버에 접속 중입니다.";
                break;
            case 2:
                sprLoadingInfoBG.gameObject.SetActive(true);
                labelLoadingInfo.text = "내 정보를 받는 중입니다.";
                break;
            case 3:
                sprLoadingInfoBG.gameObject.SetActive(true);
                labelLoadingInfo.text = "게임을 시작합니다";
                break;
            default:
                labelLoadingInfo.text = "";
                sprLoadingInfoBG.gameObject.SetActive(false);
                break;
        }
    }
    //-----------------------------------------------------------------

    public eIntroState GetState()
    {
        return eCurState;
    }

    public void SetDotSpeed(float fSpeed)
    {
        fDotSpeed = fSpeed;
    }

    public void SetDownloadInfo1(string szInfo)
    {
        labelDownloadInfo[0].text = szInfo;
    }

    public void SetDownloadInfo2(string szInfo)
    {
        labelDownloadInfo[1].text = szInfo;
    }

    public void SetDownloadInfo_Center(string szInfo)
    {
        labelDownloadInfo[2].text = szInfo;
    }

    public void SetProgressPos(float fPos)
    {
        UISlider uiSlider = goProgressBar.GetComponent<UISlider>();

        // Without a UISlider on goProgressBar, neither the bar nor the image moves.
        if (uiSlider)
        {
            uiSlider.value = fPos;

            Vector3 v = goDownloadImg.transform.position;

            // Maps progress 0 to 1 onto world x from -500 to 500. For example, 0.25 gives -250.
            // This sets the world position, not the local one.
            v.x = Mathf.Lerp(-500.0f, 500.0f, fPos);

            goDownloadImg.transform.position = v;
        }
    }


    void UpdateDot()
    {
        // With fDotSpeed 2 the cycle resets after 8 seconds. Dividing by fDotSpeed gives 0 to 3
        // visible dots; at 5 seconds, 2 dots show.
        fDotAccTime += Time.deltaTime;

        if (fDotAccTime > (fDotSpeed * 4.0f))
            fDotAccTime = 0.0f;

        int iDotCnt = (int)(fDotAccTime / fDotSpeed);

        for (int i = 0; i < 3; ++i)
        {
            if (i < iDotCnt)
                sprDot[i].gameObject.SetActive(true);
            else
                sprDot[i].gameObject.SetActive(false);
        }
    }

    void UpdateImg()
    {
        // With fImgSpeed 0.1 the four sprites are shown one at a time, each for 0.1 seconds, and
        // the cycle resets after 0.4 seconds.
        fImgAccTime += Time.deltaTime;

        if (fImgAccTime > (fImgSpeed * 4.0f))
            fImgAccTime = 0.0f;

        int iImgCnt = (int)(fImgAccTime / fImgSpeed);

        for (int i = 0; i < 4; ++i)
        {
            if (iImgCnt == i)
                sprDownloadImg[i].gameObject.SetActive(true);
            else
                sprDownloadImg[i].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Download shows the logo background (1) and loading shows the plain one (0). Notice and
    /// no-state leave the background unchanged.
    /// </summary>
    void SetState()
    {
        switch (eCurState)
        {
        case NGIntro.eIntroState.eDownload:
            ChangeIntroBG(1);
            break;
        case NGIntro.eIntroState.eLoading:
            ChangeIntroBG(0);
            break;
        }
    }
    //-----------------------------------------------------------------

    public void SetDownloadInfo(bool bZip)
    {
        if (bZip)
        {
            SetDownloadInfo_Center("새로운 파일은 처음 1회만 다운 받습니다.");
        }
        else
        {
            SetDownloadInfo_Center("패치파일을 다운로드 중입니다.");
        }

        if (bZip)
        {
            labelZipInfo.gameObject.SetActive(true);
            labelPatchInfo.gameObject.SetActive(false);
        }
        else
        {
            labelZipInfo.gameObject.SetActive(false);
            labelPatchInfo.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Notice and no-state have no per-frame work.
    /// </summary>
    void UpdateState()
    {
        switch (eCurState)
        {
        case NGIntro.eIntroState.eDownload:
            UpdateDot();
            UpdateImg();
            break;
        case NGIntro.eIntroState.eLoading:
            UpdateDot();
            break;
        }
    }

    void Update()
    {
        UpdateState();
    }

    public static IEnumerator LoadNotice()
    {
        // The current time is appended as a query string so each request has a distinct URL and a
        // cached reply is not reused.
        WWW www = new WWW(URLData.urlNotice + DateTime.Now.ToString("?yyyyMMddHHmmss"));

        yield return www;

        try
        {
            noticeData = XmlClass.Loader.Load<XmlClass.NoticeData>(www.text);
        }
        catch (Exception)
        {
            // On any parse failure, one default Popup is substituted so listNotice[0] can be read
            // afterwards.
            noticeData = new XmlClass.NoticeData();
            noticeData.listNotice = new List<XmlClass.Popup>() { new XmlClass.Popup() };
        }

        if (www != null)
            www.Dispose();
    }
}

/// <summary>
/// One marketing page queued for display. szVer holds the popup's ID, which is the key for skipping
/// it for the rest of the day.
/// </summary>
public class IntroURLView
{
    public bool bDaySkipChecked;
    public int iOrder;
    public string szVer;
    public string szURL;

    public static void Set(out IntroURLView urlView, int order, string ver, string url)
    {
        urlView = new IntroURLView();
        urlView.bDaySkipChecked = false;
        urlView.iOrder = order;
        urlView.szVer = ver;
        urlView.szURL = url;
    }
}

public class IntroMarketingXML
{
    public int iNo;
    public string szID;
    public string szURL;
}

/// <summary>
/// Shows marketing pages in an inline web view one after another. Pages ticked to be skipped today
/// are kept in a file under persistentDataPath.
/// </summary>
public class NGIntroMarketing : MonoBehaviour
{
    public UIEventListener listenerClose;
    public UIEventListener listenerCheckBG;
    public UISprite sprCheckMark;
    public UISprite sprMenuBarBG;
    public bool bOpenWeb = false;

    private string szConfigWebFileName = "pmoconfigweb.config";
    private Dictionary<string, string> dicDaySkipURL = new Dictionary<string, string>();
    private List<IntroURLView> listURLView = new List<IntroURLView>();
    private int iCurPageOrder;
    private bool bTodayFirstLogin;
    private DateTime dtToday;
    private string szIMURL;
    private int iBarHeight = 0;

    private void Awake()
    {
        this.listenerClose.onClick = OnClickCloseIM;
        this.listenerCheckBG.onClick = OnClickCheckBG;

        // dtToday must be set before ReadConfigWeb, which compares the stored date with it.
        this.iCurPageOrder = 0;
        this.bTodayFirstLogin = true;
        this.dtToday = DateTime.Now;
        this.dicDaySkipURL.Clear();
        this.listURLView.Clear();
        this.ReadConfigWeb();

        this.SetInlineWebPos();
        this.bOpenWeb = false;
        this.gameObject.SetActive(false);
    }

    public void DestroyIM()
    {
        this.bOpenWeb = false;
        UIManager.Inst.InlineWebViewClose();
        // Saving before Destroy records today's date and the skip list.
        this.WriteConfigWeb();
        GameObject.Destroy(this.gameObject);
    }

    public void StartIntroMarketing()
    {
        this.gameObject.SetActive(true);
    }

    private void SetInlineWebPos()
    {
        // Scales the menu bar height from a 720-pixel-tall layout to the screen. For example, 80
        // on a 1080 screen gives 120.
        iBarHeight = (int)((float)(this.sprMenuBarBG.height * Screen.height / 720) + 0.99f);
    }

    private void OpenURLPage()
    {
        // urlIntroMarketing takes {0} as the page ID and {1} as its link. iCurPageOrder must be
        // below listURLView.Count.
        szIMURL = string.Format(URLData.urlIntroMarketing, this.listURLView[this.iCurPageOrder].szVer, this.listURLView[this.iCurPageOrder].szURL);

        UIManager.Inst.InlineWebViewShow(szIMURL, 0, 0, iBarHeight, 0);

        this.sprCheckMark.gameObject.SetActive(this.listURLView[this.iCurPageOrder].bDaySkipChecked);
    }

    private void ReadConfigWeb()
    {
        // OpenOrCreate makes an empty file on first run. ReadLine then returns null, so it counts
        // as today's first login with no skips.
        FileStream readStream = new FileStream(Application.persistentDataPath + "/" + this.szConfigWebFileName, FileMode.OpenOrCreate, FileAccess.Read);
        StreamReader readStreamStream = new StreamReader(readStream);
        if (readStreamStream == null)
        {
            return;
        }

        string readLine = readStreamStream.ReadLine();
        if (readLine != null)
        {
            string[] array = readLine.Split(new char[] { '|' });
            // The file format is a first line "LastLogin|Y|M|D" followed by "ID|value" lines.
            // Skips are loaded only when the stored date is today, so ticks expire when the day
            // changes.
            if ((array[0] == "LastLogin") && (array.Length == 4))
            {
                if ((this.dtToday.Year == Convert.ToInt32(array[1])) && (this.dtToday.Month == Convert.ToInt32(array[2])))
                {
                    if (this.dtToday.Day == Convert.ToInt32(array[3]))
                    {
                        this.bTodayFirstLogin = false;
                        for (readLine = readStreamStream.ReadLine(); readLine != null; readLine = readStreamStream.ReadLine())
                        {
                            array = readLine.Split(new char[] { '|' });
                            if (array.Length == 2)
                            {
                                // For a duplicate ID, the first entry wins.
                                if (!this.dicDaySkipURL.ContainsKey(array[0]))
                                    this.dicDaySkipURL.Add(array[0], array[1]);
                            }
                        }
                    }
                }
            }
        }
        readStreamStream.Close();
        readStreamStream.Dispose();
        readStream.Close();
        readStream.Dispose();
    }

    public void WriteConfigWeb()
    {
        string text = Application.persistentDataPath + "/" + this.szConfigWebFileName;
        // The file is rewritten whole: the date line, then every skip entry, including ones loaded
        // at start.
        File.Delete(text);
        FileStream writeStream = new FileStream(text, FileMode.Create, FileAccess.Write);
        StreamWriter writeStreamStream = new StreamWriter(writeStream);
        writeStreamStream.WriteLine(string.Format("{0}|{1}|{2}|{3}", new object[] { "LastLogin", this.dtToday.Year, this.dtToday.Month, this.dtToday.Day }));
        foreach (KeyValuePair<string, string> current in this.dicDaySkipURL)
        {
            writeStreamStream.WriteLine(string.Format("{0}|{1}", current.Key, current.Value));
        }
        writeStreamStream.Flush();
        writeStreamStream.Close();
        writeStreamStream.Dispose();
        writeStream.Close();
        writeStream.Dispose();
    }

    private static List<IntroMarketingXML> listIMXmlInfo = new List<IntroMarketingXML>();

    public void OpenMarketing()
    {
        // With an empty static list (nothing loaded yet), nothing is shown and the object keeps
        // its current active state.
        if (NGIntroMarketing.listIMXmlInfo.Count != 0)
        {
            IntroURLView introURLView = null;
            for (int i = 0; i < NGIntroMarketing.listIMXmlInfo.Count; i++)
            {
                // Pages whose ID is already skipped today are left out.
                if (!this.dicDaySkipURL.ContainsKey(NGIntroMarketing.listIMXmlInfo[i].szID))
                {
                    IntroURLView.Set(out introURLView, NGIntroMarketing.listIMXmlInfo[i].iNo, NGIntroMarketing.listIMXmlInfo[i].szID, NGIntroMarketing.listIMXmlInfo[i].szURL);
                    this.listURLView.Add(introURLView);
                }
            }
            if (this.listURLView.Count > 0)
            {
                this.bOpenWeb = true;
                base.gameObject.SetActive(true);
                this.OpenURLPage();
            }
            else
            {
                base.gameObject.SetActive(false);
            }
        }
    }

    private void OnClickCloseIM(GameObject o)
    {
        // Closing moves to the next page. After the last page, ticked IDs are added to the skip
        // list and the object saves its config and destroys itself.
        this.iCurPageOrder++;
        if (this.listURLView.Count > this.iCurPageOrder)
        {
            this.OpenURLPage();
            return;
        }
        for (int i = 0; i < this.listURLView.Count; i++)
        {
            if (this.listURLView[i].bDaySkipChecked)
            {
                if (!this.dicDaySkipURL.ContainsKey(this.listURLView[i].szVer))
                    this.dicDaySkipURL.Add(this.listURLView[i].szVer, "1");
            }
        }
        this.DestroyIM();
    }

    private void OnClickCheckBG(GameObject o)
    {
        // The check mark and the flag are flipped together so the sprite always matches the flag.
        this.sprCheckMark.gameObject.SetActive(!this.listURLView[this.iCurPageOrder].bDaySkipChecked);
        this.listURLView[this.iCurPageOrder].bDaySkipChecked = !this.listURLView[this.iCurPageOrder].bDaySkipChecked;
    }

    private void KeyDownEscapeInvoke()
    {
        this.iCurPageOrder++;
        if (this.listURLView.Count > this.iCurPageOrder)
        {
            this.OpenURLPage();
        }
        else
        {
            for (int i = 0; i < this.listURLView.Count; ++i)
            {
                if (this.listURLView[i].bDaySkipChecked)
                {
                    if (!this.dicDaySkipURL.ContainsKey(this.listURLView[i].szVer))
                        this.dicDaySkipURL.Add(this.listURLView[i].szVer, "1");
                }
            }
            this.DestroyIM();
        }
    }
    public void KeyDownEscape()
    {
        // Invoke runs by method name after 0.1 seconds, so renaming KeyDownEscapeInvoke stops this
        // call. The same applies to OpenURLPage in OnApplicationResume.
        base.Invoke("KeyDownEscapeInvoke", 0.1f);
    }

    //-----------------------------------------------------------------
    // XML 로드

    public static IEnumerator LoadXMLIntroMarketing()
    {
        WWW www = new WWW(URLData.urlIntroMarketingXML);

        yield return www;

        XmlClass.PopupData popupData = null;

        try
        {
            popupData = XmlClass.Loader.Load<XmlClass.PopupData>(www.text);
            // Pages are ordered by Popup.CompareNo. If parsing or sorting throws, the list from
            // the previous load is kept.
            popupData.listPopup.Sort(XmlClass.Popup.CompareNo);
        }
        catch (Exception)
        {
            popupData = null;
        }

        if (www != null)
            www.Dispose();

        if (popupData != null)
        {
            // Cleared only after a successful parse, so a failed download leaves the earlier list
            // in place.
            listIMXmlInfo.Clear();

            foreach (var data in popupData.listPopup)
            {
                if (!data.Check())
                    continue;

                var obj = new IntroMarketingXML();

                obj.iNo = data.No;
                obj.szURL = data.Link;
                // Version becomes the ID that serves as the day-skip key.
                obj.szID = data.Version;

                listIMXmlInfo.Add(obj);
            }
        }
    }

    public void OnApplicationResume()
    {
        this.gameObject.SetActive(true);
        base.Invoke("OpenURLPage", 0.2f);
    }

    void Update()
    {

    }
}
