/*
 * Looks up text in Managers.table's string table; Get returns empty for missing keys, and
 * BloodName maps codes 1–4 to keys 4001–4004.
 */
using UnityEngine;

public static class StringDefine
{
	static public string BloodName(byte blood)
	{
	    switch(blood)
	    {
	    case 1: return Get(4001);
	    case 2: return Get(4002);
	    case 3: return Get(4003);
	    case 4: return Get(4004);
	    }
		return string.Empty;
	}

    public static string Get(int index)
	{
        if(Managers.table.m_tbl_String.ContainsKey(index))
            return Managers.table.m_tbl_String[index].szText;
		return string.Empty;
	}
}
