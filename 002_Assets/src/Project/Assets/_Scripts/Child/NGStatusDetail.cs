/*
 * Fills a child's status detail panel with profile text, body measurements, a body-type gauge and
 * one row per ability, and answers per-ability questions from a single ending-ability record.
 * Show(true) picks which child to display, looks up the record for that child's targetEndingid
 * into tblAbility, and then writes every widget. The album's ending child is chosen while the
 * album UI is visible, otherwise a friend's child inside a friend room, otherwise the player's own
 * child. CheckValidAbility and GetAbilityInfo read tblAbility as Show last set it, so their
 * answers follow whichever child was shown most recently. InitStatusDetail, run from Start, wires
 * the close button and sets the fixed title texts once.
 */
using System;
using UnityEngine;

public class NGStatusDetail : MonoBehaviour
{
    /// <summary>
    /// The child being displayed; it is reassigned on every Show(true) and left as it was when the
    /// panel is hidden.
    /// </summary>
    private ChildData child;

    public UILabel labelTitleName;

    public UILabel labelTitleAge;

    public UILabel labelTitleHoroscope;

    public UILabel labelTitleBlood;

    public UILabel labelTitleHope;

    public UILabel labelName;

    public UILabel labelAge;

    public UILabel labelBirthday;

    public UILabel labelHoroscope;

    public UILabel labelBlood;

    public UILabel labelHope;

    public UILabel labelJob;

    public UILabel labelBodyType;

    public StatusDetailItem itemPersonalConnection;

    public StatusDetailItem itemDisease;

    public StatusDetailItem itemMisdeed;

    public StatusDetailItem itemHeight;

    public StatusDetailItem itemWeight;

    public StatusDetailItem itemBreast;

    public StatusDetailItem itemWaist;

    public StatusDetailItem itemHip;

    public StatusDetailItem itemStamina;

    public StatusDetailItem itemStrength;

    public StatusDetailItem itemIntelligence;

    public StatusDetailItem itemGrace;

    public StatusDetailItem itemCharm;

    public StatusDetailItem itemWarriorEstimate;

    public StatusDetailItem itemAttackskill;

    public StatusDetailItem itemAttackpower;

    public StatusDetailItem itemDefence;

    public StatusDetailItem itemSocialEstimate;

    public StatusDetailItem itemManner;

    public StatusDetailItem itemArt;

    public StatusDetailItem itemSpeech;

    public StatusDetailItem itemMorality;

    public StatusDetailItem itemFaith;

    public StatusDetailItem itemDestiny;

    public StatusDetailItem itemSensitivity;

    public StatusDetailItem itemStress;

    public StatusDetailItem itemMagicEstimate;

    public StatusDetailItem itemMagicskill;

    public StatusDetailItem itemMagicpower;

    public StatusDetailItem itemMagicdefence;

    public StatusDetailItem itemHouseworkEstimate;

    public StatusDetailItem itemCook;

    public StatusDetailItem itemCleaning;

    public StatusDetailItem itemPersonality;

    public UIEventListener listenerTitleName;

    public UIEventListener listenerTitleAge;

    public UIEventListener listenerTitleHoroscope;

    public UIEventListener listenerTitleBlood;

    public UIEventListener listenerTitleHope;

    public UIEventListener listenerClose;

    public UISprite sprWeight;

    /// <summary>
    /// Ending-ability record for the shown child's targetEndingid. It holds the per-ability target
    /// values (wStamina and the rest), the 25 bAbilityTypeNN flags and the job name and type.
    /// </summary>
    private GameTableStruct.ENDINGABILITY_TABLE tblAbility;

    /// <summary>
    /// Job type copied from the ending record in Show, not from the child.
    /// </summary>
    private byte jobType;

    public static bool isLoading = false;

    /// <summary>
    /// Because setup runs from Start, the title labels and the close handler are set the first time
    /// this object becomes active, not when the component is created.
    /// </summary>
    void Start()
    {
        InitStatusDetail();
    }

