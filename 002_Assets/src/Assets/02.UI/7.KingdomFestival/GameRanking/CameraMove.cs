using UnityEngine;

// 순위표 정렬 때 카메라가 내 항목을 따라간다 (항목이 많을수록 빨리).
public class CameraMove : UITopOnChild
{
	public Transform target;
	public float fSpeedPerItem = 0.5f;
	float fSpeed = 1.0f;

	public void SetTarget(Transform target, int nCount)
	{
		this.target = target;
		fSpeed = Mathf.Max(1, nCount) * fSpeedPerItem;
	}

	void LateUpdate()
	{
		if (target == null)
			return;

		Vector3 pos = transform.position;
		pos.y = Mathf.Lerp(pos.y, target.position.y, Mathf.Clamp01(fSpeed * Time.deltaTime));
		transform.position = pos;
	}
}
