/*
 * Plays a named animation on a pooled effect and despawns it to the "Effect" pool after fLifeTime.
 * A MoveTarget effect instead slides from its position to the target over fMoveTime and then
 * despawns. Play resets the timer, so each spawn must call one of the play methods.
 */
using UnityEngine;

// 클레이 사격의 풀 이펙트: 동작을 재생하고 끝나면 풀(Effect)로 돌려보낸다.
public class EffectDeSpawn : MonoBehaviour
{
	public float fLifeTime = 1.0f;
	public float fMoveTime = 0.3f;

	float fTime;
	bool bMove;
	Vector3 vFrom, vTo;

	public void Play(string szName)
	{
		fTime = 0.0f;
		bMove = false;
		if (GetComponent<Animation>() != null && GetComponent<Animation>()[szName] != null)
			GetComponent<Animation>().Play(szName);
	}

	public void PlayEffect(eClayType type)
	{
		Play(type.ToString());
	}

	public void Effect_Dynamite()
	{
		Play("Dynamite");
	}

	public void Effect_MoveTarget(Vector3 target)
	{
		Play("MoveTarget");
		bMove = true;
		vFrom = transform.position;
		vTo = target;
	}

	void Update()
	{
		fTime += Time.deltaTime;
		if (bMove)
			transform.position = Vector3.Lerp(vFrom, vTo, Mathf.Clamp01(fTime / fMoveTime));

		// Moving effects end at fMoveTime regardless of fLifeTime.
		if (fTime >= (bMove ? fMoveTime : fLifeTime))
		{
			bMove = false;
			PoolManager.Pools["Effect"].Despawn(transform);
		}
	}
}
