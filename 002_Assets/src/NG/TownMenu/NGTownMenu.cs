/*
 * Town menu with buttons for these places: the hospital, church and restaurant popups with their
 * greeting dialogs, the roulette, the royal palace dialog, the room menu and the festival lobby
 * scene. While the menu is shown, a once-a-second InvokeRepeating keeps the roulette's NEW badge
 * in step with the roulette panel. SetTownDialog is the entry point from dialog lines. Its keys
 * come in open, action and end groups per place, which open a popup and advance the dialog, start
 * that place's action, or close the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGTownMenu : MonoBehaviour
{
    /// <summary>
    /// HOSPITAL_MONEY has no initializer, so it stays 0 until assigned.
    /// </summary>
    public static int CHURCH_MONEY = 200;
    public static int CHURCH_STAT = 20;
    public static int HOSPITAL_MONEY;

    public NGRoomMenu.MenuData btnToHome;
    public NGRoomMenu.MenuData btnHospital;
    public NGRoomMenu.MenuData btnCathedral;
    public NGRoomMenu.MenuData btnRoulette;
    public NGRoomMenu.MenuData btnRoyalPalace;
    public NGRoomMenu.MenuData btnRestaurent;
    public NGRoomMenu.MenuData btnKF_Lobby;

    /// <summary>
    /// Mirrors the state last passed to Show.
    /// </summary>
    public bool bNGUITownMenu = false;
    // Use this for initialization
    void Start()
    {
        // The roulette and royal palace NEW badges start hidden; InvokeUpdate later turns the
        // roulette one on when needed.
        btnRoulette.goNew.SetActive(false);
        btnRoyalPalace.goNew.SetActive(false);
    }

    public void Show(bool bShow)
    {
        // Repeat calls with the current state return here, so showing an already visible menu does
        // not start a second InvokeRepeating.
        if (gameObject.activeSelf == bShow)
            return;

        bNGUITownMenu = bShow;

        gameObject.SetActive(bShow);
        UIManager.Inst.ShowUI(UIManager.NGType.TownMenu, bShow);
        if (!bShow)
            return;

        // 자신에게 메세지 보냄 시간조정 가능
        InvokeRepeating("InvokeUpdate", 1f, 1f);
    }

    /// <summary>
    /// Changes the badge only when it differs from IsNew, so the once-a-second call does not switch
    /// the object needlessly; it does nothing if the roulette button or roulette panel is missing.
    /// </summary>
    public void InvokeUpdate()
    {
        if (btnRoulette.go)
        {
            //초대장 갯수에 따른 NEW 유무
            if (UIManager.Inst.ngRoulette != null)
            {
                if (UIManager.Inst.ngRoulette.IsNew())
                {
                    if (!btnRoulette.goNew.activeSelf)
                        btnRoulette.goNew.SetActive(true);
                }
                else
                {
                    if (btnRoulette.goNew.activeSelf)
                        btnRoulette.goNew.SetActive(false);
                }

            }

        }
    }

    /// <summary>
    /// Swaps this menu for the room menu.
    /// </summary>
    public void OnBtnToHome()
    {

        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();

        Show(false);
        UIManager.Inst.ngRoomMenu.Show(true);   // 마을에서의 대화가 가려 둔 방 메뉴
    }
    /// <summary>
    /// Opens the popup if it exists, and starts the place's greeting dialog by key even when the
    /// popup is missing.
    /// </summary>
    public void OnBtnHospital()
    {
        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();

        //open hospital Popup
        if( UIManager.Inst.ngTownHospital )
            UIManager.Inst.ngTownHospital.gameObject.SetActive(true);

        Managers.uiDialog.SetDialog("Event_Town_Hospital_hi");
    }
    public void OnBtnCathedral()
    {
        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();

        //open church Popup
        if (UIManager.Inst.ngTownChurch)
            UIManager.Inst.ngTownChurch.gameObject.SetActive(true);

        Managers.uiDialog.SetDialog("Event_Town_Church_hi");
    }
    public void OnBtnRoulette()
    {
        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();

        UIManager.Inst.ngRoulette.Show(true);
    }

    public void OnBtnRoyalPalace()
    {
        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();

        // Unlike the other places, no popup is opened: only the ManTalk menu flag is reset before
        // the dialog starts.
        MenuMgr.ResetMenuFlag(MenuNewShift.ManTalk);
        Managers.uiDialog.SetDialog("Personal_hi");
    }

    public void OnBtnRestaurent()
    {
        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();

        //open Restaurant popup
        if (UIManager.Inst.ngTownRestaurant)
            UIManager.Inst.ngTownRestaurant.gameObject.SetActive(true);

        Managers.uiDialog.SetDialog("Event_Town_Restaurant_hi");
    }



    public void OnBtnKF_Lobby()
    {
        if (Managers.Audio != null)
            Managers.Audio.PushButtonSnd();


        // Steps run in this order: the scene load, the switch to the GameKingdomFestival
        // procedure, and the skip flag set before ChangeBGM. Only then is the menu hidden, the
        // current schedule set to FESTIVAL_START and the scene-info fade started.
        AssetBundleManager.Instance.LoadScene("PMO_KF_Lobby");
        GameKingdomFestival proc = Managers.Procedure.SetState(typeof(GameKingdomFestival)) as GameKingdomFestival;
      
        Managers.Audio._skipSettinBGM = true;
        Managers.Audio.ChangeBGM("BG_Event003");

        Show(false);
        Managers.FamilyData.dwCurSchedule = (int)KingdomFestival.eSchIndex.FESTIVAL_START;
        UIManager.Inst.ngEventFade.SceneInfoStart();
    }

    /// <summary>
    /// Built on first use and shared by all instances; it maps lowercase command keys to the case
    /// numbers used below.
    /// </summary>
    static Dictionary<string,int> sTownDialog;
    /// <summary>
    /// Reads the second element of a split dialog line, lowercases it and dispatches on it; a line
    /// with fewer than two elements or an unknown key does nothing. For example, {x, "ChurchOpen"}
    /// becomes "churchopen", case 0, which opens the church popup and moves the dialog on.
    /// </summary>
    public void SetTownDialog(string[] splitTalk)
    {
        if (splitTalk.Length > 1)
        {
            string str = splitTalk[1].ToLower();
            if (sTownDialog == null)
            {
                sTownDialog = new Dictionary<string, int>();
                sTownDialog["churchopen"] = 0;
                sTownDialog["church"] = 1;
                sTownDialog["churchend"] = 2;
                sTownDialog["hospitalopen"] = 3;
                sTownDialog["hospital"] = 4;
                sTownDialog["hospitalend"] = 5;
                sTownDialog["restaurantopen"] = 6;
                sTownDialog["restaurant"] = 7;
                sTownDialog["restaurantend"] = 8;
            }


            int val = 0;


            if (sTownDialog.TryGetValue(str, out val))
            {
                // Open cases show the popup and advance the dialog, and end cases close it and
                // advance. The church and hospital action cases send a server request without
                // advancing the dialog.
                switch (val)
                {
                    case 0:
                        if (UIManager.Inst.ngTownChurch)
                        {
                            UIManager.Inst.ngTownChurch.gameObject.SetActive(true);
                        }
                        Managers.uiDialog.NextData();
                        break;            
                    case 1:
                        Managers.Packet.sendScheduleContribution();
                        break;            
                    case 2:
                        if (UIManager.Inst.ngTownChurch)
                        {
                            UIManager.Inst.ngTownChurch.funcClose();
                        }
                        Managers.uiDialog.NextData();
                        break;

                    case 3:
                        if (UIManager.Inst.ngTownHospital)
                        {
                            UIManager.Inst.ngTownHospital.gameObject.SetActive(true);
                        }
                        Managers.uiDialog.NextData();
                        break;
                    case 4:
                        Managers.Packet.sendScheduleCure();
                            break;
                    case 5:
                        if (UIManager.Inst.ngTownHospital)
                        {
                            UIManager.Inst.ngTownHospital.funcClose();
                        }

                        Managers.uiDialog.NextData();
                        break;
                    case 6:
                        if (UIManager.Inst.ngTownRestaurant)
                        {
                            UIManager.Inst.ngTownRestaurant.gameObject.SetActive(true);
                        }
                        Managers.uiDialog.NextData();
                        break;
                    // Starts the restaurant and sets its face texture from the current dialog
                    // line's talker through UIDialog.dicFace; the dialog advances here only when
                    // the restaurant popup is missing.
                    case 7:
                        if (UIManager.Inst.ngTownRestaurant)
                        {
                            UIManager.Inst.ngTownRestaurant.SetReatauranStart();
                            UIManager.Inst.ngTownRestaurant.SetTexFace(UIDialog.dicFace[Managers.uiDialog.dialog[Managers.uiDialog.curIndex].talker]);

                        }
                        else
                        Managers.uiDialog.NextData();
                        break;
                    case 8:
                        if (UIManager.Inst.ngTownRestaurant)
                        {
                            UIManager.Inst.ngTownRestaurant.funcClose();
                        }
                        Managers.uiDialog.NextData();
                        break;
                }
            }
        }
    }
}
