/*
 * Runs an NGUI chat window: it builds one row per message from a system or normal prefab under a
 * grid, hides rows by the selected tab, and keeps at most 70 rows. The same text is mirrored into
 * two one-line strips shown in game while the window is closed. Channel joining is a small state
 * machine: the touch keyboard or the input panel sets nInputType, and the OK button reads it to
 * choose which packet to send. Each clickable row stores account, name and index in dicInfoData
 * under the row's object name, and the click handlers read it back through GetInfoData into the
 * szTmp/nTmp fields.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGChatting : MonoBehaviour
{

	private const int CHATLINEWIDTH		= 870;		// 한줄의 길이
	private const int CHATLINEWIDTHGAP	= 850;		// 두번째 줄부터의 한줄의 길이

	public UIImageButton uiCloseBtn;				// 창닫기 버튼
	public UIImageButton uiChannelBtn;				// 채널바꾸기 버튼
	public UIImageButton uiSecretBtn;				// 비밀채널 버튼
	public UIImageButton uiChangeBtn;				// 채널 입장 버튼
	public UIImageButton uiOkBtn;					// '확인' 버튼
	public UIImageButton uiCancelBtn;				// '취소' 버튼
	public  UIPanel ChannelPanel;						// 채널입력 UI
	public  UIPanel MessagePanel;						// 메시지 UI
	public UIInput MessageInput;					// 메시지 입력 위치
	public UILabel MsgBoxMessage;					// 메시지 창의 메시지
	public UILabel ChannelText;						// 채널 번호
	public UIInput ChattingInput;
	public UIPanel NoticeMsg;						// 메시지 UI

	public InlineChatting inlineChatSystem;			// MsgSystem에 연결되어 있는 InlineChatting Component (기본값으로 등록되어 있음)
	public InlineChatting inlineChatNormal;			// MsgNormal에 연결되어 있는 InlineChatting Component (기본값으로 등록되어 있음)

	public GameObject goScroll;
	public UIGrid MsgGrid;							// 메시지가 들어갈 그리드
	public GameObject MsgSystem;					// 시스템 메세지 프리팹
	public GameObject MsgNormal;					// 일반 메세지 프리팹
	private GameObject go;										// 프리팹 저장
	/// <summary>
	/// Oldest row first; AddMessage drops the head once the count passes 70.
	/// </summary>
	private Queue<GameObject> queChatData = new Queue<GameObject> ();		// 메시지 모음

	private TouchScreenKeyboard mKeyboard = null;

	private bool	bChangeChannel = false;
	private bool	bSecretCreate = false;
	private bool	bPasswordInput = false;

	private int nChannel;
	private int nPassword;
	private int nInputType = 0;

	/// <summary>
	/// Static and never reset, so row names such as "012S" stay unique across every instance for
	/// the whole run; past 999 the number just gets a fourth digit.
	/// </summary>
	private static int nObjID = 1;
	public  GameObject		ChatWndObj;

	// userInfoPanel
	public UIImageButton	userOkBtn;
	public UIImageButton	userCancelBtn;
	public UIPanel			userInfoPanel;
	public UILabel[]		InfoName = new UILabel[3];
	public UILabel[]		InfoDsc = new UILabel[2];
	public UITexture		texProfileImg;
	private string			szTmpAccountID = string.Empty;	// 유저 아이디
	private string			szTmpNameID = string.Empty;		// 유저 닉네임

	// itemInfoPanel
	public UIImageButton itemOkBtn;
	public UIPanel		itemInfoPanel;
	public UISprite		spriteItem;

	// jobInfoPanel
	public UIImageButton jobOkBtn;
	public UIPanel		jobInfoPanel;
	public UITexture	texJobImg;

	private int	nTmpIndex;			// 반환 인덱스(아이템, 직업)

	// chatRoomSelect
	public GameObject[]		toggleObj = new GameObject[3];

	// ScrollView
	public Transform	MsgPanel;

	private int ToggleType = 0;		// 메세지 출력 옵션 (0:전체, 1:시스템제외, 2:시스템만)
	// 메세지 타입 스트링
	private string	szTypeName;

	/// <summary>
	/// Keyed by row object name, value "account,name,index"; an entry is removed together with its
	/// row when the queue is trimmed.
	/// </summary>
	private Dictionary<string, string> dicInfoData = new Dictionary<string, string>();

	private PositionStretch positionStretch;

	/// <summary>
	/// The values match the nMsgType codes of AddMessage (0 system row, 1 normal row, 2 notice
	/// drawn on the normal prefab) and also pick a color tag in GetColor.
	/// </summary>
	private enum eMsgType
	{
		MSGSYSTEM = 0,
		MSGNORMAL = 1,
		MSGERROR = 2,
	}

	/// <summary>
	/// Handlers are bound here once, so all the serialized buttons, toggles and inline chat
	/// components must be assigned in the inspector before the object wakes.
	/// </summary>
	void Awake()
	{
		// 버튼 Click Event 설정
		UIEventListener.Get (uiCloseBtn.gameObject).onClick = new UIEventListener.VoidDelegate (funcClickClose);
		UIEventListener.Get (uiChannelBtn.gameObject).onClick	= new UIEventListener.VoidDelegate (funcClickChannel);
		UIEventListener.Get (uiSecretBtn.gameObject).onClick	= new UIEventListener.VoidDelegate (funcClickSecret);
		UIEventListener.Get (uiChangeBtn.gameObject).onClick	= new UIEventListener.VoidDelegate (funcClickChange);
		UIEventListener.Get (uiOkBtn.gameObject).onClick		= new UIEventListener.VoidDelegate (funcClickOkBtn);
		UIEventListener.Get (uiCancelBtn.gameObject).onClick	= new UIEventListener.VoidDelegate (funcClickCancelBtn);

		// 토글 Click Event 설정
		UIEventListener.Get (toggleObj [0]).onClick = new UIEventListener.VoidDelegate (funcToggleClick);
		UIEventListener.Get (toggleObj [1]).onClick = new UIEventListener.VoidDelegate (funcToggleClick);
		UIEventListener.Get (toggleObj [2]).onClick = new UIEventListener.VoidDelegate (funcToggleClick);

		NoticeMsg.depth = 42100;

		// 초기화 및 텍스트
		inlineChatSystem.Init ();
		inlineChatNormal.Init ();

		// 인게임 상단에 출력되는 시스템 메세지 초기 값
		NMsgText (string.Empty, 0);

		// 인게임 상단에 출력되는 일반 메세지 초기 값
		NMsgText (string.Empty, 1);

		ChatWndObj.SetActive (false);
	}

	// 채팅 타입 토글 : All / 채팅 / 시스템
	private void funcToggleClick(GameObject obj)
	{
		// 버튼음
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		int tmpToggle = 0;

		// An object name not in this list leaves tmpToggle at 0, so it acts as the all tab.
		switch (obj.name) {
		case "Toggle00 ALL" :
			tmpToggle = 0;
			break;
		case "Toggle01 ChattingOnly" :
			tmpToggle = 1;
			break;
		case "Toggle02 SystemOnly" :
			tmpToggle = 2;
			break;
		}

		// Clicking the tab that is already selected does nothing, which also skips the scroll
		// shift below.
		if (ToggleType == tmpToggle)
			return;

		ToggleType = tmpToggle;

		// 스크롤 올리기
		MsgPanel.localPosition = new Vector3 (MsgPanel.localPosition.x, MsgPanel.localPosition.y - 2000f, MsgPanel.localPosition.z);

		// Filtering works on row names: AddMessage ends each name with "S" (system) or "N" (normal
		// or notice), so "012S" is hidden by tab 1 and "013N" by tab 2; the digit part never holds
		// a letter, so it cannot match by accident.
		for (int i = 0; i < MsgGrid.transform.childCount; i++)
		{
			// InlineChatting Component를 가지고 있는 Grid는 No Active 체크 불가
			if( !MsgGrid.transform.GetChild (i).name.Contains("Msg") )
				MsgGrid.transform.GetChild (i).gameObject.SetActive (true);

			// 채팅 보이기
			if (tmpToggle == 1) {
				// Tab 1 hides system rows; rows were first reactivated above, so switching from
				// tab 2 to tab 1 restores the normal rows.
				if(MsgGrid.transform.GetChild (i).name.Contains("S"))
					MsgGrid.transform.GetChild (i).gameObject.SetActive (false);
			}

			// 시스템 보이기
			if (tmpToggle == 2) {
				if(MsgGrid.transform.GetChild (i).name.Contains("N"))
					MsgGrid.transform.GetChild (i).gameObject.SetActive (false);
			}
		}
		// ChangeTab is called by name through Invoke, so renaming it breaks the delayed scroll
		// restore with no compile error.
		reposition ();
		Invoke ("ChangeTab", 0.2f);
	}

	/// <summary>
	/// Moves the panel back by the same 2000 units funcToggleClick shifted it, 0.2 seconds later,
	/// after the grid has been laid out again.
	/// </summary>
	private void ChangeTab()
	{
		// 스크롤 내리기
		MsgPanel.localPosition = new Vector3 (MsgPanel.localPosition.x, MsgPanel.localPosition.y + 2000f, MsgPanel.localPosition.z);
	}

	// 새로운 시스템 메시지
	public void NMsgText(string szMsg, int nType)
	{
		// Type 0 writes the system strip; any other value writes the normal strip.
		if (nType == 0)
		{
			inlineChatSystem.SetText(szMsg);
		}
		else
		{
			inlineChatNormal.SetText (szMsg);
		}
	}

	// 텍스트 위치 조절하기
	void LateUpdate ()
	{
		// NormalChat을 움직여준다
		if (inlineChatNormal.gameObject.activeSelf || inlineChatSystem.gameObject.activeSelf)
		{
			// Runs every frame so the normal strip always sits right after the system strip's
			// text, whatever its length.
			inlineChatNormal.transform.localPosition = inlineChatSystem.NextPosition;
		}
	}

	public void SetChannelText(int nChannel)
	{
		ChannelText.text = nChannel + "번 채널";
	}

	// 채팅창 닫기
	void funcClickClose(GameObject go)
	{
		// 버튼음
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		userInfoPanel.gameObject.SetActive(false);
		itemInfoPanel.gameObject.SetActive(false);
		jobInfoPanel.gameObject.SetActive(false);
		MessagePanel.gameObject.SetActive(false);
		ChannelPanel.gameObject.SetActive(false);

		ChatWndObj.SetActive(false);
		NoticeMsg.gameObject.SetActive(true);
	}

	// 채널배너 On/Off
	void funcClickChannel(GameObject go)
	{
		// 버튼음
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		ChannelPanel.gameObject.SetActive(!ChannelPanel.gameObject.activeSelf || false);
	}

	// 비밀채널 입력 배너 On
	void funcClickSecret(GameObject go)
	{
		// 버튼음
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		MsgBoxMessage.text = "비밀번호 4자리를 설정해 주세요";
		ChannelPanel.gameObject.SetActive(false);

		// Value 11 makes the OK button treat the typed number as a new secret channel password.
		nInputType = 11;
		MessagePanel.gameObject.SetActive(true);
	}

	// 채널이동 입력 배너 On
	void funcClickChange(GameObject go)
	{
		// 버튼음
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		MsgBoxMessage.text = "채널 번호를 입력해 주세요";
		ChannelPanel.gameObject.SetActive(false);

		// Update only reads the keyboard result while this flag is set, and clears it once the
		// keyboard reports done.
		bChangeChannel = true;
		mKeyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.NumberPad);
	}

	// 채널, 비밀채널 확인 버튼 클릭
	void funcClickOkBtn(GameObject go)
	{
		// 버튼음
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();

		// The number is read from the input's child label text; text that does not parse as an int
		// clears the field and keeps the panel open.
		UILabel label	= MessageInput.GetComponentInChildren<UILabel> ();
		// This local hides the field of the same name; this.nChannel below is the channel saved
		// earlier, while nChannel here is the value just typed.
		int nChannel;
		if (!int.TryParse (label.text, out nChannel))
		{
			label.text = "";
			return ;
		}

		// Values 0 and any other unlisted value fall through to the reset below without sending
		// anything.
		switch (nInputType)
		{
		// Set by Update after a keyboard channel of 1000 or more; the typed value is the password,
		// and only 1000 to 9999 (four digits) is accepted.
		case 1:
			if (nChannel < 1000 || nChannel > 9999 )
			{
				SystemErrorMsg (3);
				label.text = "";
				return ;
			}
			else
			{
				Managers.Packet.SendChatIn (this.nChannel, nChannel);
			}
			break;
		// Creating a secret channel needs a four-digit password, for example 1234; 999 or 10000 is
		// rejected and the field is cleared.
		case 11:
			if (nChannel < 1000 || nChannel > 9999 )
			{
				SystemErrorMsg (3);
				label.text = "";
				return ;
			}
			else
			{
				Managers.Packet.SendChatSecret (nChannel);
			}
			break;
		// A channel below 1000 is joined directly with password 0; a higher number is saved to
		// this.nChannel and the panel stays open in state 13 to ask for the password.
		case 12:
			if (nChannel < 1000)
			{
				Managers.Packet.SendChatIn (nChannel, 0);
			}
			else
			{
				this.nChannel = nChannel;
				label.text = "";
				nInputType = 13;
				MsgBoxMessage.text = "비밀번호 4자리를 입력해 주세요";
				return ;
			}
			break;
		// Sends the saved channel with whatever number was typed; no range check is made in this
		// state.
		case 13:
			Managers.Packet.SendChatIn (this.nChannel, nChannel);
			break;
		}
		// Reached only after a packet is sent: the field clears, the state returns to 0 and the
		// panel closes.
		label.text = "";
		nInputType = 0;
		MessagePanel.gameObject.SetActive (false);
	}

	void funcClickCancelBtn(GameObject go)
	{
		// 버튼음
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		UILabel label	= MessageInput.GetComponentInChildren<UILabel> ();

		label.text = "";
		nInputType = 0;
		MessagePanel.gameObject.SetActive (false);
	}


	void Update ()
	{
		// 리소스를 로딩완료여부 체크
		if( !UIManager.Inst.bUIResourceLoaded ) return;

		if (mKeyboard != null)
		{
			// The keyboard result is used only once per funcClickChange, because the flag is
			// cleared before the text is checked.
			if (mKeyboard.done && bChangeChannel)
			{
				bChangeChannel = false;
				if (mKeyboard.text == string.Empty)
				{
					return ;
				}
				// The value is stored in the field so funcClickOkBtn state 1 can send it together
				// with the password.
				nChannel = Convert.ToInt32 (mKeyboard.text);
				// Channels below 1000 need no password, for example 25 joins at once; 1500 opens
				// the password panel in state 1.
				if (nChannel < 1000)
				{
					Managers.Packet.SendChatIn (nChannel, 0);
				}
				else
				{
					MsgBoxMessage.text = "비밀번호 4자리를 입력해 주세요";
					MessagePanel.gameObject.SetActive (true);
					nInputType = 1;
				}
			}
		}

		// Enter focuses the password input while its panel is open, and the chat input otherwise.
		if( Input.GetKeyUp( KeyCode.Return ) )
		{
			if( ChattingInput != null )
			{
				if (MessagePanel.gameObject.activeSelf)
				{
					MessageInput.GetComponent<UIInput>().selected = true;
				}
				else
				{
					ChattingInput.selected = true;
				}
			}
		}

		// Focusing the chat input closes the channel banner so the two do not overlap.
		if (ChattingInput.selected)
		{
			if (ChannelPanel.gameObject.activeSelf)
			{
				ChannelPanel.gameObject.SetActive(false);
			}
		}

		// 가이드 라인 체크
		if( (Managers.eventMgr.IsEventMode() ) && ChatActive() )
			SetVisibleChat(false);
	}

	/// <summary>
	/// Symbols are stripped before the empty check, so text made only of symbols sends nothing.
	/// </summary>
	public void OnSubmit()
	{
		string text = NGUITools.StripSymbols(ChattingInput.value);
		if (!string.IsNullOrEmpty(text))
		{
			// A recognized command is consumed here and never reaches the server.
			if(DevelopeOrder(text))
			{
				return;
			}
		
			Managers.Packet.SendChatMsg(text);
			ChattingInput.value = "";
			ChattingInput.selected = false;
		}
	}

	public bool ChatActive()
	{
		// Treats a missing window object as closed rather than failing.
		if( ChatWndObj == null ) return false;

		return ChatWndObj.activeSelf;
	}
	// 채팅 창 On/Off
	public void	SetVisibleChat( bool bOn )
	{
		// 이벤트 시에는 채팅창을 활성화 시킬수 없다
		if(Managers.eventMgr.IsEventMode() && bOn )
		{
			return;
		}
		// The window and the notice strip are kept opposite: opening the window hides the strip
		// and closing it shows it.
		ChatWndObj.SetActive ( bOn );

		if( bOn )
		{
			SetChannelText(Managers.FamilyData.nChannel);
			reposition();
		}
		SetVisibleMSG ( !bOn );
	}
	// 인게임 시에는 항상 보이는 시스템 메시지 창 On/Off
	public void	SetVisibleMSG( bool bOn )
	{
		NoticeMsg.gameObject.SetActive (bOn);
	}

	///////////////////////////////////////////////////////////
	//
	// 채팅창
	//
	///////////////////////////////////////////////////////////

	public void AddMessage(int nMsgType, string szName, string szMsg)
	{
		AddMessage(nMsgType, szName, szMsg, string.Empty);
	}

	/// <summary>
	/// nMsgType 0 makes a system row, 1 a chat row and 2 a notice row; nFlag 1 marks a wrapped
	/// continuation row, and 2 or 3 choose an item or job notice.
	/// </summary>
	public void AddMessage(int nMsgType, string szName, string szMsg, string szAccount, int nIndex = 0, int nFlag = 0)
	{
		bool OnOff = true;

		// 메세지 종류에 따라 사용되는 구조를 바꾼다
		switch (nMsgType)
		{
		// go and szTypeName are fields, and NextLine can call AddMessage again while this call is
		// still running; that is harmless because this call has already used both before
		// NormalMessage runs.
		case 0:
			go = MsgSystem;
			szTypeName = "S";
			break;
		case 1:
		case 2:
			go = MsgNormal;
			szTypeName = "N";
			break;
		}

		// Each row is cloned from the chosen prefab and put under the grid with unit scale and
		// zero position, so the grid alone places it.
		GameObject tempOb = Instantiate(go, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		tempOb.SetActive(true);
		tempOb.transform.parent = MsgGrid.gameObject.transform;
		tempOb.transform.localScale = new Vector3(1f, 1f, 1f);
		tempOb.transform.localPosition = new Vector3(0f, 0f, 0f);

		// The name is both the filter tag used by funcToggleClick and the key into dicInfoData.
		tempOb.name = string.Format ("{0:000}", nObjID++) + szTypeName;

		// 채팅 종류에 따른 필터링
		if (ToggleType == 1
			&& nMsgType == 0)		// 채팅만
		{
			OnOff = false;
		}

		if (ToggleType == 2
			&& nMsgType != 0)		// 시스템만
		{
			OnOff = false;
		}

		// New rows follow the current tab at once, so a system message arriving on tab 1 is
		// created hidden.
		tempOb.SetActive(OnOff);

		switch(nMsgType)
		{
		case 0:
			SystemMessage(tempOb, szMsg);
			break;
		case 1:
			NormalMessage(tempOb, szName, szAccount, szMsg, (nFlag==1));
			break;
		case 2:
			NoticeMessage(tempOb, szName, szAccount, nIndex, nFlag);
			break;
		}

		queChatData.Enqueue(tempOb);

		// The 71st row pushes the count to 71, so the oldest row, its info entry and its object
		// are removed, which brings the count back to 70.
		if( 70 < queChatData.Count )
		{
			dicInfoData.Remove(queChatData.Peek ().name);
			Destroy(queChatData.Peek ());
			queChatData.Dequeue();
		}

		reposition();
	}

	/// <summary>
	/// setvalue is called by name 0.1 seconds later so the scroll bar moves to the end only after
	/// the grid has placed the new row.
	/// </summary>
	public void reposition()
	{
		MsgGrid.repositionNow = true;
		Invoke("setvalue", 0.1f);
	}

	/// <summary>
	/// Only the first label found, including inactive ones, gets the text.
	/// </summary>
	private void SystemMessage(GameObject obj, string szMsg)
	{
		UILabel[] ui = obj.GetComponentsInChildren<UILabel>(true);
		ui[0].text = szMsg;
	}

	/// <summary>
	/// The name label is laid out first because its width sets where the message label starts and
	/// how much room it has.
	/// </summary>
	private void NormalMessage(GameObject obj, string szName, string szAccount, string szMsg, bool bNextLine)
	{
		UILabel[] ui = obj.GetComponentsInChildren<UILabel>(true);
		float fNameWidth = 0;
		float fMessageWidth = 0;

		foreach (UILabel temp in ui)
		{
			if (temp.gameObject.name == "nickname")
			{
				// The collider is sized from the label's measured size so the nickname can be
				// tapped; on continuation rows the text is cleared afterwards, but its width is
				// still used so the text lines up under the first row.
				temp.text = szName + " : ";;
				fNameWidth = temp.localSize.x;
				temp.GetComponent<BoxCollider>().size = new Vector3(temp.localSize.x, temp.localSize.y, 0f);
				temp.GetComponent<BoxCollider>().center = new Vector3(temp.localSize.x * 0.5f, 0f, -1f);
				temp.GetComponent<BoxCollider>().isTrigger = true;
				if(bNextLine) temp.text = ""; //두번째 줄부터는 이름 표시를 뺀다.
			}
		}
		foreach (UILabel temp in ui)
		{
			if (temp.gameObject.name == "message")
			{
				temp.text = szMsg;
				fMessageWidth = temp.localSize.x;

				// The message label is moved right by the measured name width so it starts just
				// after the name.
				temp.transform.localPosition = new Vector3(temp.transform.localPosition.x + fNameWidth, temp.transform.localPosition.y, temp.transform.localPosition.z);

				// Only a row that fits stores click info; a row that overflows is cut by NextLine,
				// which may add a continuation row.
				if (fNameWidth + fMessageWidth > CHATLINEWIDTH)
				{
					NextLine(temp, fNameWidth, szName, szMsg, bNextLine);
				}
				else
				{
					SetInfoData (obj.name, szAccount, szName, 0);
				}
				// NormalChat 을 이용하는 채팅은 무조건 end되는 시점의 데이터만을 가지고 한다.
				if(!bNextLine) 
				{
					// Only the first row updates the strip, with the full untruncated message, so
					// continuation rows do not overwrite it.
					NMsgText (szName + ": " + szMsg, 1);
				}
			}
		}
	}

	/// <summary>
	/// The message label is first filled with the colored item or job name only to measure it, then
	/// set back to the lead text, so the collider covers just the name that follows.
	/// </summary>
	private void NoticeMessage(GameObject obj, string szName, string szAccount, int nIndex, int nFlag)
	{
		string szMsg = GetColor(eMsgType.MSGSYSTEM) + "님이 ";
		UILabel[] ui = obj.GetComponentsInChildren<UILabel>(true);
		float fNameWidth = 0;
		float fMessageWidth = 0;

		foreach (UILabel temp in ui)
		{
			if (temp.gameObject.name == "nickname")
			{
				temp.text = szName;
				fNameWidth = temp.localSize.x;
				temp.GetComponent<BoxCollider>().size = new Vector3(temp.localSize.x, temp.localSize.y, 0f);
				temp.GetComponent<BoxCollider>().center = new Vector3(temp.localSize.x * 0.5f, 0f, -1f);
				temp.GetComponent<BoxCollider>().isTrigger = true;
			}
		}
		foreach (UILabel temp in ui)
		{
			if (temp.gameObject.name == "message")
			{
				// Flag 2 is set by AlarmMsg for byType 1; an index missing from the item table
				// leaves only the lead text.
				if( nFlag == 2 )
				{
					GameTableStruct.ITEM_TABLE itemInfo;
					if( Managers.table.m_tbl_Item.TryGetValue( nIndex, out itemInfo ) )
					{
						bool bSt = true;
						temp.text = GetItemGradeColor( itemInfo.szName, itemInfo.bItemRate, out bSt);
						// The width of the colored item name becomes the collider width, and the
						// center is placed after the lead text's width.
						fMessageWidth = temp.localSize.x;

						temp.text = szMsg;
						temp.GetComponent<BoxCollider>().size = new Vector3(fMessageWidth, temp.localSize.y, 0f);
						temp.GetComponent<BoxCollider>().center = new Vector3(temp.localSize.x + fMessageWidth * 0.5f, 0f, -1f);
						// The particle is chosen by whether the item name ends in a final
						// consonant, as GetItemGradeColor reports.
						szMsg += GetItemGradeColor (itemInfo.szName, itemInfo.bItemRate, out bSt) + 
							((bSt==true)?"을":"를") + " 습득하였습니다.";
					}
				}
				else if(nFlag == 3)
				{
					// Flag 3 is every other byType from AlarmMsg and names a job from the ending
					// table.
					temp.text = TableHelper.GetEndingJobName (nIndex);
					fMessageWidth = temp.localSize.x;
					temp.text = szMsg;
					temp.GetComponent<BoxCollider>().size = new Vector3(fMessageWidth, temp.localSize.y, 0f);
					temp.GetComponent<BoxCollider>().center = new Vector3(temp.localSize.x + fMessageWidth * 0.5f, 0f, -1f);
					szMsg += GetJobColor (nIndex) + " 직업을 육성하였습니다.";
				}
				temp.text = szMsg;

				temp.transform.localPosition = new Vector3(temp.transform.localPosition.x + fNameWidth, temp.transform.localPosition.y, temp.transform.localPosition.z);

				// Item notices always reach the system strip; job notices reach it only when they
				// are about another user.
				if (nFlag != 3 || szAccount != Managers.FamilyData.Userid) NMsgText (szName + szMsg, 0);

				// The row index is stored so funItemClick or funJobClick can look the item or job
				// up again.
				SetInfoData ( obj.name, szAccount, szName, nIndex );
			}
		}
	}

	// 닉네임 터치
	void funNameClick(GameObject go)
	{
		// The parent of the tapped label is the row, and its name is the dicInfoData key.
		if( GetInfoData(go.transform.parent.name) )
		{
			// Tapping your own name, or the name of the room owner being visited, opens nothing.
			if( szTmpAccountID == Managers.FamilyData.Userid || szTmpAccountID == Managers.FriendRoomData.szUserSid ) return;

			// A cached profile image is used at once; otherwise a placeholder is shown and swapped
			// when the async load calls back with the account id.
			if( KakaoManager.Instance.dicProfileImg.ContainsKey(szTmpAccountID) )
				texProfileImg.mainTexture = KakaoManager.Instance.GetProfileImg(szTmpAccountID);
			else
			{
				texProfileImg.mainTexture = KakaoManager.Instance.tempImg;
				KakaoManager.Instance.GetProfileImg(szTmpAccountID, (string param)=>{
					texProfileImg.mainTexture = KakaoManager.Instance.GetProfileImg(param);
				});
			}

			InfoName[2].text = szTmpNameID + "님 집에 방문 하시겠습니까?";
			userInfoPanel.gameObject.SetActive(true);

		}
	}
	// 아이템 터치
	void funItemClick(GameObject go)
	{

		// The panel is shown even when the item index is not in the table, keeping its previous
		// contents.
		if( GetInfoData(go.transform.parent.name) )
		{
			itemInfoPanel.gameObject.SetActive(true);

			GameTableStruct.ITEM_TABLE itemInfo;
			if( Managers.table.m_tbl_Item.TryGetValue( nTmpIndex, out itemInfo ) )
			{
				spriteItem.spriteName = itemInfo.dwIconNumber.ToString();
				InfoName[0].text = ItemGradeColor( itemInfo.szName, itemInfo.bItemRate );
				InfoDsc[0].text = itemInfo.szExplanation;
			}

			itemInfoPanel.gameObject.SetActive(true);
		}	
	}
	// 직업 터치
	void funJobClick(GameObject go)
	{
		if ( GetInfoData ( go.transform.parent.name ) )
		{
			GameTableStruct.PMO_ENDING_TABLE jobInfo;
			if( Managers.table.m_tbl_Ending.TryGetValue( nTmpIndex, out jobInfo ) )
			{
				// The asset name is the ending's image path without its "Event/" prefix plus
				// "_png"; the texture is set only if the load returns something.
				AssetBundleManager.ObjectLoader.LoadObject(jobInfo.szEl.Replace("Event/", "")+"_png", (object res, object param)=>
				{
					if (res != null)
					{
						texJobImg.mainTexture = res as Texture2D;
					}
				}, null);

				InfoName[1].text = "[ffff00]" + jobInfo.szName;
				InfoDsc[1].text = "[d66c00]" + jobInfo.bJobRank.ToString() + "등급";
			}

			jobInfoPanel.gameObject.SetActive(true);
		}
	}
	// userInfo 확인버튼 클릭
	void funcuserOkBtn(GameObject go)
	{
		// 버튼음
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		// Sends a visit request for the account read by the last successful GetInfoData, then
		// closes the popup and the chat window.
		Managers.Packet.sendFriendVisit (szTmpAccountID);

		userInfoPanel.gameObject.SetActive(false);
		SetVisibleChat (false);
	}
	// userInfo 취소버튼 클릭
	void funcuserCancelBtn(GameObject go)
	{
		// 버튼음
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		userInfoPanel.gameObject.SetActive(false);
	}

	// itemInfo 확인버튼 클릭
	void funcitemOkBtn(GameObject go)
	{
		// 버튼음
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		itemInfoPanel.gameObject.SetActive(false);
	}

	// jobInfo 확인버튼 클릭
	void funcjobOkBtn(GameObject go)
	{
		// 버튼음
		if (Managers.Audio != null)
			Managers.Audio.PushButtonSnd();
		jobInfoPanel.gameObject.SetActive(false);
	}

	private void NextLine(UILabel ui, float fNameWidth, string szName, string szMsg, bool bEndLine)
	{
		// First rows get 870 minus the name width; continuation rows, passed in with bEndLine
		// true, get 850 minus the name width. For example, a name 120 wide leaves 750 on the first
		// row.
		int CWIDTH = (bEndLine == true) ? (CHATLINEWIDTHGAP) : (CHATLINEWIDTH);
		float fMaxWidth = CWIDTH - fNameWidth;
		ui.text = "";
		// Characters are added one by one and the label is measured after each, so the cut happens
		// at the first character that makes the text too wide.
		for (int i = 0; i < szMsg.Length; i ++)
		{
			ui.text += szMsg[i];
			// The character that crossed the limit stays on this row, and the rest starts at i +
			// 1.
			if(fMaxWidth < (ui.localSize.x))
			{
				// 두줄까지 노출될경우 끝 부분에 ...을 출력하여주고 완료
				if (bEndLine) ui.text +="...";
				else
				{
					// 두줄 이상 노출되는 경우에는 다음줄에 요거 더 넣어라~
					if (szMsg.Length > i + 1) 
						AddMessage(1, szName, szMsg.Substring(i + 1), string.Empty, 0, 1);
				}
				// A message therefore spans at most two rows: a continuation that overflows again
				// is cut with "..." instead of adding a third.
				break;
			}
		}
	}

	private void ErrorMessage(GameObject obj, string szMsg)
	{
		// Uses only the first active label and prefixes the error color tag.
		UILabel ui = obj.GetComponentInChildren<UILabel>();
		ui.text = GetColor(eMsgType.MSGERROR) + szMsg;
	}

	// 메시지 전용 파서
	public void ParserChatMsg(string szName, string szMsg, string szAccount, byte bySex)
	{
		// The sender name is colored by GetColorName before the row is built; chat rows go to
		// AddMessage type 1.
		AddMessage( (int)eMsgType.MSGNORMAL, GetColorName(szName, szAccount, bySex, eMsgType.MSGNORMAL), szMsg, szAccount);
	}

	public void SystemErrorMsg ( byte byCode )
	{
		// Maps the byte into -256..-1, so codes 254 down to 250 become -2 to -6; for example 253
		// becomes -3, the wrong-password text. Any other code shows nothing.
		int		nCode = byCode - 256;
		string	szMsg = string.Empty;
		switch ( nCode )
		{
		case -2	:	szMsg = " 해당 채널은 인원초과로 인해 입장하실 수 없습니다.";
			break;
		case -3	:	szMsg = " 비밀번호가 맞지 않습니다.";
			break;
		case -4	:	szMsg = " 비공개 채널이 모두 사용 중입니다.";
			break;
		case -5	:	szMsg = " 해당 유저가 없습니다.";
			break;
		case -6	:	szMsg = " 채널 입장에 실패하였습니다.";
			break;
		}

		if ( szMsg != string.Empty )
		{
			AddMessage (0, string.Empty, GetColor(eMsgType.MSGERROR) + "[시스템] " + szMsg);
		}

	}

	public void ChatInOut ( bool bIn, int nChannel, string szName, string szAccount )
	{
		string	szMsg = string.Empty;

		// For the local user only joining is announced, and it also updates the channel label;
		// other users get join and leave notices.
		if( Managers.FamilyData.Userid == szAccount )
		{
			if ( bIn )
			{
				szMsg = "채널번호 " + nChannel + "번 입장을 환영합니다.";
				SetChannelText( nChannel );
			}
		}
		else
		{
			if ( bIn ) szMsg = szName + " 님이 입장 하셨습니다.";
			else szMsg = szName + " 님이 퇴장 하셨습니다.";
		}

		if ( szMsg != string.Empty )
		{
			// The same colored text goes to the window and to the system strip.
			string tempMsg = GetColor(eMsgType.MSGSYSTEM) + "[알림] " + szMsg;
			AddMessage (0, string.Empty, tempMsg);
			NMsgText ( tempMsg, 0 );
		}
	}

	public void SysMessage ( string szMsg )
	{
		// Prefixes the system color tag, then adds a system row and updates the system strip.
		string tempMsg = GetColor(eMsgType.MSGSYSTEM);
		tempMsg += szMsg;
		AddMessage (0, string.Empty, tempMsg);
		NMsgText ( tempMsg, 0 );
	}

	public void AlarmMsg( byte byType, int nIndex, string szName, string szAccount, byte bySex )
	{
		szName = GetColorName( szName, szAccount, bySex, eMsgType.MSGSYSTEM );
		// byType 1 becomes notice flag 2 (item) and any other value flag 3 (job).
		AddMessage( 2, szName, string.Empty, szAccount, nIndex, ((byType == 1)?2:3));
	}
	//////////////////////////////////////////////
	// 보상 메세지 출력
	public void RewardMessage( List<RewardInfo> rewardInfoList,  string szTitle )
	{
		// Each reward becomes its own system message, in list order.
		foreach( RewardInfo info in rewardInfoList )
		{
			// 골드 지출시 처리.
			if( info.type == RewardType.eGold && info.dwValue < 0 )
			{
				// A negative gold value is reported as spending and skips the normal gain text.
				SysMessage( string.Format("{0}: 골드 {1}지출", szTitle, info.dwValue ));
				continue;
			}

			// The amount is shown only when above 1, so a single item prints no count.
			SysMessage( string.Format("{0}: {1} {2}획득", szTitle, info.szText
			                                              , info.dwValue > 1? info.dwValue.ToString(): string.Empty));
		}
	}


	///////////////////////////////////////////////
	// 전투 메세지 출력
	public void BattleMessage(bool bPlayer, EntityFSM m, bool bBlock, bool bCritical)
	{
		// The message text comes from StringDefine by id, with damage and target name filled in;
		// block, critical and normal hits each use their own id, with separate ids for the player
		// and for the enemy side.
		string	strAttack = string.Empty;

		// 플레이어 공격관련
		if( bPlayer )
		{
			if ( bBlock ) {
				strAttack = StringDefine.Get(11015); }
			else {
				strAttack = bCritical == true? 
					string.Format( StringDefine.Get(11013), m.nDAMAGE.ToString() ) : 
						string.Format( StringDefine.Get(11014), m.nDAMAGE.ToString() ); }
		}
		else
		{
			if( bBlock ) {
				strAttack = string.Format( StringDefine.Get(11019), 
				                          m.TargetFSM.GetEntityName() ); }
			else {
				strAttack = bCritical == true? 
							string.Format( StringDefine.Get(11017),  m.TargetFSM.GetEntityName(), 
								m.nDAMAGE.ToString()) : 
							string.Format( StringDefine.Get(11018), m.TargetFSM.GetEntityName(), 
								m.nDAMAGE.ToString()); }
		}

		SysMessage ( strAttack );
		// A second message follows when the entity still has HP but its nFighting value is 0 or
		// less.
		if ( m.HP > 0 && m.nFighting <= 0) {
			SysMessage ( string.Format ( StringDefine.Get(11020), 
			                             m.GetEntityName())); 
		}
	}

	private string GetColorName( string szName, string szAccount, byte bySex, eMsgType msgtype)
	{
		///Self
		string		szProceed = string.Empty;
		// Account ids are compared without case; unknown bySex values get no color prefix, and the
		// trailing tag returns later text to the message type's color.
		if ( Managers.FamilyData.Userid.ToUpper() == szAccount.ToUpper() )
		{
			szProceed = "[ffffff]";
		}
		else if( bySex == 1)
		{
			///Male
			szProceed = "[0099ff]";
		}
		else if( bySex == 2)
		{
			///female
			szProceed = "[ff6699]";
		}
		// The appended tag makes the text after the name use the message type's color.
		return szProceed + szName + GetColor(msgtype);
	}
	private string GetJobColor(int nIndex)
	{
		return "[ff0000]" + TableHelper.GetEndingJobName (nIndex) + GetColor(eMsgType.MSGSYSTEM);
	}

	private string GetColor(eMsgType eType)
	{
		string szColor = "[ffffff]";
		switch ( eType )
		{
		case eMsgType.MSGSYSTEM	:	szColor = "[ffff00]";
			break;
		case eMsgType.MSGNORMAL	:	szColor = "[ffffff]";
			break;
		case eMsgType.MSGERROR	:	szColor = "[ff0000]";
			break;
		}
		return szColor;
	}

	private string GetItemGradeColor(string szItem, byte byGrade, out bool st)
	{
		// Uses the Unicode Hangul syllable layout: (char - 0xAC00) % 28 is 0 when the last
		// syllable has no final consonant, so true means one is present; the name must not be
		// empty.
		st = ( ((szItem[szItem.Length-1] - 0xAC00) % 28) != 0 )?true:false;
		return ItemGradeColor (szItem, byGrade) + GetColor (eMsgType.MSGSYSTEM);
	}

	private string ItemGradeColor(string szItem, byte byGrade)
	{
		string szGradePair = string.Empty;
		switch ( byGrade )
		{
		// Grades outside 1 to 4 get no prefix or color, so the bare name is returned.
		case 1:	szGradePair = "[ffffff]☆ ";		
			break;
		case 2:	szGradePair = "[0066ff]☆x2 ";		
			break;
		case 3:	szGradePair = "[ffcc00]☆x3 ";		
			break;
		case 4:	szGradePair = "[cc66ff]☆x4 ";	
			break;
		}
		return szGradePair + szItem;
	}

	private void setvalue()
	{
		// A scroll bar value of 1 is its end, so the newest rows are shown.
		goScroll.GetComponent<UIScrollBar>().value = 1;
	}

	private void SetInfoData(string szId, string szAccount, string szName, int nIndex)
	{
		// Dictionary.Add throws on a key that is already present, so each row name must be stored
		// only once.
		dicInfoData.Add ( szId, szAccount + "," + szName + "," + nIndex.ToString() );
	}

	private bool GetInfoData(string szId)
	{
		string rString;
		if ( dicInfoData.TryGetValue( szId, out rString ) )
		{
			// Fields are account, name and index in that order; on success they fill the temporary
			// fields that the click and OK handlers read.
			string[] temp = rString.Split(',');
			szTmpAccountID = temp[0];
			szTmpNameID = temp[1];
			nTmpIndex = Convert.ToInt32(temp[2]);
			return true;
		}
		return false;
	}

	private bool DevelopeOrder(string szText)
	{
		switch(szText)
		{
		case "/pmmuidev":
			// The developer UI opens only for admins, but the text is cleared and the window
			// closed for any user who types it.
			if(Managers.FamilyData.byAdmin !=0 )
				Managers.uiDevelop.active = true;

			ChattingInput.value = "";
			ChattingInput.selected = false;

			funcClickClose(gameObject);

			return true;
		default:
			return false;
		}
	}


	public void SetState(Type newState)
	{
		// The PositionStretch component is looked up once and cached; without one nothing moves.
		if(positionStretch == null)
			positionStretch = NoticeMsg.gameObject.GetComponent<PositionStretch>();
		
		if(positionStretch != null)
		{
			// GameSchedule sets the notice strip Y to 225; every other state uses 265, with the
			// same X.
			if (newState == typeof(GameSchedule))
			{
				// 이부분은 점지 연출 일때만 따로 조정 되는걸로 물어 봤음.
				positionStretch.SetPosition(new Vector3(88f, 225f, 0));
			}
			else
			{
				positionStretch.SetPosition(new Vector3(88f, 265f, 0));
			}
		}
	}
}
