/*
 * Drives the player's own daughter, and also an invited daughter in the room when m_nInviteNum is
 * above -1. A model is built by EntityCharBuild or InviteCharBuild; OnShapeLoaded then marks
 * loading complete and, for the own daughter only, builds the pet; UserIn places the model at the
 * server position. Condition checks read the family's child data for the own daughter and fall
 * back to the base class for invited ones. Idle repeat slots loaded at build time play one by one
 * after five seconds of idle. Field movement adds click effects and a camera, and room buttons
 * slide the model sideways.
 */
using UnityEngine;
using System.Collections.Generic;

// 내 딸 캐릭터 (방/집 초대 캐릭터도 이 클래스를 쓴다: m_nInviteNum > -1)
public class EntityMyself : EntityPlayer
{
	/// <summary>
	/// none is the only state in which updateAniRepeat runs; OnArrived resets only KeyBoardMove and
	/// mousePressMove back to none.
	/// </summary>
	public enum ControllerState
	{
		none,
		eventMode,
		KeyBoardMove,
		dialogClick,
		mousePressMove,
	}

	/// <summary>
	/// Static, so it is one flag shared by every instance; AutoScheduleEnd clears it.
	/// </summary>
	public static bool bAutoSchedule = false;
	public static int destIndex = 0;

	public ControllerState controllerState = ControllerState.none;
	public ControllerState MySelfState
	{
		get { return controllerState; }
		set { controllerState = value; }
	}

	public Entity clickEntity;
	public bool npcClickMove = false;
	public MouseRClickFx mouseFx;
	public CameraController CameraCon;
	public Camera commonCamera;
	public EntityPet entityPet;

	/// <summary>
	/// -1 means the own daughter; the condition overrides, OnShapeLoaded and Tick all branch on it,
	/// and InviteCharBuild registers the entity under its current value.
	/// </summary>
	public int m_nInviteNum = -1;
	public string m_strAccount = string.Empty;
	public string m_strFamilyName = string.Empty;
	public string szCharName = string.Empty;
	public PlayerLoadState mLoadState = PlayerLoadState.None;
	public bool bEntityReload = false;

	#region 반복 애니메이션
	public bool AniRepeat = false;
	/// <summary>
	/// Seconds of uninterrupted idle needed before each repeat animation.
	/// </summary>
	const float ANI_REPEAT_DELAY = 5.0f;
	/// <summary>
	/// Animation ids in slot order; duplicates are allowed and the list is cycled.
	/// </summary>
	List<int> aniRepeatList = new List<int>();
	/// <summary>
	/// Only ever increases until cleared; modulo the list count picks the slot.
	/// </summary>
	int aniRepeatIndex = 0;
	float aniRepeatWait = 0.0f;
	/// <summary>
	/// Non-null while a repeat animation is playing, which blocks the next one from starting.
	/// </summary>
	AniRepeatAnimationPlay aniRepeatPlay;

	public void AddAniRepeat(int dwAnimationID)
	{
		aniRepeatList.Add(dwAnimationID);
	}

	public void AniRepeatClear()
	{
		// Resetting the index makes the next cycle start from the first slot again.
		aniRepeatList.Clear();
		aniRepeatIndex = 0;
		if (aniRepeatPlay != null)
			aniRepeatPlay.StopAnimation();
	}

	// 가만히 있을 때 슬롯의 동작을 차례로 재생한다.
	public void updateAniRepeat()
	{
		// Any blocking condition resets the wait, so the five seconds must pass without a break; a
		// move after four idle seconds starts the count again from zero.
		if (!AniRepeat || aniRepeatList.Count == 0 || aniRepeatPlay != null || !IsShapeLoad
			|| controllerState != ControllerState.none || m_bRun)
		{
			aniRepeatWait = 0.0f;
			return;
		}

		aniRepeatWait += Time.deltaTime;
		if (aniRepeatWait < ANI_REPEAT_DELAY)
			return;
		aniRepeatWait = 0.0f;

		GameTableStruct.ANIMATION_TABLE table;
		// The post-increment reads the current slot, then advances; with three ids, calls 0,1,2,3
		// play slots 0,1,2,0.
		int id = aniRepeatList[aniRepeatIndex++ % aniRepeatList.Count];
		// An id missing from the table skips this turn, but the index has already advanced, so the
		// next slot is tried five seconds later.
		if (!Managers.table.m_tbl_Animation.TryGetValue(id, out table))
			return;

		aniRepeatPlay = entityGO.AddComponent<AniRepeatAnimationPlay>();
		aniRepeatPlay.OnFinish = OnAniRepeatFinish;
		aniRepeatPlay.StartCoroutine(aniRepeatPlay.Init(this, table.szName));
	}

