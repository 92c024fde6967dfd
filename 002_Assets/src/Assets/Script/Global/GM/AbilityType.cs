/*
 * Numeric ids for every character ability and counter, shared by the packet data, Ability and the
 * string table. Groups sit in fixed ranges: base stats 1–30, job counters 31–60, lesson counters
 * 61–70, body measures 71–74, a few extras up to 88, limit bonuses 91–102 and additive bonuses
 * 103–123. GetAbilityLimit reads the equipped pet's option table to find a limit bonus for a skill
 * stat, and the other helpers map bonus ids back to their base stat or to a display string.
 */
using UnityEngine;

internal static class AbilityType
{
    /// <summary>
    /// 1–26 are the stats that Ability.Type mirrors; 11–26 are the range GetAbilityLimit accepts.
    /// </summary>
    public const int None = 0;
    public const int Stamina = 1;
    public const int Strength = 2;
    public const int Intelligence = 3;
    public const int Grace = 4;
    public const int Charm = 5;
    public const int Morality = 6;
    public const int Faith = 7;
    public const int Destiny = 8;
    public const int Sensitivity = 9;
    public const int Stress = 10;
    public const int Attackskill = 11;
    public const int Attackpower = 12;
    public const int Defence = 13;
    public const int Magicskill = 14;
    public const int Magicpower = 15;
    public const int Magicdefence = 16;
    public const int WarriorEstimate = 17;
    public const int MagicEstimate = 18;
    public const int SocialEstimate = 19;
    public const int HouseworkEstimate = 20;
    public const int Manner = 21;
    public const int Art = 22;
    public const int Speech = 23;
    public const int Cook = 24;
    public const int Cleaning = 25;
    public const int Personality = 26;
    public const int PrinceConnection = 27;
    public const int FatherConnection = 28;
    public const int ButlerConnection = 29;
    public const int Motherhood = 30;
    /// <summary>
    /// Counters per job type, 31 to 45.
    /// </summary>
    public const int houseworkCount = 31;
    public const int nannyCount = 32;
    public const int innCount = 33;
    public const int farmCount = 34;
    public const int churchCount = 35;
    public const int cookCount = 36;
    public const int woodcutterCount = 37;
    public const int beautyCount = 38;
    public const int plastereringCount = 39;
    public const int hunterCount = 40;
    public const int graveCount = 41;
    public const int tutorCount = 42;
    public const int hofCount = 43;
    public const int npubCount = 44;
    public const int nclubCount = 45;
    /// <summary>
    /// Success counters in the same job order, 46 to 60, so each is its counter id plus 15.
    /// </summary>
    public const int houseworkSuccess = 46;
    public const int nannySuccess = 47;
    public const int innSuccess = 48;
    public const int farmSuccess = 49;
    public const int churchSuccess = 50;
    public const int cookSuccess = 51;
    public const int woodcutterSuccess = 52;
    public const int beautySuccess = 53;
    public const int plastereringSuccess = 54;
    public const int hunterSuccess = 55;
    public const int graveSuccess = 56;
    public const int tutorSuccess = 57;
    public const int hofSuccess = 58;
    public const int npubSuccess = 59;
    public const int nclubSuccess = 60;
    /// <summary>
    /// Counters per lesson type, 61 to 70.
    /// </summary>
    public const int scienceCount = 61;
    public const int poemCount = 62;
    public const int theologyCount = 63;
    public const int armyCount = 64;
    public const int fencingCount = 65;
    public const int fightCount = 66;
    public const int magicCount = 67;
    public const int mannersCount = 68;
    public const int pictureCount = 69;
    public const int danceCount = 70;
    /// <summary>
    /// Ability stores 71 to 74 as int values; all other ids default to short.
    /// </summary>
    public const int Breast = 71;
    public const int Hip = 72;
    public const int Height = 73;
    public const int Weight = 74;
    public const int PersonalConnection = 75;
    public const int MonsterKillCount = 76;
    public const int Obesity = 77;


