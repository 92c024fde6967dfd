using UnityEngine;

// 클레이 사격 게임 화면: HP, 피버 게이지, 콤보, 안내 문구
public class NUIMain : NUIBase
{
	public UISlider hpBar;
	public UISlider feverBar;
	public UILabel txtCombo;
	public UISprite sprGameText;

	float fTextTime;

	public override void Update()
	{
		base.Update();
		if (fTextTime > 0f)
		{
			fTextTime -= Time.deltaTime;
			if (fTextTime <= 0f)
				sprGameText.gameObject.SetActive(false);
		}
	}

	/// <summary> 안내 문구(ready, start, over ...)를 time 초 동안 보이기 </summary>
	public void GameText(bool bShow, string text, float time)
	{
		sprGameText.spriteName = text;
		sprGameText.gameObject.SetActive(bShow);
		fTextTime = bShow ? time : 0f;
	}

	public void FeverUp()
	{
		feverBar.value = ClayState.Inst.gameData.feverChance * 0.01f;
	}

	public void UpdateHp()
	{
		hpBar.value = ClayState.Inst.gameData.maxHp > 0 ? (float)ClayState.Inst.gameData.hp / ClayState.Inst.gameData.maxHp : 0f;
	}

	public void SetCombo(int count)
	{
		txtCombo.gameObject.SetActive(count > 0);
		txtCombo.text = string.Format("{0} Combo", count);
	}
}
