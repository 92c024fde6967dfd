/*
 * Drives one battle entity (player, NPC or monster): a MonoBehaviour that, once an Init method has
 * built its state machine, moves the entity's GameObject toward a destination in Tick and then
 * updates the current state each frame. Assigning OwnerEntity caches the child Animation, adjusts
 * clip wrap modes and records the starting position, so it must happen before any animation or
 * movement query. State objects call MoveToPos, IsArrived, SetAnimation and ChangeState on this
 * component, and reach the opponent through TargetFSM. The three small classes at the end only
 * hold name, size, speed and placement values.
 */
using UnityEngine;

public class EntityFSM : MonoBehaviour
{
	#region fsm
	protected FiniteStateMachine<EntityFSM> FSM;
	protected EntityFSM targetFSM;        // 타겟에 대한 Component
	protected Entity ownerEntity;

	public Animation ownerAnimaion;
	protected Vector3 vDestPos;
	protected Vector3 vInitPos;
	protected float fSpeed;

	protected bool isMoving = false;
	protected float _totalTime = 0.0f;
	protected float _time = 0.0f;
	#endregion

	#region function
	public EntityStateFunc funcStateEnter = null;
	public EntityStateFunc funcStateEnd = null;
	public BattleNextTurnFunc funcNextTurn = null;
	public BattleEndCheckFunc funcBattleEndCheck = null;
	public bool TalkHp50 = false;
	public bool TalkHp30 = false;
	public byte byHit = 0;
	#endregion

	public int MaxHP = 1000;
	public int HP = 1000;
	public int MP = 1000;
	public int nDAMAGE = 10;
	public int nFighting = 10;
	public int AttkType = 1;

	public float fWaitDelta = 0.0f;
	public float fWaitTime = 0.0f;
	public float fBattleDistance = 2.1f;

	protected bool isBlend = false;
	public bool isBackMove = false;

	#region Property
	public string GetName()
	{
		return ownerEntity.m_strModelName;
	}

	public string GetEntityName()
	{
		return ownerEntity.m_strName;
	}

	/// <summary>
	/// Other Entity subclasses get null, which string concatenation in AnimationDataInit treats as
	/// an empty string.
	/// </summary>
	public string GetEntityPrefix()
	{
		if ( ownerEntity is EntityPlayer )
			return "Gact_";
		else if ( ownerEntity is EntityNpc )
			return "Nact_";
		else if ( ownerEntity is EntityMonster )
			return "Mact_";

		return null;
	}

	#region get
	public EntityFSM GetTargetFSM()
	{
		return targetFSM;
	}

	public bool IsBlend
	{
		get
		{
			return isBlend;
		}
	}

	/// <summary>
	/// True for every non-player owner, NPCs included.
	/// </summary>
	public bool IsMonster
	{
		get
		{
			if ( ownerEntity is EntityPlayer )
				return false;
			else
				return true;
		}
	}

	public bool IsMoving
	{
		get
		{
			return isMoving;
		}
		set
		{
			isMoving = value;
		}
	}

	public bool IsState( FSMState<EntityFSM> e )
	{
		if ( FSM == null )
			return false;

		return FSM.GetCurState() == e;
	}

	public bool IsFSM()
	{
		return !( FSM == null );
	}

	public Vector3 TargetPos
	{
		// AttOffset에 몬스터와 플레이어의 크기를 뺀만큼 떨어진 거리
		get
		{
			// Starts at the target and steps along the target's forward by this entity's attack
			// offset plus both radii, each scaled by its owner's x scale. Example: target at the
			// origin facing +z, offset 1, radii 0.5 and 0.5, scales 1 gives (0,0,2).
			return TargetFSM.ownerEntity.entityGO.transform.position + TargetFSM.ownerEntity.entityGO.transform.forward * ownerEntity.m_fAttOffset * ownerEntity.entityGO.transform.localScale.x
							+ TargetFSM.ownerEntity.entityGO.transform.forward * ( TargetFSM.ownerEntity.m_fRadius * TargetFSM.ownerEntity.entityGO.transform.localScale.x + ownerEntity.m_fRadius * ownerEntity.entityGO.transform.localScale.x );
		}
	}

	public Vector3 InitPos
	{
		get
		{
			return vInitPos;
		}
	}

	#region TargetFSM
	public EntityFSM TargetFSM
	{
		get
		{
			return targetFSM;
		}
		set
		{
			targetFSM = value;
		}
	}
	#endregion

	#region Animation
	public Animation GetAnimaion()
	{
		// Fetched lazily in case the cached reference is still null.
		if ( ownerAnimaion == null )
			ownerAnimaion = ownerEntity.entityGO.GetComponentInChildren<Animation>();

		return ownerAnimaion;
	}
	#endregion

	public bool IsArrived()
	{
		return !isMoving;
	}

