/*
 * Keeps the client's entity collections in one persistent singleton and drives them each frame.
 * Mgr is keyed by socket ID and holds the local character, pet and other characters. ObjectMgr is
 * keyed by position table ID and holds field NPCs and monsters, and dicInviteChar holds invited
 * characters. Update and FixedUpdate forward to every entity, and OnGUI draws names. The input
 * methods turn mouse events into InputType and raycast from the main camera against entity
 * colliders to choose the clicked, targeted or hovered entity. RemoveAll keeps the local character
 * and pet, while RemoveEntityAll empties everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntityMgr : MonoBehaviour
{

	public enum InputState
	{
		RButtonClick = 0,
		LButtonClick,
		RButtonDown,
		LButtonDown,
		RButtonUp,
		LButtonUp,
		EventClick,
		None
	}

	/// <summary>
	/// Set by PlayerInputEvent and PickingEvent and reset to None by ClearInput or by a mouse-up
	/// while in EventClick.
	/// </summary>
	InputState	inputType = InputState.None;
	public InputState InputType
	{
		get{ return inputType; }
		set { inputType = value; }
	}

	GUISkin skin;
	public static bool bShowInfo = false;
	/// <summary>
	/// Filled lazily in OnGUI; PickingEvent and GetPickingEntity dereference it without a check, so
	/// they need OnGUI to have run after the local character was inserted.
	/// </summary>
	EntityMyself	myPlayer;

	public	int		MySocketID = -1;
	/// <summary>
	/// Keyed by each entity's m_dwSocketID; a second entity with the same ID replaces the first.
	/// </summary>
	public	Dictionary<int, Entity>	Mgr = new Dictionary<int,Entity>();
	/// <summary>
	/// Keyed by position table ID, not socket ID, so many field monsters can share one socket ID
	/// here.
	/// </summary>
	public	Dictionary<int, Entity> ObjectMgr	= new Dictionary<int, Entity>();
	public PlayerItemContainer     playerInventory = new PlayerItemContainer();
	public PetContainer            petContainer		=new PetContainer();
	public CharacterAnimationMgr	charcterAnimationMgr;
	public CharacterFXMgr			characterFXMgr;
	
	// 타겟 엔터티
	public Entity TargetEntity;

	public const float SEND_CLINET_ALIVE_PCK_TICK = 3.0f;
	float mClientAliveTick = 0.0f;

	public Entity mMouseOverEntity = null;

	private static EntityMgr s_Instance = null;
	public static bool CheckInstance() { return null != s_Instance; }
	
	/// <summary>
	/// Finds an existing component first and creates a new GameObject only when none exists; Awake
	/// then marks it DontDestroyOnLoad so it survives scene loads.
	/// </summary>
	public static EntityMgr Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(EntityMgr)) as EntityMgr;
			}
		
			if (s_Instance == null)
			{
				GameObject go = new GameObject("EntityMgr");
				s_Instance = go.AddComponent(typeof(EntityMgr)) as EntityMgr;
			}
			return s_Instance;
		}
	}

	void Awake()
	{
		Mgr.Clear();
		charcterAnimationMgr = new CharacterAnimationMgr();
		characterFXMgr = new CharacterFXMgr();
		
		DontDestroyOnLoad(gameObject);
		Rerect();
	}
	
	public void Rerect()
	{

	}

	/// <summary>
	/// True only while DelInviteChar is disposing invited characters.
	/// </summary>
	public	static	bool	bForceDispose = false;
	public	byte	BattleType;

	/// <summary>
	/// 캐릭터 추가
	/// </summary>
	/// <param name="en"></param>
	public	void	InsertEntity(Entity en)
	{
		// An existing entry with the same socket ID is overwritten without being disposed.
		if (!Mgr.ContainsKey(en.m_dwSocketID))
		{
			Mgr.Add(en.m_dwSocketID, en);
		}
		else
		{
			Mgr[en.m_dwSocketID] = en;
		}
	}

	public	void	DeleteEntity(int sid)
	{
		Entity en;
		// An unknown sid is ignored; a known entity is disposed before its entry is removed.
		if (Mgr.TryGetValue(sid, out en))
		{
			en.Dispose();
			Mgr.Remove(sid);
		}
	}

	/// <summary>
	/// 씬이 바뀔 때: 오브젝트 NPC와 다른 유저를 지웁니다. (내 캐릭터와 펫은 남김)
	/// </summary>
	public	void	RemoveAll()
	{
		RemoveObjects();
		// Disposal skips the local character and every pet; OtherUserMgrClear then rebuilds Mgr
		// with just the local character and the pet at PET_SID.
		foreach (Entity en in Mgr.Values)
		{
			if (en.m_dwSocketID != MySocketID && !(en is EntityPet))
				en.Dispose();
		}
		OtherUserMgrClear();
	}

	/// <summary>
	/// 캐릭터 해제, 로그아웃: 모든 엔터티를 지웁니다.
	/// </summary>
	public	void	RemoveEntityAll()
	{
		RemoveObjects();
		// Mgr is cleared only after the loop, because changing a dictionary while enumerating it
		// throws.
		foreach (Entity en in Mgr.Values)
			en.Dispose();
		Mgr.Clear();
		DelInviteChar();
		mMouseOverEntity = null;
		myPlayer = null;
	}

	void	Update()
	{
		// Each loop walks a snapshot list, so an entity's Update may add to or remove from the
		// dictionaries without breaking the enumeration.
		foreach (Entity en in new List<Entity>(Mgr.Values))
			en.Update();
		foreach (Entity en in new List<Entity>(ObjectMgr.Values))
			en.Update();
		// Entries may be null because SetInviteChar accepts any value.
		foreach (EntityMyself en in new List<EntityMyself>(dicInviteChar.Values))
			if (en != null) en.Update();
	}

	void	FixedUpdate()
	{
		// ObjectMgr entities get Update but not FixedUpdate.
		foreach (Entity en in new List<Entity>(Mgr.Values))
			en.FixedUpdate();
		foreach (EntityMyself en in new List<EntityMyself>(dicInviteChar.Values))
			if (en != null) en.FixedUpdate();
	}

	public	Entity	FindSocketID(int sid)
	{
		if (Mgr.ContainsKey(sid))
			return Mgr[sid];
		return null;
	}

	/// <summary>
	/// Returns -1 when the socket ID is not in Mgr.
	/// </summary>
	public	int		GetTableID(int sid)
	{
		if(Mgr.ContainsKey(sid))
			return Mgr[sid].m_dwNpcTblID;
		return-1;
	}

	/// <summary>
	/// 전투, 필드, 필드 전투, 축제 상태일 때 Mgr을 비웁니다.
	/// </summary>
	void	MgrClear()
	{
		if (Managers.Procedure.CurrentStateType == typeof(GameBattle)
			|| Managers.Procedure.CurrentStateType == typeof(GameField)
			|| Managers.Procedure.CurrentStateType == typeof(GameFieldBattle)
			|| Managers.Procedure.CurrentStateType == typeof(GameFestival))
			Mgr.Clear();
	}

	public	void	RemoveObjects()
	{
		// Also empties listNpcObject, which tracks the NPCs that CreateReadyNpcObject added to
		// ObjectMgr.
		foreach(Entity en in ObjectMgr.Values)
			en.Dispose();
		ObjectMgr.Clear();
		listNpcObject.Clear();
	}

	public	void	RemoveObject(int dwTblID)
	{
		foreach (Entity en in ObjectMgr.Values)
		{
			// The dictionary key is the entity's own m_dwPosTblID, so removal uses it; the break
			// ends the loop before enumeration resumes on the changed dictionary.
			if (en.m_dwPosTblID == dwTblID)
			{
				en.Dispose();
				bool bFind = ObjectMgr.Remove(en.m_dwPosTblID);
				break;
			}
		}
	}

	public	int		GetSocketID(int tableID)
	{
		// Linear search of Mgr only, returning the first match in enumeration order, or -1 when
		// none matches.
		foreach (Entity en in Mgr.Values)
		{
			if (en.m_dwNpcTblID == tableID)
			{
				return en.m_dwSocketID;
			}
		}
		return -1;
	}

	public	EntityMyself	GetEntityMySelf()
	{
		// Returns null both when the key is missing and when the entry there is not an
		// EntityMyself.
		if (Mgr.ContainsKey(MySocketID))
			{
				if(Mgr[MySocketID] is EntityMyself)
			return (EntityMyself)Mgr[MySocketID];
			}
			return null;
	}
	
	public	EntityPet		GetEntityPet()
	{
		if (Mgr.ContainsKey(EntityPet.PET_SID))
			return (EntityPet)Mgr[EntityPet.PET_SID];
		return null;
	}

	/// <summary>
	/// 모델 이름으로 엔터티를 얻어옵니다.
	/// </summary>
	/// <param name="ModelName"></param>
	/// <returns></returns>
	public	Entity	GetEntity(string ModelName)
	{
		GameTableStruct.NPCMOB_TABLE npcMob;

		foreach (Entity en in Mgr.Values)
		{
			// Entities with no table row are skipped, and the first entity whose model name
			// matches is returned.
			if (Managers.table.m_tbl_NpcMob.TryGetValue(en.m_dwNpcTblID, out npcMob))
			{
				if (ModelName == npcMob.szModelName)
				{
					return en;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 캐릭터 이름으로 엔터티를 얻어옵니다.
	/// </summary>
	/// <param name="fName">캐릭터 이름</param>
	/// <returns>캐릭터 이름이 일치하는 엔터티를 반환합니다.</returns>
	public	Entity	GetPlayerName(string fName)
	{
		foreach (Entity en in Mgr.Values)
		{
			// An exact type comparison, so classes derived from EntityPlayer are not matched.
			if (en.GetType() == typeof(EntityPlayer))
			{
				EntityPlayer enPlayer = en as EntityPlayer;
				if(enPlayer.m_userinfo.strName == fName)
				{
					return enPlayer;
				}
			}
		}
		return null;
	}
	
	public	void	OtherUserMgrClear()
	{
		// Both are fetched before the clear so they can be put back under their own keys.
		Entity myChar = GetEntityMySelf();
		Entity pet = GetEntityPet();
		if (myChar != null)
		{
			Mgr.Clear();
			Mgr.Add(MySocketID, myChar);
			if (pet != null)
				Mgr.Add(EntityPet.PET_SID, pet);
		}
		else
		{
			Mgr.Clear();
		}
	}

	public void SetEntityHeight(EntityPlayer entity)
	{
		charcterAnimationMgr.SetEntityHeight(entity);
	}
	
	public void SetEntityHeight(GameObject character, int nHeight,int nWeight,int nBrestType)
	{
		charcterAnimationMgr.SetEntityHeight(character, nHeight, nWeight, nBrestType);
	}

	public void SetEntityHeight(GameObject character, int nHeight,CharacterScale.SCALE_STATE eScaleState,int nBrestType)
	{
		charcterAnimationMgr.SetEntityHeight(character, nHeight, eScaleState, nBrestType);
	}

	public	void	ClearInput()
	{
		EntityMyself	myEntity = GetEntityMySelf();

		// The mouse effects are removed only when the local character exists, but the input state
		// is reset either way.
		if (myEntity != null)
		{
			myEntity.mouseFx.DestoryClickFX();
			myEntity.mouseFx.DestoryMoveFX();
			myEntity.mouseFx.DestroyTargetFX();
		}

		inputType = InputState.None;
	}

	void	OnGUI()
	{
		// Only entities in Mgr are drawn; ObjectMgr NPCs and monsters get no DrawName call here.
		GUI.skin = skin;
		foreach (Entity en in Mgr.Values)
		{
			if (en is EntityPlayer)
			{
				if (en.m_dwSocketID == Instance.MySocketID)
				{
					en.DrawName(null, null);
				}
				else
				{
					en.DrawName(null, null);
				}
			}
			else if (en is EntityNpc || en is EntityMonster)
			{
				
				en.DrawName(null, null);
			}
		}
		if(myPlayer == null)
		{
			myPlayer = GetEntityMySelf();
		}
	}

	#region	Input

	public void PlayerInputEvent()
	{
		// The checks run in order: non-mouse events, an open dialog, field battle or event mode, a
		// pending server event click and a hit on the UI camera each end the method before a
		// button is read.
		if (Event.current.isMouse == false) return;
		
		// UI가 켜져 있는 상태의 입력록 체크
		if (Managers.uiDialog.active) return;
		
		if (Managers.Procedure.CurrentStateType == typeof(GameFieldBattle) || Managers.eventMgr.IsEventMode()) return;
		
		// 이벤트 서버 명령대기 상태에는 입력 처리 안됨
		if (InputType == InputState.EventClick)
		{
			// While an event click awaits the server, every mouse event is ignored until a
			// mouse-up returns the state to None.
			if (Event.current.type == EventType.MouseUp)
			{
				InputType = InputState.None;
			}
			return;
		}


		// UI 입력상태라면 패스
		RaycastHit hit;
		if (UICamera.Raycast(Input.mousePosition, out hit))
		{
			return;
		}

	
		// Button 0 is the left button and 1 the right; a press stores the Click state, not the
		// Down state.
		if (Event.current.button == 0)
		{
			if (Event.current.type == EventType.MouseDown)
				InputType = InputState.LButtonClick;
			if (Event.current.type == EventType.MouseUp)
				InputType = InputState.LButtonUp;
		}
		else if (Event.current.button == 1)
		{
			if (Event.current.type == EventType.MouseDown)
				InputType = InputState.RButtonClick;
			if (Event.current.type == EventType.MouseUp)
				InputType = InputState.RButtonUp;
		}
	}

	public	void	PickingEvent()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);  
		RaycastHit hit;  
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) 
		{
			// A hit on any collider clears the previous click target, even if it belongs to no
			// entity.
			myPlayer.clickEntity = null;
			// 피킹된 콜라이더와 전체 엔터티의 콜라이더들을 비교하여 현재 특정 동작(특정 상태에서는 마우스 피킹과 선택없이 특정 동작이 유도될수 있다.)을
			// 명령해야 하는 캐릭터라고 명령받은 엔터티를 해당 엔터티로 처리한다.
			List<Entity> entities = new List<Entity>(Mgr.Values);
			entities.AddRange(ObjectMgr.Values);	// 필드 NPC 는 ObjectMgr 에 있다
			foreach (Entity en in entities)
			{
				if (hit.collider == en.m_Collider)
				{
					// Any collider match enters EventClick, even for entity types that are then
					// neither NPC nor player.
					InputType = InputState.EventClick;
					if (en.GetType() == typeof(EntityNpc))
					{
						myPlayer.clickEntity = en as EntityNpc;
						Vector3	vDist = en.m_vPos - myPlayer.m_vPos;
						// Walks to one unit short of the NPC along the line from the player:
						// player at (0,0,0) and NPC at (5,0,0) give vDist (5,0,0), unit direction
						// (1,0,0) and destination (4,0,0).
						myPlayer.MoveToPos(en.m_vPos - vDist.normalized);
						myPlayer.npcClickMove = true;
						if (!Managers.uiDialog.active)
						{
							int	nType = Managers.table.m_tbl_NpcMob[en.m_dwNpcTblID].wDlgType;
						}
						break;
					}
					else if (en.GetType() == typeof(EntityPlayer))
					{
						myPlayer.clickEntity = en as EntityPlayer;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	///  타겟 엔터티 얻기
	/// </summary>	
	public	Entity	GetPickingEntity()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);  
		RaycastHit hit;  
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) 
		{
			myPlayer.clickEntity = null;
			// 피킹된 콜라이더와 전체 엔터티의 콜라이더들을 비교하여 엔터티를 찾는다.
			foreach (Entity en in ObjectMgr.Values)
			{
				if (hit.collider == en.m_Collider)
				{
					if (en.GetType() == typeof(EntityNpc))
					{
						myPlayer.clickEntity = en;
						return en;
					}
					else if(en.GetType() == typeof(EntityMonster))
					{
						myPlayer.clickEntity = en;
						return en;
					}
				}
			}
		}
		return null;
	}

	public Dictionary<int,EntityMyself> dicInviteChar = new Dictionary<int,EntityMyself>();
	public void GetPickingInvite()
	{
	}
	
	// 플레이어 초대 Entity
	// 자신의 케릭터와 초대 케릭터를 찾는다.
	public	EntityMyself	GetPickingPlayer()
	{
		//보내기 버튼이 없거나 초대 리스트가 없으면 null 리턴
		if((UIManager.Inst.ngSendButton == null)
			||dicInviteChar.Count ==0)
			return null;
		
		// The local character in Mgr is checked before the invite list, so it wins when both could
		// match.
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);  
		RaycastHit hit;  
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) 
		{
			// 피킹된 콜라이더와 전체 엔터티의 콜라이더들을 비교하여 플레이어인지 파악
			foreach (Entity en in Mgr.Values)
			{
				if (hit.collider == en.m_Collider)
				{
					if (en.GetType() == typeof(EntityMyself))
					{
						return en as EntityMyself;
					}
				}
			}

			// 피킹된 콜라이더와 초대 리스트 엔터티의 콜라이더들을 비교하여 플레이어인지 파악			
			foreach(EntityMyself invite in dicInviteChar.Values)
			{
				if(invite!=null&&hit.collider == invite.m_Collider)
				{
					return invite;
				}
			}
		}

		return null;
	}

	void	HideSendButton()
	{
		UIManager.Inst.ngSendButton.gameObject.SetActive(false);		
	}
	#endregion

	public	void	ShowPlayerName(bool bShow)
	{
		// For each EntityPlayer in Mgr, shows or hides the name, job and store children under its
		// nameGO.
		foreach (Entity en in Mgr.Values)
		{
			if (en.GetType() == typeof(EntityPlayer))
			{
				if (en.GetType() == typeof(EntityMyself))
					continue;

				GameObject go = en.nameGO.transform.FindChild("name").gameObject;
				if(go != null)
				{
					go.SetActive(bShow);
				}

				go = en.nameGO.transform.FindChild("job").gameObject;
				if(go != null)
				{
					go.SetActive(bShow);
				}

				go = en.nameGO.transform.FindChild("store").gameObject;
				if(go != null)
				{
					go.SetActive(bShow);
				}
			}
		}
	}
	
	public	void	SetChat(int sid, string strChat)
	{
		// Unknown socket IDs are ignored; without a skin, a default GUIStyle is passed.
		if (Mgr.ContainsKey(sid))
			Mgr[sid].SetChat(skin != null ? skin.box : new GUIStyle(), strChat);
	}
	
	#region	MouseOverEntity
	public	void	MouseOverEntity()
	{
		Component comp = Managers.Procedure.CurrentComponent;
		
		// Hover runs when no component is current or the state is GameField or GameRoom; any other
		// state with a component returns at once.
		if (comp != null && (Managers.Procedure.CurrentState.name != "GameField"
			&& Managers.Procedure.CurrentState.name != "GameRoom")) return;

		Camera kCamera = Camera.main;
		if( kCamera )
		{			
			Ray ray = kCamera.ScreenPointToRay (Input.mousePosition);  
			RaycastHit hit;
			bool bOver = false;
			
			if (Physics.Raycast(ray, out hit, Mathf.Infinity)) 
			{
				if( myPlayer != null )
					myPlayer.clickEntity = null;
				
				List<Entity> entities = new List<Entity>(Mgr.Values);
				entities.AddRange(ObjectMgr.Values);	// 필드 NPC, 몬스터
				// The local character is skipped so it never takes focus; a new hit unfocuses the
				// previous entity before focusing the new one, even when it is the same entity.
				foreach (Entity en in entities)
				{
					if( en is EntityMyself ) continue;
					
					if (hit.collider == en.m_Collider)
					{
						bOver = true;

						if( mMouseOverEntity != null )
						{
							mMouseOverEntity.UnFocusEntity();
						}
						
						mMouseOverEntity = en;
						mMouseOverEntity.SetFocusEntity();
						break;
					}
				}

				// A hit that matches no entity clears focus just as a complete miss does.
				if( false == bOver && mMouseOverEntity != null )
				{
					mMouseOverEntity.UnFocusEntity();
					mMouseOverEntity = null;
				}
			}
			else
			{
				if (mMouseOverEntity != null)
				{
					mMouseOverEntity.UnFocusEntity();
					mMouseOverEntity = null;
				}
			}
		}
	}
	#endregion

	public void parserEntityBodyUp(revPck_ScheduleBodyUp pck)
	{
		Entity entity = null;
		// Packets for unknown socket IDs or for non-player entities are dropped.
		if (!Mgr.TryGetValue(pck.dwSID, out entity))
			return;

		EntityPlayer player = entity as EntityPlayer;

		if (player != null)
		{
			player.m_userinfo.dwHeight = pck.dwHeight;
			player.m_userinfo.dwWeight = pck.dwWeight;
			player.m_bAgeUpDirty = true;
			player.nWeight = (int)pck.dwWeight;

			player.m_nLastHeight = (int)pck.dwLastHeight; 
			player.m_nLastWeight = (int)pck.dwLastWeight;
		}
	}

	public	void	EntityAgeUpEvent()
	{
		// The body-up request is sent once: only when the flag is set and all three schedule slots
		// are zero, and the flag is cleared before sending.
		if (Managers.FamilyData.child.bAgeUpDirty == true)
		{
			if (Managers.FamilyData.dwSchedule1 != 0
				|| Managers.FamilyData.dwSchedule2 != 0
				|| Managers.FamilyData.dwSchedule3 != 0)
				return;
			Managers.FamilyData.child.bAgeUpDirty = false;
			Managers.Packet.sendScheduleBodyUp();
		}
	}
	//게임 화면이 모두 렌더링 되었는지 체크
	public bool IsValidResource()
	{
		if (Camera.main)
		{
			// Renders the main camera into a 128x128 temporary texture, reads it back and treats
			// anything but pure black at pixel (0,0) as rendered; with no main camera the result
			// is false.
			RenderTexture tempRT = RenderTexture.GetTemporary(128, 128);
			Camera.main.targetTexture = tempRT;
			Camera.main.Render();
			Camera.main.targetTexture = null;
			
			RenderTexture.active = tempRT;
			Texture2D screen = new Texture2D( 128, 128 );
			screen.ReadPixels(new Rect(0, 0, 128, 128), 0, 0);
			screen.Apply();
			RenderTexture.active = null;

			tempRT.Release();

			if (screen.GetPixel(0, 0) != Color.black)
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// 임시로 저장해 둔 데이터로 Npc 객체를 생성합니다.
	/// </summary>
	public class ObjectNpcInfo
	{
		/// <summary>
		/// Data queued in readyNpcList until CreateReadyNpcObject builds the NPC.
		/// </summary>
		public int dwPosTbl;
		public int dwNpcTbl;
		public byte byState;

		public ObjectNpcInfo(int dwPosTbl, int dwNpcTbl, byte byState)
		{
			this.dwPosTbl = dwPosTbl;
			this.dwNpcTbl = dwNpcTbl;
			this.byState = byState;
		}
	}

	/// <summary>
	/// Emptied at the end of every CreateReadyNpcObject call, including entries that were skipped.
	/// </summary>
	public List<ObjectNpcInfo> readyNpcList = new List<ObjectNpcInfo>();
	public List<Entity> listNpcObject = new List<Entity>();

	public void CreateReadyNpcObject()
	{
		foreach (ObjectNpcInfo info in readyNpcList)
		{
			// An entry is skipped when its position is already in ObjectMgr or when either its NPC
			// row or its position row is missing.
			if (!Instance.ObjectMgr.ContainsKey(info.dwPosTbl))
			{
				GameTableStruct.NPCMOB_TABLE Tbl;
				if (Managers.table.m_tbl_NpcMob.TryGetValue(info.dwNpcTbl, out Tbl))
				{
					GameTableStruct.NPC_POS_TABLE posTbl;
					if (Managers.table.m_tbl_NpcPos.TryGetValue(info.dwPosTbl, out posTbl))
					{
						// Field NPCs get socket ID 0; table direction becomes the Y rotation.
						EntityNpc npc = new EntityNpc(0, info.dwNpcTbl, info.dwPosTbl);
						bool bRes = npc.EntityNpcBuild(Tbl.szName, Tbl.szModelName, new Vector3(posTbl.fX, posTbl.fY, posTbl.fZ), new Vector3(0, posTbl.wDirection, 0), posTbl.fScale);
						npc.SetNpcObjStatus(info.byState);

						Instance.ObjectMgr[info.dwPosTbl] = npc;

						listNpcObject.Add(npc);				
					}
				}
			}
		}
		readyNpcList.Clear();
	}
	
	//--------------------------------------------------------------
	//-- 필드 몬스터 생성
	//--------------------------------------------------------------
	private const int MONSTER_SID	= -999999;
	/// <summary>
	/// Every field monster shares MONSTER_SID; they stay distinct because ObjectMgr keys them by
	/// position table ID.
	/// </summary>
	public void CreateFieldMonster()
	{
		foreach(GameTableStruct.NPC_POS_TABLE tbl in Managers.table.m_tbl_NpcPos.Values)
		{
			if (tbl.wZoneID == Managers.Procedure.sCurZoneID)
			{
				// Only positions in the current zone with bMOBType 1 and no existing ObjectMgr
				// entry are spawned.
				if (tbl.bMOBType == 1)
				{
					if (!Instance.ObjectMgr.ContainsKey(tbl.wID))
					{
						GameTableStruct.NPCMOB_TABLE Tbl;
						if (Managers.table.m_tbl_NpcMob.TryGetValue(tbl.wNPCID, out Tbl))
						{
							EntityMonster monster = new EntityMonster(MONSTER_SID, tbl.wNPCID, tbl.wID);
							// Set before the build, so the load callback starts this monster in
							// MonsterWaitIdle.
							monster.m_bFieldWaitMonster = true;

							monster.EntityMonsterBuild(Tbl.szName, Tbl.szModelName, new Vector3(tbl.fX, tbl.fY, tbl.fZ), new Vector3(0, tbl.wDirection, 0), tbl.fScale);

							Instance.ObjectMgr[tbl.wID] = monster;
						}
					}
				}
			}
		}
	}
	
	public	Dictionary<int,EntityMyself> GetInviteList()
	{
		// Returns the live dictionary, so changes by the caller affect the manager.
		return dicInviteChar;
	}

	/// <summary>
	/// 초대 리스트 케릭터 삭제
	/// </summary>
	public	void	DelInviteChar()
	{
		bForceDispose = true;
		foreach(EntityMyself ent in dicInviteChar.Values)
		{
			if(ent != null) ent.Dispose();
		}
		dicInviteChar.Clear();
		bForceDispose = false;
	}
	/// <summary>
	/// 초대 리스트 케릭터 추가
	/// </summary>
	/// <param name="inviteNum"></param>
	/// <param name="player"></param>
	public	void	InsertInviteChar(int inviteNum,EntityInvitePlayer player)
	{
		// Dictionary.Add throws on a duplicate inviteNum; SetInviteChar overwrites instead.
		dicInviteChar.Add(inviteNum,player);
	}

	/// <summary>
	/// 초대 리스트 케릭터 갱신, 추가
	/// </summary>
	/// <param name="inviteNum"></param>
	/// <param name="player"></param>
	public	void	SetInviteChar(int inviteNum,EntityMyself player)
	{
		dicInviteChar[inviteNum] = player;
	}

	/// <summary>
	/// 초대 리스트 케릭터 체크
	/// </summary>
	/// <param name="account"></param>
	/// <param name="name"></param>
	/// <returns></returns>
	public	bool	IsInviteChar(string account,string name)
	{
		return false;
	}
}
