/*
 * Runs the festival battle tournament as a sequence of dialog steps. The dialog system calls
 * FestivalEvent with ids such as "title", "start", "BattleReady" and "ranking show", and each id
 * shows UI, sends packets, or queues speeches and links. The first call creates a GameObject
 * holding a GameBattle component, and a packet saved in FestivalData is parsed into it once.
 * Update watches that component for the StartMent state and then queues the opponent's opening
 * lines. FestivalBattleEnd stores the result code (2 or 4 means the player lost), which
 * BattleResult later uses to choose speeches, the next link and roundIndex. When
 * evnMgr.bMiddleStart is set, AbnormalEndReStart and GameSet resume at the round in byAbnormalEnd.
 */
using UnityEngine;
using System;

public class UIFestivalBattle : UIFestivalSubject
{
	public GameObject goTitle;
	public UIFestivalListMatches uiFestivalListMatches;
	public UIFestivalRanking uiFestivalRanking;
	GameObject GameBattleScript;
	int roundIndex;

	/// <summary>
	/// Table ID of the current opponent, set in BattleStartMent and -1 before that.
	/// </summary>
	int currentNpcID = -1;
	GameBattle gamebattle;
	/// <summary>
	/// Static, so it is shared across instances; it is true when the battle script is created
	/// outside a mid-start and false once EndMent runs.
	/// </summary>
	public static bool bCreateScript = false;
	/// <summary>
	/// Makes sure the saved packet is parsed only once per instance.
	/// </summary>
	bool bSavedPckInit = false;

	/// <summary>
	/// Result byte from FestivalBattleEnd; 2 and 4 are losses, and any other value counts as a win.
	/// </summary>
	int playerWin;

	public override void Init()
	{
		Managers.uiDialog.LoadSpeech( 1 );
	}

	void Update()
	{
		if( gamebattle != null )
		{
			if( gamebattle.festivalstate == GameBattle.FBState.StartMent )
			{
				// The state is reset before queuing, so the opening lines are added only once.
				gamebattle.festivalstate = GameBattle.FBState.None;
				BattleStartMent();
				Managers.uiDialog.NextData();
			}
		}
	}

	public override bool FestivalEvent( string id )
	{
		// Ids not listed below, and "BattleResult", return false.
		bool bReturn = false;

		if( GameBattleScript == null )
		{
			GameBattleScript = new GameObject( typeof(GameBattle).ToString() );
			gamebattle = (GameBattle)GameBattleScript.AddComponent( "GameBattle" );
			EntityMgr.Instance.BattleType = 2;
			// On a mid-start resume, the static flag stays false.
			bCreateScript = !Managers.evnMgr.bMiddleStart;
		}

		if( gamebattle != null )
		{
			if( FestivalData.savedPck != null && bSavedPckInit == false )
			{
				gamebattle.ParserBattleNewState( FestivalData.savedPck );
				// Clearing the saved packet keeps it from being parsed again by a later instance.
				FestivalData.savedPck = null;
				bSavedPckInit = true;
			}
		}

		switch( id )
		{
			case "title":
				goTitle.SetActive( true );
				// On a normal start this returns false. On a resume it returns true only if no
				// battle is in progress.
				bReturn = AbnormalEndReStart();
				break;
			case "start":
				goTitle.SetActive( false );
				Managers.uiDialog.SetDialog( "FestivalBattle_hi" );
				Managers.Packet.sendFestivalEventStart(1);
				bReturn = true;
				break;
			case "StartMent":
				StartMent();
				bReturn = true;
				break;
			case "set":		// 새로차기 밖에서 돌아 왔을시에 시작 멘트 스킵
				bReturn = GameSet();
				break;
			case "listmatches show":
				uiFestivalListMatches.SetRound();
				uiFestivalListMatches.gameObject.SetActive( true );
				// From the second round on, unless resuming, this removes the previous opponent,
				// tells the server, and moves the camera 3.5 units back along its forward axis.
				if( roundIndex != 0 )
				{
					if( !Managers.evnMgr.bMiddleStart )
					{
						EntityMgr.Instance.DeleteEntity( gamebattle.Monster.m_dwSocketID ); 
						gamebattle.Monster = null;
						Managers.Packet.sendBattleNpcOut();
						UnityEngine.Camera.main.transform.position -= UnityEngine.Camera.main.transform.transform.forward * 3.5f;
					}
				}
				bReturn = true;
				break;
			case "BattleReady":
				// The component is fetched again from the script object before the battle is set
				// up.
				gamebattle = (GameBattle)GameBattleScript.GetComponent( typeof( GameBattle ) );
				if( gamebattle != null )
				{
					if( !Managers.evnMgr.bBattleState ) 
					{
						Managers.Packet.sendFestivalFightRun(); // 전투돌입 이벤트 실행
					}
					gamebattle.statInit(); // 전투 초기화
				}
				bReturn = true;
				break;
			case "BattleStart":
				gamebattle.battleState = GameBattle.BattleState.RevInfoDone; 
				bReturn = true;
				break;
			case "BattleResult":
				BattleResult();
				break;
			case "EndMent":
				EndMent();
				bReturn = true;
				break;
			case "ranking show":
				uiFestivalRanking.Show(true);
				bReturn = true;
				break;
		}

		return bReturn;
	}

