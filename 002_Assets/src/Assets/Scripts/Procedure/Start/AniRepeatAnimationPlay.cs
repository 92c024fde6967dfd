using UnityEngine;
using System.Collections;

public class AniRepeatAnimationPlay : MonoBehaviour
{
	public delegate void FinishDelegate();
	public enum eChangeState
	{
		eLoad,
		eLoadWait,
		eChange,
		eComplete,
		eDel,
	}

	private EntityPlayer mTarget;
	private string szAnimationName = string.Empty;

	private PMO_CharacterGenerator gen;
	private LoadMorphBundle morph;
	private eChangeState mState;
	private AnimationClip aCompleteAnimtioClip;
	private float mCurTime;

	private bool bLoopAni = true;

	public FinishDelegate OnFinish;
	
	public IEnumerator Init(EntityPlayer target, string szAnimation, bool bLoop = false)
	{
		while(mState == eChangeState.eLoadWait) { yield return null; }
		mState = eChangeState.eLoad;

		StopCoroutine("DestroyAnimationGO");
		mCurTime = 0.0f;
		bLoopAni = bLoop;
	
		mTarget = target;

		aCompleteAnimtioClip = target.gen.character.animation.GetClip(szAnimation);
		if (aCompleteAnimtioClip == null)
		{
			szAnimationName = szAnimation;
			AssetBundleManager.ObjectLoader.LoadObject(szAnimation, new LoadCompleted(funcClipLoadCompleted), null);
		}
		else
		{
			aCompleteAnimtioClip.wrapMode = WrapMode.Loop;

			if (mTarget.gen.character.animation.IsPlaying(szAnimation))
				mTarget.gen.character.animation.Play(szAnimation, PlayMode.StopAll);
			else
				mTarget.gen.character.animation.CrossFade(szAnimation);

			mTarget.PlayMorph(szAnimation);
			szAnimationName = szAnimation;
			((EntityMyself)mTarget).MySelfState = EntityMyself.ControllerState.eventMode;
			yield return new WaitForSeconds(0.5f);
			mState = eChangeState.eChange;
		}
	}

	private void funcClipLoadCompleted(System.Object res, System.Object pram)
	{
		if(mTarget != null)
		{
			if(mTarget.gen != null)
			{
				if(mTarget.gen.character != null)
				{
					aCompleteAnimtioClip = res as AnimationClip;

					if(aCompleteAnimtioClip != null)
					{
						EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(mTarget.nHeight, this.aCompleteAnimtioClip, mTarget.eScaleState, mTarget.nBreastType);

						aCompleteAnimtioClip.wrapMode = WrapMode.Loop;
						mTarget.gen.character.animation.AddClip(this.aCompleteAnimtioClip, szAnimationName);
						mTarget.gen.character.animation.CrossFade(szAnimationName);
						mTarget.PlayMorph(szAnimationName);
						((EntityMyself)mTarget).MySelfState = EntityMyself.ControllerState.eventMode;
					}
				}
			}
		}

		StartCoroutine(DelayStateChange(0.5f));
	}

	private IEnumerator DelayStateChange(float time)
	{
		yield return new WaitForSeconds(time);
		mState = eChangeState.eChange;
	}

	private void Update()
	{
		if (mTarget == null)
			return;

		switch (mState)
		{
			case eChangeState.eChange:
				{
					if(aCompleteAnimtioClip == null)
					{
						mState = eChangeState.eComplete;
						return;
					}

					mCurTime += Time.deltaTime;

					if (mCurTime >= aCompleteAnimtioClip.length && bLoopAni == false)
					{
						mState = eChangeState.eComplete;
					}
				}break;
			case eChangeState.eComplete:
				{
					mState = eChangeState.eDel;

					StartCoroutine("DestroyAnimationGO", 1f);
				}break;
		}
	}

	private IEnumerator DestroyAnimationGO(float time)
	{
		if(OnFinish != null)
		{
			OnFinish();
		}

		((EntityMyself)mTarget).MySelfState = EntityMyself.ControllerState.none;

		yield return new WaitForSeconds(time);
		Destroy(this);
	}

	public void StopAnimation()
	{
		OnFinish = null;
		mState = eChangeState.eComplete;
	}
}