    /// <summary>
    /// Ids 78 to 81 are not defined here.
    /// </summary>
    public const int MagicDance = 82;
    public const int EscapeSuccess = 83;
    public const int HPrecovery = 84;
    public const int MPrecovery = 85;
    public const int EduCostReduce = 86;
    public const int AlbaExtraMoney = 87;
    public const int StressReduce = 88;


    /// <summary>
    /// Limit bonus ids, 91 to 102, each paired with a skill stat in GetAbilityLimit.
    /// </summary>
    public const int AttackSkillLimit = 91;
    public const int AttackPowerLimit = 92;
    public const int DefenceLimit = 93;
    public const int MagicSkillLimit = 94;
    public const int MagicPowerLimit = 95;
    public const int MagicDefenceLimit = 96;
    public const int MannerLimit = 97;
    public const int ArtLimit = 98;
    public const int SpeechLimit = 99;
    public const int CookLimit = 100;
    public const int CleaningLimit = 101;
    public const int PersonalityLimit = 102;

    /// <summary>
    /// Additive bonus ids, 103 to 123; GetAbilityAddOnType maps each back to its base stat.
    /// </summary>
    public const int StaminaAdd = 103;
    public const int StrengthAdd = 104;
    public const int IntelligenceAdd = 105;
    public const int GraceAdd = 106;
    public const int CharmAdd = 107;
    public const int MoralityAdd = 108;
    public const int FaithAdd = 109;
    public const int DestinyAdd = 110;
    public const int SensitivityAdd = 111;
    public const int AttackSkillAdd = 112;
    public const int AttackPowerAdd = 113;
    public const int DefenceAdd = 114;
    public const int MagicSkillAdd = 115;
    public const int MagicPowerAdd = 116;
    public const int MagicDefenceAdd = 117;
    public const int MannerAdd = 118;
    public const int ArtAdd = 119;
    public const int SpeechAdd = 120;
    public const int CookAdd = 121;
    public const int CleaningAdd = 122;
    public const int PersonalityAdd = 123;

    /// <summary>
    /// One past the highest id; Ability's constructor uses it to give every id from 0 to 123 a
    /// storage width.
    /// </summary>
    public const int AbilityCount = 124;
    
    public static int GetAbilityLimit(int type)
    {
        int value = 0;
        if(type< Attackskill || type > Personality)
        {
            return 0;
        }

        if (EntityMgr.Instance.playerInventory.PetItemList.ContainsKey((short)Managers.FamilyData.byEquipPetSlot))
        {
            EquipItem nGetEquipItem = EntityMgr.Instance.playerInventory.PetItemList[(short)Managers.FamilyData.byEquipPetSlot];
            if (nGetEquipItem != null)
            {
                int nOptionType = 0;
                // Linear scan for the row matching the pet's item id and level; the first match
                // wins. With no match, nOptionType stays 0 and the lookup below uses key 0.
                foreach (GameTableStruct.PET_TABLE pteTable in Managers.table.m_tbl_Pet.Values)
                {
                    if (pteTable.dwPetID == nGetEquipItem.dwItemID && pteTable.bPetLv == nGetEquipItem.byLevel)
                    {
                        nOptionType = pteTable.wBasicOptionType1;
                        break;
                    }
                }

                GameTableStruct.PETOPTION_TABLE pteOptionTable = null;
                if (Managers.table.m_tbl_PetOption.TryGetValue(nOptionType, out pteOptionTable))
                {
                    int nType = 0;
                    // The estimate stats 17 to 20 have no case here, so they keep nType 0 and
                    // return 0.
                    switch (type)
                    {
                        case Attackskill:
                            nType = AttackSkillLimit;
                            break;
                        case Attackpower:
                            nType = AttackPowerLimit;
                            break;
                        case Defence:
                            nType = DefenceLimit;
                            break;
                        case Magicskill:
                            nType = MagicSkillLimit;
                            break;
                        case Magicpower:
                            nType = MagicPowerLimit;
                            break;
                        case Magicdefence:
                            nType = MagicDefenceLimit;
                            break;
                        case Manner:
                            nType = MannerLimit;
                            break;
                        case Art:
                            nType = ArtLimit;
                            break;
                        case Speech:
                            nType = SpeechLimit;
                            break;
                        case Cook:
                            nType = CookLimit;
                            break;
                        case Cleaning:
                            nType = CleaningLimit;
                            break;
                        case Personality:
                            nType = PersonalityLimit;
                            break;
                    }

                    if (nType != 0)
                    {
                        if(pteOptionTable.bAOptionType01 == nType)
                        {
                            value = pteOptionTable.bAOptionValue01;
                        }
                        else if(pteOptionTable.bAOptionType02 == nType)
                        {
                            value = pteOptionTable.bAOptionValue02;
                        }
                        else if (pteOptionTable.bAOptionType03 == nType)
                        {
                            value = pteOptionTable.bAOptionValue03;
                        }
                        else if (pteOptionTable.bAOptionType04 == nType)
                        {
                            value = pteOptionTable.bAOptionValue04;
                        }
                    }
                }
            }
        }

        return value;
    }

