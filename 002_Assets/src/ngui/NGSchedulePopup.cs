/*
 * Runs a schedule warning popup with three modes: sick, bad (stress) and no money. Each
 * Set...Notice call picks the mode, and SetString then activates the popup, shows only that mode's
 * panel, swaps the ruby button for the store button in no-money mode and fills the text lanes. OK
 * moves the schedule screen to friend selection, but first reopens the popup in no-money mode when
 * gold is at or below NOTICE_MONEY. bMoneyCheck marks that second popup so its OK goes straight
 * on.
 */
using UnityEngine;

public class NGSchedulePopup : MonoBehaviour
{
	enum ePopupState
	{
		Sick,		//아파요
		Bad,		//스트레스가 너무 높습니다.
		NoMoney,	//골드가 없어요
	}

	const byte CHANGE_STRESS_RUBY = 5;

	public UILabel uiLabelTop_Sick;
	public UILabel uiLabelMidTitle_Sick;
	public UILabel uiLabelMid_SIck;
	public UILabel uiLabelBottom_Sick;

	public UILabel uiLabelTop_Bad;
	public UILabel uiLabelMid_Bad;

	public UILabel uiLabelTop_NoMoney;
	public UILabel uiLabelMid_NoMoney;

	public GameObject goSick;
	public GameObject goBad;
	public GameObject goNoMoney;

	public UIEventListener uiListenerOk;
	public UIEventListener uiListenerRuby;
	public UIEventListener uiListenerGoStore;
	public UIEventListener uiListenerClose;

	ePopupState state = ePopupState.Sick;
	/// <summary>
	/// Set by SetNoMoneyNotice so that the next OK skips the gold check; cleared by close, ruby,
	/// store and by reaching friend selection.
	/// </summary>
	bool bMoneyCheck = false;

	void Awake()
	{
		if(uiListenerOk)		uiListenerOk.onClick		= funcOkey;
		if(uiListenerRuby)		uiListenerRuby.onClick		= funcRuby;
		if(uiListenerGoStore)	uiListenerGoStore.onClick	= funcGoStore;
		if(uiListenerClose)		uiListenerClose.onClick		= funcClose;
	}

	public void	SetSickNotice()
	{
		state = ePopupState.Sick;
		SetString();
	}

	public void	SetBadNotice()
	{
		state = ePopupState.Bad;
		SetString();
	}

	public void	SetNoMoneyNotice()
	{
		state = ePopupState.NoMoney;
		SetString();
		bMoneyCheck = true;
	}

	void SetString()
	{
		gameObject.SetActive(true);

		if(goSick)		goSick.SetActive(state == ePopupState.Sick ? true : false);
		if(goBad)		goBad.SetActive(state == ePopupState.Bad ? true : false);
		if(goNoMoney)	goNoMoney.SetActive(state == ePopupState.NoMoney ? true : false);

		// The ruby button appears for sick and bad, and the store button appears only for no
		// money.
		if(uiListenerRuby)		uiListenerRuby.gameObject.SetActive(state != ePopupState.NoMoney ? true : false);
		if(uiListenerGoStore)	uiListenerGoStore.gameObject.SetActive(state == ePopupState.NoMoney ? true : false);

		SetTopLane();
		SetMidLane();
		SetBottomLane();
	}

	void SetTopLane()
	{
		switch(state)
		{
		case ePopupState.Sick:
			if(uiLabelTop_Sick)		uiLabelTop_Sick.text = string.Format(StringDefine.Get(15050), Managers.FamilyData.child.name);
			break;

		case ePopupState.Bad:
			if(uiLabelTop_Bad)		uiLabelTop_Bad.text = StringDefine.Get(15046);
			break;

		case ePopupState.NoMoney:
			if(uiLabelTop_NoMoney)	uiLabelTop_NoMoney.text = string.Format(StringDefine.Get(15053), Managers.FamilyData.gold);
			break;
		}
	}

	void SetMidLane()
	{
		switch(state)
		{
		case ePopupState.Sick:
			if(uiLabelMidTitle_Sick)	uiLabelMidTitle_Sick.text = StringDefine.Get(15047);
			if(uiLabelMid_SIck)			uiLabelMid_SIck.text = StringDefine.Get(15048);
			break;
		case ePopupState.Bad:
			if(uiLabelMid_Bad)			uiLabelMid_Bad.text = StringDefine.Get(15049);
			break;
		case ePopupState.NoMoney:
			if(uiLabelMid_NoMoney)		uiLabelMid_NoMoney.text = StringDefine.Get(15054);
			break;
		}

	}

	void SetBottomLane()
	{
		// Only the sick panel has a bottom line.
		switch(state)
		{
		case ePopupState.Sick:
			if(uiLabelBottom_Sick)	uiLabelBottom_Sick.text = StringDefine.Get(15052);
			break;
		}
	}

	void funcOkey(GameObject go)
	{
		// The popup is hidden first, and SetNoMoneyNotice below turns it back on in its new mode.
		gameObject.SetActive(false);

		if(bMoneyCheck)
		{
			ChangeFriendState();
			return;
		}



		// Gold exactly equal to NOTICE_MONEY also counts as too little.
		if(Managers.FamilyData.gold <= NGMonthlySchedule.NOTICE_MONEY)
		{
			SetNoMoneyNotice();
			return;
		}
		ChangeFriendState();

	}

	void ChangeFriendState()
	{
		if(UIManager.Inst.ngMonthlySchedule != null)
			UIManager.Inst.ngMonthlySchedule.ChangeState(NGMonthlySchedule.eMenuState.FriendSelect);		
		bMoneyCheck = false;
	}

	void funcClose(GameObject go)
	{
		gameObject.SetActive(false);
		bMoneyCheck = false;
	}

	void funcRuby(GameObject go)
	{	
		// With fewer than 5 rubies, the message box callback opens the ruby shop whatever the
		// response; otherwise a stress change of 10 is requested. The popup closes in both cases.
		if(Managers.FamilyData.ruby < CHANGE_STRESS_RUBY)
		{
			NGMessageBox.Inst.Open( string.Empty, StringDefine.Get(3027), NGMessageBox.eMessageBoxType.okey,delegate (NGMessageBox.eMessageBoxType param) {
				{
					UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
				}
			});
		}
		else
		{
			if (Managers.Packet)
			{
				Managers.Packet.SendChangeStress(10);
			}
		}

		gameObject.SetActive(false);
		bMoneyCheck = false;
	}

	void funcGoStore(GameObject go)
	{
		UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
		gameObject.SetActive(false);
		bMoneyCheck = false;
	}
}
