/*
 * Drives a popup that offers to expand the inventory with ruby or gold, and also shows the
 * over-eating stamina warning with its own OK and ruby buttons. Show records which of the two
 * panels is wanted before activating the object, so OnEnable can pick FatNotice or Question mode
 * and, for the inventory case, compute the gold price once. OK clicks are dispatched on the
 * current popupMode, and AddMaxInvenSlot either sends the expansion request or switches to a
 * refill mode whose OK opens the matching shop tab. popupMode, nAddSlotGold and bFatNoticeMode are
 * the shared state that carries each step to the next.
 */
using UnityEngine;

public class NGShopPopup : MonoBehaviour {
	//------------------------------------------------------------------------------
	// define
	//------------------------------------------------------------------------------
	
	private const byte CHANGE_STRESS_RUBY = 5;
	
	/// <summary>
	/// 인벤 추가시 ruby, gold 타입
	/// </summary>
	public enum eAddInvenSlotType
	{
		/// <summary>
		/// These values are cast to byte and sent as the expansion type in sendItemAddMaxInvenSlot,
		/// so renumbering them changes the request.
		/// </summary>
		Ruby = 1,
		Gold = 2,
	}
	
	/// <summary>
	/// 팝업 모드
	/// </summary>
	public enum ePopupMode
	{
		Question = 0,
		Select,
		SelectRuby,
		SelectRubyRefill,
		SelectGold,
		SelectGoldRefill,
		MaxInven,
		FatNotice,

		None
	}

	//------------------------------------------------------------------------------
	// member
	//------------------------------------------------------------------------------
	
	ePopupMode popupMode = ePopupMode.None;
	
	// label
	public UILabel labelTitle		= null;
	public UILabel labelMessage		= null;
	public UILabel labelRuby		= null;
	public UIButton btnOK			= null;
	public UIButton btnCancle		= null;
	public UIButton btnUseRuby 		= null;
	public UIButton btnUseGold		= null;
	public UIButton btnBack			= null;

	// event listener
	public UIEventListener listenerOK		= null;
	public UIEventListener listenerCancle	= null;
	public UIEventListener listenerUseRuby	= null;
	public UIEventListener listenerUseGold	= null;
	public UIEventListener listenerBack		= null;
	
	// label
	public UILabel 	labelBtnOK			= null;
	public UILabel	labelBtnCancle		= null;
	public UILabel	labelBtnUseRuby		= null;
	public UILabel	labelBtnUseGold		= null;
	public UILabel	labelBtnBack		= null;
	
	// 인벤 맥스줄 인벤 확장 메시지 박스 / 스태미나 과다소모 경고 메시지 박스
	public GameObject goMaxInven		= null;
	public GameObject goFatNotice		= null;
	public UIEventListener listenerFatOK	= null;
	public UIEventListener listenerFatRuby	= null;
	
	/// <summary>
	/// Set by Show before activation and read by OnEnable, which runs during that SetActive call.
	/// </summary>
	private bool bFatNoticeMode = false;
	/// <summary>
	/// The gold price, cached at enable time; SelectGold, the Select labels and CheckGold all read
	/// this value, so it reflects the slot count when the popup opened.
	/// </summary>
	private int nAddSlotGold;

	public static bool isLoading = false;

	//------------------------------------------------------------------------------
	// life cycle
	//------------------------------------------------------------------------------
	
	void OnEnable()
	{
		// Only the inventory path computes the gold price; the fat notice never reads it.
		if(bFatNoticeMode == true)
			SetPopupMode(ePopupMode.FatNotice);
		else
		{
			SetPopupMode(ePopupMode.Question);
			nAddSlotGold = GetAddSlotGold();
		}
	}
	
	void Start()
	{
		// Each listener is wired only if assigned in the inspector. Unity calls OnEnable before
		// Start, so the first SetPopupMode runs before these handlers exist.
		if(listenerOK)
			listenerOK.onClick = OnClickOK;
		if(listenerCancle)
			listenerCancle.onClick = OnClickCancle;
		
		if(listenerUseRuby)
			listenerUseRuby.onClick = OnClickUseRuby;
		if(listenerUseGold)
			listenerUseGold.onClick = OnClickUseGold;
		if(listenerBack)
			listenerBack.onClick = OnClickBack;
		
		if(listenerFatOK)
			listenerFatOK.onClick = OnClickFatOK;
		if(listenerFatRuby)
			listenerFatRuby.onClick = OnClickFatRuby;
		
		if(labelBtnOK)
			labelBtnOK.text = StringDefine.Get(14);
		
		if(labelBtnCancle)
			labelBtnCancle.text = StringDefine.Get(72);
			
		if(labelBtnBack)
			labelBtnBack.text = StringDefine.Get(155);
	}
	