	public void StartMent()
	{
		Managers.DebugLog ("StartMent()");
		Managers.uiDialog.InsertSpeech( 10085, "startment" );
		Managers.uiDialog.InsertLink( 0, "FestivalBattle_1st" );
		Managers.uiDialog.NextData();
	}

	public void BattleStartMent()
	{
		Managers.DebugLog ("BattleStartMent()");
		// The monster ID from the event manager is converted to a table ID, which selects the
		// speeches.
		currentNpcID = EntityMgr.Instance.GetTableID( Managers.evnMgr.curMonsterID );
		
		// 보스면
		if( currentNpcID == 10003 ||
		    currentNpcID == 10004 )
		{
			Managers.uiDialog.InsertSpeech( currentNpcID, "start" );
			Managers.uiDialog.InsertSpeech( 0, "rivalstart" );
		}
		else
		{
			// roundIndex is zero-based but the speech keys are one-based, so roundIndex 1 gives
			// "start2".
			string strRound = System.Convert.ToString( roundIndex + 1 );
			
			Managers.uiDialog.InsertSpeech( currentNpcID, "start" );
			Managers.uiDialog.InsertSpeech( 0, "start" + strRound );
		}
	}

	public void BattleResult()
	{
		Managers.evnMgr.bMiddleStart = false;
		Managers.evnMgr.bBattleState = false;
		Managers.DebugLog ("BattleResult()");
		string strRound = System.Convert.ToString( roundIndex + 1 );
		
		if( playerWin == 2 || playerWin == 4 ) // 졌을때
		{
			Managers.uiDialog.InsertSpeech( currentNpcID, "win" );
			// 보스면
			if( currentNpcID == 10003 ||
			    currentNpcID == 10004 )
			{
				Managers.uiDialog.InsertSpeech( 0, "rivallose" );
			}
			else
			{
				Managers.uiDialog.InsertSpeech( 0, "lose" + strRound );
			}
		}
		else	// 승전
		{
			Managers.uiDialog.InsertSpeech( currentNpcID, "lose" );
			// 보스면
			if( currentNpcID == 10003 ||
			    currentNpcID == 10004 )
			{
				// resultName is briefly switched to the monster's name for the rival-win line,
				// then restored.
				string rivalName = Managers.uiDialog.resultName;
				Managers.uiDialog.resultName = Managers.evnMgr.curMonster;
				Managers.uiDialog.InsertSpeech( 0, "rivalwin" );
				Managers.uiDialog.resultName = rivalName;
			}
			else
			{
				Managers.uiDialog.InsertSpeech( 0, "win" + strRound );
			}
		}

		// After round 0, a win sets roundIndex 1 and links to the second match, and a loss ends.
		// After round 1, a win sets 2 and links to the third match, and a loss sets 3 and links to
		// the third-place match. Any later round ends.
		if( uiFestivalListMatches.round == 0 )
		{
			if( playerWin == 2 || playerWin == 4 ) // 졌을때
			{
				Managers.uiDialog.InsertLink( 0, "FestivalBattle_bye", false );
			}
			else
			{
				roundIndex = 1;
				Managers.uiDialog.InsertLink( 0, "FestivalBattle_2nd", false );
			}
		}
		else if( uiFestivalListMatches.round == 1 )
		{
			if( playerWin == 2 || playerWin == 4 ) // 졌을때
			{
				roundIndex = 3;
				Managers.uiDialog.InsertLink( 0, "FestivalBattle_thirdplace", false );
			}
			else
			{
				roundIndex = 2;
				Managers.uiDialog.InsertLink( 0, "FestivalBattle_3rd", false );
			}
		}
		else
		{
			Managers.uiDialog.InsertLink( 0, "FestivalBattle_bye", false );
		}
	}

