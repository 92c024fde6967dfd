/*
 * Drives the monthly schedule screen, where the player picks a category list, confirms the month's
 * schedules, chooses a helper friend and starts the month either normally or with ruby.
 * ChangeState is the single entry for switching screens: it hides every panel, then ActiveMenu
 * shows the one for the current state and SetSubMenuState sets the side buttons. Confirming runs
 * funcConfirm's warnings before FriendSelect, and starting goes through StartSchedule, which sends
 * the ruby, helper and schedule packets and then hides the screen. SetStatusInfo keeps the gold,
 * ruby, tiara and stress displays fresh by re-invoking itself every second. The calendar's
 * schedule list and the "Cook_NoMoney" PlayerPrefs flag are shared between Init and
 * SendMonyhlySchedule.
 */
using UnityEngine;

public class NGMonthlySchedule : MonoBehaviour
{
	public enum eMenuState
	{
		None,
		Edu,
		Alba,
		Field,
		Rest,
		Quest,
		Confirm,
		FriendSelect,
	}
	
	public UIImageButton uiCloseBtn;
	public UIImageButton uiBackBtn;

	public UILabel uiGoldLabel;
	public UILabel uiRubyLabel;
	public UILabel uiTiarraLabel;
	public UILabel uiTotalCostLabel;
	public UILabel uiTotalTirraLabel;
	public UILabel uiStressLabel;
	public UILabel uiLabelQuestReward;
	
	public UISlider uiSliderStress;

	/// <summary>
	/// Five tiara icons; SetStatusInfo only recolors them when the array holds at least five
	/// entries.
	/// </summary>
	public UISprite[] uiSpriteTiarra = new UISprite[5];
	public UISprite uiButtonBack;
	public UISprite uiButtonBack_2;

	public GameObject albaQuickMenuObj;
	public GameObject fiendQuickMenuObj;
	public GameObject infoObj;
	public GameObject startObj;
	public GameObject rubyStartObj;

	public UISprite uiAlbaQuickButton;
	public UISprite uiEduQuickButton;
	public UISprite uiRestQuickButton;
	
	public UIPanel uiMenuPanel;
	public UIPanel uiEduPanel;
	public UIPanel uiAlbaPanel;
	public UIPanel uiFieldPanel;
	public UIPanel uiRestPanel;
	public UIPanel uiQuestPanel;
	public UIPanel uiConfirmPanel;
	public UIPanel uiFriendPanel;
	
	public NGCalendar ngCalendar;
	NGMonthlyQuest ngMonthlyQuest;
	public NGScheduleTooltip ngScheduleTooltip;
	
	public GameObject goCalendar;
	/// <summary>
	/// Sprite names swapped by UpdateQuickMenu to highlight the quick button of the open list.
	/// </summary>
	const string szActiveSprite = "MiniButton03";
	const string szDeActiveSprite = "MiniButton02";
	
	/// <summary>
	/// Set only once InitQuestPanel has found a quest panel, so the lookup is retried until one
	/// exists.
	/// </summary>
	bool bInitQuestPanel;	
	
	[HideInInspector] public GameObject schedulePrefab;
	[HideInInspector] public GameObject scheduleRestPrefab;
	[HideInInspector] public GameObject scheduleFieldPrefab;

	/// <summary>
	/// Schedule id put into the first family slot when the "Cook_NoMoney" flag is "true"; Init
	/// checks it to decide whether to auto-advance.
	/// </summary>
	static public int COOK_NOMONEY_INDEX = 60001;
	/// <summary>
	/// Gold amount at or below which funcConfirm shows the no-money warning, provided the first
	/// three entries are all Edu or Alba.
	/// </summary>
	static public int NOTICE_MONEY = 1500;
	[HideInInspector]
	public eMenuState state = eMenuState.None;

	// 루비 실행 사용 유무
	bool bRubyRun = false;

	public UIAtlas uiAtlasCommon;
	public UIAtlas uiAtlasEduAlba;
	public UIAtlas uiAtlasField;
		
