using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// 패치 때 읽는 몬스터 애니 데이터 (json, 파일 하나에 AniData 하나).
// 번들 경로 속 nm 자리를 aniFileName 의 이름들로 바꾼 애니 번들을 같이 받는다.
public class GameData
{
	public class AniData
	{
		public string nm = string.Empty;
		public List<string> aniFileName = new List<string>();
	}

	const string BATTLE_MON = "Data/Monsters/BattleMonExData.json";	// 전투 몬스터
	const string NPC = "Data/Monsters/NpcExData.json";					// 일반 NPC

	public static string nm = string.Empty;	// 전투 몬스터 애니 번들 이름
	public static AniData cm;				// 일반 NPC 애니 (없으면 null)
	static Dictionary<string, AniData> dicData = new Dictionary<string, AniData>();

	static string Key(string path)
	{
		return Path.GetFileNameWithoutExtension(path).ToLower();
	}

	// 받은 파일이 있으면 그것을, 없으면 게임에 든 것을 읽는다
	static void Read(string path)
	{
		string text = null;
		string file = Application.persistentDataPath + "/" + path;
		if (File.Exists(file))
			text = File.ReadAllText(file);
		else
		{
			TextAsset asset = Resources.Load(path.Substring(0, path.Length - Path.GetExtension(path).Length)) as TextAsset;
			if (asset != null)
				text = asset.text;
		}
		if (string.IsNullOrEmpty(text))
			return;
		dicData[Key(path)] = System.Text.Json.JsonSerializer.Deserialize<AniData>(text, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
	}

	public static IEnumerator LoadJSON(string path)
	{
		Read(path);
		yield return null;
	}

	// 읽은 전투 몬스터 데이터로 nm 을 정한다
	public static void InitTable()
	{
		AniData data;
		if (dicData.TryGetValue(Key(BATTLE_MON), out data))
			nm = data.nm;
	}

	// 이번에 받지 않은 (예전에 받은) 데이터도 읽는다
	public static void ReLoadDB()
	{
		if (!dicData.ContainsKey(Key(BATTLE_MON)))
			Read(BATTLE_MON);
		InitTable();
	}

	public static IEnumerator LoadVectorJson()
	{
		if (!dicData.ContainsKey(Key(NPC)))
			Read(NPC);
		dicData.TryGetValue(Key(NPC), out cm);
		yield return null;
	}

	// 번들을 새로 받았으면 (bLoaded == false) 그 이름의 데이터를 다음에 다시 읽는다
	public static void CheckBundleByName(string name, bool bLoaded)
	{
		if (!bLoaded)
			dicData.Remove(Key(name));
	}
}
