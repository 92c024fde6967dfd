/*
 * Holds one character's ability values by numeric type, boxed as short for most types and as int
 * for the four types listed in dwordtype. AddAbility uses the width table built in the constructor
 * to unbox and add in the right size. The static helpers pass through to AbilityType or to the
 * string table.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ability 
{
    public int dwAbilityCount;

    public enum Type
    {
        /// <summary>
        /// Members count up from AbilityType.Stamina (1), so they run 1 to 26 and match
        /// AbilityType's Stamina through Personality.
        /// </summary>
        eAbilityStamina = AbilityType.Stamina, eAbilityStrength, eAbilityIntelligence, eAbilityGrace, eAbilityCharm,
        eAbilityMorality, eAbilityFaith, eAbilityDestiny, eAbilitySensitivity, eAbilityStress,
        eAbilityAttackskill, eAbilityAttackpower, eAbilityDefence, eAbilityMagicskill, eAbilityMagicpower, eAbilityMagicdefence,
        eAbilityWarriorEstimate, eAbilityMagicEstimate, eAbilitySocialEstimate, eAbilityHouseworkEstimate,
        eAbilityManner, eAbilityArt, eAbilitySpeech, eAbilityCook, eAbilityCleaning, eAbilityPersonality,
    }

    public enum eByType
    {
        CZ_HEIGHT = AbilityType.Height,
        CZ_WEIGHT = AbilityType.Weight,
    }

	public static string GetAbilityString(int type)
	{
		// The string id is 10000 plus the type; Attackskill (11) reads string 10011.
		return StringDefine.Get(type + 10000);
	}

    public static string GetLimitAbilityString(int type)
    {
        return AbilityType.GetLimitAbilityString(type);
    }

    public static int GetAbilityAddOnType(int type)
    {
        return AbilityType.GetAbilityAddOnType(type);
    }

    public static int GetAbilityLimit(int type)
    {
        return AbilityType.GetAbilityLimit(type);
    }

    private Dictionary<int, object> Abilitylist = new Dictionary<int, object>();
    
    private Dictionary<int, string> datatype = new Dictionary<int, string>();
    /// <summary>
    /// These are the AbilityType ids 71 to 74, which are stored as int rather than short.
    /// </summary>
    private int[] dwordtype = new int[] { 71, 72, 73, 74 };

    public Ability()
    {
        // Every id from 0 to 123 defaults to "word", then the four listed ids are set to "dword".
        for (int i = 0; i < AbilityType.AbilityCount; i++)
        {
            datatype[i] = "word";
        }

        for (int i = 0; i < dwordtype.Length; i++)
        {
            datatype[dwordtype[i]] = "dword";
        }
    }

    public void SetAbility(int type, object oValue)
    {
        Abilitylist[type] = oValue;
    }

    public object GetAbility(int type)
    {
        object oValue;
        if (Abilitylist.TryGetValue(type, out oValue))
        {
            return oValue;
        }

        return null;
    }

	public void AddAbility(int type, short addValue)
    {
        if (!Abilitylist.ContainsKey(type))
            return;

		switch (datatype[type])
		{
		case "word":
			this.Abilitylist[type] = (short)((short)this.Abilitylist[type] + addValue);
			break;
		case "dword":
			this.Abilitylist[type] = (int)this.Abilitylist[type] + addValue;
			break;
		}
	}
}
