/*
 * Read-only static lookups over the game tables held by Managers.table: zone, NPC/mob, ending,
 * body type, buff, store, birth-star, item, family, schedule, pay, house camera and split-atlas.
 * Most methods either fetch a row by key with TryGetValue or scan a table's Values for the first
 * matching row, then return one field. When nothing matches they return a fallback (0, empty
 * string, null or a fixed default), and several misses are reported through Managers.DebugLog
 * rather than thrown. Scene, model and texture names are matched by lowercasing both sides. Only
 * the scene-level, scene-name and BGM lookups guard against a null Managers.table; the rest need
 * it loaded before they are called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TableHelper
{
    /// <summary>
    /// Scans every zone row and returns the zone type of the first whose scene file matches
    /// ignoring case; sceneName must be non-null because ToLower is called on it. A miss is logged
    /// and yields 0.
    /// </summary>
    public static byte GetZoneType(string sceneName)
    {
        foreach (var tbl in Managers.table.m_tbl_Zone.Values)
        {
            if (tbl.szSceneFile.ToLower() == sceneName.ToLower())
                return tbl.byZoneType;
        }

        Managers.DebugLog(sceneName + " not exist table!");
        return 0;
    }

    /// <summary>
    /// Same as the scene overload but matches on wLevelID exactly; a miss is logged and yields 0.
    /// </summary>
    public static byte GetZoneType(ushort levelID)
    {
        foreach (var value in Managers.table.m_tbl_Zone.Values)
        {
            if (value.wLevelID == levelID)
                return value.byZoneType;
        }
        Managers.DebugLog(levelID + " not exist table!");
        return 0;
    }

    /// <summary>
    /// Maps a zone's type to the game-mode class: FIELD to GameField, ARENA to GameBattle, FESTIVAL
    /// to GameFestival, and any other type to GameRoom only when its scene file is "myroom" in any
    /// case. A zone that exists but fits none of these falls through to the same log and null
    /// result as a missing zone, so callers must handle null.
    /// </summary>
    public static Type GetZoneClassType(short zoneID)
    {
        GameTableStruct.ZONE_TABLE zoneTbl = null;
        if (Managers.table.m_tbl_Zone.TryGetValue(zoneID, out zoneTbl))
        {
            if (zoneTbl.byZoneType == (byte)Define.ZoneType.FIELD)
                return typeof(GameField);
            else if (zoneTbl.byZoneType == (byte)Define.ZoneType.ARENA)
                return typeof(GameBattle);
            else if (zoneTbl.byZoneType == (byte)Define.ZoneType.FESTIVAL)
                return typeof(GameFestival);
            else
            {
                // Lowercased before the switch so "MyRoom" or "MYROOM" also select GameRoom.
                string szSceneFile = zoneTbl.szSceneFile.ToLower();
                switch (szSceneFile)
                {
                    case "myroom":
                        return typeof(GameRoom);
                }
            }
        }

        Managers.DebugLog("Not found zoneID : " + zoneID);
        return null;
    }

    /// <summary>
    /// Matches on each row's zoneid field rather than the dictionary key, and the first row with
    /// that id decides the answer; an unknown id gives false.
    /// </summary>
    public static bool IsBattleOrFieldZone(short zoneID)
    {
        foreach (var value in Managers.table.m_tbl_Zone.Values)
        {
            if (value.zoneid == zoneID)
            {
                if (value.byZoneType == (byte)Define.ZoneType.FIELD ||
                    value.byZoneType == (byte)Define.ZoneType.ARENA)
                    return true;
                else
                    return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Like IsBattleOrFieldZone but only ARENA counts, so a FIELD zone gives false here.
    /// </summary>
    public static bool IsBattleZone(short zoneID)
    {
        foreach (var value in Managers.table.m_tbl_Zone.Values)
        {
            if (value.zoneid == zoneID)
            {
                if (value.byZoneType == (byte)Define.ZoneType.ARENA)
                    return true;
                else
                    return false;
            }
        }
        return false;
    }

	/// <summary>
	/// Returns the level id of the first zone whose scene file matches ignoring case, widened to
	/// int so -1 can mean both "no table" and "not found".
	/// </summary>
	public static int GetSceneLevel(string szSceneName)
	{		
		if (Managers.table == null) return -1;

		foreach (var value in Managers.table.m_tbl_Zone.Values)
		{
			if (value.szSceneFile.ToLower() == szSceneName.ToLower())
				return (Int32)value.wLevelID;
		}

        // The exact, case-sensitive name "PMO_Start" is the one miss left out of the log.
        if (szSceneName != "PMO_Start")
            Managers.DebugLog("Not found Scene : " + szSceneName);
        return -1;
	}

    /// <summary>
    /// Returns the scene file exactly as stored, without lowercasing, for the first row whose
    /// zoneid matches; empty when the table is null or nothing matches. A short argument binds to
    /// this overload, while an int argument binds to GetSceneName(int) below, which reads the house
    /// camera table instead.
    /// </summary>
    public static string GetSceneName(short zoneID)
    {
        if (Managers.table == null) return string.Empty;

        foreach (var value in Managers.table.m_tbl_Zone.Values)
        {
            if (value.zoneid == zoneID)
                return value.szSceneFile;
        }
        Managers.DebugLog("Not found zoneID : " + zoneID);
		return string.Empty;
    }

	/// <summary>
	/// Reverse of GetSceneLevel: finds the first zone row with this wLevelID and returns its stored
	/// scene file, or empty.
	/// </summary>
	public static string GetSceneNameByLevelID(short levelID)
	{
		if (Managers.table == null) return string.Empty;

		foreach (var value in Managers.table.m_tbl_Zone.Values)
		{
			if (value.wLevelID == levelID)
				return value.szSceneFile;
		}

		Managers.DebugLog("Not found levelID : " + levelID);
		return string.Empty;
	}

    /// <summary>
    /// Looks the zone up by its zoneid field and returns its szBGM; empty when the table is null or
    /// no row matches.
    /// </summary>
    public static string GetBGM(short sZoneId)
    {
        if (Managers.table == null) return string.Empty;

        foreach (var value in Managers.table.m_tbl_Zone.Values)
        {
			if (value.zoneid == sZoneId)
				return value.szBGM;
        }

		Managers.DebugLog("Not found levelID : " + sZoneId);
		return string.Empty;
    }

    public static Color GetNpcColor(string npcName)
    {
        return Color.white;
    }

	/// <summary>
	/// Case-insensitive scene-to-zone lookup with no null-table guard; 0 is returned on a miss, so
	/// a zone id of 0 in the table cannot be told apart from "not found".
	/// </summary>
	public static ushort GetZoneId(string szSceneName)
	{
		foreach (var value in Managers.table.m_tbl_Zone.Values)
		{
			if (value.szSceneFile.ToLower() == szSceneName.ToLower())
				return value.zoneid;
		}
		Managers.DebugLog(szSceneName + " : Can not Found Scene in ZoneTable. You should be added scene information to the Zone table");
		return 0;
	}

    /// <summary>
    /// Finds an NPC/mob by model name, ignoring case, and returns its wID; the first matching row
    /// wins if several share a model name, and a miss is logged and yields 0.
    /// </summary>
    public static ushort GetNPCIDX(string npcName)
    {
		foreach (var value in Managers.table.m_tbl_NpcMob.Values)
		{
			if (value.szModelName.ToLower() == npcName.ToLower())
				return value.wID;
		}
		Managers.DebugLog("Not found npc info : " + npcName);
		return 0;
    }

	public static string GetNPCName(int dwID)
	{
        GameTableStruct.NPCMOB_TABLE value = null;
		if(Managers.table.m_tbl_NpcMob.TryGetValue(dwID, out value))
			return value.szName;
		return string.Empty;
	}

    public static string GetNPCModelName(int dwID)
    {
        GameTableStruct.NPCMOB_TABLE value = null;
        if (Managers.table.m_tbl_NpcMob.TryGetValue(dwID, out value))
            return value.szModelName;
        return string.Empty;
    }

	/// <summary>
	/// Unlike the other name lookups, a missing ending id yields "PMO" instead of an empty string.
	/// </summary>
	public static string GetEndingJobName(int dwID)
	{
		GameTableStruct.PMO_ENDING_TABLE value = null;
		if (Managers.table.m_tbl_Ending.TryGetValue(dwID, out value))
			return value.szName;
		return "PMO";
	}

    /// <summary>
    /// Returns the id of the first body-type row whose height range contains nHeight, with both
    /// bounds inclusive; for example a row with 150–159 accepts both 150 and 159. If ranges
    /// overlap, dictionary enumeration order picks the row. Heights outside every range get 12.
    /// </summary>
    public static ushort GetHeightIndex(int nHeight)
    {
        foreach(var tbl in Managers.table.m_tbl_BodyType.Values)
        {
            if (tbl.wMinHeight <= nHeight && tbl.wMaxHeight >= nHeight)
                return tbl.wID;
        }

        return 12;
    }

	/// <summary>
	/// Returns the body type's minimum weight, or 27540 when the id has no row.
	/// </summary>
	public static int GetMinweight(int idx)
	{
		GameTableStruct.BODYTYPE_TABLE value = null;
		if (Managers.table.m_tbl_BodyType.TryGetValue(idx, out value))
			return value.nMinWeight;

		return 27540;
	}

    public static string GetBuffIconIndex(int dwID)
    {
        GameTableStruct.BUFF_TABLE value = null;
        if (Managers.table.m_tbl_Buff.TryGetValue(dwID, out value))
        {
            return value.szBuffIcon;
        }

        return string.Empty;
    }

    public static string GetBuffIconToolTip(int dwID)
    {
        GameTableStruct.BUFF_TABLE value = null;
        if (Managers.table.m_tbl_Buff.TryGetValue(dwID, out value))
            return value.szBuffIconExplan;
        return string.Empty;
    }

    public static byte GetBuffUsage(int dwID)
    {
        GameTableStruct.BUFF_TABLE value = null;
        if (Managers.table.m_tbl_Buff.TryGetValue(dwID, out value))
            return value.bBuffType;
        return 0;
    }

    /// <summary>
    /// NPC height from the mob table; an unknown id gets 2.0f.
    /// </summary>
    public static float GetNPCHeight(int dwID)
    {
        GameTableStruct.NPCMOB_TABLE value = null;
        if (Managers.table.m_tbl_NpcMob.TryGetValue(dwID, out value))
            return value.fHeight;

        return 2.0f;
    }

    /// <summary>
    /// Compares a weight against the body type's inclusive weight band. With nMinWeight 40 and
    /// nMaxWeight 60, 39 is eThin, 40 and 60 are eNormal, and 61 is eFat. An unknown body type
    /// counts as eNormal.
    /// </summary>
    public static CharacterScale.SCALE_STATE GetScaleState(UInt16 wID, int nWeight)
    {
        GameTableStruct.BODYTYPE_TABLE value = null;
        if (Managers.table.m_tbl_BodyType.TryGetValue((int)wID, out value))
        {
            if (value.nMinWeight > nWeight)
                return CharacterScale.SCALE_STATE.eThin;
            else if (value.nMaxWeight < nWeight)
                return CharacterScale.SCALE_STATE.eFat;
            else
                return CharacterScale.SCALE_STATE.eNormal;
        }

        return CharacterScale.SCALE_STATE.eNormal;
    }

	/// <summary>
	/// Returns the first non-null store row selling this item index, or null; the lookup is a scan
	/// because the store table is not keyed by item index.
	/// </summary>
	public static GameTableStruct.STORE_TABLE GetStoreItemIndex(int dwItemIndex)
	{
		foreach (var value in Managers.table.m_tbl_Store.Values)
		{
			if (value != null && value.dwItemIndex == dwItemIndex)
				return value;
		}
		return null;
	}

	/// <summary>
	/// Collects every non-null store row on the given tab, in dictionary enumeration order. The
	/// array is empty, not null, when the tab has no rows.
	/// </summary>
	public static GameTableStruct.STORE_TABLE[] GetStoreTabType(byte byTapType)
	{
		List<GameTableStruct.STORE_TABLE> lstTmp = new List<GameTableStruct.STORE_TABLE>();

		foreach (var value in Managers.table.m_tbl_Store.Values)
		{
			if (value != null)
			{
				if(value.bItemTapType == byTapType )
					lstTmp.Add(value);
			}
		}

		return lstTmp.ToArray();
	}

	/// <summary>
	/// True only when a single store row has both this item index and this tab type; an item listed
	/// on another tab gives false.
	/// </summary>
	public static bool IsStoreTabType(int index, byte goodsSubType)
	{
		bool bResult = false;

		foreach (var value in Managers.table.m_tbl_Store.Values)
		{
			if (value != null)
			{
				if (value.bItemTapType == goodsSubType && value.dwItemIndex == index)
				{
					bResult = true;
					break;
				}
			}
		}

		return bResult;
	}

	/// <summary>
	/// Resolves the birth-star id for the date and then its name; a date that no row covers gives
	/// id 0, whose name is empty unless the table has a row keyed 0.
	/// </summary>
	public static string HoroscopeName(System.DateTime date)
	{
		return HoroscopeName(GetHoroscope(date));
	}

	public static string HoroscopeName( int horoscope )
	{
		string text = string.Empty;
		GameTableStruct.CREATE_STARSIGN_TABLE value = null;

		if (Managers.table.m_tbl_BirthStar.TryGetValue(horoscope, out value))
			text = value.szStarName;
		
		return text;
	}

	/// <summary>
	/// Encodes dates as month*100+day so they compare as numbers; 21 March becomes 321. A row
	/// covers the inclusive range from its first to its second date. When the start is later than
	/// the end, the range wraps the new year. For example, with 1222 to 120, 5 January (105)
	/// matches through the second clause. The first covering row wins, and 0 means no row covers
	/// the date.
	/// </summary>
	public static int GetHoroscope(System.DateTime date)
	{
		int number = date.Month * 100 + date.Day;
		
		foreach (var value in Managers.table.m_tbl_BirthStar.Values)
		{
			int zeroDay = value.bMonth01 * 100 + value.bDay01;
			int nextDay = value.bMonth02 * 100 + value.bDay02;

			if (number >= zeroDay && number <= nextDay) return (int)value.dwID;
			// The first test can never pass for a wrapped range, because no number is both at
			// least the start and at most a smaller end, so wrapped rows are only caught here.
			if (zeroDay > nextDay)
			{
				if(number >= zeroDay && number <= 1231 || number >= 101 && number <= nextDay)
					return (int)value.dwID;
			}
		}

		return 0;
	}

	/// <summary>
	/// Formats a birth-star row's start and end dates as "start ~ end" using the date format from
	/// the string table. The format receives month then day. This uses the indexer, so an id not in
	/// the table throws KeyNotFoundException instead of returning a fallback.
	/// </summary>
	public static string GetHoroscope(int value)
	{
		string format = StringDefine.Get((int)DefineString.COMMON_STRING.CS_DATEFORMAT);
		GameTableStruct.CREATE_STARSIGN_TABLE starData = Managers.table.m_tbl_BirthStar[value];

		return string.Format(format, starData.bMonth01, starData.bDay01) + " ~ " + string.Format(format, starData.bMonth02, starData.bDay02);
	}

    public static string GetItemModelName(int dwID)
    {
        GameTableStruct.ITEM_TABLE value = null;
        if (Managers.table.m_tbl_Item.TryGetValue(dwID, out value))
            return value.szItemModelName;
        return string.Empty;
    }
    

    public static string GetItemName(int dwID)
    {
        GameTableStruct.ITEM_TABLE value = null;
        if (Managers.table.m_tbl_Item.TryGetValue(dwID, out value))
            return value.szName;
        return string.Empty;
    }

    public static int GetItemPrice(int dwID)
    {
        GameTableStruct.ITEM_TABLE value = null;
        if (Managers.table.m_tbl_Item.TryGetValue(dwID, out value))
            return (int)value.dwBuyPrice;
        return 0;
    }

    /// <summary>
    /// Returns the item's stored type, except that ItemType_Stigma is reported as
    /// ItemType_Furniture_House2, so callers never see the Stigma value from here.
    /// </summary>
    public static byte GetItemType(int dwID)
    {
        GameTableStruct.ITEM_TABLE value = null;
        if (Managers.table.m_tbl_Item.TryGetValue(dwID, out value))
        {
            if (value.byItemType == (byte)Define.ItemType.ItemType_Stigma)
                return (byte)Define.ItemType.ItemType_Furniture_House2;
            return value.byItemType;
        }
        return 0;
    }

    /// <summary>
    /// Returns the raw bdestory byte of the item, or 0 for an unknown id.
    /// </summary>
    public static byte IsItemUse(int dwID)
    {
        GameTableStruct.ITEM_TABLE value = null;
        if (Managers.table.m_tbl_Item.TryGetValue(dwID, out value))
            return value.bdestory;
        return 0;
    }

    public static byte GetItemTabType(int dwID)
    {
        GameTableStruct.ITEM_TABLE value = null;
        if (Managers.table.m_tbl_Item.TryGetValue(dwID, out value))
            return value.bTapType;
        return 0;
    }

    /// <summary>
    /// Reads the family row keyed by the rank and returns its dwMapId as an int; an unknown rank
    /// gives 0.
    /// </summary>
    public static int GetBattleRank(byte byRank)
    {
        GameTableStruct.PMO_FAMILY_TABLE tblFamily = null;
        if (Managers.table.m_tbl_Family.TryGetValue((int)byRank, out tblFamily))
        {
            return (int)tblFamily.dwMapId;
        }
        return 0;
    }

    public static byte GetEndingGrop(int dwIdx)
    {
        GameTableStruct.PMO_ENDING_TABLE tblEnding = null;
        if (Managers.table.m_tbl_Ending.TryGetValue(dwIdx, out tblEnding))
            return tblEnding.EGroup;
        return 0;
    }

    public static byte GetEndingGradeType(int dwIdx)
    {
        GameTableStruct.PMO_ENDING_TABLE tblEnding = null;
        if (Managers.table.m_tbl_Ending.TryGetValue(dwIdx, out tblEnding))
            return tblEnding.bEndingGradeType;
        return 0;
    }

    public static uint GetFriendBuyString( int dwItem )
    {
        GameTableStruct.ITEM_TABLE value = null;
        if (Managers.table.m_tbl_Item.TryGetValue(dwItem, out value))
            return value.dwFriendBuyString;
        return 0;
    }

    /// <summary>
    /// Matches rows by dwID divided by 100 with integer division, so ids 1200 to 1299 all answer
    /// dwIndex 12 and the first one enumerated wins. The name is copied up to but not including the
    /// first '('. For example, "Study (Math)" becomes "Study " with its trailing space. When no row
    /// matches, the freshly constructed info is returned unchanged.
    /// </summary>
    static public MainQuestSheduleInfo GetScheduleName(int dwIndex)
    {
        MainQuestSheduleInfo mqs = new MainQuestSheduleInfo();
        foreach (var value in Managers.table.m_tbl_Schedule.Values)
        {
            int index = (int)(value.dwID / 100);
            if (index == dwIndex)
            {
                for (int i = 0; i < value.szName.Length; ++i)
                {
                    if (value.szName[i] == '(') break;
                    mqs.szName += value.szName[i];
                }

                GetBonusStat(value, out mqs.szStat);
                return mqs;
            }
        }
        return mqs;
    }

    /// <summary>
    /// Exact-id variant of GetScheduleName: dwID must equal dwIndex, and the whole name is copied,
    /// including any parenthesised part.
    /// </summary>
    static public MainQuestSheduleInfo GetScheduleNameEX(int dwIndex)
    {
        MainQuestSheduleInfo mqs = new MainQuestSheduleInfo();
        foreach (var value in Managers.table.m_tbl_Schedule.Values)
        {
            if (value.dwID == dwIndex)
            {
                for (int i = 0; i < value.szName.Length; ++i)
                {
                    mqs.szName += value.szName[i];
                }

                GetBonusStat(value, out mqs.szStat);
                return mqs;
            }
        }
        return mqs;
    }
    
    /// <summary>
    /// Builds a " / "-separated list from up to six ability slots. A slot is included only when its
    /// ability code is nonzero, not 10, and below ENUM_CONDITION_ABILITIY_MAX. The separator is
    /// added only after an earlier slot was included. For example, if slot 1 holds 10 and slots 2
    /// and 4 are valid, the result is "A2 / A4" with labels. With no valid slot the result is
    /// empty.
    /// </summary>
    static private void GetBonusStat(GameTableStruct.SCHEDULE_TABLE tbl, out string stringStat)
    {
        stringStat = string.Empty; bool bAbility = false;

        if (tbl.byability1 != 0) // 능력치
        {
            if (tbl.byability1 != 10 && tbl.byability1 < (byte)PkQuestTimeManager.ENUM_CONDITION.ENUM_CONDITION_ABILITIY_MAX)
            {
                stringStat += GetAbilityString(tbl.byability1, tbl.nmaxvalue1);
                bAbility = true;
            }
        }

        if (tbl.byability2 != 0 && tbl.byability2 != 10 && tbl.byability2 < (byte)PkQuestTimeManager.ENUM_CONDITION.ENUM_CONDITION_ABILITIY_MAX)
        {
            if (bAbility) stringStat += " / ";
            stringStat += GetAbilityString(tbl.byability2, tbl.nmaxvalue2);
            bAbility = true;
        }
           

        if (tbl.byability3 != 0 && tbl.byability3 != 10 && tbl.byability3 < (byte)PkQuestTimeManager.ENUM_CONDITION.ENUM_CONDITION_ABILITIY_MAX)
        {
            if (bAbility) stringStat += " / ";
            stringStat += GetAbilityString(tbl.byability3, tbl.nmaxvalue3);
            bAbility = true;
        }

        if (tbl.byability4 != 0 && tbl.byability4 != 10 && tbl.byability4 < (byte)PkQuestTimeManager.ENUM_CONDITION.ENUM_CONDITION_ABILITIY_MAX)
        {
            if (bAbility) stringStat += " / ";
            stringStat += GetAbilityString(tbl.byability4, tbl.nmaxvalue4);
            bAbility = true;
        }

        if (tbl.byability5 != 0 && tbl.byability5 != 10 && tbl.byability5 < (byte)PkQuestTimeManager.ENUM_CONDITION.ENUM_CONDITION_ABILITIY_MAX)
        {
            if (bAbility) stringStat += " / ";
            stringStat += GetAbilityString(tbl.byability5, tbl.nmaxvalue5);
            bAbility = true;
        }

        if (tbl.byability6 != 0 && tbl.byability6 != 10 && tbl.byability6 < (byte)PkQuestTimeManager.ENUM_CONDITION.ENUM_CONDITION_ABILITIY_MAX)
        {
            if (bAbility) stringStat += " / ";
            // bAbility is not set after the sixth slot because nothing follows it.
            stringStat += GetAbilityString(tbl.byability6, tbl.nmaxvalue6);
        }
        
    }

    /// <summary>
    /// Labels an ability by the sign of its value: positive values get "(증가)" and zero or negative
    /// values get "(감소)", each with its own bracketed tag.
    /// </summary>
    static private string GetAbilityString(byte ability, int val)
    {
        if (val > 0)
            return Ability.GetAbilityString(ability) + " [0000ff](증가)[ffffff]";
        return Ability.GetAbilityString(ability) + " [ff0000](감소)[ffffff]";
    }

    /// <summary>
    /// Builds "name value label". For a positive STARPOINT value the number takes the minValue
    /// prefix; every other case, including non-positive STARPOINT, takes the cValue prefix. The
    /// label follows the same sign rule as GetAbilityString, so 0 is labelled "(감소)".
    /// </summary>
    public static string GetAbilityStringValue(byte ability, int val)
    {
        string cValue = " [2080ff]" + val;
        string minValue = " [ff2000]" + val;
        string inc = val > 0 ? "(증가)[ffffff]" : "(감소)[ffffff]";

        if (ability == (byte)PkQuestTimeManager.ENUM_CONDITION.ENUM_CONDITION_STARPOINT && val > 0)
            return "[f1af22]" + Ability.GetAbilityString(ability) + minValue + inc;
        else
            return "[f1af22]" + Ability.GetAbilityString(ability) + cValue + inc;
        
    }

    public static string GetStarAbility(byte ability, byte val)
    {
        return Ability.GetAbilityString(ability) + " : " + val;
    }

    /// <summary>
    /// Formats a pay row's price as currency in a fixed culture, whatever the device locale. An iOS
    /// player uses wPayPrice with en-US, so 1.99 gives "$1.99". Every other platform uses
    /// dPayPriceKRW with ko-KR, so 1200 gives "₩1,200". An unknown id gives an empty string.
    /// </summary>
    public static string GetCashPrice(uint dwIdx)
    {
        string szTmp = string.Empty;
        GameTableStruct.PAY_TABLE value = null;
        if (Managers.table.m_tbl_Pay.TryGetValue((int)dwIdx, out value))
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
				szTmp = string.Format(System.Globalization.CultureInfo.GetCultureInfo("en-US"), "{0:C}", value.wPayPrice);
            else
                szTmp = string.Format(System.Globalization.CultureInfo.GetCultureInfo("ko-KR"), "{0:C}", value.dPayPriceKRW);
        }
        return szTmp;
    }

    /// <summary>
    /// Both outputs are set before the lookup, so an unknown item yields an empty name and the icon
    /// string "none" instead of leaving them unassigned.
    /// </summary>
    public static void GetItemSimpleIconInfo(int dwItemIdx, out string itemName, out string iconNumber)
    {
        itemName = string.Empty;
        iconNumber = "none";
        GameTableStruct.ITEM_TABLE value = null;
        if (Managers.table.m_tbl_Item.TryGetValue(dwItemIdx, out value))
        {
            itemName = value.szName;
            iconNumber = value.dwIconNumber.ToString();
        }
    }

    /// <summary>
    /// Starts from the name pattern "MyHouse_0" plus the rank, which an existing house camera row
    /// overrides. Rank 3 gives "MyHouse_03", but rank 12 gives "MyHouse_012" because the leading 0
    /// is literal.
    /// </summary>
    public static string GetSceneName(int familyRank)
    {
        string szSceneName = "MyHouse_0" + familyRank;
        GameTableStruct.HOUSECAMERA_TABLE tbl = null;
        if (Managers.table.m_tbl_HouseCamera.TryGetValue(familyRank, out tbl))
        {
            szSceneName = tbl.szScene;
        }
        return szSceneName;
    }

    /// <summary>
    /// Returns the atlas of the first row whose texture name contains the search text, ignoring
    /// case. This is a substring test, not equality, so a short name can match a longer one, and an
    /// empty search string matches the first row enumerated.
    /// </summary>
    public static string GetAtlasName(string szTextureName)
    {
        szTextureName = szTextureName.ToLower();
        foreach (var value in Managers.table.m_tbl_SplitAtlas.Values)
        {
            if (value.szTextureName.ToLower().IndexOf(szTextureName) != -1)
                return value.szAtlasName;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns UV rectangles that always span half the texture's height. bUpDown 1 starts the
    /// rectangle at y 0.5, and any other value starts it at 0. For cards, x is wCardX over 1024 and
    /// the width is 0.421875 (432/1024), so wCardX 512 gives x 0.5.
    /// </summary>
    public static Rect GetAtlasInfo(string szTextureName, bool bCard)
    {
        szTextureName = szTextureName.ToLower();
        foreach (GameTableStruct.SPLIT_ATLAS_TABLE value in Managers.table.m_tbl_SplitAtlas.Values)
        {
            if (value.szTextureName.ToLower().IndexOf(szTextureName) != -1)
            {
                float y = (value.bUpDown == 1) ? 0.5f : 0.0f;
                Rect rc = new Rect(0, y, 1, 0.5f);

                if (bCard)
                {
                    rc.x = value.wCardX / 1024.0f;
                    rc.width = 0.421875f;
                }
                
                return rc;
            }
        }

        // With no matching texture, the result is the same full-width rectangle at y 0 that a
        // non-card row with bUpDown other than 1 would give.
        return new Rect(0, 0, 1, 0.5f);
    }
}
