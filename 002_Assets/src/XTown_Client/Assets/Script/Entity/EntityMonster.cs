/*
 * Builds a monster whose model loads asynchronously. EntityMonsterBuild stores the pose, name and
 * model name, requests the asset and returns at once. funcMonsterLoadCompleted later creates the
 * GameObject, scales it by the table body type, attaches the state machine and event script, picks
 * a starting state from the two flags and adds a capsule collider. Until that callback runs,
 * entityGO is null, so Tick, the animation methods, DrawName and Dispose check it first and
 * otherwise do nothing.
 */
using UnityEngine;

public class EntityMonster : Entity
{
	/// <summary>
	/// Read only in the load callback, so it must be set before the load completes to choose the
	/// MonsterWaitIdle state.
	/// </summary>
	public bool m_bFieldWaitMonster = false;
	public bool m_bFieldEventMonster = false;

	public EntityMonster() {}

	/// <summary>
	/// sid, tableid and posid fill the socket, NPC table and position table IDs that the load
	/// callback and EntityMgr look up.
	/// </summary>
	public EntityMonster(int sid, int tableid, int posid)
	{
		m_dwSocketID = sid;
		m_dwNpcTblID = tableid;
		m_dwPosTblID = posid;
	}
	
	public override void Init() {}
	public override void MoveTick() {}
	public override void Tick()
	{
		if (entityGO)
		{
			// Keeps m_vPos in step with the live object, so code that reads m_vPos sees where the
			// object actually is.
			m_vPos = entityGO.transform.position;
		}
	}
	
	public override void ActionChange(string szActionName, bool bBlend, float fFadeTime)
	{
		if(entityGO)
		{
			// DontRequireReceiver keeps the message from raising an error when no component on the
			// object handles it.
			entityGO.SendMessage("OnAnimationChanged", SendMessageOptions.DontRequireReceiver);
			if(bBlend)
				entityGO.animation.CrossFade(szActionName, fFadeTime);
			else
				entityGO.animation.Play(szActionName);
		}
	}

	public override void ActionChange(string szActionName, bool bBlend, float fFadeTime, WrapMode wrapmode)
	{
		if(entityGO)
		{
			entityGO.SendMessage("OnAnimationChanged", SendMessageOptions.DontRequireReceiver);
			// An indexer result of null means the clip is not on the object; then neither the wrap
			// mode is set nor anything played.
			if( entityGO.animation[szActionName] != null )
			{
				entityGO.animation[szActionName].wrapMode = wrapmode;
			
				if(bBlend)
					entityGO.animation.CrossFade(szActionName, fFadeTime);
				else
					entityGO.animation.Play(szActionName);
			}
		}
	}
	
	public override void StopAnimation()
	{
		if(entityGO)
		{
			if( entityGO.animation != null )
			{
				entityGO.animation.Stop();
			}
		}
	}
	
	public override void MoveToPos(Vector3 vDest) {}

	void funcMonsterLoadCompleted(System.Object res, System.Object param)
	{
		UnityEngine.Object asset = res as UnityEngine.Object;
		if (asset != null)
		{
			GameTableStruct.NPCMOB_TABLE MobTbl;
			float fBodySize = 1.0f;
			// With no table row the body size stays 1.0 and the monster is not marked as a boss.
			if(Managers.table.m_tbl_NpcMob.TryGetValue(m_dwNpcTblID, out MobTbl) == true)
			{
				if (0 < MobTbl.bBossType)
				{
					bIsBoss = true;
				}
				// Percent to factor: bBodyType 150 gives 1.5, which then multiplies the prefab's
				// own localScale.
				fBodySize = (float)MobTbl.bBodyType / 100.0f;
			}

			entityGO = GameObject.Instantiate(asset) as GameObject;
			if (entityGO != null)
			{
				Managers.ShaderSetting<SkinnedMeshRenderer>(entityGO);
				entityGO.name = m_strName;
				entityGO.transform.position = m_vPos;
				entityGO.transform.localEulerAngles = m_vRot;
				entityGO.transform.localScale *= fBodySize;
				
				m_OwnerFSM = entityGO.AddComponent<EntityFSM>();
				m_OwnerFSM.InitFSM(this);

				Event_Script script = entityGO.AddComponent<Event_Script>();
				script.OwnerEntity = this;

				ShadowSetting();

				// The event flag wins when both are set; with neither set, the state left by
				// InitFSM stays.
				if (m_bFieldEventMonster == true)
				{
					// 이벤트 몬스터 일 경우
					m_OwnerFSM.ChangeState(MonsterWaitBattleReady.Instance);
				}
				else if (m_bFieldWaitMonster == true)
				{
					m_OwnerFSM.ChangeState(MonsterWaitIdle.Instance);
				}
				
				if (m_Collider == null)
				{
					// The collider is added only once; centring it at half height puts the
					// capsule's bottom at the object's origin, for example height 2 gives center y
					// 1.
					entityGO.layer = CharacterCommon.POCX;
					m_Collider =  entityGO.AddComponent<CapsuleCollider>();
					m_Collider.height = m_fHeight;
					m_Collider.radius = m_fRadius;
					m_Collider.center = new Vector3(0,m_fHeight*0.5f,0);
				}
			}
		}
	}

	public bool EntityMonsterBuild(string szName, string szFileName, Vector3 vPos, Vector3 vRot, float fScale)
	{
		m_vPos = vPos;
		m_vRot = vRot;
		m_strName = szName;
		m_strModelName = szFileName;

		// The result is true whether or not the asset later loads; all object setup happens in
		// funcMonsterLoadCompleted.
		AssetBundleManager.ObjectLoader.LoadObject(m_strModelName, funcMonsterLoadCompleted, null);
		EntityPropertySetting();
		return true;
	}

	GameObject CreateMonster(string Name,Vector3 pos,Vector3 rot)
	{
		return null;
	}

	public override void DrawName(GUIStyle style1, GUIStyle style2)
	{
		if(entityGO == null || (entityGO != null && !entityGO.activeSelf)) return;
		
		Vector2 tmpVec = GetNamePos();
		if(DrawChat(tmpVec)) return;
	}

	public override void Dispose()
	{
		Managers.DebugLog(m_strName + " : Dispose()");

		if (entityGO)
		{
			Event_Script script = entityGO.GetComponentInChildren<Event_Script>();
			
			if (script)
			{
				// The event script is disposed before the object is destroyed; nulling the
				// references makes a second Dispose call do nothing.
				script.Dispose();
			}
			
			GameObject.Destroy(entityGO);
			entityGO = null;
		}

		if (pShadowBlop)
		{
			GameObject.Destroy (pShadowBlop);
			pShadowBlop = null;
		}
	}
}
