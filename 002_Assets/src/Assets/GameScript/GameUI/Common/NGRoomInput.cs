/*
 * Turns presses on a left and right UI button, plus drags on this object, into room movement for
 * the player's entity. The press handlers choose the entity through CheckEntityAndMovable, set
 * inputState and the static roomInput flag, and pass the press on to the entity. While a direction
 * is held past 0.3 s, Update moves the entity each frame, keeps this object under it and stores a
 * camera position that LateUpdate applies. All button input is ignored outside the GameRoom and
 * GameHouse states and while a dialog is active. RoomInputClear resets the state when the pointer
 * leaves the buttons or a second press arrives during a move.
 */
using UnityEngine;

public class NGRoomInput : MonoBehaviour 
{
 	public enum InputState
	{
		None,
		RightMove,
		LeftMove,
	}
	/// <summary>
	/// Static, so it is shared by every instance; it is true from a press until release or
	/// RoomInputClear, and RoomInputClear switches to the idle animation only while it is true.
	/// </summary>
	public static bool roomInput = false;
	public UIEventListener leftListener;
	public UIEventListener rightListener;
	/// <summary>
	/// Seconds the current direction has been held: both press handlers reset it to 0 on press and
	/// on release, and Update adds Time.deltaTime while a direction is active.
	/// </summary>
	public float fPressTime = 0.0f;
	static  float speed = 1f;
	/// <summary>
	/// Scratch reference: the press handlers and Update fill it at the start and set it back to
	/// null when done.
	/// </summary>
	EntityMyself myPlayer;
	public bool bInputPressed = false;
	/// <summary>
	/// Update records the target camera position and sets this flag, and LateUpdate applies the
	/// position once and clears it, so the camera moves after the entity has moved that frame.
	/// </summary>
	private bool bRefreshCameraPos = false;
	/// <summary>
	/// True while a hold is still under 0.3 s; the first frame past that threshold clears it and
	/// calls ReleasePickedObject exactly once.
	/// </summary>
	private bool bClick = false;
	private Vector3 vCamPos = Vector3.zero;

	public NGRoomInput.InputState inputState = NGRoomInput.InputState.None;
	
    /// <summary>
    /// Both listeners must be assigned before Awake runs, or reading their onPress throws.
    /// </summary>
    void Awake()
    {
        leftListener.onPress = OnLeftPress;
        rightListener.onPress = OnRightPress;
    }
	
