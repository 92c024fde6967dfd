/*
 * Moves a sight toward its assigned clay each frame at a fixed speed while keeping its own depth,
 * and predicts the height at which a clay will cross its x position. FireEffect flashes the fire
 * object for 0.1 seconds.
 */
using UnityEngine;

// 조준점: 맡은 클레이(target) 쪽으로 움직이고, 쏘면 잠깐 불꽃
public class Aimed : MonoBehaviour
{
	public float fSpeed = 900f;
	public UISprite sprAimed;
	public GameObject goFire;

	[HideInInspector] public Clay target;

	Vector3 vInitScale = Vector3.one;

	void Awake()
	{
		vInitScale = transform.localScale;
	}

	void Update()
	{
		if (target == null)
			return;
		Vector3 vTo = new Vector3(target.tf.localPosition.x, target.tf.localPosition.y, transform.localPosition.z);
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, vTo, fSpeed * Time.deltaTime);
	}

	public void SetTarget(Clay clay)
	{
		target = clay;
	}

	// 클레이가 이 조준점의 x 에 올 때의 높이 (이미 지났거나 옆으로 안 움직이면 지금 높이)
	public float GetCrossPointY(Clay clay)
	{
		Vector3 pos = clay.tf.localPosition;
		if (Mathf.Abs(clay.vVelocity.x) < 0.01f)
			return pos.y;
		// Time until the clay reaches this x, and a negative value means it is moving away; e.g.
		// 100 units away at speed 200 gives t = 0.5.
		float t = (transform.localPosition.x - pos.x) / clay.vVelocity.x;
		if (t < 0f)
			return pos.y;
		// Projectile height y + vy·t − ½·g·t² at that time.
		return pos.y + clay.vVelocity.y * t - 0.5f * clay.fGravity * t * t;
	}

	public void SetAimedScale(float scale)
	{
		transform.localScale = vInitScale * scale;
	}

	public void SetColor(Color color)
	{
		if (sprAimed)
			sprAimed.color = color;
	}

	public void FireEffect()
	{
		if (goFire == null)
			return;
		goFire.SetActive(true);
		// Cancelling first restarts the timer when shots come in quick succession.
		CancelInvoke("FireEffectOff");
		Invoke("FireEffectOff", 0.1f);
	}

	void FireEffectOff()
	{
		goFire.SetActive(false);
	}
}