    public void InitStatusDetail()
    {
        // Closing goes through Show(false), so the UIManager bookkeeping runs for a click just as
        // it does for a direct call.
        listenerClose.onClick = OnClickClose;

        labelTitleName.text = StringDefine.Get(69);    // 이름
        labelTitleAge.text = StringDefine.Get(18);    // 나이
        labelTitleHoroscope.text = StringDefine.Get(4006);    // 별자리
        labelTitleBlood.text = StringDefine.Get(4007);    // 혈액형
        labelTitleHope.text = "장래희망"; // 장래희망

        itemPersonalConnection.labelTitle.text = StringDefine.Get(233);    // 내연
        itemDisease.labelTitle.text = "질병"; // 질병
        itemMisdeed.labelTitle.text = "불량"; // 불량

        itemHeight.labelTitle.text = StringDefine.Get(10073);  // 키
        itemWeight.labelTitle.text = StringDefine.Get(4009);    // 체중

        itemBreast.labelTitle.text = StringDefine.Get(10071);  // 가슴
        itemWaist.labelTitle.text = "허리";    // 허리
        itemHip.labelTitle.text = StringDefine.Get(4010);    // 엉덩이
    }

    /// <summary>
    /// The object is toggled and UIManager is told about the new visibility before anything else.
    /// Hiding therefore returns early and touches no data.
    /// </summary>
    public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);
        UIManager.Inst.ShowUI(UIManager.NGType.StatusDetail, bShow);

        if (!bShow)
            return;

        // The null check comes first so IsVisible is only called on an existing album.
        if (UIManager.Inst.ngAlbum != null && UIManager.Inst.ngAlbum.IsVisible())
        {
            // 소프트 엔딩.
            child = Managers.FamilyData.Endchild;
            // The TryGetValue result is not checked; the code goes straight on to read tblAbility.
            Managers.table.m_tbl_EndingAbility.TryGetValue(child.targetEndingid, out tblAbility);
        }
        else if (Managers.FriendRoomData.bIsFrienRoom)
        {
            // 친구 아이.
            child = Managers.FriendRoomData.friendChildData;
            Managers.table.m_tbl_EndingAbility.TryGetValue(child.targetEndingid, out tblAbility);
        }
        else
        {
            child = Managers.FamilyData.child;
            Managers.table.m_tbl_EndingAbility.TryGetValue(child.targetEndingid, out tblAbility);
        }

        // Both the job type and the job label come from the ending record, so they describe the
        // child's target ending rather than a stored job field.
        jobType = tblAbility.bJobType;

        labelJob.text = tblAbility.szName;

        labelName.text = child.name;
        labelAge.text = child.age.ToString();
        // The birthday is formatted with a pattern string fetched from StringDefine, so the date
        // layout follows that string table.
        labelBirthday.text = child.birthday.ToString(StringDefine.Get(21)); ;
        labelHoroscope.text = child.HoroscopeName();
        labelBlood.text = child.BloodName();
        labelHope.text = child.GetHopeSelect();

        itemPersonalConnection.Set(StringDefine.Get(10075), (short)child.ability.GetAbility(AbilityType.PersonalConnection), 999);  // 내연
        itemDisease.Set("질병", (int)child.Disease, 100);      // 질병
        itemMisdeed.Set("불량", (int)child.Misdeed, 100);      // 불량

        // Raw height is stored in hundredths and raw weight in thousandths. For example, 16599
        // becomes 165.99, and the row below receives (int) 165. A weight of 52000 becomes 52.0.
        float fHeight = (int)child.ability.GetAbility(73) * 0.01f;  // 키
        float fWeight = (int)child.ability.GetAbility(74) * 0.001f;  // 몸무게

        itemHeight.Set(StringDefine.Get(10073), (int)fHeight, 171);
        itemWeight.Set(StringDefine.Get(4009), (int)fWeight, 80);

        // Breast and hip are stored in hundredths like height and shown truncated, so 8250 is
        // shown as 82. Waist is passed through unscaled from child.Waist.
        itemBreast.Set(StringDefine.Get(10071), (int)((int)child.ability.GetAbility(71) * 0.01f), 127);     // 가슴
        itemWaist.Set("허리", child.Waist, 78);                                     // 허리
        itemHip.Set(StringDefine.Get(4010), (int)((int)child.ability.GetAbility(72) * 0.01f), 127);     // 엉덩이

        //Bmi = (현재 몸무게(kg)/((현재 신장(cm)-100) * 0.85) );
        //BMI 0.9 이하면 마름
        //BMI 0.9 이상 1.1 이하면 보통
        //BMI가 1.1 이상이면 뚱뚱

        float fBmi = fWeight / ((fHeight - 100) * 0.85f);
        // fBmi compares the weight with (height - 100) * 0.85. For 165 cm and 52 kg, 65 * 0.85 =
        // 55.25 and 52 / 55.25 is about 0.94, which lands in the middle band.
        if (fBmi < 0.9f)
        {
            labelBodyType.text = StringDefine.Get(213);
            // The thin band maps fBmi 0..0.9 onto gauge fill 0..0.4. For example, 0.45 gives 0.45
            // / 0.9 * 0.4 = 0.2.
            sprWeight.fillAmount = fBmi / 0.9f * 0.4f;
        }
        else if (fBmi > 1.1f)
        {
            labelBodyType.text = StringDefine.Get(215);
            // The heavy band starts at fill 0.72, and each 0.2 of fBmi above 1.1 adds 0.28. So 1.2
            // gives 0.86, and 1.3 reaches 1.0.
            sprWeight.fillAmount = 0.72f + (fBmi - 1.1f) / 0.2f * 0.28f;
        }
        else
        {
            labelBodyType.text = StringDefine.Get(214);
            // The middle band maps 0.9..1.1 onto 0.4..0.72, joining both neighbours without a
            // jump. For example, fBmi 1.0 gives 0.4 + 0.5 * 0.32 = 0.56.
            sprWeight.fillAmount = 0.4f + (fBmi - 0.9f) / 0.2f * 0.32f;
        }

        // Each ability row is given only its ability id and fills itself through its own Set(int).
        // Adding an ability to the panel therefore needs a field, a call here and matching cases
        // in the two lookup methods below.
        itemStamina.Set((int)Ability.Type.eAbilityStamina);
        itemStrength.Set((int)Ability.Type.eAbilityStrength);
        itemIntelligence.Set((int)Ability.Type.eAbilityIntelligence);
        itemGrace.Set((int)Ability.Type.eAbilityGrace);
        itemCharm.Set((int)Ability.Type.eAbilityCharm);
        itemWarriorEstimate.Set((int)Ability.Type.eAbilityWarriorEstimate);
        itemAttackskill.Set((int)Ability.Type.eAbilityAttackskill);
        itemAttackpower.Set((int)Ability.Type.eAbilityAttackpower);
        itemDefence.Set((int)Ability.Type.eAbilityDefence);
        itemSocialEstimate.Set((int)Ability.Type.eAbilitySocialEstimate);
        itemManner.Set((int)Ability.Type.eAbilityManner);
        itemArt.Set((int)Ability.Type.eAbilityArt);
        itemSpeech.Set((int)Ability.Type.eAbilitySpeech);
        itemMorality.Set((int)Ability.Type.eAbilityMorality);
        itemFaith.Set((int)Ability.Type.eAbilityFaith);
        itemDestiny.Set((int)Ability.Type.eAbilityDestiny);
        itemSensitivity.Set((int)Ability.Type.eAbilitySensitivity);
        itemStress.Set((int)Ability.Type.eAbilityStress);
        itemMagicEstimate.Set((int)Ability.Type.eAbilityMagicEstimate);
        itemMagicskill.Set((int)Ability.Type.eAbilityMagicskill);
        itemMagicpower.Set((int)Ability.Type.eAbilityMagicpower);
        itemMagicdefence.Set((int)Ability.Type.eAbilityMagicdefence);
        itemHouseworkEstimate.Set((int)Ability.Type.eAbilityHouseworkEstimate);
        itemCook.Set((int)Ability.Type.eAbilityCook);
        itemCleaning.Set((int)Ability.Type.eAbilityCleaning);
        itemPersonality.Set((int)Ability.Type.eAbilityPersonality);
    }

    /// <summary>
    /// Bound to listenerClose in InitStatusDetail; the clicked GameObject is ignored.
    /// </summary>
    private void OnClickClose(GameObject go)
    {
        Show(false);
    }

    /// <summary>
    /// 해당 능력을 써야 하는지 판단.
    /// </summary>
    public bool CheckValidAbility(int ability)
    {
        // Each ability id maps to one of the 25 bAbilityTypeNN flags in tblAbility, and any
        // nonzero flag counts as in use. The flag numbers do not follow the row order in Show; for
        // example, Morality is flag 06 and Attackskill is flag 10. Keep this mapping identical to
        // the one in GetAbilityInfo.
        switch (ability)
        {
            case ((int)Ability.Type.eAbilityStamina):
                if (tblAbility.bAbilityType01 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityStrength):
                if (tblAbility.bAbilityType02 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityIntelligence):
                if (tblAbility.bAbilityType03 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityGrace):
                if (tblAbility.bAbilityType04 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityCharm):
                if (tblAbility.bAbilityType05 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityMorality):
                if (tblAbility.bAbilityType06 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityFaith):
                if (tblAbility.bAbilityType07 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityDestiny):
                if (tblAbility.bAbilityType08 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilitySensitivity):
                if (tblAbility.bAbilityType09 != 0)
                    return true;
                else
                    break;

            // Stress has no flag in the record, so it is reported as in use for every ending.
            case ((int)Ability.Type.eAbilityStress):
                return true;

            case ((int)Ability.Type.eAbilityAttackskill):
                if (tblAbility.bAbilityType10 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityAttackpower):
                if (tblAbility.bAbilityType11 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityDefence):
                if (tblAbility.bAbilityType12 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityMagicskill):
                if (tblAbility.bAbilityType13 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityMagicpower):
                if (tblAbility.bAbilityType14 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityMagicdefence):
                if (tblAbility.bAbilityType15 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityWarriorEstimate):
                if (tblAbility.bAbilityType16 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityMagicEstimate):
                if (tblAbility.bAbilityType17 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilitySocialEstimate):
                if (tblAbility.bAbilityType18 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityHouseworkEstimate):
                if (tblAbility.bAbilityType19 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityManner):
                if (tblAbility.bAbilityType20 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityArt):
                if (tblAbility.bAbilityType21 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilitySpeech):
                if (tblAbility.bAbilityType22 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityCook):
                if (tblAbility.bAbilityType23 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityCleaning):
                if (tblAbility.bAbilityType24 != 0)
                    return true;
                else
                    break;

            case ((int)Ability.Type.eAbilityPersonality):
                if (tblAbility.bAbilityType25 != 0)
                    return true;
                else
                    break;
        }

        // Reached by ids with no case and by listed ids whose flag is 0.
        return false;
    }

    /// <summary>
    /// Uses the same ability-to-flag mapping as CheckValidAbility. It returns that flag byte and
    /// writes the matching target value from the ending record to outValue, so a caller gets both
    /// from one lookup. Stress has no case here, so it takes the default result.
    /// </summary>
    public byte GetAbilityInfo(int ability, out ushort outValue)
    {
        switch (ability)
        {
            case ((int)Ability.Type.eAbilityStamina):
                outValue = tblAbility.wStamina;
                return tblAbility.bAbilityType01;

            case ((int)Ability.Type.eAbilityStrength):
                outValue = tblAbility.wStrength;
                return tblAbility.bAbilityType02;

            case ((int)Ability.Type.eAbilityIntelligence):
                outValue = tblAbility.wIntelligence;
                return tblAbility.bAbilityType03;

            case ((int)Ability.Type.eAbilityGrace):
                outValue = tblAbility.wGrace;
                return tblAbility.bAbilityType04;

            case ((int)Ability.Type.eAbilityCharm):
                outValue = tblAbility.wCharm;
                return tblAbility.bAbilityType05;

            case ((int)Ability.Type.eAbilityMorality):
                outValue = tblAbility.wMorality;
                return tblAbility.bAbilityType06;

            case ((int)Ability.Type.eAbilityFaith):
                outValue = tblAbility.wFaith;
                return tblAbility.bAbilityType07;

            case ((int)Ability.Type.eAbilityDestiny):
                outValue = tblAbility.wDestiny;
                return tblAbility.bAbilityType08;

            case ((int)Ability.Type.eAbilitySensitivity):
                outValue = tblAbility.wSensitivity;
                return tblAbility.bAbilityType09;

            case ((int)Ability.Type.eAbilityAttackskill):
                outValue = tblAbility.wAttackskill;
                return tblAbility.bAbilityType10;

            case ((int)Ability.Type.eAbilityAttackpower):
                outValue = tblAbility.wAttackpower;
                return tblAbility.bAbilityType11;

            case ((int)Ability.Type.eAbilityDefence):
                outValue = tblAbility.wDefence;
                return tblAbility.bAbilityType12;

            case ((int)Ability.Type.eAbilityMagicskill):
                outValue = tblAbility.wMagicskill;
                return tblAbility.bAbilityType13;

            case ((int)Ability.Type.eAbilityMagicpower):
                outValue = tblAbility.wMagicpower;
                return tblAbility.bAbilityType14;

            case ((int)Ability.Type.eAbilityMagicdefence):
                outValue = tblAbility.wMagicdefence;
                return tblAbility.bAbilityType15;

            case ((int)Ability.Type.eAbilityWarriorEstimate):
                outValue = tblAbility.wWarriorEstimate;
                return tblAbility.bAbilityType16;

            case ((int)Ability.Type.eAbilityMagicEstimate):
                outValue = tblAbility.wMagicEstimate;
                return tblAbility.bAbilityType17;

            case ((int)Ability.Type.eAbilitySocialEstimate):
                outValue = tblAbility.wSocialEstimate;
                return tblAbility.bAbilityType18;

            case ((int)Ability.Type.eAbilityHouseworkEstimate):
                outValue = tblAbility.wHouseworkEstimate;
                return tblAbility.bAbilityType19;

            case ((int)Ability.Type.eAbilityManner):
                outValue = tblAbility.wManner;
                return tblAbility.bAbilityType20;

            case ((int)Ability.Type.eAbilityArt):
                outValue = tblAbility.wArt;
                return tblAbility.bAbilityType21;

            case ((int)Ability.Type.eAbilitySpeech):
                outValue = tblAbility.wSpeech;
                return tblAbility.bAbilityType22;

            case ((int)Ability.Type.eAbilityCook):
                outValue = tblAbility.wCook;
                return tblAbility.bAbilityType23;

            case ((int)Ability.Type.eAbilityCleaning):
                outValue = tblAbility.wCleaning;
                return tblAbility.bAbilityType24;

            case ((int)Ability.Type.eAbilityPersonality):
                outValue = tblAbility.wPersonality;
                return tblAbility.bAbilityType25;
            // Any unlisted id yields value 0 and flag 0, which CheckValidAbility would also treat
            // as not in use.
            default:
                outValue = 0;
                return 0;
        }
    }
}
