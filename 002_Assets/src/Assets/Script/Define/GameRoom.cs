/*
 * Runs the room scene: OnGUI walks a state machine from Start to Load to Ready to None. Along the
 * way it opens a fade, attaches or reactivates a room object that persists across scenes, waits
 * for the player's character shape to load, and then finishes setup in a deferred StateReadySet.
 * Update handles per-frame work: finishing a pending room move, picking invited characters with a
 * mouse press and release pair, and advancing the dialog two seconds after a prince result. Server
 * packets arrive through the parser methods, which either forward to the Communication,
 * PersonalDialog and EndingDialog helpers built in Awake, or write into Managers.FamilyData or
 * FriendRoomData and refresh the guest book UI. Monthly stat changes are kept in the child's
 * monthlyStatContainer, subtracted from the abilities, added back category by category as their
 * chat messages print, and then cleared. The static instance set in Awake serves as Inst.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Unity adds an InitializePayment component alongside GameRoom whenever GameRoom is added, and
/// keeps it from being removed while GameRoom is present.
/// </summary>
[RequireComponent(typeof(InitializePayment))]
public class GameRoom : MonoBehaviour
{
	/// <summary>
	/// 게임의 상태
	/// </summary>
	public enum State
	{
		Start,			// 초기화
		Load,			// 에셋번들을 이용하여 캐릭터 리소스를 불러온다
		Ready,			// 캐릭터를 만들기 전에 리소스를 체크한다
		Customizing,
		None,			// 일반적인 플레이 상태
		PlayerOut,		// 해당 캐릭터를 강퇴시키거나 접속 종료 했을 때 돌입한다.
	}

	/// <summary>
	/// Ticked by Update only while state is None; the portrait branch (byType 12) of
	/// parserUpdateAblity calls funcFestival on it.
	/// </summary>
	public UIFestival uiFestival = new UIFestival();

	public State state;
	
	/// <summary>
	/// These helpers stay null until Awake runs; every forwarding method below checks for null
	/// first and silently drops the call if the helper is missing.
	/// </summary>
	private Communication communication = null;
	private PersonalDialog personalDialog = null;
	public EndingDialog endingDialog = null;
	public ConAnimation conAnimation = null;

	// rank up 연출
	private GameObject rankUpFX = null;

	/// <summary>
	/// Counts down in the None state by UICommon.deltaTime on each OnGUI call; Init resets it to 4
	/// before play begins.
	/// </summary>
	private float fLoadingDelay = 10.0f;
	public bool bEndingModelPreview = false;
	public bool bIsRoomMove = false;

	/// <summary>
	/// Pairs a quest with a sub index so funcQuestImmediateOk can read both back from
	/// UIMessageBox.data when the box returns.
	/// </summary>
	public class ImmediateData
	{
		public ImmediateData( QuestData data, int subIdx )
		{
			this.data = data;
			this.subIdx = subIdx;
		}
		public QuestData data;
		public int subIdx;
	};
	
	// revPck_Cure / revPck_ScheduleContribution 의 byResult
	public class cureRes { public enum enum_cureRes { eSUCCESS = 1, eFAIL, eMADNESS } }
	/// <summary>
	/// Byte result codes start at 1: 1 success, 2 not enough gold, 3 max ability, 4 woman.
	/// parserContribution compares pck.byResult against these values after casting them to byte;
	/// the cure codes above use the same pattern.
	/// </summary>
	public class contributionRes { public enum enum_contribution { eSUCCESS = 1, eNOT_ENOUGH_GOLD, eMAX_ABILITY, eWOMAN } }

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still points to this object.
	/// </summary>
	private static GameRoom instance;

	/// <summary>
	/// Created in Init, so Load and Ready, which call Reset and Check, rely on Init having run
	/// first in the Start state.
	/// </summary>
	private PMOMemCheck memCheck = null;
	/// <summary>
	/// Latches to true on the first None-state OnGUI call after fLoadingDelay drops below zero, and
	/// then stays true.
	/// </summary>
	private bool bIgnoreDelay = false;
	/// <summary>
	/// -2 means no press on an invited character. A mouse press outside the UI stores the picked
	/// character's invite number here; Update selects on release only if the release hits a
	/// character with the same number.
	/// </summary>
	public int clickEntityNum = -2;

	/// <summary>
	/// fDelta and bPrinceResult form a one-shot timer: PrintMonthlyManConnection arms it, and
	/// Update calls uiDialog.NextData once fDelta exceeds PRINCE_RESULT_SHOW_TIME. For example, at
	/// 0.5 s per frame, the call comes on the fifth frame, when fDelta reaches 2.5.
	/// </summary>
	private float fDelta = 0.0f;
	private bool bPrinceResult = false;
	private float PRINCE_RESULT_SHOW_TIME = 2.0f;
	/// <summary>
	/// One-shot flag: the next parserUpdateAblity call clears it and ignores that whole packet.
	/// </summary>
	public bool bTutorialMessageBoxIgnore = false;
	public bool bSkipTownMessageBox = false;

	/// <summary>
	/// Keeps Init to a single run even if state is set back to Start.
	/// </summary>
	private bool bInit = false;

	/// <summary>
	/// Unity constructs MonoBehaviours itself, so real setup happens in Awake and Init rather than
	/// here.
	/// </summary>
	public GameRoom()
	{
	}

	/// <summary>
	/// Returns null before Awake and after OnDestroy, so callers that run outside the scene's
	/// lifetime must check for null.
	/// </summary>
	public static GameRoom Inst
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Runs before Start and the first OnGUI, so the dialog helpers exist before any state or
	/// packet handler uses them.
	/// </summary>
	void Awake()
	{
		instance = this;

		communication = new Communication();
		personalDialog = new PersonalDialog();
		endingDialog = new EndingDialog();
		conAnimation = new ConAnimation();
		// Restores normal game speed in case a previous scene left the time scale changed.
		Time.timeScale = 1f;

		// UnityEngine.Object converts to false when the object is null or destroyed, so this only
		// activates a live status panel.
		if( UIManager.Inst.ngStatus )
		{
			UIManager.Inst.ngStatus.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Called once from the Start state of OnGUI.
	/// </summary>
	void Init()
	{
		// Clears the battle-return flag on each room entry.
		GameFieldBattle.bGameBattleReturn = false;

		memCheck = new PMOMemCheck("GameRoom");

		// 로비에서 들어오면 바로 페이드, ui 출력
		if (UIManager.Inst.ngIntro == null)
		{
			// With no intro object and no child being created, the current schedule is set to
			// 80001 and the scene-info fade begins. The Ready state later closes it with
			// SceneInfoEnd.
			if (Managers.FamilyData.bCreateChild == false)
			{
				Managers.FamilyData.dwCurSchedule = 80001;

				UIManager.Inst.ngEventFade.SceneInfoStart();
			}
		}

		// Child creation uses the scene-change fade instead; Ready closes it with SceneChangeEnd
		// and then clears bCreateChild.
		if (Managers.FamilyData.bCreateChild == true)
		{
			UIManager.Inst.ngEventFade.SceneChangeStart();
		}

		memCheck.Check("GUI");
		// Shortens the countdown from the field's initial 10 seconds to 4 seconds for this room
		// session.
		fLoadingDelay = 4.0f;
	}

	/// <summary>
	/// The persistent room object is only deactivated, not destroyed, because it was marked
	/// DontDestroyOnLoad and the Load state reactivates it on the next entry.
	/// </summary>
	void OnDestroy()
	{
		if( AssetBundleManager.Instance != null )
		{
			if( AssetBundleManager.Instance.gameRoom )
			{
				AssetBundleManager.Instance.gameRoom.SetActive( false );
			}
		}

		// A newer GameRoom may already have set instance in its own Awake; this check keeps that
		// reference from being wiped.
		if( instance == this )
		{
			instance = null;
		}
		
		// Drops the selection so Update and SetSelectPlayer never work with an entity from a
		// destroyed room.
		selectEntity = null;
	}

	/// <summary>
	/// Only sets the entry state; all the actual setup is driven from OnGUI.
	/// </summary>
	void Start()
	{
		state = State.Start;
	}

	public void Rerect()
	{
	}
	
	/// <summary>
	/// Unity calls OnGUI once per GUI event, which can mean several times in one frame. So each
	/// state step, including the fLoadingDelay countdown, can run more than once per frame.
	/// </summary>
	void OnGUI()
	{
		Rate.ScaleGUI();
		switch (state)
		{
			case State.Start:
				if ( bInit == false )
				{
					Init();
					bInit = true;
				}
				state = State.Load;
				break;
			case State.Load:
				// Stays in Load across OnGUI calls until the asset bundle manager has finished
				// loading the level.
				if (AssetBundleManager.Instance.IsLoadingLevel == false)
				{
					EnvHouseCommon.HouseFlowerChange(false);
					// First entry: finds the scene root by the current scene name and applies the
					// shader setting to it. It then creates the persistent holder, moves MyRoom
					// under it so the room survives later scene loads, and adds a UICamera to
					// MainCamera.
					if (AssetBundleManager.Instance.gameRoom == null)
					{
						GameObject room = GameObject.Find(AssetBundleManager.Instance.curScene);
						if (room != null)
						{
							Managers.ShaderSetting<MeshRenderer>(room);
						}

						AssetBundleManager.Instance.gameRoom = new GameObject("gameRoomGO");
						DontDestroyOnLoad(AssetBundleManager.Instance.gameRoom);

						GameObject.Find("MyRoom").transform.parent = AssetBundleManager.Instance.gameRoom.transform;

						UICamera uiCam = GameObject.Find("MainCamera").AddComponent<UICamera>();
						// ANDing with the single MCNGUI bit keeps that bit only if it was already
						// in the mask and drops every other layer. For example, if the mask is
						// everything (-1) and MCNGUI is layer 10, the result is 1 << 10 = 1024.
						uiCam.eventReceiverMask = uiCam.eventReceiverMask & (1 << LayerMask.NameToLayer("MCNGUI"));
					}
					else
					{
						// Returning entry: reactivates the held room, destroys any Field_Camera
						// left over from the field, detaches the character's camera controller,
						// and refreshes the character's state when its GameObject exists.
						AssetBundleManager.Instance.gameRoom.SetActive( true );

						EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
						if (entityMySelf != null)
						{
							GameObject camera = GameObject.Find("Field_Camera");
							if (camera)
							{
								GameObject.Destroy(camera);
							}
							entityMySelf.CameraCon = null;
							if (entityMySelf.entityGO != null)
								entityMySelf.OnCharacterStateChanged();
						}
					}

					EnvHouseCommon.SetRoomWall();
					
					// Resets the memory checkpoint so the Character check in Ready measures only
					// the character load.
					memCheck.Reset();
					state = State.Ready;

				}
				break;
			case State.Ready:
				// On the first character load only, sends the user warp packet and clears the
				// flag, so the packet goes out once.
				if (Managers.FamilyData.bFirstCharLoad == true)
				{
					memCheck.Reset();
					Managers.Packet.sendUserWarp();
					Managers.FamilyData.bFirstCharLoad = false;
				}

				EntityMyself entityMyself = EntityMgr.Instance.GetEntityMySelf();
				// Ready repeats on every OnGUI call until the player's entity exists and its shape
				// has loaded.
				if (entityMyself != null && entityMyself.IsShapeLoad == true)
				{
					// UserIn is skipped during a character swap; StateReadySet clears bSwapChar
					// afterwards.
					if (Managers.FamilyData.bSwapChar == false)
					{
						EntityMgr.Instance.GetEntityMySelf().UserIn();
					}

					// Scale is reset to 1 before InitMorph and SetEntityHeight apply the stored
					// height, weight and breast type.
					entityMyself.gen.character.transform.localScale = new Vector3(1f, 1f, 1f);
					entityMyself.InitMorph();
					EntityMgr.Instance.SetEntityHeight(entityMyself.entityGO, entityMyself.nHeight, entityMyself.nWeight, entityMyself.nBreastType);

					memCheck.Check("Character");
					// State switches to None before the rest of setup runs, so later OnGUI calls
					// do not re-enter this branch.
					state = State.None;

					UIManager.Inst.LoadMarketingEvent(true);

					if (UIManager.Inst.ngBattle != null)
					{
						UIManager.Inst.ngBattle.gameObject.SetActive(false);
					}
					
					// A zero-delay Invoke runs StateReadySet from Unity's invoke processing
					// instead of inside this OnGUI call.
					Invoke("StateReadySet", 0.0f);
					
					// Closes whichever fade Init opened.
					if (Managers.FamilyData.bCreateChild == true)
					{
						Managers.FamilyData.bCreateChild = false;
						
						UIManager.Inst.ngEventFade.SceneChangeEnd();
					}
					else
					{
						UIManager.Inst.ngEventFade.SceneInfoEnd();

					}

					// Centres the camera on the player horizontally by taking the player's x while
					// keeping the camera's own y and z.
					if (Camera.main)
					{
						Vector3 v = Camera.main.transform.position;
						Camera.main.transform.position = new Vector3(entityMyself.entityGO.transform.position.x, v.y, v.z);
					}

					// Moves the room input object to the player's x in the same way and clears any
					// pending input.
					if( UIManager.Inst.ngRoomInput )
					{
						Vector3 v = UIManager.Inst.ngRoomInput.transform.position;
						UIManager.Inst.ngRoomInput.transform.position = new Vector3(entityMyself.entityGO.transform.position.x, v.y, v.z);
						UIManager.Inst.ngRoomInput.RoomInputClear();
					}

					// Static zoom level, reset for every room entry.
					ConAnimation.nZoom = 0;
				}

				break;
			case State.None:
				conAnimation.OnGUI(null);

				fLoadingDelay -= UICommon.deltaTime;
				if (!bIgnoreDelay && fLoadingDelay < 0.0f)
				{
					bIgnoreDelay = true;
				}

				if (EntityMgr.Instance.petContainer != null)
				{
					EntityMgr.Instance.petContainer.OnGUI(null);
				}
				break;
			case State.PlayerOut:
				
				break;
		}
   }
	
	/// <summary>
	/// Post-load setup, run once per room entry through the Invoke in Ready. It does the status
	/// panel, invites, the schedule-end packet, house visuals, the inventory or monthly notices,
	/// rank up, and then the dialog queue, in that order.
	/// </summary>
	private void StateReadySet()
	{
		if( UIManager.Inst.ngStatus != null )
			UIManager.Inst.ngStatus.SetState(Managers.Procedure.CurrentStateType);
		
		EntityMgr.Instance.DelInviteChar();

		// Invited characters are only requested or rebuilt in the player's own room, not in a
		// friend's room.
		if (!Managers.FriendRoomData.bIsFrienRoom)
		{
			SendInviteRoomList();
		}
		
		sendPck_ScheduleEnd pck = new sendPck_ScheduleEnd();
		Managers.Packet.sendScheduleEnd(pck);
		EnvHouseCommon.SetMyRankHouse();
		
		Managers.evnMgr.SetRoomObject();
		EnvHouseCommon.UpdateFurnitureEffect();

		EnvHouseCommon.SettingRoomPicture();

		// A negative empty-slot count shows the storage notice instead; in that case the monthly
		// stats are not processed in this call.
		if (EntityMgr.Instance.playerInventory.GetEmptySlotCount() < 0)
		{
			MaxInvenSlotNotice();
		}
		else if (Managers.FamilyData.child.monthlyStatContainer.Count > 0)
		{
			funcMonthlyStat();
		}
		
		// bFamilyRankUp is cleared inside StartFamilyRankUp, so the effect plays once per flag.
		if (Managers.FamilyData.bFamilyRankUp == true)
		{
			StartFamilyRankUp();
		}
		
		// Unpauses the dialog system. It then starts the queued dialog if there is one; otherwise
		// it calls Communication.PlushEvent.
		Managers.uiDialog.dialogPause = false;

		if (Managers.uiDialog.dialog.Count > 0)
		{
			Managers.uiDialog.StartDialog();
		}
		else
		{
			Communication.PlushEvent();
		}

		LoadingBGEnable();

		if (!Managers.FriendRoomData.bIsFrienRoom)
		{
			// Pets are repositioned only in the player's own room.
			EntityMgr.Instance.petContainer.InitAllPetPosition();
			EntityMgr.Instance.petContainer.InitPetSNG();
		}

		UIManager.Inst.gameObject.SetActive(true);

		Managers.FamilyData.bSwapChar = false;
		UIManager.Inst.ngTutorial.DialogSetting();

        // When the profile's message-block flag is set, sends a packet with value 1 and mirrors
        // the flag into FamilyData.
        if (KakaoManager.Instance.myProfile.bBlockMsg)
        {
            Managers.Packet.SendKakaoMsgRevSet(1);
            Managers.FamilyData.bKakaoMsgBlock = true;
        }
	}
	
	/// <summary>
	/// Tears down the intro movie and the intro object if they are still present; otherwise does
	/// nothing.
	/// </summary>
	private void LoadingBGEnable()
	{
		if ( UIManager.Inst.ngIntro != null )
		{
			UIManager.Inst.DestoryMovie();
			UIManager.Inst.DestroyIntro();
		}
	}
	
	/// <summary>
	/// Choosing OK opens storage; cancelling only closes the box.
	/// </summary>
	private void MaxInvenSlotNotice()
	{
		NGMessageBox.Inst.Open( string.Empty, StringDefine.Get( 1098 ), NGMessageBox.eMessageBoxType.okeycancel, ( NGMessageBox.eMessageBoxType param ) =>
		{
			if( param == NGMessageBox.eMessageBoxType.okey )
			{
				// 팝업창이 닫히고 열린다.
				// 아이템 획득 실패 ( 인벤이 공간이 없어서 )
				UIManager.Inst.ngStorage.Show( true );
			}
		});
	}
	
	void Update()
	{
		// A pending room move waits until the fade reports done, then calls MoveRoom once and
		// clears the flag.
		if (bIsRoomMove == true)
		{
			if (UIManager.Inst.ngEventFade.IsDone())
			{
				Managers.FriendRoomData.MoveRoom();
				bIsRoomMove = false;
			}
		}


		// Per-frame room logic that should run only after setup has reached None.
		if (state == State.None)
		{
			EnvHouseCommon.HouseFlowerChange(false);
			EntityMgr.Instance.EntityAgeUpEvent();
			conAnimation.Update();

			uiFestival.Update();
		}

		EnvHouseCommon.Update();
		Managers.FriendRoomData.Update();

		if (EntityMgr.Instance.petContainer != null)
		{
			EntityMgr.Instance.petContainer.Update();
		}
		// Drives the two-second delay armed by PrintMonthlyManConnection; fDelta is reset so the
		// timer can be armed again.
		if( bPrinceResult == true )
		{
			fDelta += Time.deltaTime;
			if( fDelta > PRINCE_RESULT_SHOW_TIME )
			{
				fDelta = 0.0f;
				bPrinceResult = false;
				Managers.uiDialog.NextData();
			}
		}

		// A press over UI leaves clickEntityNum unchanged; otherwise it records the picked
		// character's invite number, or -2 when nothing is picked.
		if (Input.GetMouseButtonDown(0))
		{
			if (IsClickUI() == false)
			{
				EntityMyself player = EntityMgr.Instance.GetPickingPlayer();
				if (player != null)
				{
					clickEntityNum = player.m_nInviteNum;
				}
				else
				{
					clickEntityNum = -2;
				}
			}
		}

		// On release, picking the room owner clears the selection. Picking another character
		// selects it only if it is the one pressed, so pressing on A and releasing on B does
		// nothing.
		if (clickEntityNum > -2)
		{
			if (Input.GetMouseButtonUp(0) && IsClickUI() == false)
			{
				EntityMyself player = EntityMgr.Instance.GetPickingPlayer();
				if (player != null)
				{
					if (player == GetRoomOwner())
					{
						SetSelectPlayer(null);
					}
					else if (clickEntityNum == player.m_nInviteNum)
					{
						SetSelectPlayer(player);
					}
				}
			}
		}

		// Advances the repeating animations of the owner and every invited character; null entries
		// are skipped.
		EntityMyself mySelf = GetRoomOwner();
		if (mySelf != null)
		{
			mySelf.updateAniRepeat();
		}
		
		foreach (EntityMyself entity in EntityMgr.Instance.dicInviteChar.Values)
		{
			if (entity == null)
			{
				continue;
			}
			
			entity.updateAniRepeat();
		}
	}
	
	/// <summary>
	/// Dispatches on pck.byType. Types with no case here, such as 11, and the cases with only a
	/// break do nothing.
	/// </summary>
	public void parserUpdateAblity(revPck_UpdateAbility pck)
	{
		if( bTutorialMessageBoxIgnore == true )
		{
			bTutorialMessageBoxIgnore	= false;
			return;
		}
			switch (pck.byType)
			{
			case 0:	// 자동 일시 요양
				break;
			case 1: // 월별 혈액형
				AddMonthlyStat( pck );
				break;
			case 2: // 월별 기사도
				// Stores the stats, then registers PrintMonthlyManConnection to run when the
				// current dialog ends.
				AddMonthlyManConnection( pck );
				Managers.uiDialog.SetDialogEndFunc( PrintMonthlyManConnection );
				break;
			case 3: // 식생활	
				break;
			case 4:	// 이사
			case 5: // 등굣길
			case 6: // 하굣길
				// Types 4, 5 and 6 all replace the child's updateAbilityList with the packet's
				// list.
				SaveUpdateAbilityList( pck.UpdateAbilityList );
				break;
			case 7: // 기부
				break;
			case 8:	// 장식품 선물
				break;
			case 9:	// 배달 음식
				break;
			case 10:// 외식
				break;
			case 12:// 초상화
				// Builds one line per Max_Vital or Weight_Level entry and joins the lines with
				// newlines. Positive values use strings 8004 or 8002, and zero or negative values
				// use 8003 or 8001. Other ability indexes are ignored.
				string	szBuf	= string.Empty;
				foreach( UpdateAbility ability in pck.UpdateAbilityList )
				{
					if( ability.byAbilityIndex == (int)AbilType.Max_Vital )
					{
						if( szBuf != string.Empty )
							szBuf += "\n";
						
						if( ability.sValue > 0 )
							szBuf += string.Format( StringDefine.Get( 8004 ), ability.sValue );
						else
							szBuf += string.Format( StringDefine.Get( 8003 ), ability.sValue );
					}
					else if( ability.byAbilityIndex == (int)AbilType.Weight_Level )
					{
						if( szBuf != string.Empty )
							szBuf += "\n";
						
						if( ability.sValue > 0 )
							szBuf += string.Format( StringDefine.Get( 8002 ), ability.sValue );
						else
							szBuf += string.Format( StringDefine.Get( 8001 ), ability.sValue );
					}
				}
				// With any text, the festival starts only after the player presses OK; with no
				// matching entries, it starts immediately.
				if( szBuf != string.Empty )
				{
					NGMessageBox.Inst.Open( string.Empty, szBuf, NGMessageBox.eMessageBoxType.okey, arg0 => 
					{
						if( arg0 == NGMessageBox.eMessageBoxType.okey )
							uiFestival.funcFestival();
					} );
				}
				else
				{
					uiFestival.funcFestival();
				}
				break;
			}
	}
	
	/// <summary>
	/// Stores the packet's list itself rather than a copy. The previous list object is emptied
	/// first, so any other holder of that list sees it empty.
	/// </summary>
	private void SaveUpdateAbilityList( List<UpdateAbility> updateAbilityList )
	{
		Managers.FamilyData.child.updateAbilityList.Clear();
		Managers.FamilyData.child.updateAbilityList = updateAbilityList;
	}
	
	/// <summary>
	/// A byCount of 0 leaves any existing Blood entry untouched; otherwise the entry is rebuilt
	/// from all items in UpdateAbilityList and replaces the previous one.
	/// </summary>
	private void AddMonthlyStat( revPck_UpdateAbility pck )
	{
		if( pck.byCount > 0 )
		{
			List<MonthlyStat>	monthlyStat	= new List<MonthlyStat>();
			for( int i = 0;	i < pck.UpdateAbilityList.Count; ++i )
				monthlyStat.Add( new MonthlyStat( pck.UpdateAbilityList[i].byAbilityIndex, pck.UpdateAbilityList[i].sValue ) );
			
			if( Managers.FamilyData.child.monthlyStatContainer.ContainsKey( MonthlyStatType.Blood ) == false )
				Managers.FamilyData.child.monthlyStatContainer.Add( MonthlyStatType.Blood, monthlyStat );
			else
				Managers.FamilyData.child.monthlyStatContainer[ MonthlyStatType.Blood ] = monthlyStat;
		}
	}
	
	/// <summary>
	/// Same as AddMonthlyStat, but stored under ManConnection.
	/// </summary>
	private void AddMonthlyManConnection( revPck_UpdateAbility pck )
	{
		if( pck.byCount > 0 )
		{
			List<MonthlyStat>	monthlyStat	= new List<MonthlyStat>();
			for( int i = 0;	i < pck.UpdateAbilityList.Count; ++i )
				monthlyStat.Add( new MonthlyStat( pck.UpdateAbilityList[i].byAbilityIndex, pck.UpdateAbilityList[i].sValue ) );
			
			if( Managers.FamilyData.child.monthlyStatContainer.ContainsKey( MonthlyStatType.ManConnection ) == false )
				Managers.FamilyData.child.monthlyStatContainer.Add( MonthlyStatType.ManConnection, monthlyStat );
			else
				Managers.FamilyData.child.monthlyStatContainer[ MonthlyStatType.ManConnection ] = monthlyStat;
		}
	}
	
	/// <summary>
	/// Subtracts every stored value in every category from the child's abilities; for example, a
	/// stored +5 is applied as -5. It then prints Stamina first, or Blood when there is no Stamina.
	/// With only ManConnection stored, nothing is printed here.
	/// </summary>
	public void funcMonthlyStat()
	{
		foreach( List<MonthlyStat> monthlyStat in Managers.FamilyData.child.monthlyStatContainer.Values )
			foreach( MonthlyStat stat in monthlyStat )
				Managers.FamilyData.child.ability.AddAbility( stat.byAbilType, (short)( -stat.sAbilValue ) );

		if( Managers.FamilyData.child.monthlyStatContainer.ContainsKey( MonthlyStatType.Stamina ) )
			PrintMonthlyStamina();
		else if( Managers.FamilyData.child.monthlyStatContainer.ContainsKey( MonthlyStatType.Blood ) )
			PrintMonthlyStat();

	}
	
	/// <summary>
	/// Joins one entry per stat with ", ". Zero or positive values use the 상승 format, or string
	/// 8008 for Princess_Manner, and negatives use 감소 with the sign kept, for example "name -3 감소".
	/// </summary>
	public void PrintMonthlyManConnection()
	{
		string	szMsg		= string.Empty;
		
		if( Managers.FamilyData.child.monthlyStatContainer.ContainsKey( MonthlyStatType.ManConnection ) )
		{
			foreach( MonthlyStat stat in Managers.FamilyData.child.monthlyStatContainer[ MonthlyStatType.ManConnection ] )
			{
				if( stat.sAbilValue >= 0 )
				{
					if( szMsg != string.Empty )
						szMsg += ", ";
					
					if( stat.byAbilType == (int)AbilType.Princess_Manner )
						szMsg	+= string.Format( StringDefine.Get( 8008 ), stat.sAbilValue );
					else
						szMsg	+= string.Format( "{0} {1} 상승", Ability.GetAbilityString( stat.byAbilType ), stat.sAbilValue );
				}
			  	else
				{
					if( szMsg != string.Empty )
						szMsg += ", ";
					
					szMsg	+= string.Format( "{0} {1} 감소", Ability.GetAbilityString( stat.byAbilType ), stat.sAbilValue );
				}
			}
		}
		
		// Arms the Update timer that calls uiDialog.NextData after PRINCE_RESULT_SHOW_TIME.
		fDelta				= 0.0f;
		bPrinceResult 		= true;
		UICommon.Postposition( ref szMsg );
		UIManager.Inst.ngChatting.SysMessage( szMsg );
		AddManConnectionStat();
	}
	
	/// <summary>
	/// Adds the ManConnection values back, then clears the whole container, including any Blood or
	/// Stamina entries.
	/// </summary>
	private void AddManConnectionStat()
	{
		if( Managers.FamilyData.child.monthlyStatContainer.ContainsKey( MonthlyStatType.ManConnection ) )
		{
			foreach( MonthlyStat stat in Managers.FamilyData.child.monthlyStatContainer[ MonthlyStatType.ManConnection ] )
				Managers.FamilyData.child.ability.AddAbility( stat.byAbilType, stat.sAbilValue );
		}
		
		Managers.FamilyData.child.monthlyStatContainer.Clear();
	}
	
	/// <summary>
	/// Requires the Stamina key, because the indexer throws KeyNotFoundException without it; its
	/// only caller checks ContainsKey first.
	/// </summary>
	private void PrintMonthlyStamina()
	{
		string	szMsg	= string.Empty;
		foreach( MonthlyStat stat in Managers.FamilyData.child.monthlyStatContainer[ MonthlyStatType.Stamina ] )
		{
			if( stat.sAbilValue >= 0 )
			{
				if( szMsg != string.Empty )
					szMsg += ", ";
				
				szMsg	+= string.Format( "{0} {1} 상승", Ability.GetAbilityString( stat.byAbilType ), stat.sAbilValue );
			}
		  	else
			{
				if( szMsg != string.Empty )
					szMsg += ", ";
				
				szMsg	+= string.Format( "{0} {1} 감소", Ability.GetAbilityString( stat.byAbilType ), stat.sAbilValue );
			}
		}
		UICommon.Postposition( ref szMsg );
		UIManager.Inst.ngChatting.SysMessage( szMsg );
		NextStatMessage();
	}
	
	/// <summary>
	/// Adds the Stamina values back, then either goes on to the Blood message or ends the chain by
	/// clearing the container and calling PlushEvent.
	/// </summary>
	private void NextStatMessage()
	{
		if( Managers.FamilyData.child.monthlyStatContainer.ContainsKey( MonthlyStatType.Stamina ) )
		{
			foreach( MonthlyStat stat in Managers.FamilyData.child.monthlyStatContainer[ MonthlyStatType.Stamina ] )
				Managers.FamilyData.child.ability.AddAbility( stat.byAbilType, stat.sAbilValue );
		}

		if( Managers.FamilyData.child.monthlyStatContainer.ContainsKey( MonthlyStatType.Blood ) )
		{
			PrintMonthlyStat();
		}
		else
		{
			Managers.FamilyData.child.monthlyStatContainer.Clear();
			Communication.PlushEvent();
		}

	}
	
	/// <summary>
	/// Requires the Blood key; both callers check for it before calling.
	/// </summary>
	private void PrintMonthlyStat()
	{
		string	szMsg	= string.Empty;
		foreach( MonthlyStat stat in Managers.FamilyData.child.monthlyStatContainer[ MonthlyStatType.Blood ] )
		{
			if( stat.sAbilValue >= 0 )
			{
				if( szMsg != string.Empty )
					szMsg += ", ";
				
				szMsg	+= string.Format( "{0} {1} 상승", Ability.GetAbilityString( stat.byAbilType ), stat.sAbilValue );
			}
			else
			{
				if( szMsg != string.Empty )
					szMsg += ", ";
				
				szMsg	+= string.Format( "{0} {1} 감소", Ability.GetAbilityString( stat.byAbilType ), stat.sAbilValue );
			}
		}
		UICommon.Postposition( ref szMsg );
		UIManager.Inst.ngChatting.SysMessage( szMsg );
		EndStatMessage();
	}
	
	/// <summary>
	/// Last step of the Stamina and Blood chain: adds back the Blood values, clears the container,
	/// and resumes events with PlushEvent.
	/// </summary>
	private void EndStatMessage()
	{
		if( Managers.FamilyData.child.monthlyStatContainer.ContainsKey( MonthlyStatType.Blood ) )
		{
			foreach( MonthlyStat stat in Managers.FamilyData.child.monthlyStatContainer[ MonthlyStatType.Blood ] )
				Managers.FamilyData.child.ability.AddAbility( stat.byAbilType, stat.sAbilValue );
		}
		
		Managers.FamilyData.child.monthlyStatContainer.Clear();
		Communication.PlushEvent();
	}

	/// <summary>
	/// Adds nDietCost to gold as it stands, so its sign decides whether gold goes up or down.
	/// </summary>
	public void funcDietCost()
	{
		Managers.FamilyData.gold += Managers.scheduleDialog.nDietCost;
	}

	/// <summary>
	/// Queues the dialog for the result code, then always queues the closing dialog and advances.
	/// An unknown code queues only the closing dialog.
	/// </summary>
	public void parserCure(revPck_Cure pck)
	{
		if (pck.byResult == (byte)cureRes.enum_cureRes.eSUCCESS)
		{
			Managers.uiDialog.AddDialog("Event_Town_Hospital_success");
		}
		else if (pck.byResult == (byte)cureRes.enum_cureRes.eFAIL)
		{
			Managers.uiDialog.AddDialog("Event_Town_Hospital_fail_01");
		}
		else if (pck.byResult == (byte)cureRes.enum_cureRes.eMADNESS)
		{
			Managers.uiDialog.AddDialog("Event_Town_Hospital_fail_02");
		}


		Managers.uiDialog.AddDialog("Event_Town_Hospital_end");
		Managers.uiDialog.NextData();
	}

	/// <summary>
	/// Same pattern as parserCure, using the contribution result codes.
	/// </summary>
	public void parserContribution(revPck_ScheduleContribution pck)
	{
		if (pck.byResult == (byte)contributionRes.enum_contribution.eSUCCESS)
		{
			Managers.uiDialog.AddDialog("Event_Town_Church_success");
		}
		else if (pck.byResult == (byte)contributionRes.enum_contribution.eNOT_ENOUGH_GOLD)
		{
			Managers.uiDialog.AddDialog("Event_Town_Chruch_fail_03");
		}
		else if (pck.byResult == (byte)contributionRes.enum_contribution.eMAX_ABILITY)
		{
			Managers.uiDialog.AddDialog("Event_Town_Chruch_fail_01");
		}
		else if (pck.byResult == (byte)contributionRes.enum_contribution.eWOMAN)
		{		
			Managers.uiDialog.AddDialog("Event_Town_Chruch_fail_02");
		}


		Managers.uiDialog.AddDialog("Event_Town_Church_end");
		Managers.uiDialog.NextData();
	}
	
	public void ParserSetItemList(revdPck_StoreOpen pck)
	{
	}

	public void parserScheduleRest(revPck_RestMenu pck)
	{
	}

	/// <summary>
	/// From here on, each method forwards to its helper only if that helper is not null.
	/// </summary>
	public void sendCommunicationGirl(string splitTalk)
	{
		if (communication != null)
		{
			communication.sendCommunicationGirl(splitTalk);
		}
	}
	
	public void sendCommunicationCuve(string[] splitTalk)
	{
		if (communication != null)
		{
			communication.sendCommunicationCuve(splitTalk);
		}
	}
	
	public void parserDiet(revPck_Diet pck)
	{
		if (communication != null)
		{
			communication.parserDiet(pck);
		}
	}
	
	public void parserPocketMoney(revPck_PocketMoney pck)
	{
		if (communication != null)
		{
			communication.parserPocketMoney(pck);
		}		
	}
	
	public void parserPreaching(revPck_Preaching pck)
	{
		if (communication != null)
		{
			communication.parserPreaching(pck);
		}
	}
	
	public void parserTalk(revPck_Talk pck)
	{
		if (communication != null)
		{
			communication.parserTalk(pck);
		}
	}
	public void sendManConnection(string[] splitTalk)
	{
		if (personalDialog != null)
		{
			personalDialog.sendManConnection(splitTalk);
		}
	}

	/// <summary>
	/// If the status panel's conversation bubble has a send pending, only byPrince goes to the
	/// bubble. Otherwise, and whenever there is no status panel, the whole packet goes to
	/// PersonalDialog.
	/// </summary>
	public void parserEnterManConnection(revPck_EnterManConnection pck)
	{
		if( UIManager.Inst.ngStatus )
		{
			if( UIManager.Inst.ngStatus.conversationBubble && UIManager.Inst.ngStatus.conversationBubble.bBubbleSend == true )
			{
				UIManager.Inst.ngStatus.conversationBubble.parserEnterManConnection( pck.byPrince );
			}
			else
			{
				if( personalDialog != null )
				{
					personalDialog.parserEnterManConnection(pck);
				}
			}
		}
		else
		{
			if( personalDialog != null )
			{
				personalDialog.parserEnterManConnection(pck);
			}
		}
	}
	
	public void parserTalkManConnection(revPck_TalkManConnection pck)
	{
		if (personalDialog != null)
		{
			personalDialog.parserTalkManConnection(pck);
		}
	}
	
	public void parserPrince(revPck_Prince pck)
	{
		if (personalDialog != null)
		{
			personalDialog.parserPrince(pck);
		}
	}

	public void sendLove(string[] splitTalk)
	{
		if (personalDialog != null)
		{
			personalDialog.sendLove(splitTalk);
		}
	}

	public void parserLove(revPck_Love pck)
	{
		if (personalDialog != null)
		{
			personalDialog.parserLove(pck);
		}
	}
	
	public void sendSalary(string[] splitTalk)
	{
		if (personalDialog != null)
		{
			personalDialog.sendSalary(splitTalk);
		}
	}
	
	public void parserSalary(revPck_Salary pck)
	{
		if (personalDialog != null)
		{
			personalDialog.parserSalary(pck);
		}
	}

	public void parserLoveResult(byte byResult)
	{
		if (personalDialog != null)
		{
			personalDialog.parserLoveResult(byResult);
		}	
	}

	public void SetEndingDialog(string[] splitTalk)
	{
		if (endingDialog != null)
		{
			endingDialog.SetEndingDialog(splitTalk);
		}
	}
	
	public void EndingStart()
	{
		if (endingDialog != null)
		{
			endingDialog.EndingStart();
		}
	}


	public void parserAddEndingSlot()
	{
	}

	/// <summary>
	/// Acts only on a successful use of the level-up licence item. King_Aptitude is divided by 1000
	/// using integer division, so 12345 is shown as 12. tempString is used once and then cleared.
	/// </summary>
	public void parserItemUse(revPck_ItemUse data)
	{
		if (data.byResult == (byte)ItemUseRes.enum_ItemUseRes.eSUCCESS
		&& data.nItemID == (int)eITEMCODE.ITEM_LEVEL_UP_LICENCE)
		{
			string txt = string.Format(StringDefine.Get(15057), Managers.FamilyData.tempString, ((int)Managers.FamilyData.child.ability.GetAbility((byte)AbilType.King_Aptitude) / 1000).ToString());

			NGMessageBox.Inst.Open(StringDefine.Get(15058), txt);
			Managers.FamilyData.tempString = string.Empty;
		}
	}

	/// <summary>
	/// Sends the click packet only for new quests that are not normal events; this method does not
	/// clear bNew.
	/// </summary>
	public void funcQuestDataClick( QuestData data )
	{
		if( data.bNew == true )
		{
			if( data.bNormalEvent == false )
				Managers.Packet.sendQuestDataClick( data.dwQuestID );
		}
	}
	
	public void funcQuestDataImmediateClick(QuestData data, int subIdx)
	{
	}

	/// <summary>
	/// Acts only when id is 1. The cast throws if data holds another type; a null passes the cast
	/// and is skipped.
	/// </summary>
	public void funcQuestImmediateOk(int id, UIMessageBox uiMessageBox)
	{
		if (id == 1)
		{
			ImmediateData temp = (ImmediateData)uiMessageBox.data;
			
			if (temp  != null)
			{
				Managers.Packet.sendQuestDataImmediateClick(temp.data.dwQuestID, temp.subIdx);
			}
		}
	}

	/// <summary>
	/// Copies the packet into a new record and stores it by dwID, in the friend-room dictionary or
	/// the player's own. A duplicate ID is ignored and triggers no UI refresh.
	/// </summary>
	public void ParserGuestBookText(revPck_GuestBookText data)
	{
		PckGuestBookText temp = new PckGuestBookText();

		temp.byWriterAccountLen = data.byWriterAccountLen;
		temp.szWriterAccount = data.szWriterAccount;
		temp.byFamilyNameLen = data.byFamilyNameLen;
		temp.szFamilyName = data.szFamilyName;
		temp.byMessageLen = data.byMessageLen;
		temp.szMessage = data.szMessage;
		temp.dwID = data.dwID;
		temp.dwTime = data.dwTime;
		temp.byEmblem = data.byEmblem;
		temp.bySex = data.bySex;

		if (Managers.FriendRoomData.bIsFrienRoom)
		{
			if (!Managers.FriendRoomData.dicGuestBookTextData.ContainsKey(temp.dwID))
			{
				Managers.FriendRoomData.dicGuestBookTextData.Add(temp.dwID, temp);

				if (UIManager.Inst.ngGuestBook.gameObject.activeSelf)
				{
					UIManager.Inst.ngGuestBook.UpdateVisitTextCountAll(data.dwTotalMessageCount);
					UIManager.Inst.ngGuestBook.UpdateGuestBook(NGGuestBook.eUpdateType.eVisitText);
				}
			}
		}
		else
		{
			if (!Managers.FamilyData.dicGuestBookTextData.ContainsKey(temp.dwID))
			{
				Managers.FamilyData.dicGuestBookTextData.Add(temp.dwID, temp);

				if (UIManager.Inst.ngGuestBook.gameObject.activeSelf)
				{
					UIManager.Inst.ngGuestBook.UpdateVisitTextCountAll(data.dwTotalMessageCount);
					UIManager.Inst.ngGuestBook.UpdateGuestBook(NGGuestBook.eUpdateType.eVisitText);
				}
			}
		}
	}

	public void ParserGuestBookTextList(revPck_GuestBookTextList data)
	{
		// Iterates byTextCount entries, which must not exceed the list's length or the indexer
		// throws.
		for (int i = 0; i < data.byTextCount; ++i)
		{
			PckGuestBookText temp = new PckGuestBookText();

			temp.byWriterAccountLen = data.PckGuestBookTextList[i].byWriterAccountLen;
			temp.szWriterAccount = data.PckGuestBookTextList[i].szWriterAccount;
			temp.byFamilyNameLen = data.PckGuestBookTextList[i].byFamilyNameLen;
			temp.szFamilyName = data.PckGuestBookTextList[i].szFamilyName;
			temp.byMessageLen = data.PckGuestBookTextList[i].byMessageLen;
			temp.szMessage = data.PckGuestBookTextList[i].szMessage;
			temp.dwID = data.PckGuestBookTextList[i].dwID;
			temp.dwTime = data.PckGuestBookTextList[i].dwTime;
			temp.byEmblem = data.PckGuestBookTextList[i].byEmblem;
			temp.bySex = data.PckGuestBookTextList[i].bySex;

			if (Managers.FriendRoomData.bIsFrienRoom)
			{
				if (!Managers.FriendRoomData.dicGuestBookTextData.ContainsKey(temp.dwID))
				{
					Managers.FriendRoomData.dicGuestBookTextData.Add(temp.dwID, temp);
				}
			}
			else
			{
				if (!Managers.FamilyData.dicGuestBookTextData.ContainsKey(temp.dwID))
				{
					Managers.FamilyData.dicGuestBookTextData.Add(temp.dwID, temp);
				}
			}
		}
		
		// Refreshes once after the loop, even if every ID was already stored.
		if (UIManager.Inst.ngGuestBook.gameObject.activeSelf)
		{
			UIManager.Inst.ngGuestBook.UpdateVisitTextCountAll(data.dwTotalMessageCount);
			UIManager.Inst.ngGuestBook.UpdateGuestBook(NGGuestBook.eUpdateType.eVisitText);
		}
	}

	/// <summary>
	/// The UI refreshes only when the ID existed; dwCount becomes the displayed total.
	/// </summary>
	public void ParserGuestBookTextDelete(int dwID, int dwCount)
	{
		if (Managers.FriendRoomData.bIsFrienRoom)
		{
			if (Managers.FriendRoomData.dicGuestBookTextData.ContainsKey(dwID))
			{
				bool del = Managers.FriendRoomData.dicGuestBookTextData.Remove(dwID);

				if (UIManager.Inst.ngGuestBook.gameObject.activeSelf)
				{
					UIManager.Inst.ngGuestBook.UpdateVisitTextCountAll(dwCount);
					UIManager.Inst.ngGuestBook.UpdateGuestBook(NGGuestBook.eUpdateType.eVisitText);
				}
			}
		}
		else
		{
			if (Managers.FamilyData.dicGuestBookTextData.ContainsKey(dwID))
			{
				bool del = Managers.FamilyData.dicGuestBookTextData.Remove(dwID);

				if (UIManager.Inst.ngGuestBook.gameObject.activeSelf)
				{
					UIManager.Inst.ngGuestBook.UpdateVisitTextCountAll(dwCount);
					UIManager.Inst.ngGuestBook.UpdateGuestBook(NGGuestBook.eUpdateType.eVisitText);
				}
			}
		}
	}

	/// <summary>
	/// In a friend's room this does nothing. In the player's own room it clears every message and
	/// shows a total of 0.
	/// </summary>
	public void ParserGuestBookTextDeleteAll(byte byResult)
	{
		if (Managers.FriendRoomData.bIsFrienRoom)
		{

		}
		else
		{
			Managers.FamilyData.dicGuestBookTextData.Clear();

			if (UIManager.Inst.ngGuestBook.gameObject.activeSelf)
			{
				UIManager.Inst.ngGuestBook.UpdateVisitTextCountAll(0);
				UIManager.Inst.ngGuestBook.UpdateGuestBook(NGGuestBook.eUpdateType.eVisitText);
			}
		}
	}

	/// <summary>
	/// A notice written while in a friend's room is ignored.
	/// </summary>
	public void ParserGuestBookNoticeWrite(revPck_GuestBookNoticeWrite data)
	{
		if (Managers.FriendRoomData.bIsFrienRoom)
		{

		}
		else
		{
			Managers.FamilyData.szGuestBookNotice = data.szNotice;

			if (UIManager.Inst.ngGuestBook.gameObject.activeSelf)
			{
				UIManager.Inst.ngGuestBook.UpdateGuestBook(NGGuestBook.eUpdateType.eNotice);
			}
		}
	}

	/// <summary>
	/// Writes the counts and notice to the friend-room data or the family data, then refreshes both
	/// the visit count and the notice views.
	/// </summary>
	public void ParserGuestBookVisitorCount(revPck_GuestBookVisitorCount data)
	{
		if (Managers.FriendRoomData.bIsFrienRoom)
		{
			Managers.FriendRoomData.data.dwTotalVisit = data.dwTotalCount;
			Managers.FriendRoomData.data.dwTodayVisitFriend = data.dwFriendTodayCount;
			Managers.FriendRoomData.data.dwTodayVisitGuest =  data.dwGuestTodayCount;
			Managers.FriendRoomData.data.dwTotalVisitTextCount = data.dwTotalMessageCount;
			Managers.FriendRoomData.data.strTitle = data.szNotice;
		}
		else
		{
			Managers.FamilyData.dwTotalVisitCount = data.dwTotalCount;
			Managers.FamilyData.dwTodayVisitFriendCount = data.dwFriendTodayCount;
			Managers.FamilyData.dwTodayVisitGuestCount = data.dwGuestTodayCount;
			Managers.FamilyData.dwTotalVisitTextCount = data.dwTotalMessageCount;
			Managers.FamilyData.szGuestBookNotice = data.szNotice;
		}

		if (UIManager.Inst.ngGuestBook.gameObject.activeSelf)
		{
			UIManager.Inst.ngGuestBook.UpdateGuestBook(NGGuestBook.eUpdateType.eVisitCount);
			UIManager.Inst.ngGuestBook.UpdateGuestBook(NGGuestBook.eUpdateType.eNotice);
		}
	}

	// rank up
	private void funcRankUpFXLoad( object res, object param )
	{
		// Loader callback from StartFamilyRankUp; a null resource ends it at once.
		if( res == null )
			return;
		
		// The as cast yields null for a non-GameObject asset. The effect is placed 0.5 above the
		// player's local position, the sound plays, and it is destroyed after 5.5 s.
		rankUpFX = GameObject.Instantiate( (UnityEngine.Object)res ) as GameObject;
		if( rankUpFX )
		{
			if( EntityMgr.Instance.GetEntityMySelf() != null )
			{
				if( EntityMgr.Instance.GetEntityMySelf().entityGO )
				{
					rankUpFX.transform.localPosition = new Vector3( EntityMgr.Instance.GetEntityMySelf().entityGO.transform.localPosition.x,
																	EntityMgr.Instance.GetEntityMySelf().entityGO.transform.localPosition.y + 0.5f,
																	EntityMgr.Instance.GetEntityMySelf().entityGO.transform.localPosition.z );
					Invoke( "DestroyRankUpFX", 5.5f );
					Managers.Audio.Play( "G_Bas_Age" );
				}
			}
		}
	}
	
	private void DestroyRankUpFX()
	{
		// Unity's bool conversion also catches an effect that has already been destroyed.
		if( rankUpFX == false )
			return;
		
		GameObject.Destroy( rankUpFX );
	}
	
	/// <summary>
	/// Clears the flag first, refreshes the house for the new rank, posts the chat notice, and then
	/// loads the effect asynchronously through funcRankUpFXLoad.
	/// </summary>
	private void StartFamilyRankUp()
	{
		Managers.FamilyData.bFamilyRankUp = false;
		
		EnvHouseCommon.SetMyRankHouse();
		
		UIManager.Inst.ngChatting.SysMessage("축하합니다. 가문 등급이 상승하였습니다.");
		
		AssetBundleManager.ObjectLoader.LoadObject( "FX_RankUP", funcRankUpFXLoad, null );
	}
	
	/// <summary>
	/// Choosing OK opens the family info window; any other result only closes the box.
	/// </summary>
	private void RankupReward()
	{
		NGMessageBox.Inst.Open( string.Empty, StringDefine.Get( 4514 ), NGMessageBox.eMessageBoxType.okey, ( NGMessageBox.eMessageBoxType param) =>
		{
			if( param == NGMessageBox.eMessageBoxType.okey )
			{
				// 보상 확인창 열기
				UIManager.Inst.LoadFamilyInfo( true );
			}
		});
	}



	/// <summary>
	/// The currently selected invited character; null means none. Set only through SetSelectPlayer
	/// and cleared in OnDestroy.
	/// </summary>
	EntityMyself selectEntity;
	

	public EntityMyself GetSelectPlayer()
	{
		return selectEntity;
	}

	/// <summary>
	/// Null deselects, restoring the UI and recentring the camera on the owner. A first selection
	/// or a switch to another character hides the UI and turns the owner toward the camera. Passing
	/// the already-selected entity does nothing.
	/// </summary>
	public void SetSelectPlayer(EntityMyself entity)
	{
		if (entity == null)
		{
			if (selectEntity != null)
			{
				UIShow(true);

				// Saves the leaving character's x, z and repeat flag into roomInvite before the
				// reference is dropped.
				Managers.FamilyData.child.roomInvite.UpdateInvitedAniRepeat(selectEntity.m_nInviteNum, selectEntity.entityGO.transform.localPosition.x, selectEntity.entityGO.transform.localPosition.z, selectEntity.AniRepeat);
			}

			selectEntity = null;

			UIManager.Inst.ngRoomInput.RoomInputClear();

			if (Camera.main != null)
			{
				Vector3 v = Camera.main.transform.position;
				Camera.main.transform.position = new Vector3(GetRoomOwner().entityGO.transform.position.x, v.y, v.z);
			}

			foreach (EntityMyself entitys in EntityMgr.Instance.dicInviteChar.Values)
			{
				if (entitys == null)
				{
					continue;
				}

				// DontRequireReceiver lets characters without an UpdateCameraPos method be skipped
				// without error.
				entitys.gen.gameObject.SendMessage("UpdateCameraPos", UnityEngine.SendMessageOptions.DontRequireReceiver);
			}


			UIManager.Inst.ngSendButton.ShowButton(false, false);
		}
		else if (selectEntity == null)
		{
			UIShow(false);
			
			selectEntity = entity;
			selectEntity.gen.gameObject.GetComponent<InvitePlayer>().updatePosition();

			UIManager.Inst.ngSendButton.ShowButton(true, selectEntity.AniRepeat);
			
			foreach (EntityMyself entitys in EntityMgr.Instance.dicInviteChar.Values)
			{
				if (entitys == null)
				{
					continue;
				}
				
				entitys.gen.gameObject.SendMessage("UpdateCameraPos", UnityEngine.SendMessageOptions.DontRequireReceiver);
			}


			if (Camera.main != null)
			{
				Vector3 v = Camera.main.transform.position;
				// The look target is the camera position with its y replaced by this GameObject's
				// y; for example, a camera at (5, 3, -10) with room y 0 gives (5, 0, -10).
				v.y = gameObject.transform.position.y;
				
				GetRoomOwner().entityGO.transform.LookAt(v);
			}
		}
		else if (entity != selectEntity)
		{
			UIShow(false);
			
			if (selectEntity != null)
			{
				// Saves the previous character's position and repeat flag before switching to the
				// new one.
				Managers.FamilyData.child.roomInvite.UpdateInvitedAniRepeat(selectEntity.m_nInviteNum, selectEntity.entityGO.transform.localPosition.x, selectEntity.entityGO.transform.localPosition.z, selectEntity.AniRepeat);
			}

			selectEntity = entity;
			selectEntity.gen.gameObject.GetComponent<InvitePlayer>().updatePosition();

			UIManager.Inst.ngSendButton.ShowButton(true, selectEntity.AniRepeat);
			
			foreach (EntityMyself entitys in EntityMgr.Instance.dicInviteChar.Values)
			{
				if (entitys == null)
				{
					continue;
				}
				
				entitys.gen.gameObject.SendMessage("UpdateCameraPos", UnityEngine.SendMessageOptions.DontRequireReceiver);
			}


			if (Camera.main != null)
			{
				Vector3 v = Camera.main.transform.position;
				v.y = gameObject.transform.position.y;
				
				GetRoomOwner().entityGO.transform.LookAt(v);
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// In a friend's room, the friend's entity is treated as the owner; otherwise it is the
	/// player's own entity.
	/// </summary>
	EntityMyself GetRoomOwner()
	{
		if (Managers.FriendRoomData.bIsFrienRoom)
		{
			return Managers.FriendRoomData.friendMyself;
		}
		
		return EntityMgr.Instance.GetEntityMySelf();
	}
	
	/// <summary>
	/// The first call asks the server for the list; after RecvInviteRoomList has set bRecvData, the
	/// list is rebuilt from cached data instead.
	/// </summary>
	void SendInviteRoomList()
	{
		if (Managers.FamilyData.child.roomInvite.bRecvData == false)
		{
			PacketHandler.Instance.SendInviteRoomList(Managers.FamilyData.Userid, Managers.FamilyData.child.name);
		}
		else
		{
			Managers.FamilyData.child.roomInvite.ReCreateInviteFriends();
		}
	}
	
	/// <summary>
	/// Minimum fPoint1 for invited characters, indexed by family rank minus 1.
	/// </summary>
	public int[] wallpos = { 30, 28, 26, 24, 22, 20, 18 };

	/// <summary>
	/// Replaces all invite data. Each position must have fPoint1 within [wall, 34] and fPoint2
	/// within [31, 33]; otherwise it is moved to the player's x and z plus 0.4, and an update is
	/// sent.
	/// </summary>
	public void RecvInviteRoomList(revPck_InviteDaughterList pck)
	{
		Managers.FamilyData.child.roomInvite.Clear();
		
		for (int i = 0; i < pck.InviteList.Count; ++i)
		{
			int id = pck.InviteList[i].byInviteNum;
			InviteDaughterInfo temp = pck.InviteList[i];

			Managers.FamilyData.child.roomInvite.SetInvite(id, temp);

			float wall = 30f;

			int rank = Managers.FamilyData.FamilyRank;

			// Only ranks 2 to 7 index the table, so index 0 is never read. For example, rank 3
			// gives wall = 26, so an fPoint1 of 25 is moved; rank 1 or rank 8 and above keep 30.
			if (rank - 1 > 0 && rank - 1 < wallpos.Length)
			{
				wall = wallpos[rank - 1];
			}
			
			if( temp.fPoint1 > 34.0f || temp.fPoint1 < wall || temp.fPoint2 > 33.0f || temp.fPoint2 < 31.0f)
			{
				Vector3 l =  EntityMgr.Instance.GetEntityMySelf().entityGO.transform.localPosition;

				temp.fPoint1 = l.x + 0.4f; 
				temp.fPoint2 = l.z + 0.4f;

				Managers.FamilyData.child.roomInvite.SendInviteRoomListUpdate(id);
			}
		}

		// Marks the data as received so later SendInviteRoomList calls rebuild from the cache.
		Managers.FamilyData.child.roomInvite.bRecvData = true;
	}
	
	/// <summary>
	/// For each feature whose invite number is already stored, reserves the slot with null, builds
	/// the character, sets its repeat flag from byPlayAni == 1, and stores the feature. Unknown
	/// numbers are ignored.
	/// </summary>
	public void RecvInviteRoomListFeature(revPck_InviteDaughterFeature pck)
	{
		for (int i = 0; i < pck.InviteList.Count; ++i)
		{
			InviteDaughterFeature temp = pck.InviteList[i];
			InviteDaughterInfo child = Managers.FamilyData.child.roomInvite.GetInvitedDaughter(temp.byInviteNum);
				
			if (child != null)
			{
				EntityMgr.Instance.InsertInviteChar(child.byInviteNum, null);
				
				EntityInvitePlayer entityInvitePlayer = new EntityInvitePlayer();

				bool ret = entityInvitePlayer.InviteCharBuild(temp);
				entityInvitePlayer.AniRepeat = (child.byPlayAni == 1) ? true : false;
				entityInvitePlayer.m_strFamilyName = child.strFamilyName;
				
				Managers.FamilyData.child.roomInvite.SetDaughterFeature(temp.byInviteNum, temp);
			}
			else
			{
			}
		}
	}
	
	/// <summary>
	/// Splits one insert packet into an invite record and a feature record. It applies the same
	/// position limits as RecvInviteRoomList, and builds the character only when the account
	/// matches the player's own Userid.
	/// </summary>
	public void Recv_InviteDaughterInsertFeature(InviteDaughterInsertFeature pck)
	{
		InviteDaughterInfo temp	= new InviteDaughterInfo();
		temp.byInviteNum		= pck.byInviteNum;
		temp.byMyDaughter		= pck.byMyDaughter;
		temp.strAccount			= pck.strAccount;
		temp.strFamilyName		= pck.strFamilyName;
		temp.strDaughter		= pck.strDaughter;
		temp.fPoint1			= pck.fPoint1;
		temp.fPoint2			= pck.fPoint2;
		temp.byPlayAni			= pck.byPlayAni;

		Managers.FamilyData.child.roomInvite.SetInvite(temp.byInviteNum, temp);

		float wall = 30f;

		int rank = Managers.FamilyData.FamilyRank;

		if (rank - 1 > 0 && rank - 1 < wallpos.Length)
		{
			wall = wallpos[rank - 1];
		}

		if (temp.fPoint1 > 34.0f || temp.fPoint1 < wall || temp.fPoint2 > 33.0f || temp.fPoint2 < 31.0f)
		{
			Vector3 l = EntityMgr.Instance.GetEntityMySelf().entityGO.transform.localPosition;

			temp.fPoint1 = l.x + 0.4f;
			temp.fPoint2 = l.z + 0.4f;

			Managers.FamilyData.child.roomInvite.SendInviteRoomListUpdate(temp.byInviteNum);
		}
		
		InviteDaughterFeature out_temp = new InviteDaughterFeature();
		out_temp.byInviteNum = pck.byInviteNum;
		out_temp.strAccount = pck.strAccount;

		out_temp.strName = pck.strName_second;

		out_temp.byHairType = pck.byHairType;
		out_temp.byHairColor = pck.byHairColor;
		out_temp.byEyeColor = pck.byEyeColor;
		out_temp.bySkinColor = pck.bySkinColor;
		out_temp.byTatoo = pck.byTatoo;

		out_temp.dwHeight = pck.dwHeight;
		out_temp.dwWeight = pck.dwWeight;
		out_temp.dwBreast = pck.dwBreast;
		out_temp.dwWaist = pck.dwWaist;
		out_temp.dwHip = pck.dwHip;

		out_temp.dress = pck.dress;
		out_temp.underwear = pck.underwear;
		out_temp.cap = pck.cap;
		out_temp.glasses = pck.glasses;

		out_temp.nWarrior = pck.nWarrior;
		out_temp.nMagic = pck.nMagic;
		out_temp.nSocial = pck.nSocial;
		out_temp.nHousework = pck.nHousework;

		// 커스텀마이징 할때 필요한 데이타
		out_temp.nCustomEyeShadow = pck.nCustomEyeShadow;
		out_temp.nCustomEyelashes =  pck.nCustomEyelashes;
		out_temp.nCustomBrush = pck.nCustomBrush;
		out_temp.nCustomLib = pck.nCustomLib;
		// 여기 까지 커스텀마이징 할때 필요한 데이타

		out_temp.nFaceType = pck.nFaceType;
		out_temp.byAniRepeat1 = pck.byAniRepeat1;
		out_temp.byAniRepeat2 = pck.byAniRepeat2;
		out_temp.byAniRepeat3 = pck.byAniRepeat3;
		out_temp.byAniRepeat4 = pck.byAniRepeat4;
		out_temp.byAniRepeat5 = pck.byAniRepeat5;

		if (temp != null)
		{
			if (Managers.FamilyData.Userid == temp.strAccount)
			{
				EntityMgr.Instance.InsertInviteChar(temp.byInviteNum, null);
				
				EntityInvitePlayer entityInvitePlayer = new EntityInvitePlayer();

				bool ret = entityInvitePlayer.InviteCharBuild(out_temp);
				entityInvitePlayer.AniRepeat = (temp.byPlayAni == 1) ? true : false;
				entityInvitePlayer.m_strFamilyName = temp.strFamilyName;
			}
			else
			{
			}
			
			// The feature is stored even when the character is not built here.
			Managers.FamilyData.child.roomInvite.SetDaughterFeature(out_temp.byInviteNum, out_temp);
		}
	}

	/// <summary>
	/// Hiding also closes the repeat-animation panel and the clothing view. ngEmotion receives the
	/// inverted flag. Showing does not reactivate the emotion panel; it only calls
	/// DisableShowUI(false).
	/// </summary>
	public void UIShow(bool bShow)
	{
		if (!bShow)		// 선택이 되지 않으면
		{
			if (UIManager.Inst.ngAniRepeatPlayer != null)		// 초대된 캐릭터가 
			{
				if (UIManager.Inst.ngAniRepeatPlayer.gameObject.activeSelf)
				{
					UIManager.Inst.ngAniRepeatPlayer.MyUIShow(false);
				}
			}
		}

		if (UIManager.Inst.ngHelpOut != null)
		{
			UIManager.Inst.ngHelpOut.gameObject.SetActive(bShow);
		}
		
		if (UIManager.Inst.ngStatus != null)
		{
			UIManager.Inst.ngStatus.gameObject.SetActive(bShow);
		}
		
		if (UIManager.Inst.ngQuest != null)
		{
			UIManager.Inst.ngQuest.ngEmotion(!bShow);
		}
		
		if (UIManager.Inst.ngChatting != null)
		{
			UIManager.Inst.ngChatting.gameObject.SetActive(bShow);
		}
		
		if (UIManager.Inst.ngRoomMenu != null)
		{
			UIManager.Inst.ngRoomMenu.gameObject.SetActive(bShow);
		}
		
		if (UIManager.Inst.ngEmotion != null)
		{
			if (!bShow)
			{
				UIManager.Inst.ngEmotion.gameObject.SetActive(false);
				UIManager.Inst.ngChangingAppearance.ClothChangingAppearance(false);
			}
			
			UIManager.Inst.ngEmotion.DisableShowUI(!bShow);
		}
	}

	/// <summary>
	/// Returns true as soon as any blocking UI is found, checking in this order: the global UI
	/// flag, the pet position window, the ending, the last NGUI hit, and the appearance windows.
	/// </summary>
	public bool IsClickUI()
	{
		if (UIManager.Inst.bShowUI)
		{
			return true;
		}
		
		if (UIManager.Inst.ngPetPosition)
		{
			if (UIManager.Inst.ngPetPosition.gameObject.activeSelf)
			{
				return true;
			}
		}

		if( UIManager.Inst.ngEndingCollider )
		{
			if( UIManager.Inst.ngEndingCollider.IsEnding() )
			{
				return true;
			}
		}
		
		// A hit on the room input collider counts as a click on the room, not on the UI.
		if (UICamera.lastHit.collider != null)
		{
			if (UIManager.Inst.ngRoomInput.transform != UICamera.lastHit.transform)
			{
				return true;
			}
		}
		
		if (UIManager.Inst.ngChangingAppearance.ChangeWnd.activeSelf || 
			UIManager.Inst.ngChangingAppearance.FurnitureInfo.activeSelf)
		{
			return true;
		}
		
		return false;
	}
}
