/*
 * Shows a reward's sprite and name, with its amount grouped by "###,###,##0", so 1234567 is shown
 * as "1,234,567" and 0 is shown as "0".
 */
using UnityEngine;

public class RewardImage : MonoBehaviour
{
    public UISprite spriteImage;
    public UILabel labelName;
    public UILabel labelValue;

    public void Set(RewardInfo rewardInfo)
    {
        spriteImage.spriteName = rewardInfo.spriteName;
        labelName.text = rewardInfo.szText;
        labelValue.text = string.Format("{0:###,###,##0}", rewardInfo.dwValue);
    }
}