	public void Init()
	{
		bRubyRun = false;

		// When a next schedule is pending and its first slot is not the cook id, the flag is
		// cleared and the schedule runs at once, without showing this screen.
		if( Managers.FamilyData.IsNextSchedule() && (Managers.FamilyData.dwSchedule1 != COOK_NOMONEY_INDEX ))
		{
			PlayerPrefs.SetString( "Cook_NoMoney", string.Empty);
			PlayerPrefs.Save();
			Managers.FamilyData.DoNextSchedule();
			return;
		}
		
		SetStatusInfo();
		
		if(goCalendar) goCalendar.SetActive(true);
		if(ngCalendar != null)
		{
			ngCalendar.InitCalendar();
			ngCalendar.ClearAllSchedule();
			// The flag is read after ClearAllSchedule so that the cook event is placed on an empty
			// calendar.
			if(PlayerPrefs.GetString( "Cook_NoMoney") == "true")
			{
				ngCalendar.CookNomoneyEvent();
			}
		}
		
		gameObject.SetActive(true);
		ChangeState(eMenuState.None);	// 새 달은 메뉴부터
		
		UIManager.Inst.ShowUI(UIManager.NGType.MonthlySchedule, true);
		
		
		if(ngScheduleTooltip) ngScheduleTooltip.gameObject.SetActive(false);
	}

	//setter
	public void SetDayPrefab(GameObject go)
	{
		if(ngCalendar != null)
		{
			// The prefab is deactivated before the calendar gets it, so the template itself never
			// shows; a null argument is ignored.
			if(go != null)
			{
				go.SetActive(false);
				ngCalendar.uiDayPrefab = go;
			}
		}
	}
	
	void InitQuestPanel()
	{
		if(uiQuestPanel != null)
		{
			ngMonthlyQuest = uiQuestPanel.gameObject.GetComponent<NGMonthlyQuest>();	
			bInitQuestPanel = true;
		}
	}
	
	/// <summary>
	/// Shows the tooltip with the calendar's current day count (0 when there is no calendar) and
	/// hides the calendar while the tooltip is up; DeActiveTooltip reverses both.
	/// </summary>
	public void SetTooltip(int index)
	{
		if(ngScheduleTooltip != null)
		{
			ngScheduleTooltip.gameObject.SetActive(true);
			
			int days = 0;
			if(ngCalendar)
			{
				days = ngCalendar.GetScheduleDays();
			}
			ngScheduleTooltip.SetScheduleData(index, days);
		}
		if(goCalendar)
		{
			goCalendar.SetActive(false);
		}
	}
	
	public void DeActiveTooltip()
	{
		if(ngScheduleTooltip != null)
		{
			ngScheduleTooltip.gameObject.SetActive(false);
		}
		if(goCalendar)
		{
			goCalendar.SetActive(true);
		}
	}
		
	public void SetSchedulePrefab(GameObject go)
	{
		schedulePrefab = go;
	}
	public void SetScheduleRestPrefab(GameObject go)
	{
		scheduleRestPrefab = go;
	}
	public void SetScheduleFieldPrefab(GameObject go)
	{
		scheduleFieldPrefab = go;	
	}
			
	void Update()
	{
		if(gameObject.activeSelf == false) return;
			
		// Dividing by timeScale turns scaled frame time back into real seconds, so the tiara timer
		// keeps real pace when the game speed changes.
		if(NGStatus.RemainSec > 0.0f)
		{
			NGStatus.RemainSec-= (Time.deltaTime / Time.timeScale);
		}
	}
	