	void OnAniRepeatFinish()
	{
		aniRepeatPlay = null;
		// Reapplies the animation for the character's state once the repeat has ended.
		OnCharacterStateChanged();
	}
	#endregion

	protected override bool IsSick() { return m_nInviteNum > -1 ? base.IsSick() : Managers.FamilyData.child.Disease != 0; }
	protected override bool IsBad() { return m_nInviteNum > -1 ? base.IsBad() : Managers.FamilyData.child.Misdeed != 0; }
	protected override bool IsLove() { return m_nInviteNum > -1 ? base.IsLove() : Managers.FamilyData.child.Love != 0; }
	/// <summary>
	/// The own daughter's stress is read from the family ability data and converted to int.
	/// </summary>
	protected override int GetStress() { return m_nInviteNum > -1 ? base.GetStress() : System.Convert.ToInt32(Managers.FamilyData.child.ability.GetAbility(AbilityType.Stress)); }

	public override bool EntityCharBuild(UserIn userinfo)
	{
		// The base build runs first; the name fields are copied from its result and from userinfo
		// afterward.
		base.EntityCharBuild(userinfo);
		szCharName = m_strName;
		m_strFamilyName = userinfo.strName;
		// 반복 재생 슬롯의 동작 (재생 중이면 1)
		byte[] slots = { userinfo.byAniRepeat1, userinfo.byAniRepeat2, userinfo.byAniRepeat3, userinfo.byAniRepeat4, userinfo.byAniRepeat5 };
		for (int i = 0; i < userinfo.byAniRepeatSlotCnt && i < slots.Length; i++)
			if (slots[i] > 0)
				AddAniRepeat(slots[i]);
		// Repeat is on only when the flag is exactly 1.
		AniRepeat = userinfo.byAniRepeatPlayFlag == 1;
		mouseFx = entityGO.AddComponent<MouseRClickFx>();
		// Keeps the model alive across scene loads.
		Object.DontDestroyOnLoad(entityGO);
		return true;
	}

	// 초대된 딸: 특징 패킷으로 모델을 만들고 방의 저장된 자리에 세운다.
	public bool InviteCharBuild(InviteDaughterFeature pck)
	{
		UserIn info = new UserIn();
		// Gives each invite slot its own negative sid, e.g. slot 0 → -1 and slot 2 → -3.
		info.sid = -1 - pck.byInviteNum;
		info.strDaughter = pck.strName;
		info.strName = m_strFamilyName;
		info.byHairType = (byte)pck.byHairType;
		info.byHairColor = (byte)pck.byHairColor;
		info.byEyeColor = (byte)pck.byEyeColor;
		info.bySkinColor = (byte)pck.bySkinColor;
		info.byTatooType = (byte)pck.byTatoo;
		info.dwHeight = (int)pck.dwHeight;
		info.dwWeight = (int)pck.dwWeight;
		info.dwBreastType = (int)pck.dwBreast;
		info.dwHipType = (int)pck.dwHip;
		info.nCustomEyeShadow = (int)pck.nCustomEyeShadow;
		info.nCustomEyelashes = (int)pck.nCustomEyelashes;
		info.nCustomBrush = (int)pck.nCustomBrush;
		info.nCustomLib = (int)pck.nCustomLib;
		info.nFaceType = (int)pck.nFaceType;

		// With no stored room record, the position stays as UserIn leaves it.
		InviteDaughterInfo room = Managers.FamilyData.child.roomInvite.GetInvitedDaughter(pck.byInviteNum);
		if (room != null)
		{
			// From and to are set equal, so the daughter stands still at the saved spot.
			info.fromX = info.toX = room.fPoint1;
			info.fromZ = info.toZ = room.fPoint2;
		}

		base.EntityCharBuild(info);
		m_strFamilyName = info.strName;
		// Dress, underwear, cap and glasses are equipped in turn; an id of 0 means the slot is
		// empty and it is skipped.
		foreach (int itemID in new int[] { (int)pck.dress, (int)pck.underwear, (int)pck.cap, (int)pck.glasses })
		{
			if (itemID != 0)
				gen.EquipItem(TableHelper.GetItemType(itemID), itemID);
		}

		EntityMgr.Instance.SetInviteChar(m_nInviteNum, this);
		return true;
	}

