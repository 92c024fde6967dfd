using UnityEngine;

/// <summary>
/// Speech bubble that walks the conditions in strLabel order and shows the first one that holds.
/// Index 8 is terminal and keeps the bubble hidden.
/// </summary>
public class PanelConversation : MonoBehaviour
{
	// 체크 시간
	const float CHECKTIME = 10f;
	
	// 패널바구니 -> 라벨 갱신
	public UIPanel panelBubble;
	public GameObject goPosition;
	public UILabel labelBubble;
	
	// 여러 방법을 담았으니, 순서대로 체크하자
	int nType = -1;
	/// <summary>
	/// Each index matches a case in CheckType and OnClick. The array order is the check priority,
	/// and "..." doubles as the idle text.
	/// </summary>
	string[] strLabel = new string[]{ "질병", "불량", "왕성", "비만", "마름", "용돈", "대화", "스케줄", "..." };
	
	public class BubbleData
	{
		public string strLabel;
		public bool enabled;
	}
	
	// 0초기화에서 즉시발동 -> 순서대로 체크하고 알림표시, 자식의 건강이나 호감도등의 값을 체크하여 체크기간에는 알림이 고정되게 하고, 속성 바뀌면 해당 갱신 및 알림 재설정
	float fUpdateTime = CHECKTIME;
	
	// 말풍선을 눌렀을때 패킷을 보내고 답장받을때까지 true
	public bool bBubbleSend = false;
	
	// 대화체 산정을 위해 슬라이더가 필요한 능력치
	float weightRate = 0f;
	int obesity = 0;
	int stress = 0;
	int fatherConnection = 0;
	
	void Start()
	{
		//	Init
		nType = -1;
		labelBubble.text = "...";
		gameObject.SetActive( false );
	}
	
	// 처음 보여줄때와 딸아이가 확인을 눌렀을때만 보여주고
	// 조건을 체크해서(몽따인 상태에서는 가려주고),
	// 컷신이나 상점줄 부를때 다가오는 대사는 els문으로 숨겨주는걸루~
	public void Show( bool bShow )
	{
		// Once nType reaches 8, Show can no longer turn the bubble on.
		if( nType >= 8 ) bShow = false;
		
		// 만약 화면이 이미 켜져있는 상태에서 요청이 들어오면 다시 부르지 않는다
		if( this.gameObject.activeSelf == bShow )
			return;
		
		this.gameObject.SetActive(bShow);
		
		if( bShow )
		{
			//	Init
			nType = -1;
			labelBubble.text = "...";
		}
	}
	
	///<summary>
	/// 첫 대화가 끝나고 다시 풀릴때 초기화
	///</summary>
	public void Reset()
	{
		nType = -1;
		labelBubble.text = "...";
		gameObject.SetActive( true );
		fUpdateTime = CHECKTIME;
	}
	
	///<summary>
	/// 다른 타입 찾기
	///</summary>
	public void NextType()
	{
		// Returns early while ability 10 is not loaded yet, because stress is read from it below.
		if(Managers.FamilyData.child.ability.GetAbility( 10 ) == null) return;
		
		// Example: ability 73 = 16000 gives 160 and ability 74 = 51000 gives 51. That makes 51 /
		// ((160 - 100) * 0.85) = 1.0. Above 1.1 triggers case 3 and below 0.9 triggers case 4.
		float weightInit = (int)Managers.FamilyData.child.ability.GetAbility( 73 ) * 0.01f;
		float weigthAbly = (int)Managers.FamilyData.child.ability.GetAbility( 74 ) * 0.001f;
		weightRate = weigthAbly / ( (weightInit - 100f) * 0.85f );
		
		obesity = (byte)Managers.FamilyData.child.ability.GetAbility( 77 );
		stress = (short)Managers.FamilyData.child.ability.GetAbility( 10 );
		fatherConnection = (short)Managers.FamilyData.child.ability.GetAbility( 28 );
		
		
		int i = 0;
		int ref_nType;
		// The search starts after the current nType, so each call moves on to the next condition
		// that holds. Case 7 always matches, so a search from below 7 stops at 7 at the latest.
		for( i = nType  + 1; i < 9; i++ )
		{
			if( CheckType( i, out ref_nType ) )
			{
				nType = ref_nType;
				break;
			}
		}
		labelBubble.text = strLabel[nType];
	}
	
