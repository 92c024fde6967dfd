/*
 * Draws a full-screen tinted overlay with OnGUI and fades it to cover a gacha reward reveal.
 * StartEffect starts an Out phase in which fAlpha climbs to fTime (0.2 s). When that ends, Update
 * switches to In, opens the reward window, and resets both values to 0.8 so the overlay fades away
 * over 0.8 s. OnGUI draws only while a phase is active.
 */
using UnityEngine;

public class UIGachaEffect : MonoBehaviour
{
	public enum FadeType
	{
		None,
		Out,
		Stop,
		In
	}

	/// <summary>
	/// One white pixel stretched over the screen, so the visible tint comes entirely from color
	/// through GUI.color.
	/// </summary>
	private Texture2D texBlack;

	private UIGachaEffect.FadeType fade;

	private float fTime = 0.5f;

	private float fAlpha;

	public Color color = new Color(1f, 1f, 1f, 1f);

	private bool bShow;

	private void Awake()
	{
		if (this.texBlack == null)
		{
			this.texBlack = new Texture2D(1, 1);
			this.texBlack.SetPixel(0, 0, new Color(1f, 1f, 1f, 1f));
			this.texBlack.Apply();
		}
	}

	private void Update()
	{
		if (this.fade == UIGachaEffect.FadeType.None)
		{
			return;
		}
		switch (this.fade)
		{
		case UIGachaEffect.FadeType.Out:
			// fAlpha is clamped to fTime, so the equality test below is reached exactly when it
			// saturates; at 60 fps a 0.2 s fade takes about 12 frames.
			this.fAlpha = Mathf.Clamp(this.fAlpha + Time.deltaTime, 0f, this.fTime);
			if (this.fAlpha == this.fTime)
			{
				this.fade = UIGachaEffect.FadeType.In;
				this.ShowGachaReward();
				// Both values are set to 0.8 so the In phase starts at ratio 1 and counts down to
				// 0.
				this.fTime = 0.8f;
				this.fAlpha = 0.8f;
			}
			break;
		case UIGachaEffect.FadeType.In:
			this.fAlpha = Mathf.Clamp(this.fAlpha - Time.deltaTime, 0f, this.fTime);
			// bShow flips once, when fAlpha reaches 0.6, a quarter of the way into the 0.8 s fade.
			if (this.fAlpha <= 0.6f && !this.bShow)
			{
				this.bShow = true;
			}
			if (this.fAlpha == 0f)
			{
				this.fade = UIGachaEffect.FadeType.None;
			}
			break;
		}
	}

	private void OnGUI()
	{
		if (this.fade == UIGachaEffect.FadeType.None)
		{
			return;
		}
		GUI.depth = 0;
		// The draw alpha comes from the ratio fAlpha/fTime passed through UICommon.ClampRateCos.
		this.color.a = UICommon.ClampRateCos(this.fAlpha / this.fTime, 0f, 1f);
		GUI.color = this.color;
		GUI.DrawTexture(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), this.texBlack);
	}

	public void SetFade(UIGachaEffect.FadeType fade, float fTime)
	{
		this.fade = fade;
		this.fTime = fTime;
	}

	public void StartEffect()
	{
		this.fade = UIGachaEffect.FadeType.Out;
		this.fTime = 0.2f;
		this.bShow = false;
	}

	private void ShowGachaReward()
	{
		// The reward window opens only when a procedure component exists and the state is GameRoom
		// or GameField; in any other state funcInsertItem is never registered, so
		// DelayItem.FlushItem is not called here.
		Component currentComponent = Managers.Procedure.CurrentComponent;
		if (currentComponent != null)
		{
			string name = Managers.Procedure.CurrentState.name;
			switch (name)
			{
			case "GameRoom":
				UIManager.Inst.ngReward.ShowReward(StringDefine.Get(113), new OnEndCallback(this.funcInsertItem));
				break;
			case "GameField":
				UIManager.Inst.ngReward.ShowReward(StringDefine.Get(113), new OnEndCallback(this.funcInsertItem));
				break;
			}
		}
	}

	private void funcInsertItem()
	{
		DelayItem.FlushItem();
	}
}