	/// <summary>
	/// Forward moves count as arrived once the entity passes dest minus offset along its forward.
	/// Example: dest z=5, offset 1, position z=4.5 gives a dot of -0.5, so true. Back moves compare
	/// against dest plus offset and count as arrived while the entity is at or behind that point.
	/// </summary>
	public bool IsArrived( float offset )
	{
		if ( isBackMove )
			return ( Vector3.Dot( vDestPos + ownerEntity.entityGO.transform.forward * offset - ownerEntity.entityGO.transform.position, ownerEntity.entityGO.transform.forward ) >= 0 );

		return ( Vector3.Dot( vDestPos - ownerEntity.entityGO.transform.forward * offset - ownerEntity.entityGO.transform.position, ownerEntity.entityGO.transform.forward ) < 0 );
	}
	#endregion
	#endregion
	#region function
	#region set

	#region move
	public void MoveToPos( Vector3 vDest, float fSpeed, bool isBackMove )
	{
		isMoving = true;

		vDestPos = vDest;
		this.fSpeed = fSpeed;
		this.isBackMove = isBackMove;

		_time = 0.0f;
		// The duration is distance divided by speed; Tick ends the move on this time, not on
		// distance. Example: 4 units at speed 2 takes 2 seconds.
		_totalTime = ( ownerEntity.entityGO.transform.position - vDest ).magnitude / fSpeed;
	}
	#endregion

	public void ChangeState( FSMState<EntityFSM> e )
	{
		if ( FSM == null )
			return;

		FSM.ChangeState( e );
	}
	#endregion

	public void EntityUpdate()
	{
		Tick();
	}

	public void ReActionDamageOrDodge()
	{
		// A dead monster or losing player keeps its state; otherwise byHit 0 means block and any
		// other value means damage.
		if ( IsMonster )
		{
			if ( IsState( MonsterDeath.Instance ) )
				;
			else if ( byHit == 0 )
				ChangeState( MonsterBlock.Instance );
			else
				ChangeState( MonsterDamage.Instance );
		}
		else
		{
			if ( IsState( PlayerLose.Instance ) )
				;
			else if ( byHit == 0 )
				ChangeState( PlayerBlock.Instance );
			else
				ChangeState( PlayerDamage.Instance );
		}
	}

	#region Owner Entity
	public Entity OwnerEntity
	{
		get
		{
			return ownerEntity;
		}
		set
		{
			ownerEntity = value;
			// The Animation must be cached before AnimationDataInit, because HasAnimation and
			// IsAnimationOneFrame return false while it is null.
			ownerAnimaion = ownerEntity.entityGO.GetComponentInChildren<Animation>();
			AnimationDataInit();
			vInitPos = ownerEntity.entityGO.transform.position;
		}
	}
	#endregion

	#region InitPos
	public void ResetInitPosition()
	{
		vInitPos = ownerEntity.entityGO.transform.position;
	}

	public void SetInitPosition( Vector3 pos )
	{
		vInitPos = pos;
	}
	#endregion

	#region mydata
	public void SetData( int id )
	{
		// Players always get 750. Monster id 1 gets 800 and ids 2 to 4 get 1000. Any other id
		// leaves HP unchanged, and MaxHP is never touched here.
		if ( ownerEntity is EntityPlayer )
		{
			HP = 750;
			return;
		}

		switch ( id )
		{
			case 1:
				HP = 800;
				break;

			case 2:
			case 3:
			case 4:
			{
				HP = 1000;
			}
			break;
		}
	}
	#endregion

	#region Animation

	public bool HasAnimation( string anim )
	{
		if ( ownerAnimaion == null )
			return false;

		AnimationClip clip = ownerAnimaion.GetClip( anim );
		return ( clip != null );
	}

	public void SetAnimation( string anim, bool bBlending )
	{
		ownerEntity.ActionChange( anim, bBlending );
	}

	public void SetAnimation( string anim, float fadeTime )
	{
		ownerEntity.ActionChange( anim, true, fadeTime );
	}

	public bool IsAnimationOverTime( string anim, float time )
	{
		if ( ownerAnimaion[anim] == null )
			return false;

		// Compares the clip's current playback time, so it only becomes true while that clip is
		// advancing.
		if ( ownerAnimaion[anim].time > time )
			return true;

		return false;
	}

	public bool IsAnimationOneFrame( string anim )
	{
		if ( ownerAnimaion == null )
			return false;

		if ( ownerAnimaion[anim] == null )
			return false;

		// A clip shorter than 0.04 seconds is treated as a single frame.
		if ( ownerAnimaion[anim].length < 0.04f )
			return true;

		return false;
	}

	public float AnimationLength( string anim )
	{
		if ( ownerAnimaion == null )
			return 0.0f;

		if ( ownerAnimaion[anim] == null )
			return 0.0f;

		return ownerAnimaion[anim].length;
	}

	public void SetWrapMode( string anim, WrapMode m )
	{
		if ( HasAnimation( anim ) == false )
			return;

		ownerAnimaion[anim].wrapMode = m;
	}
	#endregion

