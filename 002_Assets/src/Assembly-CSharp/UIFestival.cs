/*
 * Drives the yearly festival prompt and its dialog callbacks. Update polls each frame, and on
 * October 1 of the child's calendar, with no festival state set and nothing else pending, it
 * queues the "Salary" dialog once through FestivalInit. The dialog system then reports choices as
 * string ids to funcFestivalEvent, which inserts questions or speeches, sends packets, or forwards
 * unknown ids to UIManager.Inst.ngFestival. bInitFestivalDialog is the shared guard: FestivalInit
 * sets it, and the date check, the challenge path and the rest path clear it.
 */
using UnityEngine;

public class UIFestival
{
	public bool bInitFestivalDialog;
	/// <summary>
	/// Set when the player accepts the store offer in CheckFestivalTiarra; Update uses it to re-ask
	/// the festival question later.
	/// </summary>
	bool bRemainQuestion;
	/// <summary>
	/// Points to NextData, so every path through ShowRewardWindow ends by advancing the dialog.
	/// </summary>
	OnEndCallback endFunc;
	revPck_TgReward rewarddata;

	public UIFestival()
	{
		endFunc = NextData;
		FestivalData.festivalType = FestivalType.NONE;
		bInitFestivalDialog = false;
	}

	public void Update()
	{
		if( FestivalData.festivalType != FestivalType.NONE )
		{
			// 축제중이면 아무것도 하지말자. festivalType = FestivalType.Rest 처럼 클라에서 막음
			return;
		}
		// Any date other than October 1 clears the guard, so the prompt can fire again on the next
		// October 1.
		if( Managers.FamilyData.child.curDate.Month != 10 || Managers.FamilyData.child.curDate.Day != 1 )
		{
			bInitFestivalDialog = false;
			return;
		}

		if( UIManager.Inst.ngMarketingEvent )
			if( UIManager.Inst.ngMarketingEvent.gameObject.activeSelf ) return;

		if( bRemainQuestion ) 
		{
			// The re-ask waits until the shop window is closed, then reloads the "Festival" dialog
			// from speech set 0.
			if( UIManager.Inst.ngShop.gameObject.activeSelf == false )
			{
				bRemainQuestion = false;
				Managers.uiDialog.LoadSpeech( 0 );
				Managers.uiDialog.SetDialog( "Festival" );
			}
		}
		// If any event, queued event, after-schedule dialog, open dialog, tutorial quest, message
		// box or monthly stat entry is pending, the prompt waits for a later frame.
		if( Managers.eventMgr.IsEventMode() || Managers.eventMgr.m_EventReadyQueue.Count > 0  || Managers.eventMgr.AfterSchedulEventDialogList.Count > 0 || Managers.uiDialog.active ||
			 Managers.eventMgr.m_QusetMgr.tutorialQuestQueue.Count > 0 || UIMessageBox.sDatas.Count > 0 || Managers.FamilyData.child.monthlyStatContainer.Count > 0 ) return;
		if( bInitFestivalDialog == false )
		{
			// FestivalInit does not use its type argument.
			FestivalInit( 0 );
		}
	}

	public void Reward( revPck_TgReward data )
	{
		rewarddata = data;
	}

	void ShowRewardWindow()
	{
		// With no reward data stored, the dialog simply advances.
		if( rewarddata == null )
		{
			endFunc();
			return;
		}

		bool bReward = false;

		// Each nonzero field adds one entry. For example, dwMoney 500 plus byAbility2 3 with
		// nValue2 10 adds 500 gold and ability 3 with value 10, and the window opens.
		if( rewarddata.dwItemID != 0 )
		{
			UIManager.Inst.ngReward.AddItem( rewarddata.dwItemID );
			bReward = true;
		}

		if( rewarddata.dwMoney > 0 )
		{
			UIManager.Inst.ngReward.AddGold( rewarddata.dwMoney );
			bReward = true;
		}

		if( rewarddata.byAbility1 > 0 )
		{
			UIManager.Inst.ngReward.AddAbility( rewarddata.byAbility1, rewarddata.nValue1 );
			bReward = true;
		}
		if( rewarddata.byAbility2 > 0 )
		{
			UIManager.Inst.ngReward.AddAbility( rewarddata.byAbility2, rewarddata.nValue2 );
			bReward = true;
		}
		if( rewarddata.byAbility3 > 0 )
		{
			UIManager.Inst.ngReward.AddAbility( rewarddata.byAbility3, rewarddata.nValue3 );
			bReward = true;
		}

		// If no field added anything, no window is shown and the dialog advances at once.
		if( bReward )
		{
			UIManager.Inst.ngReward.ShowReward( string.Empty, endFunc );
		}
		else
		{
			endFunc();
		}
	}

	public void NextData()
	{
		Managers.uiDialog.NextData();
	}
	
	public void FestivalInit( byte type )
	{
		// Repeat calls do nothing until one of the reset paths clears the guard.
		if( bInitFestivalDialog ) 
			return;

		Managers.uiDialog.SetDialog( "Salary", DialogExcuteType.AddExcute );
		bInitFestivalDialog = true;
	}

	public void SetFestivalDialog()
	{
		// Ages 10 and 18 get no festival dialog, and neither does any date except October 1.
		if( Managers.FamilyData.child.age == 10  || Managers.FamilyData.child.age == 18)
			return;

		if( Managers.FamilyData.child.curDate.Month != 10 ) return;
		if( Managers.FamilyData.child.curDate.Day != 1 ) return;

		Managers.uiDialog.LoadSpeech( 0 );
		Managers.uiDialog.SetDialog( "Festival", DialogExcuteType.AddExcute);
	}