	public void EndMent()
	{		
		Managers.DebugLog ("EndMent()");
		bCreateScript = false;

		// The first and second places are compared with the player's socket ID to pick the closing
		// lines. A listed NPC that wins first place also gets its own line.
		if( nFirstPlace == (int)EntityMgr.Instance.MySocketID )
		{
			Managers.uiDialog.InsertSpeech( 0, "firstplace" );
			Managers.uiDialog.InsertSpeech( 10000, "cubefirstplace" );
		}
		else
		{
			// 보스면
			if( nFirstPlace == 10003 ||
			    nFirstPlace == 10004 )
			{
				Managers.uiDialog.InsertSpeech( nFirstPlace, "firstplace" );
			}

			if( nSecondPlace == (int)EntityMgr.Instance.MySocketID )
			{
				Managers.uiDialog.InsertSpeech( 0, "secondplace" );
				Managers.uiDialog.InsertSpeech( 10000, "cubesecondplace" );
			}
			else
			{
				Managers.uiDialog.InsertSpeech( 0, "fail" );
				Managers.uiDialog.InsertSpeech( 10000, "cubefail" );
			}
		}

		// The closing line is queued on every path before the dialog advances.
		Managers.uiDialog.InsertSpeech( 10085, "endment" );
		Managers.uiDialog.NextData();
	}

	public override void FestivalBattleEnd(byte result)
	{
		playerWin = result;
		
		// 플레이어가 이겼을때
		if( playerWin != 2 && playerWin != 4 ) 
		{
			// resultName holds the winner's name for the speeches that follow: the child's name on
			// a win, the monster's name on a loss.
			Managers.uiDialog.resultName = Managers.FamilyData.child.name;
		}
		else
		{
			Managers.uiDialog.resultName = Managers.evnMgr.curMonster;
		}
	}
	
	public override void SetRankingData()
	{
		if( uiFestivalRanking )
		{
			uiFestivalRanking.SetRankingData();
		}
	}

	public bool AbnormalEndReStart()
	{
		if( !Managers.evnMgr.bMiddleStart ) 
			return false;

		goTitle.SetActive( false );
		// byAbnormalEnd becomes the round: 0, 1 and 2 pick the round links, and any other value
		// picks the third-place link. The match list round is synced to it as well.
		roundIndex = Managers.evnMgr.byAbnormalEnd;
		Managers.uiDialog.active = false;

		if( Managers.evnMgr.byAbnormalEnd == 0 )
		{
			Managers.uiDialog.SetDialog( "FestivalBattle_1st" );
		}
		else if( Managers.evnMgr.byAbnormalEnd == 1 )
		{
			Managers.uiDialog.SetDialog( "FestivalBattle_2nd" );
		}
		else if( Managers.evnMgr.byAbnormalEnd == 2 )
		{
			Managers.uiDialog.SetDialog( "FestivalBattle_3rd" );
		}
		else
		{
			Managers.uiDialog.SetDialog( "FestivalBattle_thirdplace" );
		}

		if( uiFestivalListMatches != null )
		{
			uiFestivalListMatches.round = Managers.evnMgr.byAbnormalEnd;
		}
	
		// Returns true only when the resumed state is not mid-battle.
		return !Managers.evnMgr.bBattleState;	
	}

	public bool GameSet()
	{
		if( !Managers.evnMgr.bMiddleStart ) 
			return false;
        
		if( Managers.evnMgr.bBattleState )
		{
			// When resuming mid-battle, the dialog jumps to index 1.
			Managers.uiDialog.curIndex = 1;
			return true;
		}

		return false;
	}
}