	#region Move
	/// <summary>
	/// Each frame the entity steps fSpeed times deltaTime toward the destination. Once the elapsed
	/// time reaches the planned duration, it snaps exactly onto vDestPos, which corrects any
	/// overshoot or shortfall left by the steps.
	/// </summary>
	void Tick()
	{
		if (isMoving == false)
			return;
        float deltaTime = 0.1f;
        deltaTime = Time.deltaTime;
		_time += deltaTime;
		
		if ( _time < _totalTime )
		{
			Vector3 moveVec = vDestPos - ownerEntity.entityGO.transform.position;
			ownerEntity.entityGO.transform.position = ownerEntity.entityGO.transform.position + moveVec.normalized * fSpeed * deltaTime;
		}
		else
		{
			isMoving = false;
			_time = 0.0f;
			ownerEntity.entityGO.transform.position = vDestPos;
			// Clears the owner's move-ready flag when the move completes.
			ownerEntity.bMoveReady = false;
		}
	}
	#endregion

	#region FSM
	/// <summary>
	/// Nothing runs until an Init method creates FSM. Movement is applied before the state update,
	/// so a state sees an arrival in the same frame.
	/// </summary>
	public void Update()
	{
		if ( FSM != null )
		{
			EntityUpdate();
			FSM.Update();
		}
	}
	
	#region Init
	/// <summary>
	/// Players start in PlayerIdle; every other owner starts in MonsterIdle.
	/// </summary>
	public void InitFSM( Entity ownerEnt )
	{
		OwnerEntity = ownerEnt;

		FSM = new FiniteStateMachine<EntityFSM>();
		if ( ownerEnt is EntityPlayer )
			FSM.Configure( this, PlayerIdle.Instance );
		else
			FSM.Configure( this, MonsterIdle.Instance );

		isBlend = true;
	}

	/// <summary>
	/// Same as the overload above but keeps the already assigned owner, so OwnerEntity must be set
	/// first.
	/// </summary>
	public void InitFSM()
	{
		FSM = new FiniteStateMachine<EntityFSM>();
		if ( OwnerEntity is EntityPlayer )
			FSM.Configure( this, PlayerIdle.Instance );
		else
			FSM.Configure( this, MonsterIdle.Instance );

		isBlend = true;
	}

	/// <summary>
	/// Creates the machine without configuring an owner or initial state; a state must be supplied
	/// separately.
	/// </summary>
	public void InitFsmNoStateChange( Entity ownerEnt )
	{
		OwnerEntity = ownerEnt;

		FSM = new FiniteStateMachine<EntityFSM>();

		isBlend = true;
	}

	/// <summary>
	/// Players are skipped. If an owner has no _Back clip, its two attack clips get Default wrap;
	/// otherwise any single-frame Run or Back clip is set to Default.
	/// </summary>
	public void AnimationDataInit()
	{
		if ( ownerEntity is EntityPlayer )
			return;

		 if( HasAnimation( GetEntityPrefix() + GetName()  + "_Back" ) == false )
        {
            SetWrapMode( GetEntityPrefix() + GetName() + "_Attack01", WrapMode.Default );
            SetWrapMode( GetEntityPrefix() + GetName() + "_Attack02", WrapMode.Default );
        }
		 else
		 {
			 if ( IsAnimationOneFrame( GetEntityPrefix() + GetName() + "_Run" ) )
				 SetWrapMode( GetEntityPrefix() + GetName() + "_Run", WrapMode.Default );

			 if ( IsAnimationOneFrame( GetEntityPrefix() + GetName() + "_Back" ) )
				 SetWrapMode( GetEntityPrefix() + GetName() + "_Back", WrapMode.Default );
		 }
	}
	#endregion
	#endregion
	#endregion
}

public class MonsterInfo
{
	public string monsterName;
	public float radius;
	public float height;
	public float speed;

	public MonsterInfo( string monsterName, float radius, float height )
	{
		this.monsterName = monsterName;
		this.radius = radius;
		this.height = height;

		// The three-argument form leaves speed at zero.
		speed = 0.0f;
	}

	public MonsterInfo( string monsterName, float radius, float height, float speed )
	{
		this.monsterName = monsterName;
		this.radius = radius;
		this.height = height;

		this.speed = speed;
	}
}

/// <summary>
/// Placement for one battle: spawn positions and rotations for the player side and the monster
/// side.
/// </summary>
public class BattleFieldInfo
{
	public string battleName;
	public Vector3 playerPos;
	public Vector3 playerRot;
	public Vector3 monsterPos;
	public Vector3 monsterRot;

	public BattleFieldInfo( string battleName, Vector3 playerPos, Vector3 playerRot, Vector3 monsterPos, Vector3 monsterRot )
	{
		this.battleName = battleName;
		this.playerPos = playerPos;
		this.playerRot = playerRot;
		this.monsterPos = monsterPos;
		this.monsterRot = monsterRot;
	}
}

/// <summary>
/// Pairs a scene name with an NPC name.
/// </summary>
public class SceneNPCAnimationInfo
{
	public string sceneName;
	public string npcName;

	public SceneNPCAnimationInfo( string sceneName, string npcName )
	{
		this.sceneName = sceneName;
		this.npcName = npcName;
	}
}
