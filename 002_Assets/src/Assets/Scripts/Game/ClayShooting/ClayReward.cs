/*
 * Shows the four reward option icons on the clay shooting screen and their effects. Index 0 to 3
 * stands for optType5 to optType8 in GetOption, and for ICON_NAMES, sprRewardIcon and
 * goRewardEffect in the same order. SetRewardIcon shows an icon only when its option is above
 * zero, and appends the value to the sprite name.
 */
using UnityEngine;

// 클레이 사격 화면의 보상 옵션 아이콘(플레이 시간/콤보/퍼펙트/피버 시간)과 그 효과 표시
public class ClayReward : MonoBehaviour
{
	static readonly string[] ICON_NAMES = { "iconStage", "iconCombo", "iconPerfect", "iconSpecial" };

	public UISprite[] sprRewardIcon = new UISprite[4];
	public GameObject[] goRewardEffect = new GameObject[4];
	public GameObject goPerfectEffect;

	int GetOption(int index)
	{
		switch (index)
		{
			case 0: return Managers.kingdomFestival.optType5;
			case 1: return Managers.kingdomFestival.optType6;
			case 2: return Managers.kingdomFestival.optType7;
			// Any index other than 0 to 2 reads optType8.
			default: return Managers.kingdomFestival.optType8;
		}
	}

	public void SetRewardIcon()
	{
		for (int i = 0; i < sprRewardIcon.Length; i++)
		{
			if (sprRewardIcon[i] == null)
				continue;
			int val = GetOption(i);
			sprRewardIcon[i].gameObject.SetActive(val > 0);
			// Option value 20 on index 1 gives sprite "iconCombo20"; the name is set even on a
			// hidden icon.
			sprRewardIcon[i].spriteName = ICON_NAMES[i] + val;
		}
	}

	// 퍼펙트 보너스가 있으면 그 아이콘을 켠다 (bEffect 면 효과도)
	public void ActivePerfect(bool bActive, bool bEffect)
	{
		// The perfect icon (index 2) shows only when asked for and optType7 is positive, and its
		// effect needs both of those plus bEffect.
		bool bOn = bActive && Managers.kingdomFestival.optType7 > 0;
		if (sprRewardIcon[2] != null)
			sprRewardIcon[2].gameObject.SetActive(bOn);
		if (goPerfectEffect != null)
			goPerfectEffect.SetActive(bEffect && bOn);
	}

	public void ActiveRewardEffect(int index)
	{
		if (goRewardEffect[index] != null)
			goRewardEffect[index].SetActive(true);
	}

	public void DeActiveRewardEffect(int index)
	{
		if (goRewardEffect[index] != null)
			goRewardEffect[index].SetActive(false);
	}
}
