/*
 * Plays a turning sequence on a character, which is either the local player entity or a preview
 * model GameObject. It uses six clips read from animation table rows 64 to 69: a start, a looping
 * hold and a return clip for each of two rotation directions. An Init overload collects the clips
 * and loads any that the character's Animation lacks, and SetRotation picks the direction, storing
 * it while clips are still loading. Update then steps a state machine: ForceUpdate plays start
 * then hold until release, AutoUpdate waits out the return clip, and the completion step fades to
 * idle and removes this component. OnGUI supplies the release signal.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotationAnimationPlay : MonoBehaviour
{
    /// <summary>
    /// Sub-state for eAuto; AutoUpdate acts only on eReturn and does nothing in eStand.
    /// </summary>
    public enum eAutoState
    {
        eStand,
        eReturn,
    }

    /// <summary>
    /// Clips in table row order. Positions 0, 1 and 2 are start, hold and return for eLeftRight,
    /// and 3, 4 and 5 are the same for the other direction. These positions line up with the rows
    /// only when all six rows exist, and with fewer than six entries the indexed lookups throw.
    /// </summary>
    private List<RotAnimInfo> animationInfo = new List<RotAnimInfo>();

    /// <summary>
    /// Set by the player Init overload and used when bModelPreview is false; mTargetObject and gen
    /// serve the preview path instead.
    /// </summary>
    private EntityPlayer mTarget;
    private GameObject mTargetObject;

    private PMO_CharacterGenerator gen;

    private LoadMorphBundle morph;

    /// <summary>
    /// Main state: eLoad until clips are ready, eForce while the player drives the turn, and eAuto
    /// while the return clip plays. It is eCompleteAll for one frame to fade back to idle, then
    /// eDel, where Update does nothing until the component is gone.
    /// </summary>
    public enum eChangeState
    {
        eLoad,
        eForce,
        eAuto,
        eCompleteAll,
        eDel,
    }

    eChangeState mState = eChangeState.eLoad;

    float mCurTime = 0;
    /// <summary>
    /// Chooses which target Update and PlayAnimation use, so it must match the Init overload
    /// called; the GameObject overload does not set it.
    /// </summary>
    public bool bModelPreview = false;

    eAutoState autoState = eAutoState.eStand;

    /// <summary>
    /// Player path: the target must be an EntityMyself or the cast throws. Its controller stays in
    /// eventMode until DestroyAnimationGO sets it back to none.
    /// </summary>
    public void Init(EntityPlayer target)
    {
        mCurTime = 0;
        mTarget = target;
        InitAnimation();

        ((EntityMyself)mTarget).MySelfState = EntityMyself.ControllerState.eventMode;
    }

    /// <summary>
    /// Preview path: the GameObject needs a PMO_CharacterGenerator with a character, because
    /// InitAnimation reads gen.character straight away.
    /// </summary>
    public void Init(GameObject target, int height, int weight, int breast)
    {
        mCurTime = 0;
        mTargetObject = target;

        gen = mTargetObject.GetComponent<PMO_CharacterGenerator>();

        InitAnimation(height, weight, breast);
    }

    /// <summary>
    /// Resets the clip timer and records info and its AnimationClip as curRotInfo, so ForceUpdate
    /// and AutoUpdate can time it by clip length. It also sets the wrap mode on every play: start
    /// and return clips (0, 3, 2, 5) clamp on their last frame, and hold clips loop. Blending
    /// cross-fades over 0.1 seconds. If the target or its character is missing, it returns without
    /// touching curRotInfo.
    /// </summary>
    void PlayAnimation(RotAnimInfo info, bool bBlend)
    {
        mCurTime = 0;

        if (bModelPreview == true)
        {
            if (mTargetObject == null) return;

            if (gen == null) return;

            if (gen.character == null) return;

            curRotInfo = info;

            if (info == animationInfo[2] || info == animationInfo[5] || info == animationInfo[0] || info == animationInfo[3])
            {
                AnimationClip pClip;

                pClip = gen.character.animation.GetClip(info.szName);

                pClip.wrapMode = WrapMode.ClampForever;
                curRotInfo.aClip = pClip;
            }
            else
            {
                AnimationClip pClip;

                pClip = gen.character.animation.GetClip(info.szName);

                pClip.wrapMode = WrapMode.Loop;

                curRotInfo.aClip = pClip;
            }



            if (bBlend == true)
                gen.character.animation.CrossFade(info.szName, 0.1f);
            else
                gen.character.animation.Play(info.szName);
        }
        else
        {
            if (mTarget == null) return;

            if (mTarget.gen == null) return;

            if (mTarget.gen.character == null) return;

            curRotInfo = info;

            if (info == animationInfo[2] || info == animationInfo[5] || info == animationInfo[0] || info == animationInfo[3])
            {
                AnimationClip pClip;

                pClip = mTarget.gen.character.animation.GetClip(info.szName);

                pClip.wrapMode = WrapMode.ClampForever;
                curRotInfo.aClip = pClip;
            }
            else
            {
                AnimationClip pClip;

                pClip = mTarget.gen.character.animation.GetClip(info.szName);

                pClip.wrapMode = WrapMode.Loop;

                curRotInfo.aClip = pClip;
            }



            if (bBlend == true)
                mTarget.gen.character.animation.CrossFade(info.szName, 0.1f);
            else
                mTarget.gen.character.animation.Play(info.szName);
        }
    }



    /// <summary>
    /// Each missing clip is queued with its table row number as the callback parameter. Each row's
    /// entry is added to animationInfo whether or not its clip was already present. The state moves
    /// to eForce here only when the loader has nothing pending; otherwise a load callback does it.
    /// </summary>
    void InitAnimation()
    {
        GameTableStruct.ANIMATION_TABLE animTable;
        for (int idx = 64; idx < 70; idx++)
        {
            if (Managers.table.m_tbl_Animation.TryGetValue(idx, out animTable) == true)
            {
                RotAnimInfo info = new RotAnimInfo(animTable.szName);

                AnimationClip pClip;
                pClip = mTarget.gen.character.animation.GetClip(animTable.szName);
                if (pClip == null)
                {
                    AssetBundleManager.ObjectLoader.LoadObject(animTable.szName, new LoadCompleted(funcClipLoadCompleted), idx);
                }

                animationInfo.Add(info);
            }
        }

        if (AssetBundleManager.ObjectLoader.IsLoadCompleted())
        {
            mState = eChangeState.eForce;
        }
    }

    /// <summary>
    /// Rows 65 and 68 are the hold clips and loop, and the rest clamp. Each clip is bone-scaled for
    /// the player's height, scale state and breast type, then added under its own name, which has
    /// to match the table name for the GetClip lookups to find it.
    /// </summary>
    void funcClipLoadCompleted(object res, object pram)
    {
        int type = (int)pram;

        AnimationClip pClip = res as AnimationClip;

        if (pClip != null)
        {
            if (type == 65 || type == 68)
            {
                pClip.wrapMode = WrapMode.Loop;
            }
            else
            {
                pClip.wrapMode = WrapMode.ClampForever;
            }
            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(mTarget.nHeight, pClip, mTarget.eScaleState, mTarget.nBreastType);
            mTarget.gen.character.animation.AddClip(pClip, pClip.name);

            if (AssetBundleManager.ObjectLoader.IsLoadCompleted())
            {
                mState = eChangeState.eForce;
            }
        }
    }

    /// <summary>
    /// A single OneTimeAnimationInfo is shared by every load request from this call. It carries the
    /// body values so the callback can scale clips without a player entity.
    /// </summary>
    void InitAnimation(int height, int weight, int breast)
    {
        OneTimeAnimationInfo aniInfo = new OneTimeAnimationInfo();
        if (aniInfo != null)
        {
            aniInfo.height = height;
            aniInfo.weight = weight;
            aniInfo.breast = breast;
            aniInfo.scale = EntityPlayer.GetEntityScaleState(height, weight);
        }

        GameTableStruct.ANIMATION_TABLE animTable;
        for (int idx = 64; idx < 70; idx++)
        {
            if (Managers.table.m_tbl_Animation.TryGetValue(idx, out animTable) == true)
            {
                RotAnimInfo info = new RotAnimInfo(animTable.szName);

                AnimationClip pClip;
                pClip = gen.character.animation.GetClip(animTable.szName);
                if (pClip == null)
                {
                    AssetBundleManager.ObjectLoader.LoadObject(animTable.szName, new LoadCompleted(funcClipLoadCompletedGO), aniInfo);
                }

                animationInfo.Add(info);
            }
        }

        if (AssetBundleManager.ObjectLoader.IsLoadCompleted())
        {
            mState = eChangeState.eForce;
        }
    }

    /// <summary>
    /// Sets no wrap mode, unlike the player callback; PlayAnimation sets it when each clip is
    /// played.
    /// </summary>
    void funcClipLoadCompletedGO(object res, object pram)
    {
        OneTimeAnimationInfo aniInfo = pram as OneTimeAnimationInfo;

        AnimationClip pClip = res as AnimationClip;

        if (pClip != null && aniInfo != null)
        {
            EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(aniInfo.height, pClip, aniInfo.scale, aniInfo.breast);
            gen.character.animation.AddClip(pClip, pClip.name);

            if (AssetBundleManager.ObjectLoader.IsLoadCompleted())
            {
                mState = eChangeState.eForce;
            }
        }
    }

    /// <summary>
    /// Waits until the target for the current mode is set; eLoad and eDel have no case, so nothing
    /// happens in them.
    /// </summary>
    void Update()
    {
        if (bModelPreview == true)
        {
            if (mTargetObject == null) return;
        }
        else
        {
            if (mTarget == null) return;
        }

        switch (mState)
        {
            case eChangeState.eAuto: AutoUpdate(); break;
            case eChangeState.eForce: ForceUpdate(); break;
            case eChangeState.eCompleteAll:

                // Switching to eDel first makes this branch run once. The component is removed 0.4
                // seconds later, just after the 0.35-second fade to idle ends.
                if (bModelPreview == true)
                {
                    mState = eChangeState.eDel;
                    gen.character.animation.CrossFade(CharacterCommon.szPlayerIdleAnimation, 0.35f);
                  
                    
                    Invoke("DestroyGO", 0.4f);
                }
                else
                {
                    mState = eChangeState.eDel;
                    // Falls back to the shared idle animation when the player's own idle clip is
                    // not on its Animation.
                    string szAnimation = mTarget.GetIdleAnimation();
                    AnimationClip pClip = mTarget.gen.character.animation.GetClip(szAnimation);
                    if (pClip == null)
                    {
                        szAnimation = CharacterCommon.szPlayerIdleAnimation;
                    }

                    mTarget.gen.character.animation.CrossFade(szAnimation, 0.35f);
                    Invoke("DestroyAnimationGO", 0.4f);
                }


                break;
        }
    }

    /// <summary>
    /// Counts through the return clip's length, then hands over to eCompleteAll.
    /// </summary>
    void AutoUpdate()
    {
        if (curRotInfo == null) return;

        switch (autoState)
        {
            case eAutoState.eReturn:

                mCurTime += Time.deltaTime;
                if (mCurTime >= curRotInfo.aClip.length)
                {
                    mCurTime = 0;
                    mState = eChangeState.eCompleteAll;
                }

                break;
        }
    }

    /// <summary>
    /// Reads through mTarget, so it only works on the player path.
    /// </summary>
    Animation ANIMATION
    {
        get
        {
            return mTarget.gen.character.animation;
        }
    }

    
    /// <summary>
    /// Direction from the last SetRotation call; ForceUpdate branches on it.
    /// </summary>
    RotationState eCurrRotationState;

    RotAnimInfo curRotInfo = null;
    /// <summary>
    /// Set by OnGUI and cleared by each SetRotation; the hold clip keeps looping until it turns
    /// true.
    /// </summary>
    bool bMouseUp = false;
    public enum eForceState
    {
        eStart,
        eStand,
    }

    eForceState forceState;

    RotationState? loadingRotation;     // 동작을 읽는 동안 들어온 회전: 다 읽으면 돈다

    /// <summary>
    /// During eLoad it only stores the latest direction for ForceUpdate to replay. Otherwise it
    /// forces eForce, which can cut short a return playing in eAuto. It starts that direction's
    /// start clip unless the start or hold clip is already current, so repeated calls while held do
    /// not restart it. Every call also re-arms the release timeout.
    /// </summary>
    public void SetRotation(RotationState dir)
    {
        if (mState == eChangeState.eLoad)
        {
            loadingRotation = dir;
            return;
        }

        mState = eChangeState.eForce;

        if (dir == RotationState.eLeftRight)
        {
            if (curRotInfo != animationInfo[0] && curRotInfo != animationInfo[1])
            {
                mCurTime = 0;
                PlayAnimation(animationInfo[0], true);
                forceState = eForceState.eStart;
            }

        }
        else
        {
            if (curRotInfo != animationInfo[3])
            {
                if (curRotInfo != animationInfo[4])
                {
                    mCurTime = 0;
                    PlayAnimation(animationInfo[3], true);
                    forceState = eForceState.eStart;
                }
            }

        }
        bMouseUp = false;
        fClearTime = 1;
        eCurrRotationState = dir;
    }

    float fClearTime = 1;

    /// <summary>
    /// A mouseUp event sets bMouseUp directly. Otherwise fClearTime drops by fixedDeltaTime on each
    /// OnGUI call; at zero the press counts as released if no touches remain, and the countdown
    /// restarts. With a fixedDeltaTime of 0.02 that is about 50 OnGUI calls, and OnGUI can run
    /// several times per frame.
    /// </summary>
    void OnGUI()
    {
        if (Event.current.type == EventType.mouseUp)
        {
            bMouseUp = true;
        }

        

        if (bMouseUp == false)
        {
            if (fClearTime <= 0.0f)
            {
                if (Input.touchCount == 0)
                {
                    bMouseUp = true;
                }
                fClearTime = 1;
            }
            else
            {
                fClearTime -= Time.fixedDeltaTime;
            }
        }
    }

    /// <summary>
    /// Replays a direction stored during loading. curRotInfo is still null at that point, so this
    /// runs only once if the play succeeds.
    /// </summary>
    void ForceUpdate()
    {
        if (curRotInfo == null && loadingRotation.HasValue) SetRotation(loadingRotation.Value);
        if (curRotInfo == null) return;

        if (eCurrRotationState == RotationState.eLeftRight)
        {
            switch (forceState)
            {
                case eForceState.eStart:
                    // The start clip clamps, so once its length has passed the looping hold clip
                    // takes over.
                    mCurTime += Time.deltaTime;

                    if (mCurTime >= curRotInfo.aClip.length)
                    {
                        mCurTime = 0;
                        forceState = eForceState.eStand;

                        PlayAnimation(animationInfo[1], true);
                    }

                    break;

                case eForceState.eStand:

                    if (bMouseUp == true)
                    {
                        mCurTime += Time.deltaTime;
                        // mCurTime was reset to 0 when the hold clip began and grows only after
                        // release. So this test passes on the first frame after release, unless
                        // that frame's delta exceeds the clip length, and the return clip starts
                        // at once.
                        if (mCurTime <= curRotInfo.aClip.length)
                        {
                  
                            mCurTime = 0;
                            mState = eChangeState.eAuto;
                            autoState = eAutoState.eReturn;
                            
                            PlayAnimation(animationInfo[2], true);
                        }
                    }

                    break;

            }
        }
        else
        {
            // Same sequence for the other direction, using clips 3, 4 and 5.
            switch (forceState)
            {
                case eForceState.eStart:
                    mCurTime += Time.deltaTime;

                    if (mCurTime >= curRotInfo.aClip.length)
                    {
                        mCurTime = 0;
                        forceState = eForceState.eStand;

                        PlayAnimation(animationInfo[4], true);
                    }

                    break;

                case eForceState.eStand:

                    if (bMouseUp == true)
                    {
    
                        mCurTime += Time.deltaTime;
                        if (mCurTime <= curRotInfo.aClip.length)
                        {
              
                            mCurTime = 0;
                            mState = eChangeState.eAuto;
                            autoState = eAutoState.eReturn;
                            PlayAnimation(animationInfo[5], true);
                        }
                    }

                    break;

            }
        }
    }




    /// <summary>
    /// Invoked by name from Update, so renaming it breaks that call. It gives control back to the
    /// player and removes only this component, not the GameObject.
    /// </summary>
    public void DestroyAnimationGO()
    {
        ((EntityMyself)mTarget).MySelfState = EntityMyself.ControllerState.none;
        Destroy(this);
    }

    /// <summary>
    /// Preview counterpart, also invoked by name; it removes only this component.
    /// </summary>
    public void DestroyGO()
    {
        Destroy(this);
    }
}