	public void funcFestivalQuestion(string strid)
	{
		if( strid == "challenge")
		{
			// yes
			if(CheckFestivalTiarra() == false)
			{
				return;
			}

			// Choosing challenge requests the rival type and opens the subject UI. Setting the
			// type to Select also stops Update from polling.
			Managers.Packet.SendTgRivalType();
			UIManager.Inst.LoadFestivalSubject( true );
			FestivalData.festivalType = FestivalType.Select;
			bInitFestivalDialog = false;
		}
		else
		{
			// no
			if(CheckFestivalTiarra() == false)
			{
				return;
			}

			SendReqFestivalRest();
		}
	}

	public void funcFestival()
	{
		// The enum is stored on the child as an int and sent as a byte.
		Managers.FamilyData.child.festivalType = (int)FestivalData.festivalType;
		Managers.Packet.SendTgCheck((byte)Managers.FamilyData.child.festivalType);
	}

	public void SendRunFestivalPck( byte byType, byte byResult ) // 축제 진행 결과
	{
		// Result 1 requests the schedule and sends the chosen type. Results 2 and 3 show their
		// messages, and every non-1 result advances the dialog.
		if( byResult == 1 )
		{
			SendReqFestival();
			Managers.Packet.sendFestivalSelEvent((byte)Managers.FamilyData.child.festivalType);
		}
		else
		{
			if( byResult == 2 ) // 티아라 부족
			{
				NGMessageBox.Inst.Open( string.Empty, StringDefine.Get(14007) );
			}
			else if( byResult == 3 )
			{
				NGMessageBox.Inst.Open( string.Empty, StringDefine.Get(14008) );
			}
			NextData();
		}
	}

	public bool funcFestivalEvent(string strid)
	{
		Managers.DebugLog ("funcFestivalEvent: " +strid);

		// Only "return" yields false; forwarded ids yield the festival UI's result, and all others
		// yield true.
		if( strid == "return" )
		{
			Managers.Packet.sendFestivalEnd();
			Managers.FamilyData.ScheduleEndCheck();
			return false;
		}
		else if( strid == "question" )
		{
			Managers.uiDialog.InsertQuestion( (short)10000, "start", " 참가| 불참가", "Festival_challenge|Festival_rest" );
		}
		else if( strid == "challenge")
		{
			funcFestivalQuestion("challenge");
		}
		else if( strid == "restment")
		{
			Managers.uiDialog.InsertSpeech( (short)10000, "refuse", true );
		}
		else if( strid == "rest")
		{
			funcFestivalQuestion("rest");
		}
		else if( strid == "rivalquestion" )
		{
			Managers.uiDialog.InsertQuestion( 0, "rivalmatch", " 변경| 거부", "Festival_rivalMeet|Festival_rivalAvoid" );
		}
		else if( strid == "meetment" )
		{
			Managers.uiDialog.InsertSpeech( 0, "rivalaccept", true );
		}
		else if( strid == "meet" )
		{
			// Accepting sends the rival type with choice 1 and adopts it as the festival type.
			// Avoiding sends the current type with choice 2 and keeps it.
			Managers.Packet.SendTgRivalChoice( (byte)FestivalData.festivalTypeRival, 1 );
			FestivalData.festivalType = FestivalData.festivalTypeRival;
		}
		else if( strid == "avoidment" )
		{
			Managers.uiDialog.InsertSpeech( 0, "rivalrefuse", true );
		}
		else if( strid == "avoid" )
		{
			Managers.Packet.SendTgRivalChoice( (byte)FestivalData.festivalType, 2 );
		}
		else if( strid == "Reward" )
		{
			ShowRewardWindow(); 
		}
		else
		{
			// If the UI manager or its festival UI is missing, the id is dropped and true is
			// returned.
			if( UIManager.Inst )
			{
				if( UIManager.Inst.ngFestival )
					return UIManager.Inst.ngFestival.funcFestivalEvent( strid );
			}
		}

		return true;
	}

	public void SendReqFestival()
	{
		sendPck_ProgressReq packet = new sendPck_ProgressReq();
		packet.byType	= 4;
		packet.byKind	= 0;
		packet.byKind2	= 1;
		Managers.Packet.sendReqSchedule( packet );
	}

	public void SendReqFestivalRest()
	{
		// Without a packet manager, no state is reset either.
		if(!Managers.Packet) return;
		
		sendPck_ProgressReq packet = new sendPck_ProgressReq();
		packet.byType	= 3;
		packet.byKind	= 0;
		packet.byKind2	= 2;
		Managers.Packet.sendReqSchedule( packet );
		// Returning to NONE and clearing the guard lets Update poll again.
		FestivalData.festivalType = FestivalType.NONE;
		bInitFestivalDialog = false;
		Managers.uiDialog.active = false;
	}

	bool CheckFestivalTiarra()
	{
		// Acting power at zero or below blocks both answers. OK opens the store and marks the
		// question for a re-ask; cancel reloads the festival dialog right away.
		if(Managers.FamilyData.child.actingPower <= 0)
		{
			NGMessageBox.Inst.Open( string.Empty, StringDefine.Get(1106), NGMessageBox.eMessageBoxType.okeycancel, (param) => {
				if( param == NGMessageBox.eMessageBoxType.okey )
				{
					Managers.uiRubyManager.GoStore( UIStore.TabType.Store, 2, 1 );
					bRemainQuestion = true;
				}
				else
				{
					Managers.uiDialog.LoadSpeech( 0 );
					Managers.uiDialog.SetDialog( "Festival" );
				}
			} );
			return false;
		}

		return true;
	}
}