	/// <summary>
	/// 다이얼로그 On/Off
	/// </summary>
	/// <param name="bActive"></param>
	public void Show(bool bActive, bool bFatNotice)
	{
		// The flag must be stored before SetActive, because activating the object triggers
		// OnEnable, which reads it immediately.
		if(bFatNotice == true)
			bFatNoticeMode = true;
		else
			bFatNoticeMode = false;
		
		gameObject.SetActive(bActive);
		
		// Exactly one of the two panels is visible: the inventory panel when bFatNotice is false,
		// the warning panel when it is true.
		if(goMaxInven)
			goMaxInven.SetActive(!bFatNotice);
		if(goFatNotice)
			goFatNotice.SetActive(bFatNotice);
	}
	
	//------------------------------------------------------------------------------
	// delegate
	//------------------------------------------------------------------------------
	
	/// <summary>
	/// ok 버튼 클릭 이벤트
	/// </summary>
	/// <param name="go"></param>
	void OnClickOK(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		switch(popupMode)
		{
		// From the first question, OK either reports the cap or goes straight to a ruby purchase;
		// the gold path is reached only through the UseGold button.
		case ePopupMode.Question:
				if(IsMaxInven() ==  true)
					SetPopupMode(ePopupMode.MaxInven);
				else	// 풀이 아니라면 수행 한다.
					AddMaxInvenSlot(eAddInvenSlotType.Ruby);
			break;
			
		case ePopupMode.SelectRuby:
			AddMaxInvenSlot(eAddInvenSlotType.Ruby);
			break;
			
		case ePopupMode.SelectGold:
			AddMaxInvenSlot(eAddInvenSlotType.Gold);
			break;
			
		case ePopupMode.MaxInven:
			gameObject.SetActive(false);
			break;
			
		case ePopupMode.SelectRubyRefill:
			{
				// Storage is hidden first so the shop opens without it still showing; the popup
				// then closes itself.
				if(UIManager.Inst.ngStorage.gameObject.activeSelf == true)
					UIManager.Inst.ngStorage.Show(false);
					
				UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
				gameObject.SetActive(false);
			}
			break;
			
		case ePopupMode.SelectGoldRefill:
			{
				if(UIManager.Inst.ngStorage.gameObject.activeSelf == true)
					UIManager.Inst.ngStorage.Show(false);
					
				UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
				gameObject.SetActive(false);
			}
			break;
		}
	}
	
