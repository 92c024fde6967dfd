/*
 * Logs the player into the session server by one of three routes that Awake picks from the
 * platform: guest login on iPhone, profile-based login on Android and iPhone, or an immediate-mode
 * GUI form with ID and password elsewhere. Each route opens the session channel with a callback
 * that sends the login packet built from the static ID and Password, or, for a guest with no
 * stored account, first requests one. Replies arrive through parserUser, which stores the returned
 * tokens, switches to ServerSelect and requests the server list, and through ParseGuestLogin,
 * which saves the given guest account and logs in with it.
 */
using System;
using System.Collections;
using UnityEngine;

public class SessionLogin : MonoBehaviour
{
    public static string ID = string.Empty;
   public static string Password = string.Empty;

    /// <summary>
    /// Sent as the client version by ServerSelect.sendCharacterVersion after the character channel
    /// connects.
    /// </summary>
    public static int gamever = 100000;
    public static string pcroomid = string.Empty;

    public static byte sflag = 0;
    public static byte sergroup = 1;

    private UIWindow uiLogin;
    private UIServer uiServer;

    /// <summary>
    /// Members after BaseID count up from it, so Login is 20001, Option 20002, Server 20003 and
    /// Loading 20004; these are the ids handed to the GUI windows and matched in SubDraw.
    /// </summary>
    public enum WindowID
    {
        BaseID = 20000,
        Login,
        Option,
        Server,
        Loading,
    }

	[System.Diagnostics.DebuggerHidden]
	private IEnumerator CheckProfile()
	{
		while (KakaoManager.Instance.myProfile == null)
		{
			yield return null;
		}

        ID = KakaoManager.Instance.myProfile.szUserID;
        ServerConnect();
	}

    private void Awake()
    {
        UIManagers.Instance.PreLoadUI();
        // The guest check comes first, so an iPhone guest never reaches the profile branch below.
        if (Application.platform == RuntimePlatform.IPhonePlayer && KakaoManager.bGuest)
        {
            if (!ConfigMgr.bAdminSessionPort)
            {
                // Random.Range with int arguments excludes the upper bound, so the port is one of
                // 15000 to 15003.
                Managers.Packet.ServerConnect(ConfigMgr.ServerAddress("203.0.113.10"), UnityEngine.Random.Range(15000, 15004), (int)ChannelType.SessionSvrChannel, LoginGuest);
            }
            else
            {
                Managers.Packet.ServerConnect(ConfigMgr.ServerAddress("203.0.113.10"),
                                              15030,
                                              (int)ChannelType.SessionSvrChannel,
                                              LoginGuest);
            }

            // Return early so the desktop windows are never created on this path; OnGUI and Rerect
            // also return on mobile, so they never touch the null windows.
            return;
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // A fixed non-empty password is enough for ServerConnect's guard; on this route the
            // account is identified by the profile ID.
            Password = "1";
            if (KakaoManager.Instance.myProfile == null)
            {
                // The profile may not be loaded yet; CheckProfile waits for it and then connects.
                StartCoroutine("CheckProfile");
                return;
            }

            ID = KakaoManager.Instance.myProfile.szUserID;

            ServerConnect();

            return;
        }

        

        // Desktop path: builds the login form and the server list window that OnGUI draws each
        // frame.
        uiLogin = new UIWindow((int)WindowID.Login, null, 500, 400, WindowAnchor.Center);
        uiLogin.content = new GUIContent("LogIn");
        ID = string.Empty;
        Password = string.Empty;
        // IME composition is turned off while the form is up and restored to Auto in OnDestroy.
        Input.imeCompositionMode = IMECompositionMode.Off;

        uiServer = new UIServer((int)WindowID.Server);
        uiServer.active = true;
    }

    void reServerlist()
    {
        if (!Managers.Packet.ConnectedSocket((int)ChannelType.SessionSvrChannel))
        {
            Invoke("reServerlist", 1.0f);
        }
        else
            Managers.Packet.sendSessionLoginServerlist();
    }

    private void OnDestroy()
    {
        Input.imeCompositionMode = IMECompositionMode.Auto;
    }
    public void Rerect()
    {
        // uiServer exists only on the desktop path, so mobile returns before touching it.
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer)
            return;

