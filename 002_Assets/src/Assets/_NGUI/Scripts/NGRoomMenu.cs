/*
 * Drives the room's main menu buttons. Start hides every new badge and sets up the hope guide
 * button. It takes the SafeTime on the same object and polls InvokeUpdate once a second. Each poll
 * matches every badge to its panel's state, shows or hides the quest button, and hides the menu
 * once the procedure state is not "GameRoom". Most click handlers first check the SafeTime
 * cooldown, which Show(true) and SetSafeTime start, and whether room input is pressed. They then
 * play a sound and open a panel; several refuse with a message box during ending mode.
 */
using UnityEngine;

public class NGRoomMenu : MonoBehaviour
{
    [System.Serializable]
    public class MenuData
    {
        public GameObject go;
        public GameObject goNew;
        public GameObject goMark;
        public TweenScale tweenScale;
    }

    public MenuData menuAlbum;
    public MenuData menuEvent;
    public MenuData menuFriend;
    public MenuData menuGuestBook;
    public MenuData menuHopeGuide;
    public MenuData menuHouse;
    public MenuData menuPet;
    public MenuData menuShop;
    public MenuData menuStorage;
    public MenuData menuTown;
    public MenuData menuQuest;
    /// <summary>
    /// If the object has no SafeTime, Safe always returns true and SetEnabled does nothing, so no
    /// handler is throttled.
    /// </summary>
    SafeTime safeTime;

    void Start()
    {
        // Each of these ten entries needs goNew assigned, because these lines dereference it with
        // no null check; menuQuest is not in this list.
        menuAlbum.goNew.SetActive(false);
        menuEvent.goNew.SetActive(false);
        menuFriend.goNew.SetActive(false);
        menuGuestBook.goNew.SetActive(false);
        menuHopeGuide.goNew.SetActive(false);
        menuHouse.goNew.SetActive(false);
        menuPet.goNew.SetActive(false);
        menuShop.goNew.SetActive(false);
        menuStorage.goNew.SetActive(false);
        menuTown.goNew.SetActive(false);

        // Going through ActiveNew also turns off the badge tweens for event and shop.
        ActiveNew(menuEvent, false);
        ActiveNew(menuShop, false);
        HopeGuideEnable(Managers.FamilyData.dwEndingIndex);

        this.safeTime = this.gameObject.GetComponent<SafeTime>();

        // The first call comes after one second and then one comes every second; the string must
        // match the method name exactly.
        InvokeRepeating("InvokeUpdate", 1.0f, 1.0f);

        ExMarkSet();
    }

    public void Show(bool bActive)
    {
        // In a friend's room this returns before anything changes, so the menu is neither shown
        // nor hidden and no cooldown starts.
        if (Managers.FriendRoomData.bIsFrienRoom) return;

        this.gameObject.SetActive(bActive);

        // This guest choice lasts at most until the next poll, because InvokeUpdate sets the quest
        // button again from the quest list.
        if (KakaoManager.bGuest)
        {
            menuQuest.go.SetActive(false);
        }
        else
        {
            menuQuest.go.SetActive(true);
        }

        if (bActive)
        {
            // 메뉴 연타시에 다음 작업들이 바로 이루어지지 않게 설정
            SafeTime.SetEnabled(safeTime, 1.0f);
        }
    }

	/// <summary>
	/// Lets other code start the same one-second click cooldown without toggling the menu.
	/// </summary>
	public void SetSafeTime()
	{
		// 메뉴 연타시에 다음 작업들이 바로 이루어지지 않게 설정
		SafeTime.SetEnabled(safeTime, 1.0f);
	}

