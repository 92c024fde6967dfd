/*
 * One ability line in a reward or result view: a title, a value, a signed change and a slider
 * whose thumb is stretched and tinted by the change. Set(RewardInfo) fills only the title, delta
 * text and slider from an ability reward. Set(type, value, delta) also picks a background sprite
 * by ability group and scales both slider and thumb against the maximum returned by
 * NGEstimate.AbilityMax.
 */
using UnityEngine;

public class RewardAbility : MonoBehaviour
{
    public UISprite sprTitle;
    public UILabel labelTitle;
    public UILabel labelValue;
    public UILabel labelDelta;
    public UISlider slider;
    public UISprite sliderThumb;

    /// <summary>
    /// Set by the three-argument Set; hidden in the inspector because it is assigned only at
    /// runtime.
    /// </summary>
    [HideInInspector]
    public int abilityType;

    public void Set(RewardInfo rewardInfo)
    {
        // Rewards of any other type leave every widget unchanged.
        if (rewardInfo.type == RewardType.eAbilty)
        {
            labelTitle.text = rewardInfo.szText;
            labelDelta.text = rewardInfo.dwValue.ToString();

            // The slider is scaled against a fixed 20, so a reward value of 5 fills a quarter.
            slider.value = (float)rewardInfo.dwValue / 20f;
            sprTitle.spriteName = sprTitle.spriteName;
        }
    }

    public void Set(int abilityType, int nValue, int nDelta)
    {
        this.abilityType = abilityType;

        labelTitle.text = Ability.GetAbilityString(abilityType);

        // Abilities are grouped in threes onto background sprites 04 to 07, and every other
        // ability uses 03.
        switch ((Ability.Type)(abilityType))
        {
            case Ability.Type.eAbilityAttackskill:
            case Ability.Type.eAbilityAttackpower:
            case Ability.Type.eAbilityDefence:
                sprTitle.spriteName = "MUI_infobg04";
                break;

            case Ability.Type.eAbilityMagicskill:
            case Ability.Type.eAbilityMagicpower:
            case Ability.Type.eAbilityMagicdefence:
                sprTitle.spriteName = "MUI_infobg05";
                break;

            case Ability.Type.eAbilityManner:
            case Ability.Type.eAbilityArt:
            case Ability.Type.eAbilitySpeech:
                sprTitle.spriteName = "MUI_infobg06";
                break;

            case Ability.Type.eAbilityCook:
            case Ability.Type.eAbilityCleaning:
            case Ability.Type.eAbilityPersonality:
                sprTitle.spriteName = "MUI_infobg07";
                break;

            default:
                sprTitle.spriteName = "MUI_infobg03";
                break;
        }
        labelValue.text = nValue.ToString();
        // The "+0;-0;" pattern prints +5 or -3, and its empty third section prints nothing for a
        // zero change.
        labelDelta.text = string.Format("{0:+0;-0;}", nDelta);
        
        // A zero change is drawn like a gain. A negative change mirrors the thumb horizontally by
        // scaling x to -1.
        if ( nDelta >= 0 )
        {
            sliderThumb.transform.localScale = new Vector3(1, 1, 1);
            sliderThumb.color = new Color(0, 0, 255);
        }
        else
        {
            sliderThumb.transform.localScale = new Vector3(-1, 1, 1);
            sliderThumb.color = new Color(255, 0, 0);
        }

        int max, min;
        NGEstimate.AbilityMax(abilityType, out max, out min);
        // The value is shown as a fraction of the maximum, and the thumb width is the change's
        // size at the same scale. For max 500, delta -50 and a 300-pixel background, the width is
        // 30.
        slider.value = ((float)nValue / (float)max);
        sliderThumb.width = (int)(Mathf.Abs(nDelta) / (float)max * slider.backgroundWidget.width);
    }
}