	// 이동이 가능한 Entity인가를 검사
    EntityMyself CheckEntityAndMovable()
    {
		// A player selected in GameRoom takes precedence and is returned without the animation
		// checks below.
		EntityMyself player = GameRoom.Inst.GetSelectPlayer();
        if (player != null)
        {
            return player;
        }
        
        if (Managers.FriendRoomData.bIsFrienRoom == true)
            player = Managers.FriendRoomData.friendMyself;
        else
    		player = EntityMgr.Instance.GetEntityMySelf();
        
		if (player != null)
        {
			if (player.entityGO != null)
            {
                // The entity counts as movable only when it has no OneTimeAnimationPlay. A
                // RotationAnimationPlay added by OnDrag is destroyed before returning, so starting
                // a move ends any rotation begun by a drag.
                OneTimeAnimationPlay oneTimeAnimationPlay = player.entityGO.GetComponent<OneTimeAnimationPlay>();
                if (oneTimeAnimationPlay == null)
                {
                    RotationAnimationPlay ap = player.entityGO.GetComponent<RotationAnimationPlay>();
                    if (ap != null)
                        UnityEngine.Object.Destroy(ap);
                    return player;
                }
			}
		}
		// Null when there is no entity, it has no game object, or a one-time animation is on it.
		return null;
	}
	
	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);	
	}

	// 딸을 누르면 사진/감정 메뉴를 연다 (다시 누르면 닫는다)
	void OnClick()
	{
		UIManager.Inst.ngEmotion.SetActive(true);
	}

	// 딸을 좌우로 끌면 그 방향으로 도는 동작을 재생한다
	void OnDrag(Vector2 delta)
	{
		EntityMyself e = EntityMgr.Instance.GetEntityMySelf();
		// A drag rotates only the local entity, and only when no button move is active, no dialog
		// is open and the horizontal delta is nonzero; delta.x = 5 picks eLeftRight and delta.x =
		// -3 picks eRightLeft.
		if (e == null || e.entityGO == null || inputState != InputState.None || Managers.uiDialog.active || delta.x == 0) return;
		RotationAnimationPlay ap = e.entityGO.GetComponent<RotationAnimationPlay>();
		// The component is created and given its entity once, then reused by later drags until
		// CheckEntityAndMovable destroys it.
		if (ap == null) { ap = e.entityGO.AddComponent<RotationAnimationPlay>(); ap.Init(e); }
		ap.SetRotation(delta.x > 0 ? RotationState.eLeftRight : RotationState.eRightLeft);
	}
	
	/// <summary>
	/// Handles both press (state true) and release (state false) of the left button.
	/// </summary>
	void OnLeftPress(GameObject o, bool state)
	{
		// 외출에서 일때는 처리하지 않음
		if (Managers.Procedure.CurrentStateType == typeof(GameRoom) || Managers.Procedure.CurrentStateType == typeof(GameHouse))
		{
			if (Managers.uiDialog.active == true)
			{
				return;
			}
		}
		else
		{
			return;
		}
		// A press while any move is already active, for example left pressed while right is held,
		// cancels movement instead of starting a new one.
		if (state == true && inputState != InputState.None)
		{
			RoomInputClear();
			return;
		}
		
		// Follows the press state even when no movable entity is found below.
		bInputPressed = state;
		myPlayer = CheckEntityAndMovable();
		if (myPlayer != null && myPlayer.entityGO)
		{
			if (state == true)
			{
				roomInput = true;
				inputState = InputState.LeftMove;
				// Only for an entity whose m_nInviteNum is -1: a press snaps this object under the
				// entity, cancels a pending triggerFXON and clears bFireFX, and a release
				// schedules triggerFXON 0.3 s later to set it again.
				if (myPlayer.m_nInviteNum == -1)
				{
					gameObject.transform.localPosition = new Vector3(myPlayer.entityGO.transform.localPosition.x, gameObject.transform.localPosition.y,
					                                                 gameObject.transform.localPosition.z);
					CancelInvoke("triggerFXON");
					Event_Script p = myPlayer.entityGO.GetComponentInChildren<Event_Script>();
					if (p)
					{
						p.bFireFX = false;
					} 
				}
			}
			else
			{
				roomInput = false;
				inputState = InputState.None;
				if (myPlayer.m_nInviteNum == -1)
				{
					gameObject.transform.localPosition = new Vector3(myPlayer.entityGO.transform.localPosition.x, gameObject.transform.localPosition.y,
					                                                 gameObject.transform.localPosition.z);
					Invoke("triggerFXON",0.3f);
				}
			}
			myPlayer.OnLeftPress(state);
		}
		// Reset on both press and release, so Update's 0.3 s click window starts over each time.
		fPressTime = 0;
		
		myPlayer = null;
	}
	
	/// <summary>
	/// Follows the same flow as OnLeftPress, but sets RightMove and calls the entity's
	/// OnRightPress.
	/// </summary>
	void OnRightPress(GameObject o, bool state)
	{
		// 외출에서 일때는 처리하지 않음
		if (Managers.Procedure.CurrentStateType == typeof(GameRoom) || Managers.Procedure.CurrentStateType == typeof(GameHouse))
		{
			if (Managers.uiDialog.active == true)
			{
				return;
			}
		}
		else
		{
			return;
		}
		
		if (state == true && inputState != InputState.None)
		{
			RoomInputClear();
			return;
		}
		
		bInputPressed = state;
		
		myPlayer = CheckEntityAndMovable();
		
		if (myPlayer != null)
		{
			if (myPlayer.entityGO)
			{
				if (state == true)
				{
					roomInput = true;
					inputState = InputState.RightMove;
				
					if (myPlayer.m_nInviteNum == -1)
					{
						gameObject.transform.localPosition = new Vector3(myPlayer.entityGO.transform.localPosition.x, gameObject.transform.localPosition.y,
						gameObject.transform.localPosition.z);
						CancelInvoke("triggerFXON");
						Event_Script p = myPlayer.entityGO.GetComponentInChildren<Event_Script>();
						if (p)
						{
							p.bFireFX = false;
						}
					}
				}
				else
				{
					roomInput = false;	
					inputState = InputState.None;
				
					if (myPlayer.m_nInviteNum == -1)
					{
						gameObject.transform.localPosition = new Vector3(myPlayer.entityGO.transform.localPosition.x, gameObject.transform.localPosition.y,
						gameObject.transform.localPosition.z);
						Invoke("triggerFXON",0.3f);
					}
				}
				myPlayer.OnRightPress(state);				
			}
		}
		fPressTime = 0;
		
		myPlayer = null;
	}
	
	/// <summary>
	/// Runs by name 0.3 s after a release and looks up the local entity again; it does nothing in a
	/// friend room.
	/// </summary>
	void triggerFXON()
	{
		if (Managers.FriendRoomData.bIsFrienRoom == false)
		{
			myPlayer = EntityMgr.Instance.GetEntityMySelf();
			if (myPlayer != null)
		    {
		    	if (myPlayer.entityGO)
		        {
		        	Event_Script p = myPlayer.entityGO.GetComponentInChildren<Event_Script>();
			        if (p)
				    {
				        p.bFireFX = true;
				    }
			    }
		    }
		}
	}
	
	/// <summary>
	/// Update calls this once, when a hold first passes 0.3 s, to drop the GameRoom pick and any
	/// pet selection.
	/// </summary>
	void ReleasePickedObject()
    {
		if (GameRoom.Inst != null)
			GameRoom.Inst.clickEntityNum = -2;
		if (EntityMgr.Instance.petContainer != null)
			EntityMgr.Instance.petContainer.PetSelectRelease();
	}
	
	void Update()
	{
		// 외출에서 일때는 처리하지 않음
		if (Managers.Procedure.CurrentStateType == typeof(GameRoom) || Managers.Procedure.CurrentStateType == typeof(GameHouse))
		{
			if (Managers.uiDialog.active == true)
			{
				return;
			}
		}
		else
		{
			return;
		}
		// 처리한다,,
		if (inputState != InputState.None)
		{
			// A hold shorter than 0.3 s is treated as a possible click and moves nothing; with
			// 0.016 s frames, frame 18 reaches 0.288 and returns, and frame 19 reaches 0.304 and
			// movement begins.
			fPressTime += Time.deltaTime;
			if (fPressTime < 0.3f)
            {
                bClick = true;
                return;
            }
			if (bClick)
			{
				bClick = false;
				ReleasePickedObject();
			}
			// Movement continues only while the pointer hovers over one of the two buttons or over
			// an object whose name contains "pet_sng" in any case; hovering over anything else, or
			// over nothing, cancels it.
			if (UICamera.hoveredObject != leftListener.gameObject &&
				UICamera.hoveredObject != rightListener.gameObject )
			{
				if (UICamera.hoveredObject == null || UICamera.hoveredObject.name.ToLower().Contains("pet_sng") == false)
				{
				    RoomInputClear();
					return;
				}
			}
			if( EntityMgr.Instance.petContainer != null)
				EntityMgr.Instance.petContainer.UpdatePetSNGPosition();
			
			// 1초 이상 누르고 있으면 친구 메뉴를 닫고 말풍선 위치 조정
			if (Managers.Procedure.CurrentStateType == typeof(GameRoom) && fPressTime > 1.0f)
            {
				if (UIManager.Inst.ngChangingAppearance && Managers.FriendRoomData.bIsFrienRoom)
                {
                    UIManager.Inst.ngChangingAppearance.HideFriendMenu();
                    UIManager.Inst.ngChangingAppearance.ShowFurniture(false);
                }
                

				// Past 1 s in GameRoom, the bubble is moved to the left side for LeftMove and to
				// the right side for RightMove, on every frame.
				if(inputState == InputState.LeftMove)
                {
					if(UIManager.Inst.ngStatus)
					{
	                	if(UIManager.Inst.ngStatus.conversationBubble)
						{
	                    	UIManager.Inst.ngStatus.conversationBubble.LeftPosition();
						}
					}
				}
				else 
				{
					if(UIManager.Inst.ngStatus)
					{
						if(UIManager.Inst.ngStatus.conversationBubble)
						{
							UIManager.Inst.ngStatus.conversationBubble.RightPosition();
						}
					}
				}
			}
			// 내 캐릭터 위치 조정
			myPlayer = GameRoom.Inst.GetSelectPlayer();
			// Uses the same order of choice as CheckEntityAndMovable, but without the animation
			// checks.
			if (myPlayer != null)  // 위는 빈껍대기...
			{
				// Select Player 가 myself 인 경우
				// 아래 로직을 탄다
			}
			else
			{
				if (Managers.FriendRoomData.bIsFrienRoom == true)
					myPlayer = Managers.FriendRoomData.friendMyself;
				else
					myPlayer = EntityMgr.Instance.GetEntityMySelf();				
			}
			if (myPlayer != null)
			{
				if (myPlayer.entityGO != null)
				{
					myPlayer.UpdateRoomMove(inputState);
					// 카메라 조정
					if (Camera.main != null)
					{
						bRefreshCameraPos = true;
						// The camera follows the entity on x only and keeps its own y and z;
						// LateUpdate applies the value.
						vCamPos = new Vector3(myPlayer.entityGO.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
					}
					
					//좌우 버튼 위치 조정
					gameObject.transform.localPosition = new Vector3(myPlayer.entityGO.transform.localPosition.x, gameObject.transform.localPosition.y,
					                                                 gameObject.transform.localPosition.z);
					
					// 초대된 사람인 경우
					if (myPlayer.m_nInviteNum > -1)
					{
						// For an invited entity (m_nInviteNum above -1), its label is refreshed
						// and the own entity is turned toward the camera target at the own
						// entity's height.
						myPlayer.updatelabel();
						EntityMyself em;
						if (Managers.FriendRoomData.bIsFrienRoom == true)
							em = Managers.FriendRoomData.friendMyself;
						else
							em = EntityMgr.Instance.GetEntityMySelf();
						
						if (em != null)
						{
							Vector3 point = vCamPos;
							// 높이는 고정인체로 보게 하기위해.
							point.y = em.entityGO.transform.localPosition.y;
							em.entityGO.transform.LookAt(point);
						}
					}
				}
			}
			// 다 처리하고 myPlayer 는 null 처리함.
			myPlayer = null;

		}
	}
	
	void LateUpdate()
	{
		if (bRefreshCameraPos)
		{
			if (Camera.main != null)
			{
				Camera.main.transform.position = vCamPos;
			}

			bRefreshCameraPos = false;
		}
	}
	
	/// <summary>
	/// Cancels any move. If no movable entity is found, it returns before the reset, so inputState,
	/// roomInput and bInputPressed keep their values.
	/// </summary>
	public void RoomInputClear()
   	{         	
		EntityMyself e = CheckEntityAndMovable();
		if (e == null)
		{
			return;
		}
        if (e.entityGO == null)
		{
			return;
		}
		gameObject.transform.localPosition = new Vector3(e.entityGO.transform.localPosition.x, gameObject.transform.localPosition.y,
		                                                 gameObject.transform.localPosition.z);		

		// Turns the entity to a fixed yaw of 180 degrees when the move stops.
		e.entityGO.transform.localEulerAngles = new Vector3(0, 180, 0);
		if (roomInput == true)
		{
			e.ActionChange(CharacterCommon.szPlayerIdleAnimation);
		}
		e.MySelfState = EntityMyself.ControllerState.none;
		
		roomInput = false;
		inputState = InputState.None;
		bInputPressed = false;
    }
}
