/*
 * Shows the family's progress toward the next rank and the rank name, polling every frame and
 * redrawing only on change. The -1 starting values force a first draw. Points within a rank are
 * counted from the previous rank's dwFamilyResultMax.
 */
using UnityEngine;

public class RoomFamilyPoint : MonoBehaviour
{
    public UILabel labelSliderFamilyPoint;
    public UILabel labelFamilyRank;
    public UISlider sliderFamilyPoint;

    float fOldFamilyPoint = -1;
    int fOldFamilyRank = -1;

    void Update()
    {
        if (fOldFamilyPoint != Managers.FamilyData.familyPoint)
        {
            fOldFamilyPoint = Managers.FamilyData.familyPoint;

            GameTableStruct.PMO_FAMILY_TABLE table = null;
            // If the rank has no table row, the label and slider keep old values and are not
            // redrawn until the points change again; a rank change alone does not redraw them.
            if (Managers.table.m_tbl_Family.TryGetValue((int)Managers.FamilyData.FamilyRank, out table))
            {
                GameTableStruct.PMO_FAMILY_TABLE table2 = null;

                if (Managers.FamilyData.FamilyRank > 1 && 
                    Managers.table.m_tbl_Family.TryGetValue(Managers.FamilyData.FamilyRank - 1, out table2))
                {
                    // Example: previous max 100, current max 250, points 160 gives "60 / 150" and
                    // a slider value of 0.4.
                    labelSliderFamilyPoint.text = string.Format("{0} / {1}",
                        Managers.FamilyData.familyPoint - table2.dwFamilyResultMax,
                        table.dwFamilyResultMax - table2.dwFamilyResultMax);

                    sliderFamilyPoint.value =
                        (Managers.FamilyData.familyPoint - table2.dwFamilyResultMax) /
                        (float)(table.dwFamilyResultMax - table2.dwFamilyResultMax);
                }
                else
                {
                    // At rank 1, or when the previous row is missing, the progress runs from zero:
                    // 40 points of 200 gives "40 / 200" and 0.2.
                    labelSliderFamilyPoint.text = string.Format("{0} / {1}",
                        Managers.FamilyData.familyPoint,
                        table.dwFamilyResultMax);

                    sliderFamilyPoint.value =
                        Managers.FamilyData.familyPoint / (float)table.dwFamilyResultMax;
                }
            }
        }

        if (fOldFamilyRank != Managers.FamilyData.FamilyRank)
        {
            fOldFamilyRank = Managers.FamilyData.FamilyRank;

            // The rank name's string ID is 4107 plus the rank.
            labelFamilyRank.text = StringDefine.Get(4107 + Managers.FamilyData.FamilyRank);
        }
    }
}
