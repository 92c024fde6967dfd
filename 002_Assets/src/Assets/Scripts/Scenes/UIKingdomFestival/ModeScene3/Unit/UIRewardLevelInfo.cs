/*
 * Shows a kingdom festival game's scores and reward level in labels, and hides itself when
 * clicked.
 */
using UnityEngine;

// 왕국 축제 게임의 점수와 보상 레벨 안내
public class UIRewardLevelInfo : MonoBehaviour
{
	public UILabel labelGame;
	public UILabel labelBasicScore;
	public UILabel labelAddScore;
	public UILabel labelTotalScore;
	public UILabel labelLevel;

	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
	}

	public void SetRewardLevelInfo(eKFGAME game, int basicScore, int addScore, int level)
	{
		if (labelGame != null) labelGame.text = game.ToString();
		if (labelBasicScore != null) labelBasicScore.text = basicScore.ToString();
		if (labelAddScore != null) labelAddScore.text = addScore.ToString();
		// The total is computed here from the basic and added scores, so 120 and 30 show as 150.
		if (labelTotalScore != null) labelTotalScore.text = (basicScore + addScore).ToString();
		if (labelLevel != null) labelLevel.text = "Lv." + level;
	}

	void OnClick()
	{
		Show(false);
	}
}