	void SetStatusInfo()
	{
		if(uiGoldLabel != null)
			uiGoldLabel.text = string.Format("{0:###,###,##0}",Managers.FamilyData.gold);
		
		if(uiRubyLabel != null)
			uiRubyLabel.text = string.Format("{0:###,###,##0}",Managers.FamilyData.ruby);
	
		if(uiTiarraLabel != null)
		{
			string strText = string.Empty;
			// Below the maximum, the first ActingPower icons are lit and the rest greyed; with
			// ActingPower 3, icons 0 to 2 are white and icons 3 and 4 grey.
			if(NGStatus.ActingPower < NGStatus.MaxActingPower)
			{	
				if(uiSpriteTiarra.Length > 4)
				{
					for(int i = 0; i < 5; ++i)
					{
						if(NGStatus.ActingPower > i)
						{
							uiSpriteTiarra[i].color = Color.white;
						}
						else 
						{
							uiSpriteTiarra[i].color = new Color(0.6f,0.6f,0.6f,1.0f);
						}
					}
				}
				if(NGStatus.RemainSec > 0.0f)
				{
					// With RemainSec 125.7, min is 2 and sec is 5, which gives "02:05"; once the
					// timer reaches zero, the count is shown as "x3".
					int min = (int)(NGStatus.RemainSec / 60);
					int sec = (int)(NGStatus.RemainSec % 60);
					strText = string.Format("{0:0#}:{1:0#}", min, sec);
				}
				else
				{
					strText = "x" + NGStatus.ActingPower.ToString();
				}
			}
			else if(NGStatus.ActingPower == NGStatus.MaxActingPower)
			{
				strText = "MAX";
			}
			else
			{
				strText = "x" + NGStatus.ActingPower.ToString();
			}
			
			// The label is only written when its text changes, which avoids a rebuild on every
			// one-second refresh.
			if(uiTiarraLabel.text != strText)
				uiTiarraLabel.text = strText;
		}
		
		int stress = (short)Managers.FamilyData.child.ability.GetAbility((int)NetDefine.AbilityTypes.Stress);
		if(uiStressLabel != null)
		{
			uiStressLabel.text = stress.ToString();
		}
		if(uiSliderStress != null)
		{	
			int minStress,maxStress;
			NGEstimate.AbilityMax((int)NetDefine.AbilityTypes.Stress, out maxStress, out minStress);
			// The slider shows stress as a fraction of the maximum, so stress 50 with a maximum of
			// 200 gives 0.25.
			uiSliderStress.value = (float)stress / (float)maxStress;
		}
		// Re-schedules itself, so each call starts a refresh that repeats every second.
		Invoke("SetStatusInfo", 1.0f);
	}
	
	public void ShortCut(byte type,int schType)
	{
		bRubyRun = false;

		if(ngCalendar != null)
		{
			ngCalendar.InitCalendar();
			ngCalendar.ClearAllSchedule();
		}
		
		gameObject.SetActive(true);
		SetStatusInfo();
		// Type 1 opens Alba, 2 Edu, 3 Rest and 4 Field; any other value leaves the state and the
		// panels as they were.
		if(type == 2)
		{
			ChangeState(eMenuState.Edu);
		}
		else if(type == 1)
		{
			ChangeState(eMenuState.Alba);
		}
		else if(type == 3)
		{
			ChangeState(eMenuState.Rest);
		}
		else if(type == 4)
		{
			ChangeState(eMenuState.Field);
		}
	}
	
	public bool IsActive()
	{
		if(gameObject == null) return false;

		return gameObject.activeSelf;
	}

	/// <summary>
	/// Handlers are added on enable and removed on disable, so turning the screen off and on never
	/// stacks duplicate click handlers.
	/// </summary>
	void OnEnable()
	{
		UIEventListener.Get(uiCloseBtn.gameObject).onClick += funcClose;
		UIEventListener.Get(uiBackBtn.gameObject).onClick += funcBack;
		UIEventListener.Get(uiAlbaQuickButton.gameObject).onClick += funcAlba;
		UIEventListener.Get(uiEduQuickButton.gameObject).onClick += funcEdu;
		UIEventListener.Get(uiRestQuickButton.gameObject).onClick += funcRest;
	}

	void OnDisable()
	{
		UIEventListener.Get(uiCloseBtn.gameObject).onClick -= funcClose;
		UIEventListener.Get(uiBackBtn.gameObject).onClick -= funcBack;
		UIEventListener.Get(uiAlbaQuickButton.gameObject).onClick -= funcAlba;
		UIEventListener.Get(uiEduQuickButton.gameObject).onClick -= funcEdu;
		UIEventListener.Get(uiRestQuickButton.gameObject).onClick -= funcRest;
	}

	/// <summary>
	/// The order matters: everything is hidden first, then the tooltip is closed and the calendar
	/// shown again, and only then is the panel for the new state opened.
	/// </summary>
	public void ChangeState(eMenuState change)
	{
		state = change;
		DeActiveAll();
		DeActiveTooltip();
		ActiveMenu(state, true); 
	}

