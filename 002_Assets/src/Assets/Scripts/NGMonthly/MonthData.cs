/*
 * Records a monthly growth report and keeps it in one PlayerPrefs string. CurrentMonthData
 * snapshots the child's 22 abilities and the family point at the start of a month, and saves at
 * once. AddGold and AddItem add to income, expense and the item list. Each of them first calls
 * Sync, so an instance created after a restart merges the stored record before saving over it.
 * GetMonthDelta compares the live values with the snapshot. Load restores the record, and Clear
 * deletes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 월간 성장 보고서: 달이 시작할 때의 능력치와 가문 점수, 이번 달의 수입/지출과 받은 아이템 (PlayerPrefs 에 저장)
public class MonthData
{
	public class DataValue
	{
		public int Type;	// 아이템 번호
		public int Value;	// 개수

		public DataValue(int type, int value)
		{
			Type = type;
			Value = value;
		}
	}

	/// <summary>
	/// The record is stored as "23 comma-separated values|income|expense|id:count,id:count", all
	/// under this one key.
	/// </summary>
	const string KEY = "PMMMonthData";

	public int LastStamina, LastStrength, LastIntelligence, LastGrace, LastCharm, LastMorality, LastFaith, LastDestiny, LastSensitivity, LastStress;
	public int LastAttackskill, LastAttackpower, LastDefence, LastMagicskill, LastMagicpower, LastMagicdefence;
	public int LastManner, LastArt, LastSpeech, LastCook, LastCleaning, LastPersonality;
	public int LastFamilyPoint;
	public int income;
	public int expense;		// 음수
	public List<DataValue> listItem = new List<DataValue>();
	/// <summary>
	/// A fresh instance starts false. The first AddGold or AddItem then merges the stored record
	/// instead of overwriting it.
	/// </summary>
	bool bLoaded;	// 저장된 값과 같다

	/// <summary>
	/// The order must match the Values getter and setter for indices 0 to 21. Index 22 of Values is
	/// the family point, which is not an ability.
	/// </summary>
	static int[] Types = {
		AbilityType.Stamina, AbilityType.Strength, AbilityType.Intelligence, AbilityType.Grace, AbilityType.Charm, AbilityType.Morality,
		AbilityType.Faith, AbilityType.Destiny, AbilityType.Sensitivity, AbilityType.Stress, AbilityType.Attackskill, AbilityType.Attackpower,
		AbilityType.Defence, AbilityType.Magicskill, AbilityType.Magicpower, AbilityType.Magicdefence, AbilityType.Manner, AbilityType.Art,
		AbilityType.Speech, AbilityType.Cook, AbilityType.Cleaning, AbilityType.Personality };

	// Types 순서의 능력치 + 가문 점수
	int[] Values
	{
		get
		{
			return new int[] { LastStamina, LastStrength, LastIntelligence, LastGrace, LastCharm, LastMorality, LastFaith, LastDestiny,
				LastSensitivity, LastStress, LastAttackskill, LastAttackpower, LastDefence, LastMagicskill, LastMagicpower, LastMagicdefence,
				LastManner, LastArt, LastSpeech, LastCook, LastCleaning, LastPersonality, LastFamilyPoint };
		}
		// The setter needs at least 23 elements. Load passes whatever count was stored, so a
		// record with fewer numbers throws here.
		set
		{
			LastStamina = value[0]; LastStrength = value[1]; LastIntelligence = value[2]; LastGrace = value[3]; LastCharm = value[4];
			LastMorality = value[5]; LastFaith = value[6]; LastDestiny = value[7]; LastSensitivity = value[8]; LastStress = value[9];
			LastAttackskill = value[10]; LastAttackpower = value[11]; LastDefence = value[12]; LastMagicskill = value[13];
			LastMagicpower = value[14]; LastMagicdefence = value[15]; LastManner = value[16]; LastArt = value[17]; LastSpeech = value[18];
			LastCook = value[19]; LastCleaning = value[20]; LastPersonality = value[21]; LastFamilyPoint = value[22];
		}
	}

	static int[] CurrentValues()
	{
		int[] values = new int[Types.Length + 1];
		for (int i = 0; i < Types.Length; i++)
		{
			object value = Managers.FamilyData.child.ability.GetAbility(Types[i]);
			// A missing ability counts as 0, so the snapshot always has a number at every index.
			values[i] = value == null ? 0 : Convert.ToInt32(value);
		}
		values[Types.Length] = (int)Managers.FamilyData.familyPoint;
		return values;
	}

	// 달이 시작할 때: 지금 능력치를 기억하고 수입/지출/아이템을 비운다
	public static void CurrentMonthData(ref MonthData data)
	{
		// This replaces the caller's reference, so income, expense and items start empty for the
		// new month.
		data = new MonthData();
		data.Values = CurrentValues();
		data.bLoaded = true;
		// The record is saved immediately, so a restart later in the month still compares against
		// this snapshot.
		data.Save();
	}

	public static bool HasKey()
	{
		return PlayerPrefs.HasKey(KEY);
	}

	public static void Load(ref MonthData data)
	{
		string text = PlayerPrefs.GetString(KEY, string.Empty);
		// With no stored record, `data` is left exactly as passed in. Sync relies on this to tell
		// whether anything was read.
		if (string.IsNullOrEmpty(text))
			return;
		string[] parts = text.Split('|');
		// Any non-numeric text makes int.Parse throw, and `data` is then not replaced.
		int[] values = Array.ConvertAll(parts[0].Split(','), int.Parse);
		data = new MonthData();
		data.bLoaded = true;
		data.Values = values;
		data.income = int.Parse(parts[1]);
		data.expense = int.Parse(parts[2]);
		// An empty fourth part means no items were received. Splitting "" would otherwise give one
		// empty entry, which would fail to parse.
		if (parts[3].Length > 0)
		{
			foreach (string item in parts[3].Split(','))
			{
				string[] kv = item.Split(':');
				data.listItem.Add(new DataValue(int.Parse(kv[0]), int.Parse(kv[1])));
			}
		}
	}

	public static void Clear(ref MonthData data)
	{
		// The new instance has bLoaded false, but the key is gone, so its first Sync finds nothing
		// to merge.
		data = new MonthData();
		PlayerPrefs.DeleteKey(KEY);
	}

	void Save()
	{
		List<string> items = listItem.ConvertAll(v => v.Type + ":" + v.Value);
		// The whole record is rewritten on every call. For example, values 1 to 23, income 300,
		// expense -120 and item 5 ×2 give "1,...,23|300|-120|5:2".
		PlayerPrefs.SetString(KEY, string.Join(",", Array.ConvertAll(Values, v => v.ToString())) + "|" + income + "|" + expense + "|" + string.Join(",", items.ToArray()));
		PlayerPrefs.Save();
	}

	// 달이 시작할 때부터 지금까지 늘어난 값
	public MonthData GetMonthDelta()
	{
		// Example: LastStamina 10 and a current stamina of 14 give 4 at index 0. The delta's
		// income, expense and items stay zero or empty.
		int[] now = CurrentValues();
		int[] last = Values;
		for (int i = 0; i < now.Length; i++)
			now[i] -= last[i];
		MonthData delta = new MonthData();
		delta.Values = now;
		return delta;
	}

	// 앱을 다시 켠 뒤 처음 더할 때 저장된 값을 이어 받는다
	void Sync()
	{
		if (bLoaded)
			return;
		// Load replaces `stored` only when a record exists. So `stored != this` means a saved
		// record was read.
		MonthData stored = this;
		Load(ref stored);
		if (stored != this)
		{
			Values = stored.Values;
			// The amounts are added rather than assigned, so anything this instance already holds
			// is kept on top of the stored totals.
			income += stored.income;
			expense += stored.expense;
			// Stored items go first, ahead of any entries this instance already has.
			listItem.InsertRange(0, stored.listItem);
		}
		// This is set even when nothing was stored, so later calls do not read PlayerPrefs again.
		bLoaded = true;
	}

	public void AddGold(int gold)
	{
		Sync();
		// Zero counts as income and changes nothing. A negative amount makes expense more
		// negative, for example -50 plus AddGold(-30) gives -80.
		if (gold >= 0)
			income += gold;
		else
			expense += gold;
		Save();
	}

	public void AddItem(int itemID, int count)
	{
		Sync();
		// The same item ID accumulates into one entry. For example, AddItem(7, 2) then AddItem(7,
		// 3) leaves a single 7:5.
		DataValue value = listItem.Find(v => v.Type == itemID);
		if (value != null)
			value.Value += count;
		else
			listItem.Add(new DataValue(itemID, count));
		Save();
	}
}
