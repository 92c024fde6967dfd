/*
 * Builds far-off copies of the cube and the local player's character, with shadows off, some
 * shaders swapped and the Ignore Raycast layer set, and plays their body and morph animations. The
 * cube loads asynchronously: CreateCuveGO returns null until the load callback has created it and
 * kept it across scene loads, so callers must ask again later. A player body clip missing from the
 * object is loaded the same way and played in funcClipLoadCompleted. All state is static and
 * shared, including the last clip names and first-play flags.
 */
using UnityEngine;

public class UICharacterMgr  {

	public static GameObject cuveGo;
	private static PMOMemCheck memCheck;
	private static Entity mPlayerEntity = new Entity();
	private static Vector3 mCuveInitPos = new Vector3( 1000.0f, 0.0f, 1000.0f );
	private static Vector3 mPlayerInitPos = new Vector3( 1100.0f, 0.0f, 1100.0f );
	public static string szCubeIdleAnimation = "Nact_Cuve_Basic";
	/// <summary>
	/// Set as soon as the cube load is requested, so later calls don't queue a second load even
	/// while cuveGo is still null.
	/// </summary>
	static bool bCuveReady = false;
	public static string szCurAnimation = string.Empty;
	public static string szCurCuveAnimation = string.Empty;
	public static bool bCuveFirstPlay = false;
	public static bool bFirstPlay = false;
	public static GameObject CreateCuveGO()
	{
		if( cuveGo == null && !bCuveReady )
		{	
			memCheck = new PMOMemCheck("CreateCuveGO");
			memCheck.Reset();
            AssetBundleManager.ObjectLoader.LoadObject("Cuve", funcCuveLoadCompleted, null);
			bCuveReady = true;
			memCheck.Check("CreateCuveGO");
		}
		
		return cuveGo;
	}
	
	/// <summary>
	/// Runs when the loader delivers the cube asset, and the new instance becomes the shared cuveGo
	/// that CreateCuveGO hands out.
	/// </summary>
	private static void funcCuveLoadCompleted(object res, object param)
	{
		if (res == null) return;

        cuveGo = Object.Instantiate(res as Object) as GameObject;
        cuveGo.transform.position = mCuveInitPos;
		cuveGo.transform.eulerAngles = Vector3.zero;
		NGUITools.SetLayer(cuveGo, LayerMask.NameToLayer("Ignore Raycast"));
		SkinnedMeshRenderer[] smrs = cuveGo.GetComponentsInChildren<SkinnedMeshRenderer>();
		ChangeShader( smrs ); 
		bool ret = cuveGo.animation.Play(szCubeIdleAnimation);
		PlayMorph(cuveGo, szCubeIdleAnimation, 10000);
		Object.DontDestroyOnLoad(cuveGo);

	}

	public static GameObject CreatePlayerGO()
	{	
		GameObject go = null;
		EntityMyself mySelfEntity = EntityMgr.Instance.GetEntityMySelf();
		if( mySelfEntity != null)
		{
			// The bool cast is false when the character object is null or destroyed, and in that
			// case null is returned.
			if(mySelfEntity.gen != null && (bool)mySelfEntity.gen.character)
			{
				// In GameSchedule the real entity is set to maximum height before cloning, so the
				// copy inherits that height, and funcClipLoadCompleted scales clips to match.
				if(Managers.Procedure.CurrentStateType == typeof(GameSchedule))
				{
					EntityMgr.Instance.SetEntityHeight(mySelfEntity.entityGO, CharacterScale.MaxHeight, mySelfEntity.eScaleState, mySelfEntity.nBreastType );
				}
				// Each call makes a new copy and points the shared mPlayerEntity at it.
				go = Object.Instantiate(mySelfEntity.gen.character) as GameObject;
				mPlayerEntity.entityGO = go;
				Event_Script p_script = go.GetComponent<Event_Script>();
				p_script.OwnerEntity = mPlayerEntity;
				go.transform.position = mPlayerInitPos;
				go.transform.eulerAngles = Vector3.zero;
				NGUITools.SetLayer(go, LayerMask.NameToLayer("Ignore Raycast"));
				SkinnedMeshRenderer[] smrs = go.GetComponentsInChildren<SkinnedMeshRenderer>();
				ChangeShader( smrs );
				MeshRenderer[] smrss = go.GetComponentsInChildren<MeshRenderer>();
				ChangeShader( smrss );
				RemoveChildSlot( go );

                PlayAnimation(go, CharacterCommon.szPlayerIdleAnimation, (int)GlobalVars.eTALKER.PLAYER);
                PlayMorph(go, CharacterCommon.szPlayerIdleAnimation, (int)GlobalVars.eTALKER.PLAYER);
			}
		}
		return go;
	}

	static void RemoveChildSlot( GameObject character )
	{
		// Object.Destroy is deferred to the end of the frame, and destroying a node also removes
		// everything under it.
		Transform[] tms = character.GetComponentsInChildren<Transform>();
		foreach(Transform tm in tms )
		{
			if( tm.name == "W_R_Hand" || tm.name == "W_L_Hand" )
				Object.Destroy(tm.gameObject);
		}
	}
	