	/// <summary>
	/// Every panel and both start objects are used here without null checks, so all of them must be
	/// assigned in the inspector.
	/// </summary>
	void DeActiveAll()
	{
		uiMenuPanel.gameObject.SetActive(false);
		uiEduPanel.gameObject.SetActive(false);
		uiAlbaPanel.gameObject.SetActive(false);
		uiFieldPanel.gameObject.SetActive(false);
		uiRestPanel.gameObject.SetActive(false);
		uiQuestPanel.gameObject.SetActive(false);
		uiConfirmPanel.gameObject.SetActive(false);
		uiFriendPanel.gameObject.SetActive(false);
		startObj.SetActive(false);
		rubyStartObj.SetActive(false);
		
	}

	/// <summary>
	/// The close button is only visible in the None state, so in practice this clears the calendar
	/// and hides the whole screen through ActiveMenu's None case.
	/// </summary>
	void funcClose(GameObject go)
	{
		if(ngCalendar != null)
		{
			ngCalendar.ClearAllSchedule();
		}
		ActiveMenu(state, false);
	}

	void funcBack(GameObject go)
	{
		// Back from FriendSelect returns to Confirm; from every other state it returns to the main
		// menu.
		if(state == eMenuState.FriendSelect)
		{
			ChangeState(eMenuState.Confirm);
		}
		else
		{
			ChangeState(eMenuState.None);
		}
	}

	/// <summary>
	/// Scroll position and clip offset that each list panel is reset to on opening, so the list
	/// always starts from the same place.
	/// </summary>
	Vector3 savedScrollPos = new Vector3(88.7f, 20.25f, 0);
	Vector4 savedClipOffset = new Vector4(0, -5, 490, 545);

	void ActiveMenu(eMenuState curState, bool bActive)
	{
		if(ngCalendar != null)
		{
			// Confirm mode is cleared on every call and set again only in the FriendSelect case.
			ngCalendar.bConfirmMode = false;
		}
		
		switch(curState)
		{
		case eMenuState.None:
			// In the None case bActive turns the whole screen on or off, not just the menu panel.
			gameObject.SetActive(bActive);
			if(uiMenuPanel) uiMenuPanel.gameObject.SetActive(bActive);
			UIManager.Inst.ShowUI(UIManager.NGType.MonthlySchedule, bActive);
			break;
		case eMenuState.Edu:
			if(uiEduPanel != null)
			{
				uiEduPanel.gameObject.SetActive(bActive);
				uiEduPanel.gameObject.transform.position = savedScrollPos;
				uiEduPanel.clipOffset = savedClipOffset;
				CreateScheduleList(uiEduPanel.gameObject);
			}
			break;
		case eMenuState.Alba:
			if(uiAlbaPanel != null)
			{
				uiAlbaPanel.gameObject.SetActive(bActive);
				uiAlbaPanel.gameObject.transform.position = savedScrollPos;
				uiAlbaPanel.clipOffset = savedClipOffset;
				CreateScheduleList(uiAlbaPanel.gameObject);
			}
			break;
		case eMenuState.Field:
			if(uiFieldPanel != null)
			{
				uiFieldPanel.gameObject.SetActive(bActive);
				uiFieldPanel.gameObject.transform.position = savedScrollPos;
				uiFieldPanel.clipOffset = savedClipOffset;
				CreateScheduleList(uiFieldPanel.gameObject);
			}
			break;
		case eMenuState.Rest:
			if(uiRestPanel != null)
			{
				uiRestPanel.gameObject.SetActive(bActive);
				uiRestPanel.gameObject.transform.position = savedScrollPos;
				uiRestPanel.clipOffset = savedClipOffset;
				CreateScheduleList(uiRestPanel.gameObject);
			}
			break;
		case eMenuState.Quest:
			if(uiQuestPanel != null)
			{
				uiQuestPanel.gameObject.SetActive(bActive);
				uiQuestPanel.gameObject.transform.position = savedScrollPos;
				uiQuestPanel.clipOffset = savedClipOffset;
				SetQuest();
			}
			break;
		case eMenuState.Confirm:
			if(uiConfirmPanel != null)
			{
				uiConfirmPanel.gameObject.SetActive(bActive);
			}
			break;
		case eMenuState.FriendSelect:
			if(uiFriendPanel != null)
			{
				uiFriendPanel.gameObject.SetActive(bActive);
				uiFriendPanel.gameObject.transform.position = savedScrollPos;
				uiFriendPanel.gameObject.transform.position += new Vector3(0, -5, 0);
				// The friend list sits 5 units lower than the other lists and uses a clip of its
				// own.
				uiFriendPanel.clipOffset = new Vector4(0, 10, 490, 480);
				InitFriendData();
			}
			if(startObj != null)
			{
				startObj.SetActive(bActive);
			}
			if(rubyStartObj != null)
			{
				rubyStartObj.SetActive(bActive);
			}

			if(ngCalendar != null)
			{
				ngCalendar.bConfirmMode = true;
			}

			break;
		}
		// The state field is passed here, not curState, so the side buttons follow the current
		// state even when a different one is being hidden.
		SetSubMenuState(state);
	}
	
