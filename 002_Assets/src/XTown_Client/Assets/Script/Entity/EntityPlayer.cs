/*
 * Represents another user's daughter. EntityCharBuild copies the server UserIn into fields and
 * creates an empty root with a gravity-free Rigidbody and a capsule collider. It then hands
 * appearance assembly to a PMO_CharacterGenerator component, which calls OnShapeLoaded when the
 * model is ready. Animations play on the generator's child model; a clip not yet on it is loaded
 * by name, added, and replayed from the load callback. MoveTick moves the character in a straight
 * line on the ground plane toward m_vTargetPos, switching between the run and idle clips.
 */
using UnityEngine;

// 다른 유저의 딸 캐릭터 (내 캐릭터는 EntityMyself)
public class EntityPlayer : Entity
{
	public UserIn m_userinfo = new UserIn();
	public PMO_CharacterGenerator gen;

	public int nHeight;
	public int nWeight;
	public int nBreastType;
	public int nHipType;
	public byte byFaceType;
	public CharacterScale.SCALE_STATE eScaleState = CharacterScale.SCALE_STATE.eNormal;

	public bool m_bAgeUpDirty;
	public int m_nLastHeight;
	public int m_nLastWeight;
	public bool bSaveStatusUpdate;

	protected string m_szIdleAnimation = CharacterCommon.szPlayerIdleAnimation;
	protected const float ARRIVE_EPSILON = 0.05f;

	// 키(0.01cm)와 몸무게(g)의 BMI 로 체형을 정한다.
	public static CharacterScale.SCALE_STATE GetEntityScaleState(int nHeight, int nWeight)
	{
		if (nHeight <= 0)
			return CharacterScale.SCALE_STATE.eNormal;

		// Height is in units of 0.0001 m and weight in grams. 16000 and 40000 give 1.6 m and 40
		// kg, a BMI of 40 / 2.56 = 15.6, so eThin; 60000 g gives 23.4, so eFat.
		float fMeter = nHeight * 0.0001f;
		float fBMI = nWeight * 0.001f / (fMeter * fMeter);
		if (fBMI < 16.0f)
			return CharacterScale.SCALE_STATE.eThin;
		if (fBMI > 23.0f)
			return CharacterScale.SCALE_STATE.eFat;
		return CharacterScale.SCALE_STATE.eNormal;
	}

	public override bool EntityCharBuild(UserIn userinfo)
	{
		m_userinfo = userinfo;
		m_dwSocketID = userinfo.sid;
		m_ucid = userinfo.ucid;
		m_strName = userinfo.strDaughter;
		m_vPos = new Vector3(userinfo.fromX, userinfo.fromY, userinfo.fromZ);
		m_vTargetPos = new Vector3(userinfo.toX, userinfo.toY, userinfo.toZ);
		// A speed of zero or less from the server falls back to the default run speed.
		if (userinfo.fSpeed > 0.0f)
			m_fSpeed = userinfo.fSpeed;
		else
			m_fSpeed = m_fRunSpeed;

		nHeight = userinfo.dwHeight;
		nWeight = userinfo.dwWeight;
		nBreastType = userinfo.dwBreastType;
		nHipType = userinfo.dwHipType;
		byFaceType = (byte)userinfo.nFaceType;
		eScaleState = GetEntityScaleState(nHeight, nWeight);

		entityGO = new GameObject(m_strName);
		entityGO.transform.position = m_vPos;
		Rigidbody body = target = entityGO.AddComponent<Rigidbody>();
		body.useGravity = false;
		m_Collider = entityGO.AddComponent<CapsuleCollider>();
		m_Collider.height = m_fHeight;
		m_Collider.radius = m_fRadius;
		m_Collider.center = new Vector3(0, m_fHeight * 0.5f, 0);

		gen = entityGO.AddComponent<PMO_CharacterGenerator>();
		gen.Init(this, userinfo);

		// This only picks the idle clip; it is played in OnShapeLoaded, because ActionChange
		// returns early while no model exists.
		SetCharacterState();
		return true;
	}

	// 모델 조립이 끝났을 때 (PMO_CharacterGenerator 가 부른다)
	public virtual void OnShapeLoaded()
	{
		IsShapeLoad = true;
		EntityMgr.Instance.SetEntityHeight(this);
		ShadowSetting();
		OnCharacterStateChanged();
	}

	#region 상태 (병, 불량, 연애, 스트레스)
	protected virtual bool IsSick() { return m_userinfo.bySick != 0; }
	protected virtual bool IsBad() { return m_userinfo.byBad != 0; }
	protected virtual bool IsLove() { return m_userinfo.byLove != 0; }
	protected virtual int GetStress() { return m_userinfo.sStress; }

	public void SetCharacterState()
	{
		// The checks run in priority order: sickness, then bad, then love, then stress. Stress of
		// 80 or more uses the first stress clip, 50 to 79 the second, and anything below 50 the
		// plain idle.
		if (IsSick())
			m_szIdleAnimation = CharacterCommon.szPlayerSickAnimation;
		else if (IsBad())
			m_szIdleAnimation = CharacterCommon.szPlayerBadAnimation;
		else if (IsLove())
			m_szIdleAnimation = CharacterCommon.szPlayerLoveAnimation;
		else if (GetStress() >= 80)
			m_szIdleAnimation = CharacterCommon.szPlayerStressAnimation1;
		else if (GetStress() >= 50)
			m_szIdleAnimation = CharacterCommon.szPlayerStressAnimation2;
		else
			m_szIdleAnimation = CharacterCommon.szPlayerIdleAnimation;
	}