	void Update()
	{
		if( nType >= 8 )		//	최종 할 말이 있으면 나가기
		{
			gameObject.SetActive(false);
			return;
		}
		
		//	Check
		if( fUpdateTime > 0f )			//	0초일때 바로 발동
		{
			// NextType reruns from -1 whenever the whole-second part of the countdown changes,
			// roughly once a second across the 10-second window.
			int nBeforeTime = (int)fUpdateTime;
			
			fUpdateTime -= Time.deltaTime;
			
			if( nBeforeTime != (int)fUpdateTime )
			{
				nType = -1;
				NextType();
			}
		}
		//10초마다 true 가 되면 새로 갱신
		else
		{
			//	-1 이면 아직 초기 세팅 안되니 10초 기다리기
			if( nType == -1 )
			{
				fUpdateTime = CHECKTIME;
			}
			else
			{
				int ref_nType;
				// After the countdown, the current type is rechecked every frame. If it no longer
				// holds, the bubble moves to the next index, and that index is checked on the
				// following frame.
				if( CheckType( nType, out ref_nType ) == false )
				{
					nType = ref_nType + 1;
				}
				else
				{
					nType = ref_nType;
					if( labelBubble.text != strLabel[nType] )
						labelBubble.text = strLabel[nType];
				}
			}
		}
		
		//	팝업 켜지면 꺼주고
		if( Managers.uiDialog.active == true )
		{
			if( this.gameObject.activeSelf == true )
				this.gameObject.SetActive( false );
		}
		//	팝업 꺼지면 켜주기
		else
		{
			if( this.gameObject.activeSelf == false )
				this.gameObject.SetActive( true );
		}
	}
	
	public bool CheckType( int i, out int outType )
	{
		// outType defaults to the current nType, so on a false result the caller still gets the
		// current type back.
		outType = nType;
		
		bool ret = false;
		
		switch( i )
		{
		//	질병
		case 0:
			if( Managers.FamilyData.child.Disease >= 10 )
			{
				outType = i;
				ret = true;
			}
			break;
			
		//	비행
		case 1:
			if( Managers.FamilyData.child.Misdeed != 0 )
			{
				outType = i;
				ret = true;
			}
			break;
			
		//	컨디션 좋음
		case 2:
			// Only offered on the first day of the month. It stays off once
			// parserEnterManConnection sets bManConnection.
			if( Managers.FamilyData.child.bManConnection == false && Managers.FamilyData.child.curDate.Day == 1 )
			{
				outType = i;
				ret = true;
			}
			break;
			
		//	비만
		case 3:
			if( Managers.FamilyData.dwEndingIndex > 0 )	break;	//	엔딩상태라면 무시
			if( weightRate > 1.1f && Managers.FamilyData.child.byDietType != 4 )
			{
				outType = i;
				ret = true;
			}
			break;
			
		//	마름
		case 4:
			if( Managers.FamilyData.dwEndingIndex > 0 )	break;	//	엔딩상태라면 무시
			if( weightRate < 0.9f && Managers.FamilyData.child.byDietType == 4 )
			{
				outType = i;
				ret = true;
			}
			break;
			
		//	이런 조건을 부를 돈으로 적당하자
		case 5:
			if( Managers.FamilyData.child.bPocketMoney == false
               && stress >= 50 && Managers.FamilyData.gold >= CommunicationHelper.GetPocketMoney() )
			{
				outType = i;
				ret = true;
			}
			break;
			
		//	아빠에게 -> 한번 부르면 발동하지 않게 하자
		case 6:
			if( Managers.FamilyData.child.curDate.Day == 1
               && Managers.FamilyData.child.bCommunication == false && fatherConnection < 200 )
			{
				outType = i;
				ret = true;
			}
			break;
			
		//	인포, AD 대사는 조건이 없으니 보여주면서 쓰자~
		case 7:
		case 8:
			outType = i;
			ret = true;
			break;
		}
		
		return ret;
	}
	
