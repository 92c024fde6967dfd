/*
 * Loads the clay shooting settings on first access to Inst, from a Resources text asset read as
 * XML. LoadTable starts from a fresh ClayGameSetting holding its defaults. For each opening
 * Setting tag it overwrites the fields whose attributes have text, and fields without attributes
 * keep their current value. If the asset is absent the defaults stand. ReloadAll_Debug runs the
 * same load again, replacing the settings object.
 */
using UnityEngine;

// 클레이 사격 설정 표 (Resources xml/ClayGameSetting, <Setting .../> 한 줄). 표가 없으면 ClayGameSetting 기본값
public class ClayPP_TableManager
{
	const string TABLE_NAME = "xml/ClayGameSetting";

	static ClayPP_TableManager inst;
	public static ClayPP_TableManager Inst
	{
		get
		{
			// Lazy singleton, so LoadTable runs before the first GetGameSetting.
			if (inst == null)
			{
				inst = new ClayPP_TableManager();
				inst.LoadTable();
			}
			return inst;
		}
	}

	ClayGameSetting gameSetting;

	public ClayGameSetting GetGameSetting()
	{
		return gameSetting;
	}

	public void ReloadAll_Debug()
	{
		LoadTable();
	}

	void LoadTable()
	{
		gameSetting = new ClayGameSetting();

		TextAsset text = Resources.Load(TABLE_NAME) as TextAsset;
		if (text == null)
			return;

		TinyXmlReader xmlReader = new TinyXmlReader(text.text);
		while (xmlReader.Read())
		{
			// Closing tags and other tags are skipped; with several Setting tags, later ones
			// override earlier values attribute by attribute.
			if (xmlReader.tagName != "Setting" || !xmlReader.isOpeningTag)
				continue;

			// Attributes hitScore0 to hitScore4, in eHit order.
			for (int i = 0; i < gameSetting.hitScore.Length; i++)
				gameSetting.hitScore[i] = ReadInt(xmlReader, "hitScore" + i, gameSetting.hitScore[i]);
			gameSetting.fIncreaseSpecialGauge = ReadFloat(xmlReader, "fIncreaseSpecialGauge", gameSetting.fIncreaseSpecialGauge);
			gameSetting.nMultiCount = ReadInt(xmlReader, "nMultiCount", gameSetting.nMultiCount);
			gameSetting.fMultiply = ReadFloat(xmlReader, "fMultiply", gameSetting.fMultiply);
			gameSetting.fPlayTime = ReadFloat(xmlReader, "fPlayTime", gameSetting.fPlayTime);
			gameSetting.nMaxHp = ReadInt(xmlReader, "nMaxHp", gameSetting.nMaxHp);
			gameSetting.nDynamiteCount = ReadInt(xmlReader, "nDynamiteCount", gameSetting.nDynamiteCount);
			gameSetting.fFeverTime = ReadFloat(xmlReader, "fFeverTime", gameSetting.fFeverTime);
			gameSetting.fShootInterval = ReadFloat(xmlReader, "fShootInterval", gameSetting.fShootInterval);
		}
	}

	static int ReadInt(TinyXmlReader xmlReader, string name, int value)
	{
		string valStr = xmlReader.GetAttribute(name);
		// Empty attribute text keeps the passed default; any other text goes through int.Parse,
		// which throws if it isn't an integer.
		return valStr != string.Empty ? int.Parse(valStr) : value;
	}

	static float ReadFloat(TinyXmlReader xmlReader, string name, float value)
	{
		string valStr = xmlReader.GetAttribute(name);
		// Invariant culture makes "1.2" parse the same under any device locale.
		return valStr != string.Empty ? float.Parse(valStr, System.Globalization.CultureInfo.InvariantCulture) : value;
	}
}
