/*
 * Sits next to ClayShooting and applies buffs from broken special clays. Each frame it counts down
 * the small-sight timer and restores the sight when the timer ends.
 */
using UnityEngine;

// 클레이 사격 버프: 회복 클레이는 HP +1, 폭탄 클레이는 잠깐 조준점이 작아진다
public class ClayBuffMgr : MonoBehaviour
{
	public float fSmallAimedTime = 5f;
	public int nCureHp = 1;

	public ClayBuff smallAimed = new ClayBuff();

	ClayShooting clayShooting;

	void Awake()
	{
		clayShooting = GetComponent<ClayShooting>();
	}

	void Update()
	{
		if (smallAimed.Tick(Time.deltaTime))
			clayShooting.ClaySmallAimed(false);
	}

	public bool AddBuff(eBuff buff, GameObject targetObj)
	{
		switch (buff)
		{
			case eBuff.CURE:
				// A cure at full HP is refused and returns false.
				if (clayShooting.Hp >= ClayState.Inst.gameData.maxHp)
					return false;
				clayShooting.Hp += nCureHp;
				return true;
			case eBuff.BOMB:
				smallAimed.Start(fSmallAimedTime);
				clayShooting.ClaySmallAimed(true);
				return true;
		}
		return false;
	}

	public void ClearBuff()
	{
		// The sight is restored only if the buff is still running.
		if (smallAimed.IsActive())
			clayShooting.ClaySmallAimed(false);
		smallAimed.Stop();
	}
}