	public override void OnShapeLoaded()
	{
		mLoadState = PlayerLoadState.LoadComplete;
		base.OnShapeLoaded();
		// Only the own daughter gets a pet; an existing EntityPet is reused and rebuilt on every
		// shape load.
		if (m_nInviteNum == -1)
		{
			if (entityPet == null)
				entityPet = new EntityPet(this);
			entityPet.EntityBuildPet();	// 장착한 펫이 딸을 따라다닌다
		}
	}

	// 서버가 준 위치에 캐릭터를 세우고 상태 동작을 재생한다.
	public void UserIn()
	{
		if (entityGO == null)
			return;

		entityGO.SetActive(true);
		// Only x and z are used; PlayerSetPos recomputes the height from the ground.
		Vector3 pos = Managers.evnMgr.servPos;
		PlayerSetPos(pos.x, pos.z);
		SetCharacterState();
		OnCharacterStateChanged();
		ShadowSetting();
	}

	public void PlayerSetPos(float x, float z)
	{
		m_bRun = false;
		// y comes from the terrain height, and the target equals the position, so no move is
		// pending.
		m_vPos = new Vector3(x, CharacterCommon.GetHeight(x, z), z);
		m_vTargetPos = m_vPos;
		if (entityGO != null)
			entityGO.transform.position = m_vPos;
	}

	public void SetHeight(int nStat)
	{
		// Stores the stat, then lets EntityMgr recompute the body height.
		nHeight = nStat;
		InitBodyType();
	}

	public void InitBodyType()
	{
		EntityMgr.Instance.SetEntityHeight(this);
	}

	public void InitMorph()
	{
		if (gen == null || gen.character == null)
			return;

		// The morph bundle is optional, but the idle morph plays whenever gen and its character
		// exist.
		LoadMorphBundle mb = gen.GetComponent<LoadMorphBundle>();
		if (mb != null)
			mb.Setup(gen.character);
		PlayMorph(m_szIdleAnimation);
	}

	#region 필드 이동
	public override void MoveToPos(Vector3 vDest)
	{
		base.MoveToPos(vDest);
		if (mouseFx != null)
			mouseFx.CreateMoveFX(vDest);
	}

	// 미니맵에서 고른 NPC/몬스터 위치(NPC_POS 표)로 자동 이동한다.
	public void AutoMove(int nPosIndex)
	{
		GameTableStruct.NPC_POS_TABLE posTbl;
		// An unknown index leaves both the controller state and the movement unchanged.
		if (!Managers.table.m_tbl_NpcPos.TryGetValue(nPosIndex, out posTbl))
			return;

		// Marking KeyBoardMove lets OnArrived return the state to none.
		controllerState = ControllerState.KeyBoardMove;
		MoveToPos(new Vector3(posTbl.fX, posTbl.fY, posTbl.fZ));
	}

	public void AutoScheduleEnd()
	{
		bAutoSchedule = false;
		StopMove();
		controllerState = ControllerState.none;
		if (mouseFx != null)
			mouseFx.DestoryMoveFX();
	}

