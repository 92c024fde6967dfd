/*
 * Fills the result window when it opens. It shows the clear or over sprite from bStageClear, the
 * combo with its optType6 percent bonus, and Score plus that combo.
 */
using UnityEngine;

// 클레이 사격 결과 창: 성공/실패와 점수(기본 + 콤보 + 콤보 보너스)
public class NUIResult : NUIBase
{
	public UISprite sprResult;
	public UILabel txtScore;
	public UILabel txtCombo;

	[HideInInspector]
	public bool bStageClear;

	public override void OnOpenEvent()
	{
		int combo = ClayState.Inst.gameData.comboScore;
		combo += (int)(combo * (Managers.kingdomFestival.optType6 * 0.01f));
		sprResult.spriteName = bStageClear ? "clear" : "over";
		txtCombo.text = combo.ToString();
		txtScore.text = (ClayState.Inst.gameData.Score + combo).ToString();
	}
}