	public static void ChangeShader(Renderer[] smrs)
	{
		foreach( Renderer smr in smrs )
		{
			smr.castShadows = false;
			smr.receiveShadows = false;
			// Renderer.materials returns per-renderer instances, so these edits don't change the
			// shared materials that other objects use.
			foreach( Material m in smr.materials )
			{
				m.SetFloat("_RimIntesity", 0 );
				// Contains is case-sensitive, so only shader names with lowercase "basic" are
				// swapped, and the shader is loaded again for each match.
				if( m.shader.name.Contains("basic") )
					m.shader = Resources.Load("Common/Shaders/Character/RenderTextureShader/PMO_toon_2pass_r") as Shader;								
			}
		}
	}

    public static void PlayMorph(GameObject go, string szAnim, int talker)
    {
        // + 모프 애니메이션.
        foreach (GameTableStruct.ANIMATION_TABLE table_data in Managers.table.m_tbl_Animation.Values)
        {
            // Only names found in the animation table get a morph, and the match ignores case;
            // with no match, nothing happens.
            if (table_data.szName.ToLower() == szAnim.ToLower())
            {

                LoadMorphBundle mb = go.GetComponent<LoadMorphBundle>();

                if (mb == null)
                {
                    mb = go.AddComponent<LoadMorphBundle>();
                }

                if ( !mb.bInitMorph )
                {
                    mb.Setup(go);
                }

                // The table was matched on the given name, but for the player the name passed to
                // AddMorph is the one GetMorphName returns.
                if (talker == (int)GlobalVars.eTALKER.PLAYER)
                {
                    EntityMyself entityMyself = EntityMgr.Instance.GetEntityMySelf();
                    if (entityMyself != null)
                    {
                        szAnim = entityMyself.GetMorphName(szAnim);
                    }
                }

                mb.AddMorph(szAnim);
                break;
            }
        }
    }

	public static void PlayAnimation(GameObject go, string szAnim, int talker)
	{
		if( go == null || go.animation == null )
            return;

		// + 바디 애니메이션.
		if( talker == (int)GlobalVars.eTALKER.PLAYER )
		{
			go.SendMessage("OnAnimationChanged", SendMessageOptions.DontRequireReceiver);
			AnimationClip clip = go.animation.GetClip( szAnim ); 

			// A clip not yet on the object is requested with the object as the callback parameter,
			// and playback then happens in funcClipLoadCompleted.
			if(clip == null)
			{
                AssetBundleManager.ObjectLoader.LoadObject(szAnim, funcClipLoadCompleted, go);
			}
			else
			{
				bFirstPlay = true;
				szCurAnimation = szAnim;
				
				// Only the basic idle clip loops; other clips play once and hold their last frame.
				if(szAnim == "Gact_Bas_Basic")
					go.animation[szAnim].wrapMode = WrapMode.Loop;
				else 
					go.animation[szAnim].wrapMode = WrapMode.ClampForever;
				
				go.animation.CrossFade(szAnim);

				PlayMorph(go, szAnim, talker);
			}
		}
		// + 큐브전용 애니메이션.
		else
		{			
			// The cube path never loads clips, so a missing clip simply returns without playing
			// anything.
			AnimationClip clip = go.animation.GetClip( szAnim );
			if(clip == null)
				return;
				
			bCuveFirstPlay = true;
			szCurCuveAnimation = szAnim;
			
			if(szAnim == "Nact_Cuve_Basic")
				go.animation[szAnim].wrapMode = WrapMode.Loop;
			else 
				go.animation[szAnim].wrapMode = WrapMode.ClampForever;
			go.animation.CrossFade(szAnim);
			PlayMorph(go, szAnim, talker);
		}

	}

    static void funcClipLoadCompleted(object res, object param)
    {
        AnimationClip clip = res as AnimationClip;
		// Results that aren't an AnimationClip, or a parameter that isn't a GameObject with an
		// Animation, are ignored.
		if(clip != null)
		{
			GameObject go = param as GameObject;
			if( go != null )
			{
				if( go.animation != null )
				{
					AnimationClip rClip = go.animation.GetClip( clip.name );

					// The clip is bone-scaled and added only if the object has no clip of that
					// name yet; either way, it is played below.
					if( rClip == null )
					{		
                        EntityMyself entityMyself = EntityMgr.Instance.GetEntityMySelf();
                        if (Managers.Procedure.CurrentStateType == typeof(GameSchedule))
                        {
                            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(CharacterScale.MaxHeight, clip, entityMyself.eScaleState, entityMyself.nBreastType);
                        }
                        else
                        {
                            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(entityMyself.nHeight, clip, entityMyself.eScaleState, entityMyself.nBreastType);
                        }
                        
						go.animation.AddClip( clip , clip.name );
						if(clip.name == "Gact_Bas_Basic")
							go.animation[clip.name].wrapMode = WrapMode.Loop;
						else 
							go.animation[clip.name].wrapMode = WrapMode.ClampForever;
					}
					
					bFirstPlay = true;
					szCurAnimation = clip.name;
					
					go.animation.CrossFade( clip.name );
					// Always passed as the player, since only the player path loads clips.
					PlayMorph(go, clip.name, (int)GlobalVars.eTALKER.PLAYER);
				}
			}
		}
    }
}
