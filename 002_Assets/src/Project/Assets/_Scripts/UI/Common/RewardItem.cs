/*
 * Fills one item reward slot: icon, name, quantity and a grade badge. Data comes either from a
 * prepared RewardInfo or from looking up an item id in the item table. Both overloads share the
 * same quantity rule: a quantity above 1 goes into labelValue when that label exists, otherwise it
 * is appended to the title as " x3". A quantity of 1 or less clears labelValue. Pet rewards take a
 * badge from the pet grade scale and everything else from the item rate scale, and an unknown
 * grade clears the badge sprite name.
 */
using UnityEngine;

public class RewardItem : MonoBehaviour
{
    public UISprite sprItem;
    public UISprite sprGrade;
    public UILabel labelTitle;
    public UILabel labelValue;

    public void Set(RewardInfo rewardInfo)
    {
        sprItem.spriteName = rewardInfo.spriteName;
        // The bool cast uses Unity's object test, so an unassigned or destroyed label counts as
        // absent, and the slot works with either label left out.
        if ((bool)labelTitle)
            labelTitle.text = rewardInfo.szText;

        if (rewardInfo.dwValue > 1)
        {
            if ((bool)labelValue)
            {
                labelValue.text = rewardInfo.dwValue.ToString();
            }
            else
            {
                // This branch writes labelTitle without the presence check, so a slot with no
                // labelValue needs labelTitle to be set. The += relies on the title having just
                // been written above.
                labelTitle.text += " x" + rewardInfo.dwValue.ToString();
            }
        }
        else
        {
            if ((bool)labelValue)
            {
                labelValue.text = string.Empty;
            }
        }

        // Pets have seven grades, mapped to badge icons 01 to 07 in grade order.
        if (rewardInfo.type == RewardType.eItemPet)
        {// 엠블럼.
            switch (rewardInfo.bItemRate)
            {
                case (byte)GameTableStruct.PET_TABLE.Grade.Normal:
                    sprGrade.spriteName = "MUI_gradeicon01";
                    break;
                case (byte)GameTableStruct.PET_TABLE.Grade.Rare:
                    sprGrade.spriteName = "MUI_gradeicon02";
                    break;
                case (byte)GameTableStruct.PET_TABLE.Grade.Hero:
                    sprGrade.spriteName = "MUI_gradeicon03";
                    break;
                case (byte)GameTableStruct.PET_TABLE.Grade.Dignity:
                    sprGrade.spriteName = "MUI_gradeicon04";
                    break;
                case (byte)GameTableStruct.PET_TABLE.Grade.Legend:
                    sprGrade.spriteName = "MUI_gradeicon05";
                    break;
                case (byte)GameTableStruct.PET_TABLE.Grade.Myth:
                    sprGrade.spriteName = "MUI_gradeicon06";
                    break;
                case (byte)GameTableStruct.PET_TABLE.Grade.Epic:
                    sprGrade.spriteName = "MUI_gradeicon07";
                    break;
                default:
                    sprGrade.spriteName = null;
                    break;
            }
        }
        else
        {
            // Non-pet rewards use the four item rates, mapped to badge icons 00 to 03.
            switch (rewardInfo.bItemRate)
            {
                case (byte)GameTableStruct.ITEM_TABLE.Rate.CommonUse:
                    sprGrade.spriteName = "MUI_itemgrade00";
                    break;
                case (byte)GameTableStruct.ITEM_TABLE.Rate.Normal:
                    sprGrade.spriteName = "MUI_itemgrade01";
                    break;
                case (byte)GameTableStruct.ITEM_TABLE.Rate.Premium:
                    sprGrade.spriteName = "MUI_itemgrade02";
                    break;
                case (byte)GameTableStruct.ITEM_TABLE.Rate.Unique:
                    sprGrade.spriteName = "MUI_itemgrade03";
                    break;
                default:
                    sprGrade.spriteName = null;
                    break;
            }
        }
    }

    /// <summary>
    /// The icon sprite name is the table's icon number written as text, and the name and rate also
    /// come from the table row.
    /// </summary>
    public void Set(int dwIdx, int dwValue)
    {
        GameTableStruct.ITEM_TABLE tblItem;
        if(Managers.table.m_tbl_Item.TryGetValue(dwIdx, out tblItem))
        {
            sprItem.spriteName = tblItem.dwIconNumber.ToString();
            if ((bool)labelTitle)
                labelTitle.text = tblItem.szName;

            if (dwValue > 1)
            {
                if ((bool)labelValue)
                {
                    labelValue.text = dwValue.ToString();
                }
                else
                {
                    labelTitle.text += " x" + dwValue.ToString();
                }
            }
            else
            {
                if ((bool)labelValue)
                {
                    labelValue.text = string.Empty;
                }
            }

            switch (tblItem.bItemRate)
            {
                case (byte)GameTableStruct.ITEM_TABLE.Rate.CommonUse:
                    sprGrade.spriteName = "MUI_itemgrade00";
                    break;
                case (byte)GameTableStruct.ITEM_TABLE.Rate.Normal:
                    sprGrade.spriteName = "MUI_itemgrade01";
                    break;
                case (byte)GameTableStruct.ITEM_TABLE.Rate.Premium:
                    sprGrade.spriteName = "MUI_itemgrade02";
                    break;
                case (byte)GameTableStruct.ITEM_TABLE.Rate.Unique:
                    sprGrade.spriteName = "MUI_itemgrade03";
                    break;
                default:
                    sprGrade.spriteName = null;
                    break;
            }
        }
        else
        {
            // An id missing from the table hides the slot. Nothing in this class reactivates it,
            // so a later successful Set leaves it hidden until someone else turns it on.
            gameObject.SetActive(false);
        }
    }
}