    public static int GetAbilityAddOnType(int type)
    {
        int nValue = 0;
        switch (type)
        {
            case StaminaAdd:
                nValue = Stamina;
                break;
            case StrengthAdd:
                nValue = Strength;
                break;
            case IntelligenceAdd:
                nValue = Intelligence;
                break;
            case GraceAdd:
                nValue = Grace;
                break;
            case CharmAdd:
                nValue = Charm;
                break;
            case MoralityAdd:
                nValue = Morality;
                break;
            case FaithAdd:
                nValue = Faith;
                break;
            case DestinyAdd:
                nValue = Destiny;
                break;
            case SensitivityAdd:
                nValue = Sensitivity;
                break;
            case AttackSkillAdd:
                nValue = Attackskill;
                break;
            case AttackPowerAdd:
                nValue = Attackpower;
                break;
            case DefenceAdd:
                nValue = Defence;
                break;
            case MagicSkillAdd:
                nValue = Magicskill;
                break;
            case MagicPowerAdd:
                nValue = Magicpower;
                break;
            case MagicDefenceAdd:
                nValue = Magicdefence;
                break;
            case MannerAdd:
                nValue = Manner;
                break;
            case ArtAdd:
                nValue = Art;
                break;
            case SpeechAdd:
                nValue = Speech;
                break;
            case CookAdd:
                nValue = Cook;
                break;
            case CleaningAdd:
                nValue = Cleaning;
                break;
            case PersonalityAdd:
                nValue = Personality;
                break;
        }

        return nValue;
    }

    public static string GetLimitAbilityString(int type)
    {
        string strString = string.Empty;
        switch (type)
        {
            case AttackSkillLimit:
                strString = StringDefine.Get(10011);
                break;
            case AttackPowerLimit:
                strString = StringDefine.Get(10012);
                break;
            case DefenceLimit:
                strString = StringDefine.Get(10013);
                break;
            case MagicSkillLimit:
                strString = StringDefine.Get(10014);
                break;
            case MagicPowerLimit:
                strString = StringDefine.Get(10015);
                break;
            case MagicDefenceLimit:
                strString = StringDefine.Get(10016);
                break;
            case MannerLimit:
                strString = StringDefine.Get(10021);
                break;
            case ArtLimit:
                strString = StringDefine.Get(10022);
                break;
            case SpeechLimit:
                strString = StringDefine.Get(10023);
                break;
            case CookLimit:
                strString = StringDefine.Get(10024);
                break;
            case CleaningLimit:
                strString = StringDefine.Get(10025);
                break;
            case PersonalityLimit:
                strString = StringDefine.Get(10026);
                break;
        }
        


        return strString;
    }
}