    void InvokeUpdate()
    {
        if (menuStorage.go)
        {
            if (UIManager.Inst.ngStorage)
            {
                // The storage badge follows the inventory panel's IsNew, and is only updated when
                // both the button and the storage panel exist.
                if (UIManager.Inst.ngStorage.panelInven != null && UIManager.Inst.ngStorage.panelInven.IsNew())
                    ActiveNew(menuStorage, true);
                else
                    ActiveNew(menuStorage, false);
            }
        }

        if (UIManager.Inst.ngInlineWeb && UIManager.Inst.ngInlineWeb.bNew)
        {
            ActiveNew(menuEvent, true);
            // This enables the TweenScale on the button root itself, apart from the badge tween
            // that ActiveNew restarts.
            SetEnable<TweenScale>(menuEvent.go, true);
        }
        else
        {
            ActiveNew(menuEvent, false);
        }

        // The friend badge shows whenever at least one invite is pending.
        if (Managers.FriendsData.dicInviteData.Count == 0)
        {
            ActiveNew(menuFriend, false);
        }
        else
        {
            ActiveNew(menuFriend, true);
        }

        if (UIManager.Inst.ngRoulette && UIManager.Inst.ngRoulette.IsNew())
        {
            ActiveNew(menuTown, true);
        }
        else
        {
            ActiveNew(menuTown, false);
        }

        if (UIManager.Inst.ngGuestBook && UIManager.Inst.ngGuestBook.bNew)
        {
            ActiveNew(menuGuestBook, true);
        }
        else
        {
            ActiveNew(menuGuestBook, false);
        }

        if (UIManager.Inst.ngAlbum && UIManager.Inst.ngAlbum.bNew)
        {
            ActiveNew(menuAlbum, true);
        }
        else
        {
            ActiveNew(menuAlbum, false);
        }

        // The quest button shows only when quests exist, the ending sequence panel exists and its
        // ending button is hidden. Otherwise the button is hidden, whatever Show decided for
        // guests.
        if (QuestManager.questDataList.Count != 0 &&
            UIManager.Inst.ngEndingSeq &&
            UIManager.Inst.ngEndingSeq.IsShowEndingButton() == false)
        {
            if (menuQuest.go.activeSelf == false)
            {   // 퀘스트 리스트가 있으면 퀘스트 버튼을 표시한다.
                menuQuest.go.SetActive(true);
            }
        }
        else if (menuQuest.go.activeSelf)
        {
            menuQuest.go.SetActive(false);
        }

        // Once the state is no longer "GameRoom", Show(false) hides the menu, except in a friend's
        // room where Show returns early.
        if (Managers.Procedure.CurrentState.name != "GameRoom")
        {
            Show(false);
        }
    }