	void SetSubMenuState(eMenuState curState)
	{
		// Close shows only on the main menu, and Back shows everywhere else; the Alba quick menu
		// covers Alba, Edu and Rest, while Field has a quick menu of its own.
		uiCloseBtn.gameObject.SetActive( (curState == eMenuState.None ) ? true : false );
		uiBackBtn.gameObject.SetActive( (curState != eMenuState.None ) ? true : false );
		albaQuickMenuObj.SetActive( (curState == eMenuState.Alba || curState == eMenuState.Edu || curState == eMenuState.Rest ) ? true : false );
		fiendQuickMenuObj.SetActive( (curState == eMenuState.Field) ? true : false);
		infoObj.SetActive( (curState == eMenuState.None || curState == eMenuState.Confirm || curState == eMenuState.Quest) ? true : false );
		uiButtonBack.gameObject.SetActive(curState != eMenuState.FriendSelect ? true : false);
		uiButtonBack_2.gameObject.SetActive(curState == eMenuState.FriendSelect ? true : false);
		
		UpdateQuickMenu(curState);
	}
	
	void UpdateQuickMenu(eMenuState curState)
	{
		// Only the three quick-menu states change the sprites; any other state leaves the last
		// highlight in place.
		switch(curState)
		{
		case eMenuState.Alba:
			uiAlbaQuickButton.spriteName = szActiveSprite;
			uiEduQuickButton.spriteName = szDeActiveSprite;
			uiRestQuickButton.spriteName = szDeActiveSprite;
			break;
		case eMenuState.Edu:
			uiAlbaQuickButton.spriteName = szDeActiveSprite;
			uiEduQuickButton.spriteName = szActiveSprite;
			uiRestQuickButton.spriteName = szDeActiveSprite;
			break;
		case eMenuState.Rest:
			uiAlbaQuickButton.spriteName = szDeActiveSprite;
			uiEduQuickButton.spriteName = szDeActiveSprite;
			uiRestQuickButton.spriteName = szActiveSprite;
			break;
		}
	}
	
	void funcEdu(GameObject go)
	{
		ChangeState(eMenuState.Edu);
	}
	
	void funcAlba(GameObject go)
	{
		ChangeState(eMenuState.Alba);
	}

	void funcField(GameObject go)
	{
		ChangeState(eMenuState.Field);
	}
	
	void funcRest(GameObject go)
	{
		ChangeState(eMenuState.Rest);
	}
	
	void funcQuest(GameObject go)
	{
		ChangeState(eMenuState.Quest);
	}

	void funcConfirm(GameObject go)
	{		
		// The checks run in priority order: illness, then misdeed of 60 or more (both only when
		// stress is above zero), then low gold. The friend selection opens only when none of them
		// applies.
		int stress = (short)Managers.FamilyData.child.ability.GetAbility((int)NetDefine.AbilityTypes.Stress);
		if((Managers.FamilyData.child.Disease >= 1)&&(stress > 0))
		{
			DiseaseNotice();
		}
		else if(( Managers.FamilyData.child.Misdeed >= 60) && (stress > 0))
		{
			MisdeedNotice();
		}
		else if( IsAllEducation() && Managers.FamilyData.gold <= NOTICE_MONEY )
		{
			NoMoneyNotice();
		}
		else
		{
			ChangeState(eMenuState.FriendSelect);
		}
	}
	
