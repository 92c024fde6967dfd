/*
 * Launches pooled clays while a stage runs. StartStage arms the shot timer. Each Update counts
 * down fever and the timer; when the timer runs out it is reset and one clay, picked by weight, is
 * spawned and handed in turn to ClayShooting's left and right lists. Fever, started from outside,
 * halves the interval. When fever ends it also zeros ClayShooting's fever chance. StopPigeon halts
 * launching and has ClayShooting clear launched clays.
 */
using UnityEngine;

// 클레이 발사기: 판이 진행되는 동안 왼쪽/오른쪽 번갈아 풀 "Clay" 의 클레이를 쏘아 올린다. 피버 중에는 두 배로 빠르다
public class ClayShooter : MonoBehaviour
{
	public string[] clayNames = { "Barrel", "Star", "Bubble", "Duck", "Boom", "Cure" };
	/// <summary>
	/// Weights matched to clayNames by index; they sum to 100 here.
	/// </summary>
	public int[] clayRates = { 35, 20, 15, 10, 12, 8 };

	ClayShooting clayShooting;
	bool bShooting;
	bool bLeft = true;
	int nStage;
	float fNextShoot;
	float fFeverRemain;

	void Awake()
	{
		clayShooting = GetComponent<ClayShooting>();
	}

	public void StartStage(int stage)
	{
		nStage = stage;
		bShooting = true;
		// Zero makes the first clay launch on the next Update.
		fNextShoot = 0f;
	}

	public void StopPigeon()
	{
		bShooting = false;
		clayShooting.Clear_ShootClay();
	}

	public bool IsFever()
	{
		return fFeverRemain > 0f;
	}

	// 피버: 게이지가 찼을 때 (설정 시간 + 보상 옵션 초)
	public void StartFever()
	{
		fFeverRemain = clayShooting.gameSetting.fFeverTime + Managers.kingdomFestival.optType8;
		ClaySoundManager.Inst.Play("Fever");
	}

	public void StopFever()
	{
		fFeverRemain = 0f;
		clayShooting.FeverChance = 0f;
	}

	void Update()
	{
		if (!bShooting)
			return;

		if (fFeverRemain > 0f)
		{
			fFeverRemain -= Time.deltaTime;
			if (fFeverRemain <= 0f)
				StopFever();
		}

		fNextShoot -= Time.deltaTime;
		if (fNextShoot > 0f)
			return;
		// Interval 1.2 at stage 2 gives 1.2 / 1.4 ≈ 0.86 s, or ≈ 0.43 s in fever.
		fNextShoot = clayShooting.gameSetting.fShootInterval / (1f + nStage * 0.2f) * (IsFever() ? 0.5f : 1f);
		ShootClay();
	}

	void ShootClay()
	{
		SpawnPool pool = PoolManager.Pools["Clay"];
		string name = PickClay();
		Transform t = pool.Spawn(pool.prefabs[name], Vector3.zero, Quaternion.identity);
		Clay clay = t.GetComponent<Clay>();
		clay.objInfo = new ClayObjInfo(name);

		if (bLeft)
			clayShooting.AddLeftClay(clay);
		else
			clayShooting.AddRightClay(clay);
		bLeft = !bLeft;
	}

	string PickClay()
	{
		int total = 0;
		foreach (int rate in clayRates)
			total += rate;
		// Pick 40 minus 35 leaves 5, minus 20 drops below zero, giving "Star". With all weights
		// zero, pick stays 0 and the first name is returned.
		int pick = Random.Range(0, total);
		for (int i = 0; i < clayNames.Length; i++)
		{
			pick -= clayRates[i];
			if (pick < 0)
				return clayNames[i];
		}
		return clayNames[0];
	}
}