	public string GetIdleAnimation()
	{
		return m_szIdleAnimation;
	}

	public void OnCharacterStateChanged()
	{
		// While running, the new idle clip is only stored; StopMove plays it on arrival.
		if (!m_bRun)
			ActionChange(m_szIdleAnimation, WrapMode.Loop);
	}
	#endregion

	#region Animation
	public override void ActionChange(string szActionName, bool bBlend, float fFadeTime)
	{
		ActionChange(szActionName, bBlend, fFadeTime, WrapMode.Default);
	}

	public override void ActionChange(string szActionName, bool bBlend, float fFadeTime, WrapMode wrapmode)
	{
		if (gen == null || gen.character == null || gen.character.animation == null)
			return;

		Animation anim = gen.character.animation;
		if (anim.GetClip(szActionName) == null)
		{
			// When the clip is missing, it is loaded by name and the method returns.
			// funcClipLoadCompleted adds the clip and calls back with a 0.3 s blend, with the wrap
			// mode passed through the load parameter.
			AssetBundleManager.ObjectLoader.LoadObject(szActionName, funcClipLoadCompleted, wrapmode);
			return;
		}

		gen.character.SendMessage("OnAnimationChanged", SendMessageOptions.DontRequireReceiver);
		// Default leaves the clip's own wrap mode in place.
		if (wrapmode != WrapMode.Default)
			anim[szActionName].wrapMode = wrapmode;
		if (bBlend)
			anim.CrossFade(szActionName, fFadeTime);
		else
			anim.Play(szActionName);
		PlayMorph(szActionName);
	}

	void funcClipLoadCompleted(System.Object res, System.Object param)
	{
		AnimationClip clip = res as AnimationClip;
		// A clip already on the model is ignored, so two requests for the same name made before
		// the first load ends add it only once.
		if (clip == null || gen == null || gen.character == null || gen.character.animation.GetClip(clip.name) != null)
			return;

		// The clip goes to the bone scaler with this character's height, scale state and breast
		// type before it is added.
		EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(nHeight, clip, eScaleState, nBreastType);
		gen.character.animation.AddClip(clip, clip.name);
		ActionChange(clip.name, true, 0.3f, (WrapMode)param);
	}

	public override void PlayAnimation(string aniName, bool bBlend, WrapMode wrapmode, bool bMorph)
	{
		ActionChange(aniName, bBlend, 0.3f, wrapmode);
	}

	public override void StopAnimation()
	{
		if (gen != null && gen.character != null && gen.character.animation != null)
			gen.character.animation.Stop();
	}

	// 얼굴형 1(동그란 얼굴)은 _Face001 모프를 쓴다.
	public string GetMorphName(string szAnim)
	{
		return byFaceType == 1 ? szAnim + "_Face001" : szAnim;
	}

	public void PlayMorph(string szAnim)
	{
		if (gen == null || gen.character == null)
			return;

		LoadMorphBundle mb = gen.GetComponent<LoadMorphBundle>();
		if (mb == null)
			return;
		if (!mb.bInitMorph)
			mb.Setup(gen.character);
		mb.AddMorph(GetMorphName(szAnim));
	}
	#endregion

	#region 이동
	public override void MoveToPos(Vector3 vDest)
	{
		m_vTargetPos = vDest;
		m_bRun = true;
		RotateTo(vDest, false);
		ActionChange(CharacterCommon.szPlayerRunAnimation, WrapMode.Loop);
	}

	public void StopMove()
	{
		m_vTargetPos = m_vPos;
		if (m_bRun)
		{
			m_bRun = false;
			ActionChange(m_szIdleAnimation, WrapMode.Loop);
		}
	}

	public override void MoveTick()
	{
		if (!m_bRun || entityGO == null)
			return;

		Vector3 move = m_vTargetPos - m_vPos;
		move.y = 0.0f;
		float fStep = m_fSpeed * Time.deltaTime;
		// The character arrives when the remaining flat distance is within one frame's step or
		// 0.05. At speed 5 and 0.02 s the step is 0.1, so any gap up to 0.1 snaps to the target x
		// and z at the current height instead of overshooting.
		if (move.magnitude <= Mathf.Max(fStep, ARRIVE_EPSILON))
		{
			m_vPos = new Vector3(m_vTargetPos.x, m_vPos.y, m_vTargetPos.z);
			entityGO.transform.position = m_vPos;
			StopMove();
			OnArrived();
			return;
		}

		m_vPos += move.normalized * fStep;
		entityGO.transform.position = m_vPos;
	}

	protected virtual void OnArrived() { }

	public override void Tick()
	{
		if (entityGO == null)
			return;

		// While idle, the position follows the transform so moves made elsewhere are picked up;
		// while running, MoveTick owns the position.
		if (!m_bRun)
			m_vPos = entityGO.transform.position;

		// 목표 방향으로 천천히 회전
		m_fYaw2D = Mathf.Lerp(m_fYaw2D, m_fYawToReach, Mathf.Clamp01(Time.deltaTime * 10.0f));
		// The eased yaw is in radians. It is converted to degrees and written to the transform
		// only while running.
		if (m_bRun)
			entityGO.transform.eulerAngles = new Vector3(0.0f, m_fYaw2D * Mathf.Rad2Deg, 0.0f);
	}
	#endregion

	public override void DrawName(GUIStyle style1, GUIStyle style2)
	{
		if (entityGO == null || !entityGO.activeSelf)
			return;
		DrawChat(GetNamePos());
	}
}