	/// <summary>
	/// Returns false as soon as one of the first three calendar entries has a category, taken as
	/// nIndex / 10000 (20305 gives 2), that is neither Edu nor Alba. With no calendar, no list or
	/// fewer than three entries, it returns true.
	/// </summary>
	bool IsAllEducation()
	{
		if( ngCalendar && ngCalendar.listSchedule != null)
		{
			if( ngCalendar.listSchedule.Count >= 3)
			{
				for( int index = 0; index < 3; ++index )
				{
					if( ngCalendar.listSchedule[index].nIndex / 10000 != (int)NetDefine.SchCate.Edu && 
						ngCalendar.listSchedule[index].nIndex / 10000 != (int)NetDefine.SchCate.Alba )
					{
						return false;
					}
					else
					{
						continue;
					}
				}
			}
		}
		return true;
	}

	void DiseaseNotice()
	{
		if( UIManager.Inst.ngSchedulePopup != null)
		{
			UIManager.Inst.ngSchedulePopup.SetSickNotice();	
		}
	}
	
	void MisdeedNotice()
	{
		if(UIManager.Inst.ngSchedulePopup != null)
		{
			UIManager.Inst.ngSchedulePopup.SetBadNotice();	
		}
	}
	
	// 돈 부족 Notice
	void NoMoneyNotice()
	{
		if(UIManager.Inst.ngSchedulePopup != null)
		{
			UIManager.Inst.ngSchedulePopup.SetNoMoneyNotice();	
		}
	}
	
	void InitFriendData()
	{
		NGFriendSelect friend = uiFriendPanel.gameObject.GetComponent<NGFriendSelect>();
		if(friend != null)
		{
			friend.InitFriend();
		}
	}
	
	public void TiarraButton(GameObject go)
	{
		UIManager.Inst.ngShop.Show( NGShop.eShopTab.Tiara );
	}
	
	public void RubyButton(GameObject go)
	{	
		UIManager.Inst.ngShop.Show( NGShop.eShopTab.Ruby );
	}

	public void GoldButton(GameObject go)
	{	
		UIManager.Inst.ngShop.Show( NGShop.eShopTab.Gold );
	}

	/// <summary>
	/// The panel's NGScheduleCheck builds the list for the current state; a panel without that
	/// component shows nothing new.
	/// </summary>
	void CreateScheduleList(GameObject panelGO)
	{
		if(panelGO)
		{
			NGScheduleCheck check = panelGO.gameObject.GetComponent<NGScheduleCheck>();
			if(check != null)
			{
				check.CreateScheduleList(panelGO, state);
			}
		}
	}
	
	void SetQuest()
	{
		if(!bInitQuestPanel)
		{
			InitQuestPanel();
		}
		
		if(ngMonthlyQuest != null)
		{
			ngMonthlyQuest.SetQuest();
		}
		
		SetQuestReward();
	}
	
	/// <summary>
	/// An empty reward string leaves the label with its previous text.
	/// </summary>
	void SetQuestReward()
	{
		if(uiLabelQuestReward)
		{
			if(UIManager.Inst.ngQuest)
			{
if(UIManager.Inst.ngQuest.szQuestReward != string.Empty)
				uiLabelQuestReward.text = UIManager.Inst.ngQuest.szQuestReward;
			}	
		}
	}
	
	/// <summary>
	/// The category taken from index / 10000 picks which panel's selections are cleared: Alba,
	/// School or Rest. Other categories do nothing.
	/// </summary>
	public void DeSelectAllSchedule(int index)
	{
		if( (index / 10000) == (int)NetDefine.SchCate.Alba)
		{
			if(uiAlbaPanel)
			{
				NGScheduleCheck ngCheck = uiAlbaPanel.gameObject.GetComponent<NGScheduleCheck>();
				if(ngCheck != null)
				{
					ngCheck.DeSelectAll();
				}
			}
		}
		else if( (index / 10000) == (int)NetDefine.SchCate.School)
		{
			if(uiEduPanel)
			{
				NGScheduleCheck ngCheck = uiEduPanel.gameObject.GetComponent<NGScheduleCheck>();
				if(ngCheck != null)
				{
					ngCheck.DeSelectAll();
				}
			}
		}
		else if( (index / 10000) == (int)NetDefine.SchCate.Rest)
		{
			if(uiRestPanel)
			{
				NGScheduleCheck ngCheck = uiRestPanel.gameObject.GetComponent<NGScheduleCheck>();
				if(ngCheck != null)
				{
					ngCheck.DeSelectAll();
				}
			}
		}
	}

