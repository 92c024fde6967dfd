/*
 * Scales the sprite up when the screen is narrower than 16:9, and never below 1. At 1440x1080 the
 * rate is 0.75 × 16/9 ≈ 1.333. The width is scaled too only when bFixAspectRatio is set.
 */
using UnityEngine;

public class SpriteStretch : MonoBehaviour
{
	private UISprite uiSprite;
	private float fCurRate = 1.0f;
	public bool bFixAspectRatio = true;
	
	void OnEnable()
	{
		uiSprite = gameObject.GetComponent<UISprite>();
		if (uiSprite == null)
		{
			// Without a UISprite, Update would fail each frame, so the component turns itself off.
			enabled = false;
			return;
		}
		fCurRate = 1.0f;
	}
	
	void Update()
	{
		float rate = Mathf.Max(((float)Screen.height / (float)Screen.width) * (16f / 9f), 1f);
		if (fCurRate != rate)
		{
			fCurRate = rate;
			uiSprite.transform.localScale = new Vector3(bFixAspectRatio ? rate : 1, rate, 1);
		}
	}
}