	///<summary>
	/// 터치할 때 속성별로 다르게 반응하게 하자~
	///</summary>
	public void OnClick()
	{
		if(UIManager.Inst.ngRoomInput.bInputPressed)
			return;

		//	버튼 누르면 멈추겠지 -> 엔딩이나 쇼핑상태일 경우 말 안해도 굳이 버튼은 한번 눌러서 실행하게 하자
		if( labelBubble.text == "..." )
		{
			Reset();
			return;
		}
		
		// A zero countdown skips the per-second rescan, leaving Update on the every-frame recheck
		// of the current type.
		fUpdateTime = 0f;

		//	조건에 따라 반응하자
		switch( nType ) {
		case 0:
			Managers.uiDialog.SetDialog( "ConversationClick_5", DialogExcuteType.ForceExcute );
			break;
			
		case 1:
			Managers.uiDialog.SetDialog( "ConversationClick_6", DialogExcuteType.ForceExcute );
			break;
			
		case 2:
			// Stays true until parserEnterManConnection handles the reply.
			bBubbleSend = true;
			Managers.Packet.sendScheduleEnterManConnection( new sendPck_EnterManConnection() );
			break;
			
		case 3:
			Managers.uiDialog.SetDialog( "ConversationClick_3", DialogExcuteType.ForceExcute );
			break;
			
		case 4:
			Managers.uiDialog.SetDialog( "ConversationClick_4", DialogExcuteType.ForceExcute );
			break;
			
		case 5:
			Managers.uiDialog.SetDialog( "ConversationClick_7", DialogExcuteType.ForceExcute );
			break;
			
		case 6:
			Managers.uiDialog.SetDialog( "ConversationClick_8", DialogExcuteType.ForceExcute );
			break;
			
		case 7:
			UIManager.Inst.ngStatus.CalendarButton();
			break;
		}
	}
	
	///<summary>
	/// 아빠한테 전화한거 응답왔을 때
	///</summary>
	public void parserEnterManConnection( byte byPrince )
	{
		bBubbleSend = false;
		Managers.FamilyData.child.bManConnection = true;	// 이번 달 인맥 모임은 다녀왔다

		if( byPrince == 1 ) {
			Managers.uiDialog.SetDialog( "ConversationClick_1", DialogExcuteType.ForceExcute );
		} else {
			Managers.uiDialog.SetDialog( "ConversationClick_2", DialogExcuteType.ForceExcute );
		}
	}
	
	public void FunctionString( string strText )
	{
		sendPck_Talk sendTalk;
		switch( strText )
		{
		case "Parent":
			sendTalk = new sendPck_Talk();
			sendTalk.byTalkType = 1;
			if( Managers.Packet != null )
				Managers.Packet.sendScheduleTalk( sendTalk );
			break;
			
		case "NextType":
			NextType();
			break;
		}
	}
	
	
	///<summary>
	/// 대화가 스킵되는걸 막자
	///</summary>
	public void Continue()
	{
		// 최종 대사가 아니면 다시 보여주자
		if( nType < 8 )
		{
			gameObject.SetActive( true );
		}
	}
	
	///<summary>
	/// 상점을 띄울 때 위치 조정
	///</summary>
	public void LeftPosition()
	{
		Vector3 pos = new Vector3( 1f, 1f, 1f );
		// The comparison avoids rewriting the scale every call. An x scale of -1 mirrors the
		// bubble, and the label gets the same scale.
		if( goPosition.transform.localScale != pos )
		{
			goPosition.transform.localScale = pos;
			labelBubble.transform.localScale = pos;
		}
	}
	public void RightPosition()
	{
		Vector3 pos = new Vector3( -1f, 1f, 1f );
		if( goPosition.transform.localScale != pos )
		{
			goPosition.transform.localScale = pos;
			labelBubble.transform.localScale = pos;
		}
	}
}