	void funcStart(GameObject go)
	{
		// With no tiara left, an alert is shown instead, and pressing OK opens the tiara shop tab.
		if(Managers.FamilyData.child.actingPower < 1)
		{
			NGMessageBox.Inst.Open( "알림", "티아라가 부족하여 스케쥴을 실행할 수 없습니다.\n상점으로 이동 하시겠습니까?", NGMessageBox.eMessageBoxType.alert_cancel,
				delegate (NGMessageBox.eMessageBoxType param)
				{
					if(param == NGMessageBox.eMessageBoxType.okey)
					{
						UIManager.Inst.ngShop.Show( NGShop.eShopTab.Tiara );
					}
				});
		}
		else
		{
			StartSchedule();
		}
	}

	void funcRubyRun(GameObject go)
	{
		// Ruby is checked before tiara, so a player lacking both sees only the ruby message;
		// bRubyRun is set only when both are at least 1.
		if(Managers.FamilyData.ruby < 1)
		{
			NGMessageBox.Inst.Open( "알림", "루비가 부족하여 루비 실행을 실행할 수 없습니다.\n상점으로 이동 하시겠습니까?", NGMessageBox.eMessageBoxType.alert_cancel,
			                       delegate (NGMessageBox.eMessageBoxType param)
			                       {
									if(param == NGMessageBox.eMessageBoxType.okey)
									{
										UIManager.Inst.ngShop.Show( NGShop.eShopTab.Ruby );
									}
								});
		}
		else if(Managers.FamilyData.child.actingPower < 1)
		{
			NGMessageBox.Inst.Open( "알림", "티아라가 부족하여 스케쥴을 실행할 수 없습니다.\n상점으로 이동 하시겠습니까?", NGMessageBox.eMessageBoxType.alert_cancel,
				delegate (NGMessageBox.eMessageBoxType param)
				{
					if(param == NGMessageBox.eMessageBoxType.okey)
					{
						UIManager.Inst.ngShop.Show( NGShop.eShopTab.Tiara );
					}
				});
		}
        else
		{
			// Ruby 실행
			bRubyRun = true;
			
			StartSchedule();
		}
	}
	
	void SendRubyRun()
	{
		if(Managers.Packet != null)
		{
			Managers.Packet.SendRubyScehdule();
		}
	}

	public void StartSchedule()
	{
		// The ruby flag is published before any packet is sent, and the ruby packet goes ahead of
		// the helper and schedule packets.
		GameSchedule.s_bRubySchedule = bRubyRun;
		if(bRubyRun)
			SendRubyRun();
		SendFriend();
		SendMonyhlySchedule();
		if(ngCalendar != null)
		{
			ngCalendar.ClearAllDayObjects();
		}
		// Turning the screen off also triggers OnDisable, which removes the button handlers.
		gameObject.SetActive(false);
	}
	
	void SendFriend()
	{
		// Only the first assistor the dictionary yields is sent; its flag is cleared so it is not
		// sent again.
		foreach( FriendData friend in Managers.FriendsData.dicAppFriendData.Values)
		{
			if(friend.bAssistor)
			{
				// 스케줄 조력자 정보 보냄
				Managers.Packet.SendScheduleHelpInfo(friend.szUserID, friend.byGrade);
				friend.bAssistor = false;
				break;
			}
		}
	}