	/// <summary>
	/// cancle 버튼 클릭 이벤트
	/// </summary>
	/// <param name="go"></param>
	void OnClickCancle(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// ruby로 확장 버튼 클릭 이벤트
	/// </summary>
	/// <param name="go"></param>
	void OnClickUseRuby(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		SetPopupMode(ePopupMode.SelectRuby);
	}
	
	/// <summary>
	/// gold로 확장 버튼 클릭 이벤트
	/// </summary>
	/// <param name="go"></param>
	void OnClickUseGold(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		SetPopupMode(ePopupMode.SelectGold);
	}
	
	/// <summary>
	/// back 버튼 클릭 이벤트
	/// </summary>
	/// <param name="go"></param>
	void OnClickBack(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		SetPopupMode(ePopupMode.Question);
	}

	/// <summary>
	/// 팝업 모드 설정
	/// </summary>
	/// <param name="mode"></param>
	void SetPopupMode(ePopupMode mode)
	{
		// The mode is stored before the UI is updated, so the next OK click dispatches on it.
		// Every case except FatNotice toggles btnOK, btnCancle, btnUseRuby and btnUseGold without
		// null checks, and all cases write labelTitle and labelMessage, so these must be assigned.
		popupMode = mode;
		switch(popupMode)
		{
		case ePopupMode.Question:
			btnOK.gameObject.SetActive(true);
			btnCancle.gameObject.SetActive(true);
			btnUseRuby.gameObject.SetActive(false);
			btnUseGold.gameObject.SetActive(false);
			btnBack.gameObject.SetActive(false);
			
			labelTitle.text = StringDefine.Get(1097); // 확인
			labelMessage.text = StringDefine.Get(1091); // 인벤을 5칸 확장 하겠습니까?
			// The ruby price shown here is the same constant that CheckRuby tests against.
			labelRuby.text = string.Format("x {0}", CHANGE_STRESS_RUBY);
			break;
			
		case ePopupMode.Select:
			btnOK.gameObject.SetActive(false);
			btnCancle.gameObject.SetActive(false);
			btnUseRuby.gameObject.SetActive(true);
			btnUseGold.gameObject.SetActive(true);
			btnBack.gameObject.SetActive(true);
			
			labelTitle.text = "";
			labelMessage.text = "";
			labelBtnUseRuby.text = string.Format(StringDefine.Get(1094), CHANGE_STRESS_RUBY); // 사용 가능한 루비 : 호박석 개
			labelBtnUseGold.text = string.Format(StringDefine.Get(1093), nAddSlotGold); // 보유 가능한 골드 : 10,000
			break;
			
		case ePopupMode.SelectRuby:
			btnOK.gameObject.SetActive(true);
			btnCancle.gameObject.SetActive(true);
			btnUseRuby.gameObject.SetActive(false);
			btnUseGold.gameObject.SetActive(false);
			btnBack.gameObject.SetActive(false);
			
			labelTitle.text = StringDefine.Get(1097); // 확인
			labelMessage.text = string.Format(StringDefine.Get(1068), CHANGE_STRESS_RUBY); // 루비를 호박석 개 소비하여 구입하겠습니까?
			break;
			
		case ePopupMode.SelectGold:
			btnOK.gameObject.SetActive(true);
			btnCancle.gameObject.SetActive(true);
			btnUseRuby.gameObject.SetActive(false);
			btnUseGold.gameObject.SetActive(false);
			btnBack.gameObject.SetActive(false);
			
			labelTitle.text = StringDefine.Get(1097); // 확인
			labelMessage.text = string.Format(StringDefine.Get(1092), nAddSlotGold); // 골드를 10,000 소비하여 구입하겠습니까?
			break;

		case ePopupMode.SelectRubyRefill:
			btnOK.gameObject.SetActive(true);
			btnCancle.gameObject.SetActive(true);
			btnUseRuby.gameObject.SetActive(false);
			btnUseGold.gameObject.SetActive(false);
			btnBack.gameObject.SetActive(false);
			
			labelTitle.text = StringDefine.Get(1097); // 확인
			labelMessage.text = StringDefine.Get(1082); // 보유하신 루비가 부족합니다.  루비 상점으로 이동하겠습니까?
			break;

		case ePopupMode.SelectGoldRefill:
			btnOK.gameObject.SetActive(true);
			btnCancle.gameObject.SetActive(true);
			btnUseRuby.gameObject.SetActive(false);
			btnUseGold.gameObject.SetActive(false);
			btnBack.gameObject.SetActive(false);
			
			labelTitle.text = StringDefine.Get(1097); // 확인
			labelMessage.text = StringDefine.Get(1084); // 보유하신 골드가 부족합니다.  골드 상점으로 이동하겠습니까?
			break;

		case ePopupMode.MaxInven:
			btnOK.gameObject.SetActive(true);
			btnCancle.gameObject.SetActive(false);
			btnUseRuby.gameObject.SetActive(false);
			btnUseGold.gameObject.SetActive(false);
			btnBack.gameObject.SetActive(false);
			
			labelTitle.text = StringDefine.Get(1084);
			labelMessage.text = StringDefine.Get(1116); // 인벤 확장은 40 칸 까지 가능합니다.
			
			// 확인 버튼 위치 보정
			Vector3 p = btnOK.gameObject.transform.localPosition;
			// Cancel is hidden in this mode, so OK is moved to x = 0 while keeping its y and z.
			btnOK.gameObject.transform.localPosition = new Vector3(0, p.y, p.z);
			break;
			
		// No buttons are toggled here; the warning panel uses its own listeners, wired in Start.
		case ePopupMode.FatNotice:	// 과식금지!
			labelTitle.text = "";
			labelMessage.text = StringDefine.Get(1049) + "\n" + //고기를 너무 많이 먹으면 산으로 되돌아 가...
				StringDefine.Get(15055);
			break;
		}
	}
	
	/// <summary>
	/// 인벤토리 슬롯을 추가 한다.
	/// </summary>
	/// <param name="addType"></param>
	void AddMaxInvenSlot(eAddInvenSlotType addType)
	{
		switch(addType)
		{
		case eAddInvenSlotType.Ruby:
			// Funds are checked against the locally cached FamilyData before the request is sent.
			// On success, popupMode is reset to None and the popup closes without waiting for any
			// reply in this method.
			if(CheckRuby() == true)
			{
				Managers.Packet.sendItemAddMaxInvenSlot((byte)addType);
				popupMode = ePopupMode.None;
				gameObject.SetActive(false);
			}
			else
			{
				// With too few rubies, the popup stays open and asks whether to go to the ruby
				// shop instead.
				SetPopupMode(ePopupMode.SelectRubyRefill);
			}
			break;
			
		case eAddInvenSlotType.Gold:
			if(CheckGold() == true)
			{
				Managers.Packet.sendItemAddMaxInvenSlot((byte)addType);
				popupMode = ePopupMode.None;
				gameObject.SetActive(false);
			}
			else
			{
				SetPopupMode(ePopupMode.SelectGoldRefill);
			}
			break;
		}
	}
	
	bool IsMaxInven()
	{
		// Returns true once maxInvenSlot reaches or exceeds MAX_INVEN_SLOT_COUNT.
		if(Managers.FamilyData.maxInvenSlot < Managers.FamilyData.MAX_INVEN_SLOT_COUNT)
			return false;
		else
			return true;
	}

	/// <summary>
	/// 루비가 확장 가능한지 체크
	/// </summary>
	/// <returns></returns>
	bool CheckRuby()
	{
		// Exactly 5 rubies passes; 4 fails.
		if(Managers.FamilyData.ruby < CHANGE_STRESS_RUBY)
			return false;
			
		return true;
	}

	/// <summary>
	/// 골드가 확장 가능한지 체크
	/// </summary>
	/// <returns></returns>
	bool CheckGold()
	{
		// Gold equal to the cached price passes.
		if(Managers.FamilyData.gold < nAddSlotGold)
			return false;
			
		return true;
	}

	/// <summary>
	/// 슬롯 확장에 필요한 골드 계산
	/// </summary>
	/// <returns></returns>
	int GetAddSlotGold()
	{
		// 현재 슬롯수 - 30 * 100 + 200 = 추가 가능 골드
		// 1 증가시 추가 골드는 100 씩 증가
		int nGold = 0;

		// The three lines add the per-slot price for the current count and the next two, which
		// simplifies to 900 + 300 × (maxInvenSlot − 30). For example, with 30 slots: 200 + 300 +
		// 400 = 900. With 35 slots: 700 + 800 + 900 = 2400.
		nGold = 200 + (Managers.FamilyData.maxInvenSlot - 30 ) * 100;
		nGold += 200 + ((Managers.FamilyData.maxInvenSlot + 1) - 30 ) * 100;
		nGold += 200 + ((Managers.FamilyData.maxInvenSlot + 2) - 30 ) * 100;

		return nGold;
	}

	//------------------------------------------------------------------------------
	// delegate
	//------------------------------------------------------------------------------

	void OnClickFatOK(GameObject go)
	{
		// Closes the warning with no button sound, unlike the inventory handlers.
		gameObject.SetActive(false);
	}

	void OnClickFatRuby(GameObject go)
	{
		// With fewer than 5 rubies, a message box opens whose OK callback shows the ruby shop tab.
		// Otherwise a stress change request is sent with argument 74, but only when
		// Managers.Packet exists. In both cases the popup closes right after.
		if(Managers.FamilyData.ruby < 5)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(3027), NGMessageBox.eMessageBoxType.okey,
				delegate(NGMessageBox.eMessageBoxType param)
				{
					UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
				}
				);
		}
		else
		{
			if(Managers.Packet != null)
				Managers.Packet.SendChangeStress(74);
		}
		
		gameObject.SetActive(false);
	}
}