	protected override void OnArrived()
	{
		if (mouseFx != null)
			mouseFx.DestoryMoveFX();

		// eventMode and dialogClick are kept when the character arrives.
		if (controllerState == ControllerState.KeyBoardMove || controllerState == ControllerState.mousePressMove)
			controllerState = ControllerState.none;

		// NPC 를 눌러서 왔으면 NPC 를 바라본다.
		if (npcClickMove && clickEntity != null)
		{
			npcClickMove = false;
			RotateTo(clickEntity.m_vPos, true);
			// Applies the yaw from m_fYaw2D, converted from radians to degrees, straight to the
			// transform so the character faces the NPC at once.
			entityGO.transform.eulerAngles = new Vector3(0.0f, m_fYaw2D * Mathf.Rad2Deg, 0.0f);
			if (mouseFx != null && clickEntity.entityGO != null)
				mouseFx.CreateTargetFX(clickEntity.entityGO.transform);
		}
	}

	public override void Tick()
	{
		base.Tick();

		// The camera is created once, only for the own daughter in GameField, and only when
		// neither camera is set.
		if (CameraCon == null && commonCamera == null && m_nInviteNum == -1 && Camera.main != null && m_Collider != null
			&& Managers.Procedure.CurrentStateType == typeof(GameField))
		{
			CameraCon = new CameraController();
			CameraCon.target = m_Collider;
			CameraCon.camera = Camera.main;
			CameraCon.Init();
		}
		// The camera's LateUpdate is driven from Tick rather than by Unity.
		if (CameraCon != null && CameraCon.camera != null)
			CameraCon.LateUpdate();
	}
	#endregion

	#region 방 이동 (좌우 버튼)
	/// <summary>
	/// World units per second along local x.
	/// </summary>
	const float ROOM_MOVE_SPEED = 2.0f;

	public void OnLeftPress(bool bPress)
	{
		OnRoomPress(bPress, 270.0f);
	}

	public void OnRightPress(bool bPress)
	{
		OnRoomPress(bPress, 90.0f);
	}

	void OnRoomPress(bool bPress, float fYaw)
	{
		if (bPress)
		{
			// mousePressMove also stops idle repeats, since updateAniRepeat needs the none state.
			controllerState = ControllerState.mousePressMove;
			entityGO.transform.localEulerAngles = new Vector3(0.0f, fYaw, 0.0f);
			ActionChange(CharacterCommon.szPlayerWalkAnimation, WrapMode.Loop);
		}
		else
		{
			controllerState = ControllerState.none;
			ActionChange(m_szIdleAnimation, WrapMode.Loop);
		}
	}

	public void UpdateRoomMove(NGRoomInput.InputState state)
	{
		float fDir = 0.0f;
		if (state == NGRoomInput.InputState.LeftMove)
			fDir = -1.0f;
		else if (state == NGRoomInput.InputState.RightMove)
			fDir = 1.0f;
		// Any other input state leaves the character in place.
		if (fDir == 0.0f)
			return;

		// Example: right move at 0.02 s deltaTime shifts local x by 2 × 0.02 = 0.04; the world
		// position is then copied into m_vPos and m_vTargetPos.
		entityGO.transform.localPosition += new Vector3(fDir * ROOM_MOVE_SPEED * Time.deltaTime, 0.0f, 0.0f);
		m_vPos = entityGO.transform.position;
		m_vTargetPos = m_vPos;
	}

	public void updatelabel()
	{
		InvitePlayer invitePlayer = gen != null ? gen.GetComponent<InvitePlayer>() : null;
		if (invitePlayer != null)
			invitePlayer.updatelabel();
	}
	#endregion

	public override void Dispose()
	{
		// Stops the repeat animation and removes every mouse effect before the base dispose runs.
		AniRepeatClear();
		if (mouseFx != null)
		{
			mouseFx.DestoryClickFX();
			mouseFx.DestoryMoveFX();
			mouseFx.DestroyTargetFX();
		}
		CameraCon = null;
		base.Dispose();
	}
}
