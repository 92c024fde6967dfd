/*
 * Holds display and stat data for one pet, built either from an item record using the item and pet
 * tables, or as an egg from just a level and experience. The egg constructor first runs the item
 * constructor on a blank item, then overwrites level, experience, type, name and icon.
 */
using UnityEngine;

public class PetData
{
    public PetData(byte byLevel, int dwExp) : 
        this(new EquipItem(), 0, 0, 0, 0)
    {
        this.byLevel = byLevel;
        this.dwExp = dwExp;

        // Set after chaining, so it replaces whatever LandPet or FlyPet value the item constructor
        // chose.
        petType = ePetType.Egg;
        szName = StringDefine.Get(1219);
        szIconName = GetEggIcon(byLevel);
    }

    public int dwIndex;
    public string szName;
    public string szIconName;
    public string szModelName;

    public byte byLevel;
    public byte byGrade;
    public int dwExp;
    public int nEnchant;
    public float fPosX;
    public float fPosY;

    public byte byAbilType_1;
    public short sAbil_1;
    public byte byAbilType_2;
    public short sAbil_2;
    public byte byAbilType_3;
    public short sAbil_3;
    public byte byAbilType_4;
    public short sAbil_4;

    public bool bSelect;

    public byte byStorageType;
    public short wSlot;
    /// <summary>
    /// This field default remains when the item is null, has no item-table row, or has no matching
    /// pet row.
    /// </summary>
    public ePetType petType = ePetType.LandPet;
    
    public PetData(EquipItem item, int enchant, float posX, float posY, byte storageType)
    {
        // A null item returns before any field is set, so every field keeps its default.
        if (item == null)
            return;

        dwIndex = item.dwItemID;

        GameTableStruct.ITEM_TABLE itemtable = null;
        if (Managers.table.m_tbl_Item.TryGetValue( dwIndex, out itemtable))
        {
            szName = itemtable.szName;
            szIconName = itemtable.dwIconNumber.ToString();
            szModelName = itemtable.szItemModelName;
            byGrade = itemtable.bItemRate;
            
            // Scans all pet rows in order, and the first row whose ID matches decides the type.
            foreach (GameTableStruct.PET_TABLE data in Managers.table.m_tbl_Pet.Values)
            {
                if (dwIndex == data.dwPetID)
                {
                    // Move type 1 means land; any other value gives a flying pet.
                    if (data.dPetMoveType == 1)
                        petType = ePetType.LandPet;
                    else
                        petType = ePetType.FlyPet;

                    break;
                }
            }
        }

        byLevel = item.byLevel;

        byAbilType_1 = item.byAbilIndex1;
        sAbil_1 = item.sAblity1;
        byAbilType_2 = item.byAbilIndex2;
        sAbil_2 = item.sAblity2;
        byAbilType_3 = item.byAbilIndex3;
        sAbil_3 = item.sAblity3;
        byAbilType_4 = item.byAbilIndex4;
        sAbil_4 = item.sAblity4;
        dwExp = item.dwExp;

        nEnchant = enchant;        
        fPosX = posX;
        fPosY = posY;

        byStorageType = storageType;
        wSlot = item.sSlot;
    }
        
    /// <summary>
    /// Levels 1 to 5 map to fixed icon names; any other level, including 0, returns an empty
    /// string.
    /// </summary>
    public string GetEggIcon(byte level)
    {
        string icon = string.Empty;
        switch (level)
        {
            case 1:
                icon = "50010";
            break;

            case 2:
                icon = "50011";
            break;

            case 3:
                icon = "50012";
            break;

            case 4:
                icon = "50013";
            break;

            case 5:
                icon = "50014";
            break;
        }
        return icon;
    }
}
