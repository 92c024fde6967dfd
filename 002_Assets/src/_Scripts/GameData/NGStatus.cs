/*
 * Drives the status HUD: currency and action-point readouts, the calendar, and a column of seven
 * bar rows whose contents depend on the current game state. SetState runs on a state change. It
 * shows or hides the HUD and its sub-panels and installs the calendar click handler. Update counts
 * timers down every frame and periodically calls UpdateStats. UpdateStats calls UpdateMyStats,
 * which fills the bars through the AddOtherData chain; the calls share a running slot index passed
 * by ref, and slots left unused are hidden afterwards. Schedule and rest code hands in UIAbility
 * lists that DailyAccrue or the self-rescheduling DailyAccureRest advance one day at a time, while
 * static fields carry action-point state written by SetActingPower.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGStatus : MonoBehaviour
{
    public const int MaxSec = 300;
	/// <summary>
	/// Each member is an index into uiLabel, and Max is the count used to size that array, so a new
	/// label must be added before Max.
	/// </summary>
	public enum Label
	{
		CalendarAge,
		CalendarMonth,
		CalendarDay,
		CalendarWeek,
		StatusRank_name,
		StatusRank_userName,		
		StatusStar_name,
		StatusGold_text,
		StatusRuby_text,
		StatusTiarra_text,
		OtherBodyText,
		OtherBodyTypeLabel,
		OtherBodyTypeText,
		FieldName,
		FieldZone,
		Max,
	}

	/// <summary>
	/// One bar row: its root object, fill slider, label, value text and a delta label that shows a
	/// signed change. Start hides the delta label, PlayPosition shows it, and FinishedPosition
	/// hides it again.
	/// </summary>
	[System.Serializable]
	public class OtherData
	{
	    public GameObject		go;
		public UISlider			bar;
		public UISlider			mark;
        public UILabel          delta;
		public UILabel			label;
		public UILabel			value;
	}
	
	/// <summary>
	/// UpdateMyStats and DrawBattleHP_MP fill slots 0 to 6 of otherData and hide the rest, so the
	/// seven here must match the hard-coded 7 in UpdateMyStats.
	/// </summary>
	public UILabel[]		uiLabel						= new UILabel[(int)Label.Max];
	public NGStatus.OtherData[]
							otherData					= new NGStatus.OtherData[7];
	/// <summary>
	/// SetActingPower walks exactly these five sprites, lighting one per point of action power.
	/// </summary>
	public UISprite[]		uiSpriteTiarra				= new UISprite[5];
    public UISprite         uiGrade;
	public GameObject		goRoomInfo;
	public GameObject		goStatus2;
	public GameObject		goOther2;
	public GameObject		goFieldInfo;
	public TweenScale		dayScale;
	public GameObject		goMail;
	public UILabel			labelMailCount;
	public GameObject		goBack;
	public GameObject		goLeftButtons;
	public PanelConversation
							conversationBubble;

	public GameObject		goStatusFriend;
	public GameObject		goStatusMy;
	/// <summary>
	/// Two requirement sliders, addressed as [0] and [1] by SetState, SetReqability and the
	/// GameSchedule branch of UpdateMyStats.
	/// </summary>
	public StatusSliderInfo[]
							reqAbility					= new StatusSliderInfo[2];
	/// <summary>
	/// Rest days still to play. 0 means no rest is running, a positive value makes the GameRoom
	/// view show the rest ability bars, and -1 is set when a rest finishes; in that case the
	/// GameRoom branch adds no bars and every slot is hidden until ClearRestData sets this back to
	/// 0.
	/// </summary>
	int						restDay						= 0;
	/// <summary>
	/// savedRestDay and savedListAbility hold the data from SetRestData until StartRestEvent copies
	/// it into the live fields.
	/// </summary>
	int						savedRestDay				= 0;

	/// <summary>
	/// Picks the refresh interval in UpdateStats: 0.3 when true, 0.5 when false, each divided by
	/// Time.timeScale.
	/// </summary>
	private	bool			bFastUpdateStat				= false;
	public bool				bEndingChar;
	/// <summary>
	/// Replaced by reference in SetScheduleData and StartRestEvent, so it is the caller's own list,
	/// not a copy.
	/// </summary>
	List<UIAbility>			listAbility					= new List<UIAbility>();
	List<UIAbility>			savedListAbility			= new List<UIAbility>();
	UIAbility				Gold;
	
	/// <summary>
	/// Countdown to the next UpdateStats. Update subtracts the frame time, and UpdateStats sets it
	/// to the next interval.
	/// </summary>
	float fUpdateTime = 1.0f;

	public GameObject CalendarObj;
	public GameObject InfinityObj;

	/// <summary>
	/// While false, AddOtherData writes changed values without the delta text and pulse.
	/// UpdateMyStats sets it to true after a full pass, so only changes after the first refresh of
	/// new data are animated.
	/// </summary>
	public static bool s_bInitStatus = false;
	/// <summary>
	/// Set by SetRestData. When it is true and restDay is 0, the GameRoom branch returns before
	/// adding bars, leaving old slots as they were.
	/// </summary>
	public static bool s_bRestMode = false;
	/// <summary>
	/// Indexed by (int)DayOfWeek, where Sunday is 0, so the entries run from Sunday to Saturday.
	/// </summary>
	public static string[] strDayOfWeek = new string[]{
		"일",
		"월",
		"화",
		"수",
		"목",
		"금",
		"토",
	} ;

	/// <summary>
	/// Only the listed state types keep the HUD visible; any other state hides the whole object and
	/// returns before the mail, buff, chat and calendar updates below.
	/// </summary>
	public void SetState( System.Type newState )
	{
		if( newState == typeof( GameRoom ) ||
			newState == typeof( GameBattle ) ||
			newState == typeof( GameFestival ) ||
			newState == typeof( GameField ) ||
			newState == typeof( GameFieldBattle ) ||
			newState == typeof( GameHouse ) ||
			newState == typeof( GameSchedule ) )
		{
			gameObject.SetActive( true );

			// Every sub-panel is reset first so that only the one matching the new state is
			// switched back on just below.
			goRoomInfo.SetActive( false );
			goFieldInfo.SetActive( false );
			goStatusFriend.gameObject.SetActive( false );
			goStatusMy.gameObject.SetActive( true );
            reqAbility[ 0 ].gameObject.SetActive( false );
            reqAbility[ 1 ].gameObject.SetActive( false );

			if( newState == typeof( GameRoom ) )
			{
				goRoomInfo.SetActive( true );
			}
			else if( newState == typeof( GameField ) )
			{
				goFieldInfo.SetActive( true );
			}
		}		
		else
		{
			gameObject.SetActive( false );
			return;
		}

		if( newState == typeof( GameRoom ) )
		{
			// Here the mail icon is only turned on. UpdateMyStats hides it again when the count
			// drops to zero.
			if( UIManager.Inst.ngMail != null && UIManager.Inst.ngMail.mailCount > 0 )
			{
				goMail.SetActive( true );
			}
			conversationBubble.Show( true );
			
			if( UIManager.Inst.ngHelpOut )
			{
				UIManager.Inst.ngHelpOut.gameObject.SetActive( true );
				UIManager.Inst.ngHelpOut.SetFriendRoom( false );
			}
		}
		else
		{
			goMail.SetActive( false );
			conversationBubble.Show( false );

			if( UIManager.Inst.ngHelpOut )
			{
				UIManager.Inst.ngHelpOut.gameObject.SetActive( false );
			}
		}
		
		// Armor display is on for battle and field states; Refresh runs on every path so the buff
		// panel picks up the flag at once.
		if( newState == typeof( GameBattle ) ||
			newState == typeof( GameField ) ||
			newState == typeof( GameFieldBattle ) )
		{
			UIManager.Inst.ngBuff.bIsArmor = true;
		}
		else
		{
			UIManager.Inst.ngBuff.bIsArmor = false;
		}
		UIManager.Inst.ngBuff.Refresh();
	
		if( UIManager.Inst.ngChatting )
		{
			UIManager.Inst.ngChatting.SetState( newState );
		}
		
		goBack.SetActive( Managers.FamilyData.dwEndingIndex > 0 );
		

		// Clearing every row label makes the next AddOtherData call treat each slot as new, so
		// values from the previous state are replaced without a delta animation.
		foreach( var I in otherData )
		{
			I.label.text = string.Empty;
		}

        SetScheduleClear();

		SetCalendar();
		 // Plain assignment replaces any earlier handler, so repeated SetState calls leave a
		 // single calendar handler in place.
		 UIEventListener.Get(CalendarObj).onClick = CalendarButton;


	}

	/// <summary>
	/// Refreshes the top readouts, then fills bar slots from 0 upward by the name of the current
	/// state, and finally hides every slot from the last used index up to 6.
	/// </summary>
	public void UpdateMyStats()
	{
		// The sprite name is the rank's integer appended to a prefix; it is written only on change
		// so the sprite is not reset every refresh.
		string strGrade = "MUI_markfamily0" + (int)Managers.FamilyData.FamilyRank;
		if( uiGrade != null )
			if( uiGrade.spriteName != strGrade )
				uiGrade.spriteName = strGrade;

		uiLabel[ (int)NGStatus.Label.StatusRank_name ].text = Managers.FriendsData.GetStringGrade( Managers.FamilyData.FamilyRank );
		uiLabel[ (int)NGStatus.Label.StatusRank_userName ].text = Managers.FamilyData.child.name;
		uiLabel[ (int)NGStatus.Label.StatusStar_name ].text = Managers.FamilyData.child.HoroscopeName();

		// Group-separated whole number, e.g. 1234567 gives "1,234,567" and 0 gives "0". A label
		// pulses only when its text actually changed.
		string strText = string.Format( "{0:###,###,##0}", Managers.FamilyData.gold );
		if( uiLabel[ (int)Label.StatusGold_text ].text != strText )
		{
			uiLabel[ (int)Label.StatusGold_text ].text = strText;
			PlayScale( uiLabel[ (int)Label.StatusGold_text ].gameObject );
		}

		strText = string.Format( "{0:###,###,##0}", Managers.FamilyData.ruby );
		if( uiLabel[ (int)Label.StatusRuby_text ].text != strText )
		{
			uiLabel[ (int)Label.StatusRuby_text ].text = strText;
			PlayScale( uiLabel[ (int)Label.StatusRuby_text ].gameObject );
		}

		// Below max with time left shows the refill countdown, e.g. RemainSec 125.7 truncates to
		// 125 and gives "02:05". Above max shows "x" and the count. At exactly max nothing is
		// written here, since SetActingPower sets "MAX".
		if( ActingPower < MaxActingPower )
		{
			if( RemainSec > 0.0f )
			{
				uiLabel[ (int)Label.StatusTiarra_text ].text = string.Format( "{0:0#}:{1:0#}", (int)RemainSec / 60, (int)RemainSec % 60 );
			}
		}
		else if( ActingPower != MaxActingPower )
		{
			if( uiLabel[ (int)Label.StatusTiarra_text ].text != ( "x" + ActingPower ) )
			{
				uiLabel[ (int)Label.StatusTiarra_text ].text = "x" + ActingPower;
				PlayScale( uiLabel[ (int)Label.StatusTiarra_text ].gameObject );
			}
		}

		// Next free bar slot, advanced by each AddOtherData call.
		int i = 0;

		switch( Managers.Procedure.CurrentState.name )
		{
		case "GameRoom":
			if( UIManager.Inst.ngMail )
			{
				int iMailCount = UIManager.Inst.ngMail.mailCount;

				if( iMailCount != 0 )
				{
					if( !goMail.activeSelf )
					{
						goMail.SetActive( true );
					}

					if( labelMailCount.text != iMailCount.ToString() )
					{
						labelMailCount.text = iMailCount.ToString();
					}
				}
				else
				{
					goMail.SetActive( false );
				}
			}

			// Height is stored in hundredths and weight in thousandths, e.g. 15234 gives "152Cm"
			// and 45600 gives "45Kg"; a null ability reads as 0.
			float fHeight = ( (int?)Managers.FamilyData.child.ability.GetAbility( (int)PACKETDEFINE.ABIL.ABIL_HEIGHT ) ?? 0 ) * 0.01f;
			float fWeight = ( (int?)Managers.FamilyData.child.ability.GetAbility( (int)PACKETDEFINE.ABIL.ABIL_WEIGHT ) ?? 0 ) * 0.001f;

			uiLabel[ (int)Label.OtherBodyText ].text = string.Format( "{0}Cm ", (int)fHeight );
			uiLabel[ (int)Label.OtherBodyText ].text += string.Format( "{0}Kg", (int)fWeight );

			string strBodyType = Managers.FamilyData.child.BodyType();
			if( uiLabel[ (int)Label.OtherBodyTypeLabel ].text != strBodyType )
			{
				uiLabel[ (int)Label.OtherBodyTypeLabel ].text = strBodyType;
				// One specific body type makes the label's tween loop in ping-pong; every other
				// type plays it once.
				TweenerStyle( uiLabel[ (int)Label.OtherBodyTypeLabel ].gameObject, strBodyType == "비만" ? UITweener.Style.PingPong : UITweener.Style.Once );
				PlayScale( uiLabel[ (int)Label.OtherBodyTypeLabel ].gameObject );
			}

			string strDietType = Managers.FamilyData.child.GetDietType();
			uiLabel[ (int)Label.OtherBodyTypeText ].text = strDietType;

			// During a rest only positive day counts draw the ability bars; -1 falls through and
			// draws nothing, so the trailing loop hides all slots.
			if( restDay != 0 )
			{
				if( restDay > 0 )
				{
					foreach( var I in listAbility )
					{
						AddOtherAbilityData( ref i, I.name, (int)(I.value + I.delta), I.byAbilityType, UICommon.Color( 218, 67, 72, 255 ) );
					}
				}
			}
			else
			{
				// Returning here also skips setting s_bInitStatus and hiding unused slots.
				if (s_bRestMode)
				{
					return;
				}
				// Stress and HP bars appear only when the stress ability exists. Their fill is the
				// value times 0.001, e.g. 350 fills 0.35 and 1000 fills the bar.
				if( Managers.FamilyData.child.ability.GetAbility( (int)PACKETDEFINE.ABIL.ABIL_STRESS ) != null )
				{
					short	shAmount;
					
					shAmount = (short)( (short?)Managers.FamilyData.child.ability.GetAbility( (int)PACKETDEFINE.ABIL.ABIL_STRESS ) ?? 0 );
					AddOtherAbilityData( ref i, "스트레스", shAmount, (int)PACKETDEFINE.ABIL.ABIL_STRESS, UICommon.Color( 255, 139, 82, 255 ) );

					shAmount = (short)( (short?)Managers.FamilyData.child.ability.GetAbility ((int)PACKETDEFINE.ABIL.ABIL_HP) ?? 0 );
					AddOtherData( ref i, "체력", shAmount, shAmount * 0.001f, UICommon.Color( 255, 139, 82, 255 ) );

					// These two counters are shown only on the first day of the month.
					if (Managers.FamilyData.child.curDate.Day == 1)
					{
						shAmount = (short)((short?)Managers.FamilyData.child.ability.GetAbility((int)PACKETDEFINE.ABIL.ABIL_COUNT_SOCIALIZE_SOCIALSCORE) ?? 0);
						AddOtherData(ref i, "인맥", shAmount, shAmount * 0.001f, UICommon.Color(255, 139, 82, 255));

						shAmount = (short)((short?)Managers.FamilyData.child.ability.GetAbility((int)PACKETDEFINE.ABIL.ABIL_COUNT_SERVICE_ENTERTAIN) ?? 0);
						AddOtherData(ref i, "대화", shAmount, shAmount * 0.001f, UICommon.Color(255, 139, 82, 255));
					}
				}

				// Disease, misdeed and love rows are added only when nonzero, so later rows move
				// up into free slots. In GameRoom AddOtherData stops after slot 4, so at most five
				// rows show here.
				int nAmount = Managers.FamilyData.child.Disease;
				if( nAmount != 0 )
				{
					AddOtherData( ref i, "질병", nAmount, nAmount * 0.001f, UICommon.Color( 255, 139, 82, 255 ) );
				}

				nAmount = Managers.FamilyData.child.Misdeed;
                if (nAmount != 0)
                {
                    AddOtherData(ref i, "불량", nAmount, nAmount * 0.001f, UICommon.Color(255, 139, 82, 255));
                }

				nAmount = Managers.FamilyData.child.Love;
				if( nAmount != 0 )
				{
					AddOtherData( ref i, "연애", nAmount, nAmount * 0.001f, UICommon.Color( 255, 139, 82, 255 ) );
				}
			}
			break;
		case "GameField":
			GameTableStruct.ZONE_TABLE zoneTable;

			// When the zone is missing from the table, both field labels keep their previous text.
			if( Managers.table.m_tbl_Zone.TryGetValue( (int)Managers.Procedure.sCurZoneID, out zoneTable ) == true )
			{
				uiLabel[ (int)Label.FieldName ].text = zoneTable.szMapMini;
				uiLabel[ (int)Label.FieldZone ].text = zoneTable.szLoadingImage;

			}

			// The fill is max(0, hp) / max(maxHP, hp), which stays within 0 to 1, e.g. hp 120 with
			// max 100 fills 1 and hp -5 fills 0.
			AddOtherData( ref i, "HP", Managers.FamilyData.child.dwHP, (float)Mathf.Max( 0, Managers.FamilyData.child.dwHP ) / (float)Mathf.Max( Managers.FamilyData.child.dwMaxHP, Managers.FamilyData.child.dwHP ), UICommon.Color( 218, 67, 72, 255 ) );
			AddOtherData( ref i, "MP", Managers.FamilyData.child.dwMP, (float)Mathf.Max( 0, Managers.FamilyData.child.dwMP ) / (float)Mathf.Max( Managers.FamilyData.child.dwMaxMP, Managers.FamilyData.child.dwMP ), UICommon.Color( 38, 137, 193, 255 ) );
			// Time row: the label comes from a formatted string and the value text is empty, so no
			// delta is ever parsed for it.
			AddOtherData( ref i, string.Format( StringDefine.Get( 142 ), Managers.evnMgr.RemainDate ), string.Empty, (float)Managers.evnMgr._curRemainTime / (float)Managers.evnMgr.MxaTime, UICommon.Color( 255, 139, 82, 255 ) );
			if( Managers.FamilyData.child.ability.GetAbility( (int)PACKETDEFINE.ABIL.ABIL_KARMA ) != null )
			{
				int shAmount = (short)( (short?)Managers.FamilyData.child.ability.GetAbility( (int)PACKETDEFINE.ABIL.ABIL_KARMA ) ?? 0 );
				AddOtherData( ref i, "업보", shAmount, shAmount * 0.001f, UICommon.Color( 255, 139, 82, 255 ) );
			}
			break;
		case "GameBattle":
		case "GameFieldBattle":
			DrawBattleHP_MP( ref i );
			break;
		case "GameSchedule":
			// Each flag records whether its requirement slider got a value from the list this
			// pass; any slider not matched falls back to UpdataAbility.
			reqAbility[ 0 ].bUpdata = false;
			reqAbility[ 1 ].bUpdata = false;

			foreach( var I in listAbility )
			{
				AddOtherAbilityData( ref i, I.name, (int)(I.value + I.delta), I.byAbilityType, UICommon.Color( 218, 67, 72, 255 ) );

				if( reqAbility[ 0 ].nAbilityType == I.byAbilityType )
				{
					reqAbility[ 0 ].UpdataValue( ( int )(I.value + I.delta) );
					reqAbility[ 0 ].bUpdata = true;
				}

				if( reqAbility[ 1 ].nAbilityType == I.byAbilityType )
				{
					reqAbility[ 1 ].UpdataValue( ( int )(I.value + I.delta) );
					reqAbility[ 1 ].bUpdata = true;
				}
			}

			if( !reqAbility[ 0 ].bUpdata )
				reqAbility[ 0 ].UpdataAbility();

			if( !reqAbility[ 1 ].bUpdata )
				reqAbility[ 1 ].UpdataAbility();

			break;
		case "GameFestival":
			// Battle bars are drawn during a festival only when an active object named GameBattle
			// exists in the scene.
			if( GameObject.Find("GameBattle") != null )
			{
				DrawBattleHP_MP( ref i );
			}
			break;
		}
		
		s_bInitStatus = true;

		// Hides every slot this pass did not fill.
		for( int j = i; j < 7; j++ )
		{
			otherData[ j ].go.SetActive( false );
		}
	}

	/// <summary>
	/// Lays out seven slots: player HP, MP and FP in 0 to 2, a blank spacer in 3, and monster HP,
	/// MP and FP in 4 to 6. It returns untouched when the player's view HP and max HP are both
	/// zero, and the caller's loop then hides all slots.
	/// </summary>
	private void DrawBattleHP_MP( ref int i )
	{
		if( NGBattle.Inst.userData[ NGBattle.PLAYER ].viewHP == 0 && NGBattle.Inst.userData[ NGBattle.PLAYER ].maxHP == 0 )
		{
			return;
		}

		// Restarts at slot 0 whatever rows were added earlier.
		i = 0;
		AddOtherData( ref i, "HP", NGBattle.Inst.userData[NGBattle.PLAYER].viewHP, (float)Mathf.Max( 0, NGBattle.Inst.userData[ NGBattle.PLAYER ].viewHP ) / (float)Mathf.Max( NGBattle.Inst.userData[ NGBattle.PLAYER ].maxHP, NGBattle.Inst.userData[ NGBattle.PLAYER ].viewHP ), UICommon.Color( 218, 67, 72, 255 ) );
		AddOtherData( ref i, "MP", NGBattle.Inst.userData[NGBattle.PLAYER].viewMP, (float)Mathf.Max( 0, NGBattle.Inst.userData[ NGBattle.PLAYER ].viewMP ) / (float)Mathf.Max( NGBattle.Inst.userData[ NGBattle.PLAYER ].maxMP, NGBattle.Inst.userData[ NGBattle.PLAYER ].viewMP ), UICommon.Color( 38, 137, 193, 255 ) );
		AddOtherData( ref i, "FP", NGBattle.Inst.userData[NGBattle.PLAYER].viewFighting, (float)Mathf.Max( 0, NGBattle.Inst.userData[ NGBattle.PLAYER ].viewFighting ) / (float)Mathf.Max( NGBattle.Inst.userData[ NGBattle.PLAYER ].viewFighting, NGBattle.Inst.userData[ NGBattle.PLAYER ].viewFighting ), UICommon.Color( 255, 139, 82, 255 ) );

		// An empty label makes AddOtherData hide this slot and move past it, giving a gap between
		// the two sides.
		AddOtherData( ref i, string.Empty, 0, 0.0f, Color.white );

		AddOtherData( ref i, "HP", NGBattle.Inst.userData[ NGBattle.MONSTER ].viewHP, (float)Mathf.Max( 0, NGBattle.Inst.userData[ NGBattle.MONSTER ].viewHP ) / (float)Mathf.Max( NGBattle.Inst.userData[ NGBattle.MONSTER ].maxHP, NGBattle.Inst.userData[ NGBattle.MONSTER ].viewHP ), UICommon.Color( 218, 67, 72, 255 ) );
		AddOtherData( ref i, "MP", NGBattle.Inst.userData[ NGBattle.MONSTER ].viewMP, (float)Mathf.Max( 0, NGBattle.Inst.userData[ NGBattle.MONSTER ].viewMP ) / (float)Mathf.Max( NGBattle.Inst.userData[ NGBattle.MONSTER ].maxMP, NGBattle.Inst.userData[ NGBattle.MONSTER ].viewMP ), UICommon.Color( 38, 137, 193, 255 ) );
		AddOtherData( ref i, "FP", NGBattle.Inst.userData[ NGBattle.MONSTER ].viewFighting, (float)Mathf.Max( 0, NGBattle.Inst.userData[ NGBattle.MONSTER ].viewFighting ) / (float)Mathf.Max( NGBattle.Inst.userData[ NGBattle.MONSTER ].viewFighting, NGBattle.Inst.userData[ NGBattle.MONSTER ].viewFighting ), UICommon.Color( 255, 139, 82, 255 ) );
	}

	/// <summary>
	/// Fill is the value over the ability's maximum from NGEstimate, e.g. 250 against a max of 500
	/// fills 0.5.
	/// </summary>
	private void AddOtherAbilityData( ref int i, string label, int nValue, int abilityType, Color clrBar )
	{
		int max, min;
		NGEstimate.AbilityMax( abilityType, out max, out min );
		AddOtherData( ref i, label, nValue, ((float)nValue/(float)max), clrBar );
	}

	private void AddOtherData( ref int i, string label, int nValue, float value, Color clrBar )
	{
		AddOtherData( ref i, label, nValue.ToString(), value, clrBar );
	}

	/// <summary>
	/// In GameRoom it returns for slot 5 and above without advancing i. A new label writes the
	/// value directly. If the label is the same but the value changed and s_bInitStatus is set,
	/// both texts are parsed as ints, the signed difference is shown, and the value pulses.
	/// </summary>
	private void AddOtherData( ref int i, string label, string strValue, float value, Color clrBar )
	{
		if( i > 4 && Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			return;
		}

		if( string.IsNullOrEmpty( label ) )
		{
			otherData[ i ].go.SetActive( false );
			i++;
			return;
		}

		if( otherData[ i ].go.activeSelf == false )
		{
			otherData[ i ].go.SetActive( true );
		}

		if( otherData[ i ].label.text != label )
		{
			otherData[ i ].label.text = label;
			otherData[ i ].value.text = strValue;

			// Labels longer than three characters get tighter letter spacing so they fit the row.
			if( label.Length > 3 )
			{
				otherData[ i ].label.spacingX = -5;
			}
			else
			{
				otherData[ i ].label.spacingX = -2;
			}
		}

		if( otherData[ i ].value.text != strValue && s_bInitStatus == true )
		{
			int iPrev, iCur;
			if( int.TryParse( strValue, out iCur ) && int.TryParse( otherData[ i ].value.text, out iPrev ) )
			{
				// Positive, negative and zero differences render as "+5", "-2" and " 0", e.g.
				// "120" then "125" gives "+5". If either text is not an integer, no delta is
				// shown, but the value is still updated and pulsed.
				otherData[ i ].delta.text = string.Format( "{0:+0;-0; 0}", iCur - iPrev );
				PlayPosition( otherData[ i ].delta.gameObject );
			}
			otherData[ i ].value.text = strValue;
			PlayScale( otherData[ i ].value.gameObject );
		}
		else
		{
			otherData[ i ].value.text = strValue;
		}

		otherData[ i ].bar.value = value;
		// The slider's foreground object must carry a UISprite for the bar colour to be set.
		otherData[ i ].bar.foregroundWidget.gameObject.GetComponent<UISprite>().color = clrBar;
		i++;
	}

	private void TweenerStyle( GameObject go, UITweener.Style style )
	{
		UITweener tweener = go.GetComponent<UITweener>();
		if( tweener != null )
		{
			tweener.style = style;
		}
	}

	private void PlayScale( GameObject go )
	{
		PlayScale( go, true );
	}
	
	/// <summary>
	/// Passing false stops the scale tween and restores unit scale, so a looping pulse is not
	/// frozen mid-size.
	/// </summary>
	private void PlayScale( GameObject go, bool bPlay )
	{
		TweenScale tweener = go.GetComponent<TweenScale>();
		if( tweener != null )
		{
			if( bPlay )
			{
				tweener.ResetToBeginning();
				tweener.Play();
			}
			else
			{
				tweener.enabled = false;
				go.transform.localScale = Vector3.one;
			}
		}
	}
	
	private void PlayPosition( GameObject go )
	{
		PlayPosition( go, true );
	}

	/// <summary>
	/// The object is activated first so the delta label is visible while it moves.
	/// </summary>
	private void PlayPosition( GameObject go, bool bPlay )
	{
		go.SetActive( true );
		TweenPosition tweener = go.GetComponent<TweenPosition>();
		if( tweener != null )
		{
			if( bPlay )
			{
				tweener.ResetToBeginning();
				tweener.Play();
			}
			else
			{
				tweener.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Relies on UITweener.current naming the tween that triggered this call, and hides that
	/// tween's object.
	/// </summary>
	public void FinishedPosition()
	{
		UITweener.current.gameObject.SetActive( false );
	}

	public static short	MaxActingPower;

	public	static float RemainSec;
	/// <summary>
	/// Reads and writes the child's own field, so this class keeps no separate copy.
	/// </summary>
	public static short ActingPower
	{
		set 
		{
			Managers.FamilyData.child.actingPower = value;
		}

		get
		{
			return Managers.FamilyData.child.actingPower;
		}
	}

	/// <summary>
	/// Max and remaining seconds are updated on every call, but labels and sprites change only when
	/// the count differs. At max the label shows "MAX", above max it shows "x" and the count with a
	/// pulse, and below max it is left for the UpdateMyStats countdown. Sprites light one per
	/// point, e.g. 3 gives slots 0 to 2 white and 3 to 4 grey.
	/// </summary>
	public static void SetActingPower( short _actingpower, short _maxpower, short _remainsec )
	{
        MaxActingPower = _maxpower;

        RemainSec = _remainsec;
		
        if( ActingPower != _actingpower )
		{
			ActingPower = _actingpower;

			if( ActingPower == MaxActingPower )
			{
                UIManager.Inst.ngStatus.uiLabel[ (int)Label.StatusTiarra_text ].text = "MAX";
			}
			else if( ActingPower > MaxActingPower )
			{
				UIManager.Inst.ngStatus.uiLabel[ (int)Label.StatusTiarra_text ].text = "x" + ActingPower;
                UIManager.Inst.ngStatus.PlayScale( UIManager.Inst.ngStatus.uiLabel[ (int)Label.StatusTiarra_text ].gameObject );
			}

			for( int i = 0; i < 5; i++ )
			{
				if( ActingPower > i )
				{
                    UIManager.Inst.ngStatus.uiSpriteTiarra[ i ].color = Color.white;
				}
				else
				{
                    UIManager.Inst.ngStatus.uiSpriteTiarra[ i ].color = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
				}
			}
		}
	}
	public void CalendarButton(GameObject obj)
	{
		CalendarButton();
	}
	/// <summary>
	/// In order: a guest gets a message box, input held or any state but GameRoom does nothing,
	/// ending mode shows a message, and otherwise the monthly schedule opens.
	/// </summary>
	public void CalendarButton()
	{

		if (KakaoManager.bGuest)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(200214), NGMessageBox.eMessageBoxType.okey);
			return;
		}

		if (UIManager.Inst.ngRoomInput.bInputPressed)
			return;

		if (Managers.Procedure.CurrentState.name != "GameRoom")
			return;


		// 엔딩상태인지 체크
		if (Managers.FamilyData.bEndingMode)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1404), NGMessageBox.eMessageBoxType.okey);
			return;
		}

		if (Managers.Audio != null) Managers.Audio.PushButtonSnd();

		UIManager.Inst.ngMonthlySchedule.Init();


	}

	/// <summary>
	/// Blocked only by the tutorial step; unlike the other buttons it works in every state.
	/// </summary>
	public void ChatButton()
	{
		if( Managers.FamilyData.IsTutorial( eTutorial.AfterCatIn ) )
		{
			return;
		}

		if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();

		UIManager.Inst.ngChatting.SetVisibleChat( true );
	}

	public void MailButton()
	{
		if( UIManager.Inst.ngRoomInput.bInputPressed )
			return;

		if( Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();
			UIManager.Inst.ngMail.Show( true );
		}
	}

	/// <summary>
	/// The options panel opens only from GameRoom or GameHouse.
	/// </summary>
	public void SystemButton()
	{
		if( Managers.FamilyData.IsTutorial( eTutorial.AfterCatIn ) )
		{
			return;
		}

		if( UIManager.Inst.ngRoomInput.bInputPressed )
			return;
		if( Managers.Procedure.CurrentState.name == "GameRoom" || Managers.Procedure.CurrentState.name == "GameHouse" )
		{
			if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();
			UIManager.Inst.ngOption.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Tells the server the child left the room, opens the album, then loads letters one second
	/// later. Invoke finds the method by its name string, so renaming InvokesendLoadLetter breaks
	/// the call.
	/// </summary>
	public void BackButton()
	{
		if( UIManager.Inst.ngRoomInput.bInputPressed )
			return;

		if( Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();

			// 내자식이 방에서 나감을 서버에 알린다.
			Managers.Packet.SendSwapGrowing();
			UIManager.Inst.ngAlbum.GameAlbum();
			Invoke("InvokesendLoadLetter", 1.0f);

		}
	}

	public void InvokesendLoadLetter()
	{
		Managers.Packet.sendLoadLetter();
	}

	/// <summary>
	/// The Tiarra, Ruby and Gold buttons share the same gates and differ only in the shop tab they
	/// open.
	/// </summary>
	public void TiarraButton()
	{
		if( UIManager.Inst.ngRoomInput.bInputPressed )
			return;

		if( Managers.FamilyData.IsTutorial( eTutorial.AfterCatIn ) )
		{
			return;
		}

		if( Managers.Procedure.CurrentState.name == "GameField" || Managers.Procedure.CurrentState.name == "GameRoom" ||
			Managers.Procedure.CurrentState.name == "GameHouse" )
		{
			if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();
            UIManager.Inst.ngShop.Show(NGShop.eShopTab.Tiara);
		}
	}

	public void RubyButton()
	{
		if( UIManager.Inst.ngRoomInput.bInputPressed )
			return;

		if( Managers.FamilyData.IsTutorial( eTutorial.AfterCatIn ) )
		{
			return;
		}

		if( Managers.Procedure.CurrentState.name == "GameField" || Managers.Procedure.CurrentState.name == "GameRoom" ||
			Managers.Procedure.CurrentState.name == "GameHouse" )
		{
			if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();
            UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
		}
	}

	public void GoldButton()
	{
		if( UIManager.Inst.ngRoomInput.bInputPressed )
			return;

		if( Managers.FamilyData.IsTutorial( eTutorial.AfterCatIn ) )
		{
			return;
		}

		if( Managers.Procedure.CurrentState.name == "GameField" || Managers.Procedure.CurrentState.name == "GameRoom" ||
			Managers.Procedure.CurrentState.name == "GameHouse" )
		{
			if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();
            UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
		}
	}

	public void FamilyButton()
	{
		if( UIManager.Inst.ngRoomInput.bInputPressed )
			return;

		// 튜토리얼시에는 호출하지 않음
		if( Managers.FamilyData.IsTutorial( eTutorial.AfterCatIn ) )
		{
			return;
		}

		// 엔딩상태인지 체크
		if( Managers.FamilyData.bEndingMode )
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1404), NGMessageBox.eMessageBoxType.okey);
			return;
		}

		// When the family has no name it always returns; the message is shown only when the
		// profile's family name is also empty.
		if (Managers.FamilyData.szName == string.Empty)
		{
			if (KakaoManager.Instance.myProfile.familyName == string.Empty)
			{
				NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(16000), NGMessageBox.eMessageBoxType.okey);
			}
			return;
		}

		if( Managers.Procedure.CurrentState.name == "GameField" || Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();
			UIManager.Inst.LoadFamilyInfo( true );
		}
	}

	public void DetailButton()
	{
		if( UIManager.Inst.ngRoomInput.bInputPressed )
			return;

		if( Managers.FamilyData.IsTutorial( eTutorial.AfterCatIn ) )
		{
			return;
		}

		if( Managers.Procedure.CurrentState.name == "GameField" || Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();
			UIManager.Inst.LoadStatusDetail( true );
		}
	}

	/// <summary>
	/// Blocked in the tutorial, while input is held, outside GameRoom, and once an ending is set.
	/// The dialog end callback is cleared before the diet dialog starts so an earlier callback does
	/// not run when it ends.
	/// </summary>
	public void BodyTypeButton()
	{
		if( Managers.FamilyData.IsTutorial( eTutorial.AfterCatIn ) )
		{
			return;
		}

		if( UIManager.Inst.ngRoomInput.bInputPressed || Managers.Procedure.CurrentState.name != "GameRoom" )
			return;

		if( Managers.FamilyData.dwEndingIndex > 0 )
		{
			NGMessageBox.Inst.Open( string.Empty, StringDefine.Get( 2005007 ), NGMessageBox.eMessageBoxType.okey, null );
			return;
		}
	
		if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();
		Managers.uiDialog.SetDialogEndFunc( null );
		Managers.uiDialog.SetDialog( "CuveSubject_diet" );
	}
	
	/// <summary>
	/// Six button handlers map to slots 0 to 5; slot 6 has none.
	/// </summary>
	public void OtherBar1Button()
	{
		OtherBarButton( 0 );
	}
	
	public void OtherBar2Button()
	{
		OtherBarButton( 1 );
	}
	
	public void OtherBar3Button()
	{
		OtherBarButton( 2 );
	}
	
	public void OtherBar4Button()
	{
		OtherBarButton( 3 );
	}
	
	public void OtherBar5Button()
	{
		OtherBarButton( 4 );
	}
	
	public void OtherBar6Button()
	{
		OtherBarButton( 5 );
	}
	
	private void OtherBarButton( int nBtn )
	{
		if( UIManager.Inst.ngRoomInput.bInputPressed )
			return;

		if( Managers.uiDialog.active || Managers.Procedure.CurrentState.name != "GameRoom" )
			return;
		
		if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();

		switch( otherData[ nBtn ].label.text )
		{
		case "질병":
			break;
		
		case "불량":
			break;
		}
	}
	
	/// <summary>
	/// When the minimap is not loaded yet, it is loaded only for zones whose id divided by 1000 is
	/// 10 or 11, e.g. 10234 gives 10 and loads while 12001 gives 12 and does nothing.
	/// NGMinimap.isLoading stops a second load from starting.
	/// </summary>
	public void FieldMapButton()
	{
		if( UIManager.Inst.ngRoomInput.bInputPressed )
			return;

		if( Managers.FamilyData.IsTutorial( eTutorial.AfterCatIn ) )
		{
			return;
		}


		if( Managers.eventMgr.IsEventMode() )
		{
			return;
		}

		if( Managers.Audio != null ) Managers.Audio.PushButtonSnd();
		EntityMgr.Instance.ClearInput();

		if (UIManager.Inst.ngMinimap == null)
		{
			int buf = Managers.Procedure.sCurZoneID / 1000;
			if (buf == 10 || buf == 11)
			{
				if (NGMinimap.isLoading == false)
				{
					NGMinimap.isLoading = true;
					UIManager.Inst.LoadFromPreLoad("Minimap");
				}
			}
		}
		else
		{
			UIManager.Inst.ngMinimap.Show(true);
		}
	}
	
	/// <summary>
	/// Advances each ability and the gold tracker by one day and adds gold's daily delta, cut to an
	/// int, to the family gold, e.g. 12.7 adds 12.
	/// </summary>
	public void DailyAccrue()
	{
		foreach( var I in listAbility )
		{
            if (I != null)
            {
                I.OneStep();
            }
		}

		if( Gold != null )
		{
			Gold.OneStep();
            Managers.FamilyData.gold += (int)Gold.curDailyDelta;
		}
	}

	/// <summary>
	/// Replaces the displayed list and clears s_bInitStatus so the first refresh writes the new
	/// values without delta animations.
	/// </summary>
	public void SetScheduleData( List<UIAbility> listAbil, UIAbility gold )
	{
		s_bInitStatus = false;
		listAbility = listAbil;
		Gold = gold;
	}

	/// <summary>
	/// Null entries are skipped here, unlike in DailyAccureRest.
	/// </summary>
	public void SetScheduleClear()
	{
		foreach( var I in listAbility )
		{
            if( I != null )
            {
                I.ClearDailyValue();
            }
		}

		if( Gold != null )
		{
			Gold.ClearDailyValue();
		}
	}

    public void SetReqability( int byreqability1, int wreqvalue1, int byreqability2, int wreqvalue2 )
    {
        reqAbility[ 0 ].SetAbility( byreqability1, wreqvalue1, UICommon.Color( 10, 190, 10, 255 ) );
        reqAbility[ 1 ].SetAbility( byreqability2, wreqvalue2, UICommon.Color( 10, 190, 10, 255 ) );
    }
	
	/// <summary>
	/// The parameter shadows the field, so only the saved copies change; the rest starts later in
	/// StartRestEvent.
	/// </summary>
	public void SetRestData( int restDay, List<UIAbility> AbilList )
	{
		s_bRestMode = true;
		savedRestDay = restDay;
		savedListAbility = AbilList;
	}
	
	/// <summary>
	/// Clear empties the list objects themselves, including any list passed in through
	/// SetScheduleData or SetRestData.
	/// </summary>
	public void ClearRestData()
	{
		restDay = 0;
		listAbility.Clear();
		savedListAbility.Clear();
	}
	
	/// <summary>
	/// Runs only when a rest was staged. The first step is scheduled 0.5 / Time.timeScale seconds
	/// ahead, and tutorial step 6 is told the rest has started.
	/// </summary>
	public void StartRestEvent()
	{
		if( savedRestDay != 0 )
		{
			s_bInitStatus = false;

			restDay = savedRestDay;
			listAbility = savedListAbility;

			string call = "DailyAccureRest";
			Invoke(call, 0.5f / Time.timeScale);
		}

		if (Managers.FamilyData.nTutorialStep == 6)
		{
			UIManager.Inst.ngTutorial.ScheduleRestStart();
		}
	}
	
	/// <summary>
	/// Each step advances the date, steps every ability and reschedules itself by name until the
	/// count runs out. Then restDay becomes -1, the dialog image is cleared and the dialog
	/// advances.
	/// </summary>
	void DailyAccureRest()
	{
		Managers.FamilyData.child.AddDate();

		foreach( var I in listAbility )
		{
			I.OneStep();
		}
		
		restDay--;

		if( restDay > 0 )
		{
			string call = "DailyAccureRest";
			Invoke(call, 0.5f / Time.timeScale);
		}
		else
		{
			restDay = -1;

            UIManager.Inst.ngDialog.SetTexImage(null);
 	       	Managers.uiDialog.NextData();
			if (Managers.FamilyData.nTutorialStep == 6)
			{
				UIManager.Inst.ngTutorial.ScheduleRestEnd();
			}
		}
	}

	/// <summary>
	/// Delta labels start hidden; PlayPosition shows them when a change occurs.
	/// </summary>
	void Start()
	{
		foreach( var I in otherData )
		{
			I.delta.gameObject.SetActive( false );
		}
	}

	public void SetFastUpdateStat( bool bFast )
	{
		bFastUpdateStat = bFast;
	}

	/// <summary>
	/// Resets the countdown first. In GameRoom it also makes sure both status panels are visible
	/// and resumes the conversation bubble when no dialog is active and the bubble is hidden.
	/// </summary>
	void UpdateStats()
	{
		fUpdateTime = bFastUpdateStat ? 0.3f / Time.timeScale : 0.5f / Time.timeScale;

		if( Managers.Procedure.CurrentState.name == "GameRoom" )
		{
			if( goStatus2.activeSelf == false )
			{
				goStatus2.SetActive( true );
			}
			
			if( goOther2.activeSelf == false )
			{
				goOther2.SetActive( true );
			}

			if( Managers.uiDialog != null )
			{
				if( Managers.uiDialog.active == false )
				{
					if( conversationBubble.gameObject.activeSelf == false )
					{
						conversationBubble.Continue();	
					}
				}
			}

			UpdateMyStats();
		}
		else
		{
			UpdateMyStats();
		}
	}
	
	/// <summary>
	/// Does nothing until UI resources are loaded. RemainSec is decreased by deltaTime / timeScale,
	/// i.e. unscaled seconds. Calendar texts are rebuilt every frame but written only when they
	/// differ.
	/// </summary>
	void Update()
	{
		if( UIManager.Inst.bUIResourceLoaded == false )
			return;

		fUpdateTime -= Time.deltaTime;

		if( fUpdateTime < 0.0f )
		{
			UpdateStats();
		}
		
		if( RemainSec > 0.0f )
		{
			RemainSec -= (Time.deltaTime / Time.timeScale);
		}

		// An ending character shows no age or month, and the day label stays as it is.
		string strText = bEndingChar ? string.Empty : ( Managers.FamilyData.child.age ) + StringDefine.Get( 16 );
		if( uiLabel[ (int)Label.CalendarAge ].text != strText )
		{
			uiLabel[ (int)Label.CalendarAge ].text = strText;
		}

		strText = bEndingChar ? string.Empty : ( Managers.FamilyData.child.curDate.Month ) + "월";
		if( uiLabel[ (int)Label.CalendarMonth ].text != strText )
		{
			uiLabel[ (int)Label.CalendarMonth ].text = strText;

			// A month change resets the conversation bubble except in the field.
			if( Managers.Procedure.CurrentState.name != "GameField" )
			{
				conversationBubble.Reset();
			}
		}

		strText = Managers.FamilyData.child.curDate.Day.ToString();

		if( uiLabel[ (int)Label.CalendarDay].text != strText )
		{
			uiLabel[ (int)Label.CalendarDay ].text = strText;
			uiLabel[ (int)Label.CalendarWeek ].text = strDayOfWeek[ (int)Managers.FamilyData.child.curDate.DayOfWeek ];

			// Sunday shows the day and weekday in red with a dark red outline; every other day
			// uses dark grey.
			if( Managers.FamilyData.child.curDate.DayOfWeek == DayOfWeek.Sunday )
			{
				uiLabel[ (int)Label.CalendarDay ].color = uiLabel[ (int)Label.CalendarWeek ].color = new Color( 1.0f, 0.0f, 0.0f, 1.0f );
				uiLabel[ (int)Label.CalendarDay ].effectColor = new Color( 0.5f, 0.0f, 0.0f, 1.0f );
			}
			else
			{
				uiLabel[ (int)Label.CalendarDay ].color = uiLabel[ (int)Label.CalendarWeek ].color = new Color( 0.1f, 0.1f, 0.1f, 1.0f );
				uiLabel[ (int)Label.CalendarDay ].effectColor = new Color( 0.25f, 0.25f, 0.25f, 1.0f );
			}

			dayScale.ResetToBeginning();
			dayScale.Play();
		}

	}

	/// <summary>
	/// With an ending set, the calendar uses the alternate sprite, blanks age and month, shows the
	/// ending name from the table and sets bEndingChar so Update keeps them blank.
	/// </summary>
	void SetCalendar()
	{
		if( Managers.FamilyData.dwEndingIndex > 0 )
		{
			CalendarObj.GetComponent<UISprite>().spriteName = "MUI_Calendar01_Frnd";
			uiLabel[(int)Label.CalendarAge].text = string.Empty;
			uiLabel[(int)Label.CalendarMonth].text = string.Empty;
			InfinityObj.SetActive(true);
			GameTableStruct.PMO_ENDING_TABLE endingTable;
			bool ff = Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.dwEndingIndex, out endingTable);
			InfinityObj.GetComponent<UILabel>().text = endingTable.szName;
			bEndingChar = true;
		}
		else
		{
			CalendarObj.GetComponent<UISprite>().spriteName = "MUI_Calendar01";
			InfinityObj.SetActive(false);
			bEndingChar = false;
		}
	}

	public void SetLeftButtonsDown( bool bDown )
	{
		if( goLeftButtons )
		{
			// Moves the left button group 140 units down, or back to 0.
			goLeftButtons.transform.localPosition = new Vector3( 0.0f, bDown ? -140.0f : 0.0f, 0.0f );
		}
	}

	/// <summary>
	/// In a friend's room the body type pulse is stopped and the scale reset. In one's own room the
	/// body type label is refreshed, pulsing if it changed.
	/// </summary>
	public void SetFriendRoom( bool bFrienRoom )
	{
		if( bFrienRoom )
		{
			goStatusFriend.gameObject.SetActive( true );
			goStatusMy.gameObject.SetActive( false );

			PlayScale( uiLabel[ (int)Label.OtherBodyTypeLabel ].gameObject, false );

			uiLabel[ (int)Label.OtherBodyTypeLabel ].transform.localScale = Vector3.one;
		}
		else
		{
			goStatusFriend.gameObject.SetActive( false );
			goStatusMy.gameObject.SetActive( true );

			string strBodyType = Managers.FamilyData.child.BodyType();
			if( uiLabel[ (int)Label.OtherBodyTypeLabel ].text != strBodyType )
			{
				uiLabel[ (int)Label.OtherBodyTypeLabel ].text = strBodyType;
				TweenerStyle( uiLabel[ (int)Label.OtherBodyTypeLabel ].gameObject, strBodyType == "비만" ? UITweener.Style.PingPong : UITweener.Style.Once );
				PlayScale( uiLabel[ (int)Label.OtherBodyTypeLabel ].gameObject );
			}
		}

		if( UIManager.Inst.ngHelpOut )
		{
			UIManager.Inst.ngHelpOut.SetFriendRoom( bFrienRoom );
		}
	}

	/// <summary>
	/// Blanking month and day makes Update's change checks rewrite both on the next frame, which
	/// also replays the day tween.
	/// </summary>
	public void InitDays()
	{
		uiLabel[ (int)Label.CalendarMonth ].text = string.Empty;
		uiLabel[ (int)Label.CalendarDay ].text = string.Empty;
	}
}