	void SendMonyhlySchedule()
	{
		sendPck_MonthlySchedule packet = new sendPck_MonthlySchedule();
		
		// With the cook flag set, list entry 0 is skipped and the later entries fill only two
		// packet slots. The family's first slot gets the cook id, and the picked schedules move to
		// slots two and three.
		if(PlayerPrefs.GetString("Cook_NoMoney") == "true")
		{
			if(ngCalendar != null)
		    {
				for(int i = 1; i < ngCalendar.listSchedule.Count; ++i)
				{
					if(ngCalendar.listSchedule[i] != null)
					{
						if(packet.dwSchedule1 == 0)
						{
							packet.dwSchedule1 = ngCalendar.listSchedule[i].nIndex;
						}
						else if(packet.dwSchedule2 == 0)
						{
							packet.dwSchedule2 = ngCalendar.listSchedule[i].nIndex;
						}
					}
				}
			}
			
			// 돈벌레 스케줄
			Managers.FamilyData.dwSchedule1 = COOK_NOMONEY_INDEX;
			Managers.FamilyData.dwSchedule2 = packet.dwSchedule1;
			Managers.FamilyData.dwSchedule3 = packet.dwSchedule2;
			
		}
		else
		{
			if(ngCalendar != null)
		    {
				// Non-null entries fill the slots in list order, skipping any that are already
				// non-zero; with [A, null, B, C], slot 1 is A, slot 2 is B and slot 3 is C, and
				// later entries are dropped.
				for(int i = 0; i < ngCalendar.listSchedule.Count; ++i)
				{
					if(ngCalendar.listSchedule[i] != null)
					{
						if(packet.dwSchedule1 == 0)
						{
							packet.dwSchedule1 = ngCalendar.listSchedule[i].nIndex;
						}
						else if(packet.dwSchedule2 == 0)
						{
							packet.dwSchedule2 = ngCalendar.listSchedule[i].nIndex;
						}
						else if(packet.dwSchedule3 == 0)
						{
							packet.dwSchedule3 = ngCalendar.listSchedule[i].nIndex;
						}
					}
				}
			}
			Managers.FamilyData.dwSchedule1 = packet.dwSchedule1;
			Managers.FamilyData.dwSchedule2 = packet.dwSchedule2;
			Managers.FamilyData.dwSchedule3 = packet.dwSchedule3;
		}
		
		// Runs after the family slots are set, since it reads them to remember the last jobs.
		SetLastSchedule();
		
		// 스케줄 정보 저장함
		if(Managers.Packet != null)
		    Managers.Packet.sendMonthlySchedule(packet);
		
		ActiveMenu(eMenuState.None, false);
		
		// The cook flag is cleared only after the packet has been built, so it affects just this
		// one send.
		PlayerPrefs.SetString("Cook_NoMoney", string.Empty);
		PlayerPrefs.Save();

	}
	
	void SetLastSchedule()
	{
		// Both keys are emptied first, then slots 1 to 3 are checked in order, so a later slot of
		// the same category overwrites an earlier one. With Alba in slots 1 and 3, LastAlba holds
		// slot 3's id.
		PlayerPrefs.SetString("LastEdu", string.Empty);
		PlayerPrefs.SetString("LastAlba", string.Empty);
		
		if( (Managers.FamilyData.dwSchedule1 / 10000) == ((int)NetDefine.SchCate.Alba))
		{
			PlayerPrefs.SetString("LastAlba",Managers.FamilyData.dwSchedule1.ToString());
		}
		else if( (Managers.FamilyData.dwSchedule1 / 10000) == ((int)NetDefine.SchCate.School))
		{
			PlayerPrefs.SetString("LastEdu",Managers.FamilyData.dwSchedule1.ToString());
		}
		
		if( (Managers.FamilyData.dwSchedule2 / 10000) == ((int)NetDefine.SchCate.Alba))
		{
			PlayerPrefs.SetString("LastAlba",Managers.FamilyData.dwSchedule2.ToString());
		}
		else if( (Managers.FamilyData.dwSchedule2 / 10000) == ((int)NetDefine.SchCate.School))
		{
			PlayerPrefs.SetString("LastEdu",Managers.FamilyData.dwSchedule2.ToString());
		}
		
		if( (Managers.FamilyData.dwSchedule3 / 10000) == ((int)NetDefine.SchCate.Alba))
		{
			PlayerPrefs.SetString("LastAlba",Managers.FamilyData.dwSchedule3.ToString());
		}
		else if( (Managers.FamilyData.dwSchedule3 / 10000) == ((int)NetDefine.SchCate.School))
		{
			PlayerPrefs.SetString("LastEdu",Managers.FamilyData.dwSchedule3.ToString());
		}
		PlayerPrefs.Save();
		
	}
	
	// 아르바이트 15세 미만제한 해제
	public void BreakAgeLimit(byte byType)
	{
		// Passes the type straight to the Alba panel's checker; nothing happens without an Alba
		// panel or its NGScheduleCheck.
		if(uiAlbaPanel)
		{
			NGScheduleCheck ngCheck = uiAlbaPanel.gameObject.GetComponent<NGScheduleCheck>();
			if(ngCheck != null)
			{
				ngCheck.BreakAgeLimit(byType);
			}
		}
	}

}