        uiServer.Rerect();
    }
    private void OnGUI()
    {
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer)
            return;

        // Scaling is applied before both windows are drawn, so their fixed rects are laid out in
        // scaled units.
        Rate.ScaleGUI();
        GUI.skin = null;

        
        uiLogin.Window(SubDraw);
        uiServer.Window();
    }

    private void SubDraw(int id)
    {
        GUI.skin.font = UICommon.fontBig;
        bool bKeyEnter = false;
        switch (id)
        {
            case (int)WindowID.Login:
                // Records whether this GUI event is a Return key press; the focus switch below
                // decides what Return does.
                if (Event.current.Equals(Event.KeyboardEvent("return")))
                {
                    bKeyEnter = true;
                }

                GUI.SetNextControlName("id");
                string newName = GUI.TextField(new Rect(30, 100, 440, 74), ID);
                // Only an actual edit is passed through UICommon.CheckName, which receives ID by
                // ref and decides what is kept.
                if (GUI.changed)
                    UICommon.CheckName(ref ID, newName);

                GUI.SetNextControlName("pw");
                Password = GUI.PasswordField(new Rect(30, 180, 440, 74), Password, '*');

                if (GUI.Button(new Rect(150, 280, 200, 80), "OK"))
                {
                    ServerConnect();
                }

                // Return in the ID field moves focus to the password field; Return in the password
                // field connects. With neither focused, focus goes to the first empty field, so
                // the form starts on the ID field.
                switch (GUI.GetNameOfFocusedControl())
                {
                    case "id":
                        if (bKeyEnter && ID != string.Empty)
                        {
                            GUI.FocusControl("pw");
                        }
                        break;
                    case "pw":
                        if (bKeyEnter && Password != string.Empty)
                        {
                            ServerConnect();
                        }
                        break;
                    default:
                        if (ID == string.Empty)
                        {
                            GUI.FocusControl("id");
                        }
                        else if (Password == string.Empty)
                        {
                            GUI.FocusControl("pw");

                        }
                        break;
                }

                break;
        }
    }

    private byte convertDebugType(LogType type)
    {
        if (type == LogType.Log)
            return 1;
        else if (type == LogType.Warning)
            return 2;
        else if (type == LogType.Assert)
            return 3;
        else if(type == LogType.Error)
            return 4;
        else if(type == LogType.Exception)
            return 5;

        return 0;
    }



    static public void ServerConnect()
    {
        if (ID == string.Empty || Password == string.Empty)
            return;

        Managers.Audio.PushButtonSnd();

        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            
            if (!ConfigMgr.bAdminSessionPort)
            {
                Managers.Packet.ServerConnect(ConfigMgr.ServerAddress("203.0.113.10"), UnityEngine.Random.Range(15000, 15004), (int)ChannelType.SessionSvrChannel, LoginUser);
            }
            else
            {
                Managers.Packet.ServerConnect(ConfigMgr.ServerAddress("203.0.113.10"),
                                              15030,
                                              (int)ChannelType.SessionSvrChannel,
                                              LoginUser);
            }
        }
        else
        {
            Managers.Packet.ServerConnect(ConfigMgr.ServerAddress("192.168.11.163"), 15000, (int)ChannelType.SessionSvrChannel, LoginUser);
        }
    }

    static public void LoginUser()
    {
        sendPck_SessionLoginUserInfo sendPck = new sendPck_SessionLoginUserInfo();
        sendPck._userinfo = 0;
        sendPck._accountidsize = (byte)ID.Length;
        sendPck._accountid = ID;
        sendPck._passwordsize = (short)Password.Length;
        sendPck._password = Password;

        Managers.Packet.sendSessionLoginUserInfo(sendPck);
    }

    public void parserUser(string _otp, string _webotp, string _cotp)
    {
        Managers.FamilyData.Account.id = ID;
        Managers.FamilyData.Account.otp = _otp;
        Managers.FamilyData.Account.webotp = _webotp;
        Managers.FamilyData.Account.cotp = _cotp;

        Managers.Procedure.SetState(typeof(ServerSelect));

        Managers.Packet.sendSessionLoginServerlist();
    }
    
    public void ParseGuestLogin(string szAccount)
    {
        PlayerPrefs.SetString("GuestAccount", szAccount);
        PlayerPrefs.Save();

        KakaoManager.Instance.myProfile = new KakaoProfile(szAccount, "손님", string.Empty, false, true);
        Managers.FamilyData.Userid = szAccount;
        Managers.FamilyData.szName = "손님";

        KakaoManager.szGuestAccount = szAccount;
        ID = szAccount;
        Password = "1";

        LoginUser();
    }

    void LoginGuest()
    {
        if (KakaoManager.szGuestAccount == string.Empty)
        {
            Managers.Packet.SendReqGuestLogin();
        }
        else
        {
            Managers.FamilyData.Userid = KakaoManager.szGuestAccount;
            KakaoManager.Instance.myProfile = new KakaoProfile(KakaoManager.szGuestAccount, "손님", string.Empty, false, true);
            ID = KakaoManager.szGuestAccount;
            Password = "1";
            LoginUser();
        }
    }
}
