using UnityEngine;

// 쏘아 올린 클레이 하나 (풀 "Clay" 에서 꺼낸다): 포물선으로 날고, 맞으면 점수/콤보/피버, 놓치면 HP 가 준다
// enabled 는 날고 있는지 (풀에서 막 꺼내면 꺼져 있고 ClayShooting.AddLeftClay/AddRightClay 가 켠다)
public class Clay : MonoBehaviour
{
	const float MISS_POS_Y = -450f;

	public int nMaxHp = 1;
	public float fSpeedX = 300f;
	public float fSpeedY = 600f;
	public float fGravity = 400f;

	[HideInInspector] public int nHp;
	[HideInInspector] public Transform tf;
	[HideInInspector] public ClayShooting clayShooting;
	[HideInInspector] public Aimed targetAimed;
	[HideInInspector] public ClayObjInfo objInfo;
	[HideInInspector] public eBuff buffType = eBuff.NONE;
	[HideInInspector] public Vector3 vVelocity;

	protected SpawnPool PoolEffect;

	void Awake()
	{
		tf = transform;
	}

	void OnSpawned(SpawnPool pool)
	{
		enabled = false;
	}

	protected virtual void Init()
	{
		nHp = nMaxHp;
		PoolEffect = PoolManager.Pools["Effect"];
	}

	// 왼쪽/오른쪽 아래에서 반대쪽 위로 쏘아 올린다
	public void Shoot(_ClayShooter shooter, ClayShooting shooting)
	{
		Init();
		clayShooting = shooting;
		bool bLeft = shooter == _ClayShooter.LEFT_SHOOTER;
		targetAimed = bLeft ? shooting.leftAimed : shooting.rightAimed;

		float rand = Random.Range(0.85f, 1.15f);
		tf.localPosition = new Vector3(bLeft ? -600f : 600f, -380f, 0f);
		vVelocity = new Vector3((bLeft ? fSpeedX : -fSpeedX) * rand * shooting.speed, fSpeedY * rand * shooting.speed, 0f);
	}

	public virtual void Update()
	{
		if (nHp <= 0)
			return;

		vVelocity.y -= fGravity * clayShooting.speed * Time.deltaTime;
		tf.localPosition += vVelocity * Time.deltaTime;

		if (vVelocity.y < 0f && tf.localPosition.y < MISS_POS_Y)
		{
			clayShooting.ReleaseClay(this);
			if (buffType == eBuff.NONE && clayShooting.bGamePlay)
				clayShooting.Damage(1);
			HideClay();
		}
	}

	// 맞은 정도만큼 점수 (퍼펙트는 보상 옵션 %, 피버 중 두 배), 콤보와 피버 게이지. 폭탄은 점수 대신 버프
	public virtual void Hit(eHit _Hit)
	{
		if (nHp <= 0)
			return;
		nHp--;
		if (nHp > 0)
			return;

		if (buffType != eBuff.NONE)
		{
			clayShooting.ClayCombo(false);
			clayShooting.AddBuff(buffType, gameObject);
			return;
		}

		int score = clayShooting.gameSetting.hitScore[(int)_Hit];
		if (_Hit == eHit.Perfect)
			score += score * Managers.kingdomFestival.optType7 / 100;
		if (clayShooting.IsFever())
			score *= 2;
		ClayState.Inst.gameData.Score += score;

		clayShooting.ClayCombo(true);
		clayShooting.AddChance();
	}

	// 부서지는 이펙트를 남기고 풀로 돌아간다
	public void Broken()
	{
		Transform t = PoolEffect.Spawn(PoolEffect.prefabs["AniGameFx"], tf.position, Quaternion.identity);
		t.GetComponent<EffectDeSpawn>().Play("Broken");
		HideClay();
	}

	// 다이너마이트: 모두 부서지고 기본 점수
	public void Dynamite()
	{
		if (nHp <= 0)
			return;
		nHp = 0;
		if (buffType == eBuff.NONE)
			ClayState.Inst.gameData.Score += clayShooting.gameSetting.hitScore[(int)eHit.Normal];
		Broken();
	}

	public void HideClay()
	{
		enabled = false;
		targetAimed = null;
		if (gameObject.activeSelf)
			PoolManager.Pools["Clay"].Despawn(tf);
	}
}
