using UnityEngine;

// 데미지 숫자 연출 한 단계: time 초 동안 scale/alpha/move 의 [0] 에서 [1] 로
public class StateValue
{
	public float time;
	public float acceleration;	// -1 점점 느리게, 0 일정, 1 점점 빠르게
	public float[] scale = new float[2];
	public float[] alpha = new float[2];
	public float[] move = new float[2];
	public float m_iStartTime;

	public float m_fScale;
	public float m_fAlpha;
	public float m_fOffsetY;

	// 단계가 끝났으면 true
	public bool Update()
	{
		// A time of 0 or less finishes the step at once.
		float t = time > 0f ? Mathf.Clamp01((Time.time - m_iStartTime) / time) : 1f;
		// At t = 0.5, accelerating gives 0.25, decelerating 0.75 and constant 0.5.
		float r = acceleration > 0f ? t * t : (acceleration < 0f ? 1f - (1f - t) * (1f - t) : t);
		m_fScale = Mathf.Lerp(scale[0], scale[1], r);
		m_fAlpha = Mathf.Lerp(alpha[0], alpha[1], r);
		m_fOffsetY = Mathf.Lerp(move[0], move[1], r);
		return t >= 1f;
	}
}