    public void OnMenuAlbum()
    {
        // Each handler needs UIManager.Inst.ngRoomInput to be non-null, since bInputPressed is
        // read with no check.
        if (SafeTime.Safe(safeTime) == false) return;
        if (UIManager.Inst.ngRoomInput.bInputPressed) return;

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        if (Managers.FamilyData.bEndingMode == true)
        {   // 엔딩 완료후 부터는 이용할 수 없음
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1404),
                        NGMessageBox.eMessageBoxType.okey, null);
            return;
        }

        // The panel opens before the Ending2 flag is reset and tutorial dialog 0 is set up, and
        // the album mark is hidden last.
        UIManager.Inst.ngAlbum.Show(true);

        MenuMgr.ResetMenuFlag(MenuNewShift.Ending2);
        bool bRes = Managers.evnMgr.CommonTutorialdlgSet(0);

            menuAlbum.goMark.SetActive(false);
    }

    public void OnMenuEvent()
    {
        if (SafeTime.Safe(safeTime) == false) return;
        if (UIManager.Inst.ngRoomInput.bInputPressed) return;

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }
        if (UIManager.Inst.ngInlineWeb)
            UIManager.Inst.ngInlineWeb.Show(true);
    }

    public void OnMenuFriend()
    {
        // The guest check comes before the cooldown check, so guests get the message even during
        // the cooldown.
        if (KakaoManager.bGuest)
        {
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(200214),
                NGMessageBox.eMessageBoxType.okey, null);
            return;
        }
		if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed) return;

		if (Managers.Audio != null)
		{
			Managers.Audio.PushButtonSnd();
		}

		if (Managers.FamilyData.bEndingMode == true)
		{   // 엔딩 완료후 부터는 이용할 수 없음
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1404),
						NGMessageBox.eMessageBoxType.okey, null);
			return;
		}

        if (KakaoManager.bGuest)
        {
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(256),
                NGMessageBox.eMessageBoxType.okey, null);
            return;
        }

        if (Managers.FamilyData.szName == string.Empty)
        {
            // With no family name the handler always stops. The message appears only if the
            // profile's family name is empty too; otherwise it returns silently.
            if (KakaoManager.Instance.myProfile.familyName == string.Empty)
            {
                NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(16000),
                    NGMessageBox.eMessageBoxType.okey, null);
            }
            return;
        }

        // The rank request is sent once per raised flag. The flag is then cleared and fRankTimer
        // set to 600, so later opens skip the request until the flag is set again.
        if (KakaoManager.bRankUpdate)
        {
            Managers.Packet.sendReqRankScore();

            KakaoManager.bRankUpdate = false;
            KakaoManager.fRankTimer = 600;
        }

        // An already loaded friend panel is reused; otherwise it is loaded and shown.
        if (UIManager.Inst.ngFriendInfo != null)
        {
            UIManager.Inst.ngFriendInfo.Show(true);
        }
        else
        {
            UIManager.Inst.LoadFriendInfo(true);
        }
    }

    public void OnMenuGuestBook()
    {
        if (SafeTime.Safe(safeTime) == false) return;
        if (UIManager.Inst.ngRoomInput.bInputPressed) return;

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        UIManager.Inst.LoadGuestBook(true);
    }

    public void OnMenuHopeGuide()
    {
        if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed) return;

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        UIManager.Inst.ngHopeGuide.OpenHopeGuide();
    }

    public void OnMenuHouse()
    {
        // The connection check comes first, so a disconnected press returns without sound or
        // cooldown check.
        if (Managers.Packet.ConnectedSocket(1) == false) return;
        if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed) return;

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        if (Managers.FamilyData.bEndingMode == true)
        {   // 엔딩 완료후 부터는 이용할 수 없음
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1404),
                        NGMessageBox.eMessageBoxType.okey, null);
            return;
        }

        UIManager.Inst.ngHolyGround.Show(true);
    }

    public void OnMenuPet()
    {
        if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed) return;

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        UIManager.Inst.ngPetPanel.InitPet();

        Managers.evnMgr.CommonTutorialdlgSet(1);

        menuPet.goMark.SetActive(false);
    }

    public void OnMenuShop()
    {
        if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed) return;

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        // Clearing both callbacks keeps handlers left by an earlier opener from running for a shop
        // opened from this menu.
        UIManager.Inst.ngShop.callbackShopClose = null;
        UIManager.Inst.ngShop.callbackStoreItemBuyUse = null;

        UIManager.Inst.ngShop.Show(NGShop.eShopTab.Dress);
		KakaoManager.Instance.ADBrixRetention("OpenStorIe");
    }

    public void OnMenuStorage()
    {
        if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed) return;

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        UIManager.Inst.ngStorage.Show(true);
    }

    public void OnMenuTown()
    {
        if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed) return;

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        if (Managers.FamilyData.bEndingMode == true)
        {   // 엔딩 완료후 부터는 이용할 수 없음
            NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1404),
                        NGMessageBox.eMessageBoxType.okey, null);
            return;
        }

        UIManager.Inst.ngTownMenu.Show(true);
   }

    public void OnMenuQuest()
    {
        // Guests get no sound and no message here, unlike the friend button.
        if (KakaoManager.bGuest == true)
            return;

        if (SafeTime.Safe(safeTime) == false || UIManager.Inst.ngRoomInput.bInputPressed) return;

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }


        // With an empty quest list the click only plays the sound.
        if (QuestManager.questDataList.Count != 0)
        {
            UIManager.Inst.ngQuest.Show(true);
        }
    }

    /// <summary>
    /// Only ending index 0 shows the hope guide button, so with index 2, say, it stays hidden.
    /// Start calls this with the family's dwEndingIndex.
    /// </summary>
    public void HopeGuideEnable(int nIndex)
    {
        if (nIndex == 0) // 일반 엔딩
            menuHopeGuide.go.SetActive(true);
        else
            menuHopeGuide.go.SetActive(false);  // 희망 발전소와 히오스는 길라잡이 출력하지 않음
    }

    /// <summary>
    /// A missing component is ignored, and enabled is written only when it differs.
    /// </summary>
    void  SetEnable<T>(GameObject go, bool enable) where T:Behaviour
    {
        T t = go.GetComponent<T>();
		if (t && t.enabled != enable)
        {
            t.enabled = enable;
        }
    }

    /// <summary>
    /// A missing badge makes this a no-op. Each true call restarts the tween from the start, so
    /// while a badge stays new the poll replays its animation every second.
    /// </summary>
    void ActiveNew(MenuData menuData, bool bActive)
    {
        if (!menuData.goNew)
        {
            return;
        }

        if (menuData.goNew.activeSelf != bActive)
        {
            menuData.goNew.SetActive(bActive);
        }

        if (menuData.tweenScale)
        {
            if (bActive)
            {
                menuData.tweenScale.ResetToBeginning();
                menuData.tweenScale.Play();
            }
            else
            {
                menuData.tweenScale.enabled = false;
            }
        }
    }

    /// <summary>
    /// 메뉴 활성화 비활성화 셋팅
    /// </summary>
    public void ExMarkSet()
    {
        // The album and pet marks follow event flags 20 and 21. OnMenuAlbum and OnMenuPet hide
        // them on click, and here only Start calls this.
        menuAlbum.goMark.SetActive(Managers.evnMgr.FlagCheck(20));
        menuPet.goMark.SetActive(Managers.evnMgr.FlagCheck(21));
    }
}
