/*
 * Spawns, tracks and retires particle effects described by '+'-separated script strings, and
 * drives a camera shake. buildFXManagedclass turns a script into a TR_FXManaged subtype;
 * FireParticle loads its prefab from an asset bundle or Resources and passes it to
 * funcFXLoadCompleted, which instantiates it through GetFXInstance, places it and adds it to
 * managedFX. ManagedFXUpdate is meant to run once per frame: it ages normal effects, steers
 * missiles and spawns their hit effects, then advances the camera shake. Destroyed entries wait in
 * FXFreeList and leave managedFX only after the update loop, so list indexes stay valid while it
 * iterates.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

public class TR_SysCoreManagedFX
{
	/// <summary>
	/// Shake tables indexed by the shake parameter (0 to 3, the table length). Intensity drops by
	/// the decay value on each CameraShakeUpdate call, so index 1 lasts 0.020 / 0.001 = 20 calls
	/// and index 3 about 0.032 / 0.000888 ≈ 36 calls; index 0 starts no shake.
	/// </summary>
	private static float[] CameraShakePramArrIntesity = { 0.000f, 0.020f, 0.027f, 0.032f };
	private static float[] CameraShakePramArrDecay    = { 0.000f, 0.001f, 0.000925f, 0.000888f };

    /// <summary>
    /// Frame delta cached at the start of ManagedFXUpdate; missile movement and effect ageing both
    /// read it.
    /// </summary>
    public float timeDelta;

    /// <summary>
    /// Particle sizes recorded by FXScaleUpdate(fx, false), keyed by particle system name plus
    /// particle index (system "Spark", particle 3 gives "Spark3"). There is one map per manager, so
    /// each recording clears whatever an earlier effect stored.
    /// </summary>
    public Dictionary<string, float> fxScaleList = new Dictionary<string, float>();
	/// <summary>
	/// Selects the branch an entry takes in ManagedFXUpdate and in GetFXInstance.
	/// </summary>
	public enum FX_TYPE
	{
		Normal = 0,  //일반FX
		Missile,     //투사체
		LifeTime,    //무한
	};

	/// <summary>
	/// Runtime record of one spawned effect, kept in managedFX until DestoryFX queues it for
	/// removal.
	/// </summary>
	public class FX_Normal
	{
		public FX_TYPE type;
		public GameObject fxObj;
		public GameObject owner;
		
		/// <summary>
		/// Distance the effect is pulled from its anchor toward the main camera; a negative value
		/// pushes it away.
		/// </summary>
		public float camDist;
		public Vector3 offset;
		/// <summary>
		/// Lifetime compared against _time; _time advances by timeDelta times the update speed.
		/// </summary>
		public float playTime;
		public float _time;
		public bool bFollowScale;
		/// <summary>
		/// Euler angles in degrees, re-applied on top of the parent's rotation every frame while
		/// the effect is attached.
		/// </summary>
		public Vector3 Rotation;
		/// <summary>
		/// Set only for non-missile effects attached to a named bone; while it is set, the effect
		/// follows that transform each frame.
		/// </summary>
		public Transform parentTransform;
		/// <summary>
		/// When true, DiscardFx destroys this entry; ForceDiscardFx ignores the flag.
		/// </summary>
		public bool bDiscard;
		public bool bUseTargetPos;
	};

	/// <summary>
	/// Projectile record: flies toward targetPos and, on reaching it, spawns a hit effect from
	/// hit_folder/hit_fxName.
	/// </summary>
	public class FX_Missile : FX_Normal
	{
		public Entity targetEntity;
		public Vector3 targetOffset;
		public Vector3 targetPos;
		public float speed;
		public string hit_folder;
		public string hit_fxName;
		public bool hit_fx_fired;
		/// <summary>
		/// Extra travel past the target along the owner's forward axis, also used in the arrival
		/// test.
		/// </summary>
		public float hit_dist;
		public float rotate_speed;
		/// <summary>
		/// Shake index passed on to the hit effect, so the shake starts at impact rather than at
		/// launch.
		/// </summary>
		public int  camera_shake_pram; 
	};

	/// <summary>
	/// Live effects; FXFreeList holds entries already destroyed and waiting to be removed after the
	/// update loop.
	/// </summary>
	private List<FX_Normal> managedFX = new List<FX_Normal>();
	private List<FX_Normal> FXFreeList = new List<FX_Normal>();
	
	/// <summary>
	/// 스크립트를 읽어서 TR_FXManaged의 파생상속클래스중 어떤놈인지 판단후 생성할것.
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static TR_FXManaged buildFXManagedclass(string str)
	{
		// The first token selects the subclass. Casts further down (TR_MISSILE, TR_HIT, TR_FOOTFX)
		// assume the matching prefix was used.
		TR_FXManaged temp = null;
        if (str.StartsWith("mafx"))
        {
            temp = ScriptableObject.CreateInstance<TR_FXManaged>();
        }
        else if (str.StartsWith("mamissilefx"))
        {
            temp = ScriptableObject.CreateInstance<TR_MISSILE>();
        }
		else if (str.StartsWith("mahit"))
        {
            temp = ScriptableObject.CreateInstance<TR_HIT>();
        }
        else if (str.StartsWith("fofx"))
        {
            temp = ScriptableObject.CreateInstance<TR_FOOTFX>();
        }

		// Each token is a two- or three-letter key followed by its value. For
		// "mafx+ffData/FX+fnSpark+pt1.5", the type token matches no key and is skipped, then
		// folder becomes "Data/FX", fxName "Spark" and PlayTime 1.5. Later tokens overwrite
		// earlier ones with the same key.
		string[] commands = str.Split(new char[] { '+' });
		for (int i = 0; i < commands.Length; ++i)
		{
			if (commands[i].StartsWith("ff"))
			{
				temp.folder = commands[i].Substring(2);
			}
			else if (commands[i].StartsWith("fn"))
			{
				temp.fxName = commands[i].Substring(2);
			}
			else if (commands[i].StartsWith("fp"))
			{
				temp.Parent = commands[i].Substring(2);
			}
			else if (commands[i].StartsWith("pt"))
			{
				// InvariantCulture keeps '.' as the decimal separator whatever the device locale
				// is.
				temp.PlayTime = float.Parse(commands[i].Substring(2), CultureInfo.InvariantCulture);
			}
			else if (commands[i].StartsWith("cd"))
			{
				temp.CamDist = float.Parse(commands[i].Substring(2), CultureInfo.InvariantCulture);
			}
			else if (commands[i].StartsWith("ul"))
			{
				// Only the exact text "True" gives true; "true" or "1" give false. The other flags
				// use the same rule.
				temp.UseLocal = commands[i].Substring(2) == "True" ? true : false;
			}
			else if (commands[i].StartsWith("os"))
			{
				temp.Offset = TR_SysCore.strTovec3(commands[i].Substring(2));
			}
			else if (commands[i].StartsWith("ro"))
			{
				temp.Rotation = TR_SysCore.strTovec3(commands[i].Substring(2));
			}
			else if (commands[i].StartsWith("sf"))
			{
				// Integer keys use the current culture and throw on malformed text, just like the
				// float keys.
				temp.startFrame = System.Convert.ToInt32(commands[i].Substring(2));
			}
			else if (commands[i].StartsWith("nf"))
			{
				temp.numTrack = System.Convert.ToInt32(commands[i].Substring(2));
			}
			else if (commands[i].StartsWith("fc"))
			{
				temp.numFrames = System.Convert.ToInt32(commands[i].Substring(2));
			}
			else if (commands[i].StartsWith("tn"))
			{
				temp.trackName = commands[i].Substring(2);
			}
			else if (commands[i].StartsWith("fs"))
			{
				temp.bFollowScale = commands[i].Substring(2) == "True" ? true : false;
			}
			else if (commands[i].StartsWith("uw"))
			{
				temp.UseWorldPosition = commands[i].Substring(2) == "True" ? true : false;
			}
			else if (commands[i].StartsWith("ut"))
			{
				temp.UseTargetPos = commands[i].Substring(2) == "True" ? true : false;
			}
			else if (commands[i].StartsWith("uo"))
			{
				temp.UseTargetOriPos = commands[i].Substring(2) == "True" ? true : false;
			}
			else if (commands[i].StartsWith("df"))
			{
				temp.DiscardFx = commands[i].Substring(2) == "True" ? true : false;
			}
			else if (commands[i].StartsWith("cs"))
			{
				temp.CameraShakePram = int.Parse(commands[i].Substring(2));
			}
            else if (commands[i].StartsWith("cp"))
            {
                ((TR_FOOTFX)temp).CellProp = int.Parse(commands[i].Substring(2));
            }
			else if (commands[i].StartsWith("sc"))
			{
				temp.fFxScale = float.Parse(commands[i].Substring(2), CultureInfo.InvariantCulture);
			}
            else if (commands[i].StartsWith("mut"))
            {
                ((TR_MISSILE)temp).UseTargetLocal = commands[i].Substring(3) == "True" ? true : false;
            }
            else if (commands[i].StartsWith("mos"))
			{
                ((TR_MISSILE)temp).TargetOffset = TR_SysCore.strTovec3(commands[i].Substring(3));
			}
			else if (commands[i].StartsWith("ms"))
			{
                ((TR_MISSILE)temp).Speed = float.Parse(commands[i].Substring(2), CultureInfo.InvariantCulture);
			}
			else if (commands[i].StartsWith("mhf"))
			{
                ((TR_MISSILE)temp).Hit_folder = commands[i].Substring(3);
			}
			else if (commands[i].StartsWith("mhn"))
			{
                ((TR_MISSILE)temp).Hit_fxName = commands[i].Substring(3);
			}
			else if (commands[i].StartsWith("mhd"))
			{
				((TR_MISSILE)temp).FireHitDist = float.Parse(commands[i].Substring(3), CultureInfo.InvariantCulture);
			}
			else if (commands[i].StartsWith("rs"))
			{
				((TR_MISSILE)temp).RotateSpeed = float.Parse(commands[i].Substring(2), CultureInfo.InvariantCulture);
			}

			else if (commands[i].StartsWith("hf"))
			{
				((TR_HIT)temp).CriticalFolder = commands[i].Substring(2);
			}
			else if (commands[i].StartsWith("hn"))
			{
				((TR_HIT)temp).CriticalFxName = commands[i].Substring(2);
			}
		}
		// Returns the configured instance, or null when no type prefix matched.
		return temp;
	}
	
	/// <summary>
	/// 특정 게임 오브젝트에서 원하는 이름의 transform객체를 반환해준다.
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="name"></param>
	/// <returns></returns>
	public static Transform FindTransform(GameObject obj, string name)
	{
		// Searches the whole hierarchy, inactive objects and obj itself included, and returns the
		// first match in traversal order; null when obj is null or nothing matches.
		if (obj != null)
		{
			Transform[] trans =	obj.GetComponentsInChildren<Transform>(true);
			foreach (Transform tr in trans)
			{
				if (tr.name == name)
				{
					return tr;
				}
			}
		}
		return null;
	}
  
	public FX_Normal GetFXInstance(TR_FXManaged _fx, UnityEngine.Object res)
    {
        // Missiles get an FX_Missile whose target is read from the owner's FSM target at spawn
        // time; everything else gets a plain FX_Normal.
        if (_fx is TR_MISSILE)
        {
            FX_Missile fx = new FX_Missile();

			fx.type = FX_TYPE.Missile;
			fx.hit_folder = ((TR_MISSILE)_fx).Hit_folder;
			fx.hit_fxName = ((TR_MISSILE)_fx).Hit_fxName;
			fx.hit_fx_fired = false;
			fx.hit_dist = ((TR_MISSILE)_fx).FireHitDist;
			
            fx.fxObj = UnityEngine.Object.Instantiate(res) as GameObject;
			fx.camDist = _fx.CamDist;
			fx.speed = ((TR_MISSILE)_fx).Speed;
			fx.rotate_speed = ((TR_MISSILE)_fx).RotateSpeed;
			// No target leaves targetEntity null, and ManagedFXUpdate then destroys the missile on
			// its first update.
			if (_fx.OwnerEntity.m_OwnerFSM.TargetFSM)
			{
				fx.targetEntity = _fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity;
			}
			fx.targetOffset = ((TR_MISSILE)_fx).TargetOffset;
			// With UseTargetPos the aim point is the target's position plus targetOffset.
			// Otherwise a damage offset sized by the target's radius is added, with the radius
			// negated for player targets.
			if (_fx.UseTargetPos && _fx.OwnerEntity.m_OwnerFSM.TargetFSM != null)
			{
                fx.targetPos = _fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity.entityGO.transform.position + fx.targetOffset;
			}
            else if(_fx.OwnerEntity.m_OwnerFSM.TargetFSM != null)
            {
                if (_fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity != null)
                {
					if (_fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity is EntityPlayer)
					{
						fx.targetPos = _fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity.entityGO.transform.position + MonsterData.GetMissileDamageOffset(-_fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity.m_fRadius) + fx.targetOffset;
					}
					else
					{
						fx.targetPos = _fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity.entityGO.transform.position + MonsterData.GetMissileDamageOffset(_fx.OwnerEntity.m_OwnerFSM.TargetFSM.OwnerEntity.m_fRadius) + fx.targetOffset;
					}
                }
            }
			fx.camera_shake_pram = _fx.CameraShakePram;
			fx.bDiscard = _fx.DiscardFx;
			// Float overload: only scales particle start values, so it does not need fx.owner,
			// which is still unset here.
			FXScaleUpdate(fx, _fx.fFxScale);
			fx.bUseTargetPos = _fx.UseTargetPos;
			
			return fx;
        }
        else
        {
            FX_Normal fx = new FX_Normal();
			fx.type = FX_TYPE.Normal;
			fx.camDist = _fx.CamDist;

            // Footstep effects choose a name from the ground cell under the owner when an
            // AssetBundleManager exists, or from the scripted CellProp otherwise. A null name or
            // the literal text "null" leaves fxObj null.
            if (_fx is TR_FOOTFX)
            {
                string prop;
                if ((AssetBundleManager.Instance != null))
                {
                    CellDataHelper.CellProperty cellProp = CellDataHelper.GetCellProperty(_fx.OwnerEntity.m_vPos.x, _fx.OwnerEntity.m_vPos.z);
                    int existCell = CellDataHelper.ConvertCellProperty(cellProp);
                    prop = MonsterData.GetFootStepFXNameByProperty(existCell);
                }
                else
                {
                    prop = MonsterData.GetFootStepFXNameByProperty(((TR_FOOTFX)_fx).CellProp);
                }

                if (prop != null)
                {
                    if (prop != "null")
                    {
                        if (res)
                        {
                            fx.fxObj = UnityEngine.Object.Instantiate(res) as GameObject;
                        }
                    }
                }
            }
            else
            {
                if (res)
                {
                    fx.fxObj = UnityEngine.Object.Instantiate(res) as GameObject;
                }
            }
			
			if (fx.fxObj)
			{
				// RotateAroundLocal takes radians, hence Deg2Rad; the rotations are applied X,
				// then Y, then Z.
				fx.fxObj.transform.RotateAroundLocal(Vector3.right, Mathf.Deg2Rad * _fx.Rotation.x);
				fx.fxObj.transform.RotateAroundLocal(Vector3.up, Mathf.Deg2Rad * _fx.Rotation.y);
				fx.fxObj.transform.RotateAroundLocal(Vector3.forward, Mathf.Deg2Rad * _fx.Rotation.z);
			}
			// Normal effects shake the camera when spawned. Missile hit effects arrive here as
			// plain TR_FXManaged, so their shake happens at impact.
			if (_fx.CameraShakePram != 0)
			{
				CameraShake(_fx.CameraShakePram);
			}
			fx.bDiscard = _fx.DiscardFx;
			FXScaleUpdate(fx, _fx.fFxScale);
			fx.bUseTargetPos = _fx.UseTargetPos;
			return fx;
        }
	}

	public void FireParticle(TR_FXManaged trFX)
	{
        // Every path ends in funcFXLoadCompleted with trFX as its parameter: asynchronously
        // through the bundle loader, or synchronously through Resources.Load.
        string[] fxPaths;
        if (trFX is TR_FOOTFX)
        {
            string prop;
            if ((AssetBundleManager.Instance != null))
            {
                CellDataHelper.CellProperty cellProp = CellDataHelper.GetCellProperty(trFX.OwnerEntity.m_vPos.x, trFX.OwnerEntity.m_vPos.z);
                int existCell = CellDataHelper.ConvertCellProperty(cellProp);
                prop = MonsterData.GetFootStepFXNameByProperty(existCell);
            }
            else
            {
                prop = MonsterData.GetFootStepFXNameByProperty(((TR_FOOTFX)trFX).CellProp);
            }
            // With bundles, only the last path segment names the asset ("Data/FX/Dust" loads
            // "Dust"); without bundles, the full name is loaded under "Data/FX/".
            fxPaths = prop.Split('/');

            if ((AssetBundleManager.Instance != null))
            {

                AssetBundleManager.ObjectLoader.LoadObject(fxPaths[fxPaths.Length - 1], funcFXLoadCompleted, trFX);
            }
            else
            {
                funcFXLoadCompleted(Resources.Load("Data/FX/"+prop), trFX);
            }
        }
        else
        {
            fxPaths = trFX.fxName.Split('/');

            if ((AssetBundleManager.Instance != null))
            {

                AssetBundleManager.ObjectLoader.LoadObject(fxPaths[fxPaths.Length - 1],
                                                  funcFXLoadCompleted,
                                          trFX);
            }
            else
            {
                // Non-footstep effects load from folder + "/" + fxName through Resources.
                funcFXLoadCompleted(Resources.Load(trFX.folder + "/" + trFX.fxName), trFX);
            }
        }
	}

    private void funcFXLoadCompleted(object res, object param)
    {
        // Drops the load without any effect when the resource, the request, its owner entity or
        // that owner's GameObject is missing.
        TR_FXManaged trFX = param as TR_FXManaged;

        if (trFX != null && res != null)
        {
            if (trFX.OwnerEntity != null)
            {
                if (trFX.OwnerEntity.entityGO != null)
                {
                    FX_Normal fx = GetFXInstance(trFX, (UnityEngine.Object)res);

                    // A PlayTime of -1 means "use the particle system's own duration"; hit effects
                    // spawned by missiles use it.
                    if (trFX.PlayTime == -1)
                    {
                        fx.playTime = fx.fxObj.renderer.particleSystem.duration;
                    }
                    else
                    {
                        fx.playTime = trFX.PlayTime;
                    }
                    // owner has to be set before the bool FXScaleUpdate call below, which walks
                    // the owner's hierarchy.
                    fx.owner = trFX.OwnerEntity.entityGO;

                    if (fx.fxObj)
                    {
                        fx.offset = trFX.Offset;
                        if (trFX.Parent != null)
                        {
                            if (trFX.Parent != string.Empty)
                            {
                                // A missile is only placed at the bone once. parentTransform stays
                                // null, so it is not attached and its movement is left to
                                // ManagedFXUpdate.
                                if (trFX is TR_MISSILE)
                                {
                                    Transform parentTr = FindTransform(trFX.OwnerEntity.entityGO, trFX.Parent);
                                    if (trFX.UseLocal)
                                    {
                                        // Maps the bone position through the bone's world-to-local
                                        // matrix, adds the offset, and maps the result back with
                                        // local-to-world.
                                        Vector3 vPos = parentTr.worldToLocalMatrix * parentTr.position;
                                        vPos += trFX.Offset;
                                        fx.fxObj.transform.position = parentTr.localToWorldMatrix * vPos;
                                    }
                                    else
                                    {
                                        fx.fxObj.transform.position = parentTr.position + trFX.Offset;
                                    }
                                }
                                else
                                {
                                    // Non-missiles keep the bone as parentTransform, and the
                                    // attach_fx block and each update then re-align the effect to
                                    // it.
                                    fx.parentTransform = FindTransform(trFX.OwnerEntity.entityGO, trFX.Parent);
                                    if (fx.parentTransform)
                                    {
                                        fx.fxObj.transform.rotation = fx.parentTransform.rotation;
                                        fx.fxObj.transform.eulerAngles = Vector3.zero;

                                        fx.fxObj.transform.RotateAroundLocal(fx.fxObj.transform.right, Mathf.Deg2Rad * trFX.Rotation.x);
                                        fx.fxObj.transform.RotateAroundLocal(fx.fxObj.transform.up, Mathf.Deg2Rad * trFX.Rotation.y);
                                        fx.fxObj.transform.RotateAroundLocal(fx.fxObj.transform.forward, Mathf.Deg2Rad * trFX.Rotation.z);

                                        // Stored so that attach_fx and ManagedFXUpdate can
                                        // re-apply the same angles after copying the parent's
                                        // rotation.
                                        fx.Rotation = trFX.Rotation;

                                        fx.fxObj.transform.position = fx.parentTransform.position;
                                        fx.fxObj.transform.localPosition = fx.parentTransform.localPosition + trFX.Offset;
                                    }
                                }
                                // Records particle sizes scaled by the owner root's X scale;
                                // ManagedFXUpdate restores them every frame because bFollowScale
                                // is now set.
                                if (trFX.bFollowScale)
                                {
                                    fx.bFollowScale = trFX.bFollowScale;
                                    FXScaleUpdate(fx, false);
                                }
                                // Attached effects skip the world-space placement below and go
                                // straight to the parent alignment.
                                goto attach_fx;
                            }
                        }
                        //not attach fx
                        if (trFX.UseWorldPosition)
                        {
                            trFX.Pos = trFX.Offset;
                        }
                        else
                        {
                            Vector3 position = Vector3.zero;
                            if (trFX.OwnerEntity != null)
                            {
                                // A target-relative hit position adds a radius-based damage
                                // offset, negated for players; UseTargetOriPos turns this off and
                                // keeps the plain offset.
                                if (trFX.UseTargetPos && !trFX.UseTargetOriPos)
                                {
									if (trFX.OwnerEntity is EntityPlayer)
									{
										position = trFX.Offset + MonsterData.GetDamageOffset(-trFX.OwnerEntity.m_fRadius);
									}
									else
									{
										position = trFX.Offset + MonsterData.GetDamageOffset(trFX.OwnerEntity.m_fRadius);
									}
                                }
                                else
                                {
                                    position = trFX.Offset;
                                }
                                // The offset is applied in the owner's local frame only when the
                                // effect is not target-relative; otherwise it is added in world
                                // space.
                                if (trFX.UseLocal && !trFX.UseTargetPos)
                                {
                                    Vector3 localPosition = trFX.OwnerEntity.entityGO.transform.worldToLocalMatrix * trFX.OwnerEntity.entityGO.transform.position;
                                    localPosition += position;
                                    trFX.Pos = trFX.OwnerEntity.entityGO.transform.localToWorldMatrix * localPosition;
                                }
                                else
                                {
                                    trFX.Pos = trFX.OwnerEntity.entityGO.transform.position + position;
                                }
                            }
                            else
                            {
                                trFX.Pos += position;
                            }
                        }

                        // Pulls the effect camDist units toward the camera. With Pos (0,0,0), the
                        // camera at (0,0,-10) and camDist 2, the effect lands at (0,0,-2).
                        Vector3 newPos = Camera.main.transform.position - trFX.Pos;
                        fx.fxObj.transform.position = trFX.Pos + newPos.normalized * fx.camDist;
                    attach_fx:

                        if (fx.fxObj != null && fx.parentTransform)
                        {
                            // Instantiate appends "(Clone)", so this excludes exactly that
                            // prefab's instances from being re-aligned to the parent.
                            if (fx.fxObj.name != "FX_Arrow_ready(Clone)")
                            {
                                fx.fxObj.transform.rotation = fx.parentTransform.rotation;

                                fx.fxObj.transform.RotateAroundLocal(fx.fxObj.transform.right, Mathf.Deg2Rad * fx.Rotation.x);
                                fx.fxObj.transform.RotateAroundLocal(fx.fxObj.transform.up, Mathf.Deg2Rad * fx.Rotation.y);
                                fx.fxObj.transform.RotateAroundLocal(fx.fxObj.transform.forward, Mathf.Deg2Rad * fx.Rotation.z);

                                Vector3 parentTrPos = fx.parentTransform.worldToLocalMatrix * fx.parentTransform.position;
                                parentTrPos += fx.offset;

                                fx.fxObj.transform.position = fx.parentTransform.localToWorldMatrix * parentTrPos;

                                if (Camera.main != null)
                                {
                                    Vector3 camDir = Camera.main.transform.position - fx.fxObj.transform.position;
                                    fx.fxObj.transform.position = fx.fxObj.transform.position + camDir.normalized * fx.camDist;
                                }
                            }
                        }

                        // Only effects whose object was created are tracked.
                        managedFX.Add(fx);
                    }
                }
            }
        }
    }

	public void DiscardFx()
	{
		// Destroys the objects now; the entries leave managedFX at the end of the next
		// ManagedFXUpdate.
		for (int i = 0; i < managedFX.Count; ++i)
		{
			if (managedFX[i].bDiscard)
			{
				DestoryFX(managedFX[i]);
			}
		}
	}
	
	public void ForceDiscardFx()
	{
		for (int i = 0; i < managedFX.Count; ++i)
		{
			DestoryFX(managedFX[i]);
		}
	}
	
	public void Dispose()
	{
		// Unlike DiscardFx, this destroys the objects and clears the list directly, without going
		// through FXFreeList.
		for (int i = 0; i < managedFX.Count; ++i)
		{
			UnityEngine.Object.Destroy(managedFX[i].fxObj);
		}
		managedFX.Clear();
	}
	
	/// <summary>
	/// 매니지드FX들을 업데이트해준다.
	/// 타입별로 업데이트가 다름
	/// </summary>
	public void ManagedFXUpdate(float speed)
	{
		// speed scales ageing only: with playTime 2 and speed 0.5 a normal effect lasts about 4
		// seconds. Missile movement uses the unscaled delta.
		timeDelta = Time.deltaTime;
		for (int i = 0; i < managedFX.Count; ++i)
		{
			// Entries whose object was destroyed elsewhere are queued for removal and do not age
			// further.
			if (!managedFX[i].fxObj)
			{
				DestoryFX(managedFX[i]);
				continue;
			}
			
			switch (managedFX[i].type)
			{
			case FX_TYPE.Normal:
				{
					if(managedFX[i].bFollowScale){
						FXScaleUpdate(managedFX[i],true);
					}
					
					// Expiry is checked before this frame's time is added, so an effect lives
					// through the frame in which _time first passes playTime.
					if (managedFX[i].playTime < managedFX[i]._time)
					{
						DestoryFX(managedFX[i]);
					}
					else
					{
						// Attached effects copy the bone's rotation and position every frame, then
						// re-apply the stored angles, the offset and the camera pull.
						if (managedFX[i].parentTransform)
						{
							managedFX[i].fxObj.transform.rotation = managedFX[i].parentTransform.rotation;

							managedFX[i].fxObj.transform.RotateAroundLocal(managedFX[i].fxObj.transform.right, Mathf.Deg2Rad * managedFX[i].Rotation.x);
							managedFX[i].fxObj.transform.RotateAroundLocal(managedFX[i].fxObj.transform.up, Mathf.Deg2Rad * managedFX[i].Rotation.y);
							managedFX[i].fxObj.transform.RotateAroundLocal(managedFX[i].fxObj.transform.forward, Mathf.Deg2Rad * managedFX[i].Rotation.z);

							Vector3 parentTrPos = managedFX[i].parentTransform.worldToLocalMatrix * managedFX[i].parentTransform.position;
							parentTrPos += managedFX[i].offset;

							managedFX[i].fxObj.transform.position = managedFX[i].parentTransform.localToWorldMatrix * parentTrPos;

                            if (Camera.main)
                            {
                                Vector3 newPos = Camera.main.transform.position - managedFX[i].fxObj.transform.position;
                                managedFX[i].fxObj.transform.position = managedFX[i].fxObj.transform.position + newPos.normalized * managedFX[i].camDist;
                            }
                        }
					}
					break;
				}
			case FX_TYPE.Missile:
				{
					FX_Missile fx = managedFX[i] as FX_Missile;
					if (fx.targetEntity != null)
					{
						// Aim point is targetPos pushed hit_dist along the owner's forward axis.
						// Each frame the missile moves speed * timeDelta along the normalized
						// direction, so speed 10 with a delta of 0.02 gives 0.2 units.
						Vector3 dir = fx.targetPos + managedFX[i].owner.transform.forward * fx.hit_dist - fx.fxObj.transform.position;
						
						fx.fxObj.transform.position = fx.fxObj.transform.position + fx.speed * dir.normalized * timeDelta;
						// Spins about the world forward axis by rotate_speed * timeDelta.
						fx.fxObj.transform.RotateAround(Vector3.forward, fx.rotate_speed * timeDelta);

						if (!fx.hit_fx_fired)
						{
							
							// Arrival test: the vector from missile to target point, extended by
							// hit_dist along the travel direction, is flattened to the ground
							// plane and checked for not pointing against the target's facing.
							Vector3 backCheckpos = fx.targetPos - fx.fxObj.transform.position +  dir.normalized * fx.hit_dist;
                            backCheckpos.y = 0.0f;
							if (Vector3.Dot(backCheckpos, fx.targetEntity.entityGO.transform.forward) >= 0.0f)
							{
								fx.hit_fx_fired = true;
                                // With nDAMAGE 0 no hit effect spawns; the aim point moves 5 units
                                // behind the target's facing and the missile flies on until the
                                // second test below destroys it.
                                if (fx.targetEntity.m_OwnerFSM.nDAMAGE == 0)
                                {
									fx.targetPos += fx.targetEntity.entityGO.transform.forward*-5.0f;
                                }
                                else
                                {
                                    // The hit effect is owned by the target entity, lasts its
                                    // particle duration (PlayTime -1) and carries the missile's
                                    // shake index.
                                    TR_FXManaged newFx = ScriptableObject.CreateInstance<TR_FXManaged>();
                                    newFx.CamDist = fx.camDist;
                                    newFx.PlayTime = -1;
                                    newFx.folder = fx.hit_folder;
                                    newFx.fxName = fx.hit_fxName;
                                    newFx.Offset = fx.targetOffset;
                                    if(managedFX[i].bUseTargetPos)
                                    {
                                        newFx.Pos = fx.targetEntity.entityGO.transform.position;
                                    }else{
                                        newFx.Pos = managedFX[i].fxObj.transform.position - dir.normalized * fx.hit_dist;
                                    }
                                    newFx.UseLocal = false;
                                    newFx.fFxScale = 1f;
                                    newFx.OwnerEntity = fx.targetEntity;
                                    newFx.UseTargetPos = true;
                                    newFx.CameraShakePram = fx.camera_shake_pram;
                                    FireParticle(newFx);
                                    DestoryFX(managedFX[i]);
                                }

								// The attacker's Event_Script is told about target damage whether
								// or not a hit effect was spawned.
								if (managedFX[i].owner)
								{
									Event_Script script = managedFX[i].owner.GetComponentInChildren<Event_Script>();
									if (script)
									{
										script.PlayTagetDmg(string.Empty);
									}
								}

							}
						}
						else
						{
						
							// After the hit has been handled, the same arrival test destroys the
							// missile.
							Vector3 backCheckpos = fx.targetPos - fx.fxObj.transform.position +  dir.normalized * fx.hit_dist;
                            backCheckpos.y = 0.0f;
							if (Vector3.Dot(backCheckpos, fx.targetEntity.entityGO.transform.forward) >= 0.0f)
							{
								DestoryFX(managedFX[i]);
							}
						}
					}
					else
					{
						DestoryFX(managedFX[i]);
					}
					break;
				}
			}
			// Advanced for every entry, including ones destroyed this frame; those are removed
			// below.
			managedFX[i]._time += timeDelta * speed;
		}

		// Runs once per update call, after the effects have moved.
		CameraShakeUpdate();

		// List.Remove drops only the first match and returns false when it finds none, so an entry
		// queued twice (for example by DiscardFx and then again by the null check) is harmless.
		foreach(FX_Normal fx in FXFreeList)
		{
			bool removed = managedFX.Remove(fx);
		}
		FXFreeList.Clear();
	}

    /// <summary>
    /// Destroys the GameObject at once but defers list removal, so ManagedFXUpdate can call this
    /// mid-iteration without shifting indexes.
    /// </summary>
    public void DestoryFX(FX_Normal fx)
    {
        UnityEngine.Object.DestroyImmediate(fx.fxObj);
        FXFreeList.Add(fx);
    }

    /// <summary>
    /// Acts only when the owner's hierarchy has a transform whose lower-cased name contains
    /// "girl001_root". false records each live particle's size times that transform's X scale; true
    /// writes the recorded sizes back.
    /// </summary>
    public void FXScaleUpdate(FX_Normal fx, bool bScaleInit)
    {
        Transform[] trs = fx.owner.GetComponentsInChildren<Transform>();
        foreach (Transform tr in trs)
        {
            if (tr.name.ToLower().Contains("girl001_root"))
            {
                if (bScaleInit == false)
                {
                    fxScaleList.Clear();
                }

                ParticleSystem[] effectParticleSystems = fx.fxObj.GetComponentsInChildren<ParticleSystem>();

                foreach (ParticleSystem ps in effectParticleSystems)
                {
                    // Only particles alive at this moment are read, resized and written back.
                    ParticleSystem.Particle[] particleArr = new ParticleSystem.Particle[ps.particleCount];
                    int totalParticle = ps.GetParticles(particleArr);

                    for (int i = 0; i < totalParticle; i++)
                    {
                        if (bScaleInit == false)
                        {
                            particleArr[i].size *= tr.localScale.x;
                            fxScaleList[ps.name + i.ToString()] = particleArr[i].size;
                        }
                        else
                        {
                            foreach (KeyValuePair<string, float> key in fxScaleList)
                            {
                                if (key.Key == (ps.name + i.ToString()))
                                {
                                    particleArr[i].size = key.Value;
                                }
                            }
                        }
                    }

                    ps.SetParticles(particleArr, totalParticle);
                }
            }
        }
    }

    public void FXScaleUpdate(FX_Normal fx, float fScale)
    {
        // 0 and 1 both mean "leave unscaled". A scale of 2 doubles start speed, start size and
        // gravity, so a startSize of 0.5 becomes 1.0.
        if ((fScale == 0.0f) || (fScale == 1.0f))
        {
            return;
        }

        ParticleSystem[] effectParticleSystems = fx.fxObj.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem ps in effectParticleSystems)
        {
            ps.startSpeed *= fScale;
            ps.startSize *= fScale;
            ps.gravityModifier *= fScale;
        }
    }

	// 흔들리는 카메라 ON
	public void CameraShake(int cameraShakePram)
	{
		// The rest position is captured only when no shake is running; a new shake during an old
		// one resets intensity and decay but keeps the first rest position.
		if(shake_intensity <= 0){
			originPosition = Camera.mainCamera.transform.position;
		}

		shake_intensity = CameraShakePramArrIntesity[cameraShakePram];
		shake_decay = CameraShakePramArrDecay[cameraShakePram];
	}
	
	// 흔들리는 카메라 OFF ( 카메라 초기화 )
	public void CameraShakeUpdate()
	{
		// Decays per call, not per second, so shake length depends on the frame rate; once
		// intensity reaches zero the camera snaps back to the rest position.
		if ( shake_intensity > 0 )
		{		
			Camera.mainCamera.transform.position = originPosition + UnityEngine.Random.insideUnitSphere * shake_intensity;
			shake_intensity -= shake_decay;
			
			if (shake_intensity <= 0)
				Camera.mainCamera.transform.position = originPosition;
		}
	}
	
	
	/// <summary>
	/// Static, so the shake state is shared by every manager instance.
	/// </summary>
	public static Vector3 originPosition;

	public static float shake_decay;
	public static float shake_intensity;
}
