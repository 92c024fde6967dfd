/*
 * Holds one daughter's data: identity, looks, location and gear, abilities, monthly actions and
 * ending scores, mostly as public fields filled elsewhere. The few methods derive display values.
 * Waist and BodyType read ability through GetAbilityInt, which turns a missing value into 0. Blood
 * and horoscope names come from StringDefine and TableHelper lookups, and GetHopeSelect searches
 * the quest condition table by job type. AddDate moves curDate forward one day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 딸 한 명의 정보 (내 딸, 엔딩 앨범의 딸, 친구 딸)
public class ChildData
{
	public int sid;
	public int ucid;
	public string name = string.Empty;
	public byte age;
	public DateTime birthday = new DateTime(1200, 1, 1);
	public byte blood;				// 1 ~ 4 (StringDefine.BloodName)
	public int horoscope;			// CREATE_STARSIGN_TABLE 번호
	public byte byHopeSelect;		// 희망 직업 종류 (QUESTCONDITION_TABLE.byJobType)
	public int endingid;
	public int targetEndingid;
	public int weddingid;
	public int festivalType;
	public int festivalTypeRival;

	// 겉모습
	public int faceType;
	public int hairType;
	public int hairColor;
	public int skinColor;
	public int eyeColor;
	public int TatooType;
	public int nCustomEyeShadow;
	public int nCustomEyelashes;
	public int nCustomBrush;
	public int nCustomLib;
	public int nCustomFace;
	public byte byBreastType;
	public byte byHipType;
	public byte byBodyType;
	/// <summary>
	/// Values 2 to 4 have their own names in GetDietType; 1 and any other value show the plain
	/// text.
	/// </summary>
	public byte byDietType = 1;		// 4 = 다이어트
	public byte byBreastUpCnt;

	// 위치, 장비
	public int zoneid;
	public int roomid;
	public Vector3 position;
	public int itemCount;
	public List<EquipItem> EquipList = new List<EquipItem>();

	// 능력치 (abilityBase = 보정 전)
	public Ability ability = new Ability();
	public Ability abilityBase = new Ability();
	public List<UpdateAbility> updateAbilityList = new List<UpdateAbility>();
	public Dictionary<MonthlyStatType, List<MonthlyStat>> monthlyStatContainer = new Dictionary<MonthlyStatType, List<MonthlyStat>>();
	public MonthData monthData = new MonthData();
	public List<buffData> buffList = new List<buffData>();
	public byte Disease;
	public byte Misdeed;
	public byte Love;
	public short actingPower;
	public int dwHP;
	public int dwMP;
	public int dwMaxHP;
	public int dwMaxMP;
	public int pierroCount;

	// 날짜와 이번 달에 한 일 (용돈, 대화, 설교, 남자친구)
	public DateTime curDate = new DateTime(1200, 1, 1);
	public DateTime moneyDate;
	public DateTime communicationDate;
	public DateTime preachingDate;
	public DateTime manConnectionDate;
	public DateTime donationDate;
	public bool bPocketMoney;
	public bool bCommunication;
	public bool bPreaching;
	public bool bManConnection;
	public bool bAgeUpDirty;

	// 반복 재생 애니
	public byte[] byAniRepeat = new byte[5];
	public byte byAniRepeatSlotCount;
	public bool bAniRepeatPlayFlag;

	public bool bRouletteMode;
	public bool bRewardPackageItem;
	public int nRewardPackageCount;
	public RoomInvite roomInvite = new RoomInvite();

	// 엔딩 점수
	public int nBasicScore;
	public int nJobScore;
	public int nSuccessScore;
	public int nTotalScore;
	public int nFirstEndingScore;
	public int nDaughterScore;
	public int nItemEndingScore;
	public int nWeddingScore;
	/// <summary>
	/// Eighteen detail score entries.
	/// </summary>
	public int[] nDetailscore = new int[18];

	// 허리(cm) : 엉덩이 둘레의 0.7
	public int Waist
	{
		// Hip 8500 gives 85 × 0.7 = 59.5, truncated to 59.
		get { return (int)(GetAbilityInt(AbilityType.Hip) * 0.01f * 0.7f); }
	}

	int GetAbilityInt(int type)
	{
		object value = ability.GetAbility(type);
		// Convert.ToInt32 takes any boxed numeric type; a null value counts as 0.
		return value == null ? 0 : Convert.ToInt32(value);
	}

	public void AddDate()
	{
		curDate = curDate.AddDays(1);
	}

	public string BloodName()
	{
		return StringDefine.BloodName(blood);
	}

	public string HoroscopeName()
	{
		return TableHelper.HoroscopeName(horoscope);
	}

	// 키에 맞는 몸무게 비율 (NGMonthlyResult 와 같은 식): 마름 < 0.9 <= 보통 <= 1.1 < 비만
	public string BodyType()
	{
		float height = GetAbilityInt(AbilityType.Height) * 0.01f;
		float weight = GetAbilityInt(AbilityType.Weight) * 0.001f;
		// Height 16000 and Weight 51000 give 160 and 51, so 51 / ((160 − 100) × 0.85) = 1.0,
		// normal. Heights of 100 or less skip the formula and count as 1, also normal.
		float bmi = height > 100f ? weight / ((height - 100f) * 0.85f) : 1f;
		if (bmi < 0.9f)
			return StringDefine.Get(213);
		if (bmi > 1.1f)
			return StringDefine.Get(215);
		return StringDefine.Get(214);
	}

	public string GetDietType()
	{
		switch (byDietType)
		{
			// Any code not listed, including the default 1, falls through to the last text.
			case 2: return "튼튼하게";
			case 3: return "얌전하게";
			case 4: return "다이어트";
		}
		return "보통";
	}

	public string GetHopeSelect()
	{
		foreach (GameTableStruct.QUESTCONDITION_TABLE table in Managers.table.m_tbl_QuestCondition.Values)
		{
			// Returns the first entry met whose job type matches; with no match the fallback text
			// is returned.
			if (table.byJobType == byHopeSelect)
				return table.szName;
		}
		return "없음";
	}
}
