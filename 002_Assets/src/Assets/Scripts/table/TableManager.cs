/*
 * Parses tab-separated text tables from one asset bundle into public int-keyed dictionaries that
 * the rest of the game reads, such as ITEM_TABLE's body and slot name lookups. InitTableData must
 * store the bundle first. Each TBL_LOAD call then fills one group of tables, and Load turns a text
 * into row objects by matching header names to public fields through reflection. The dictionaries
 * are never cleared, so loading a level again overwrites rows with the same key and keeps all the
 * others.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using GameTableStruct;

// 엑셀 데이타 관리: 테이블 번들(TblData) 안의 텍스트 테이블을 단계(level)별로 읽는다.
// 테이블 하나 = 텍스트 하나 (첫 줄은 필드 이름, 한 줄에 한 행, 탭 구분). 첫 칸이 행의 키.
public class TableManager : MonoBehaviour
{
	/// <summary>
	/// Each dictionary is keyed by the first cell of a row parsed as an int, not by the row's own
	/// ID field. It stays empty until its level is loaded.
	/// </summary>
	public Dictionary<int, STRING_TABLE>	m_tbl_String = new Dictionary<int, STRING_TABLE>();
	public Dictionary<int, ZONE_TABLE>	m_tbl_Zone = new Dictionary<int, ZONE_TABLE>();
	public Dictionary<int, HOUSECAMERA_TABLE>	m_tbl_HouseCamera = new Dictionary<int, HOUSECAMERA_TABLE>();
	public Dictionary<int, SPLIT_ATLAS_TABLE>	m_tbl_SplitAtlas = new Dictionary<int, SPLIT_ATLAS_TABLE>();
	public Dictionary<int, ITEM_TABLE>	m_tbl_Item = new Dictionary<int, ITEM_TABLE>();
	public Dictionary<int, ITEMGROUP_TABLE>	m_tbl_ItemGroup = new Dictionary<int, ITEMGROUP_TABLE>();
	public Dictionary<int, DROPITEM_TABLE>	m_tbl_DropItem = new Dictionary<int, DROPITEM_TABLE>();
	public Dictionary<int, STORE_TABLE>	m_tbl_Store = new Dictionary<int, STORE_TABLE>();
	public Dictionary<int, PAY_TABLE>	m_tbl_Pay = new Dictionary<int, PAY_TABLE>();
	public Dictionary<int, PMO_FAMILY_TABLE>	m_tbl_Family = new Dictionary<int, PMO_FAMILY_TABLE>();
	public Dictionary<int, PMO_ENDING_TABLE>	m_tbl_Ending = new Dictionary<int, PMO_ENDING_TABLE>();
	public Dictionary<int, ENDINGABILITY_TABLE>	m_tbl_EndingAbility = new Dictionary<int, ENDINGABILITY_TABLE>();
	public Dictionary<int, WEDDING_TABLE>	m_tbl_Wedding = new Dictionary<int, WEDDING_TABLE>();
	public Dictionary<int, LETTERSCORE_TABLE>	m_tbl_LetterScore = new Dictionary<int, LETTERSCORE_TABLE>();
	public Dictionary<int, PREFER_TABLE>	m_tbl_Prefer = new Dictionary<int, PREFER_TABLE>();
	public Dictionary<int, CALENDAR_TABLE>	m_tbl_Calendar = new Dictionary<int, CALENDAR_TABLE>();
	public Dictionary<int, CREATE_STARSIGN_TABLE>	m_tbl_BirthStar = new Dictionary<int, CREATE_STARSIGN_TABLE>();
	public Dictionary<int, BLOODTYPE_TABLE>	m_tbl_BloodType = new Dictionary<int, BLOODTYPE_TABLE>();
	public Dictionary<int, BODYTYPE_TABLE>	m_tbl_BodyType = new Dictionary<int, BODYTYPE_TABLE>();
	public Dictionary<int, BUFF_TABLE>	m_tbl_Buff = new Dictionary<int, BUFF_TABLE>();
	public Dictionary<int, SCHEDULE_TABLE>	m_tbl_Schedule = new Dictionary<int, SCHEDULE_TABLE>();
	public Dictionary<int, FIELDMAP_TABLE>	m_tbl_FieldMap = new Dictionary<int, FIELDMAP_TABLE>();
	public Dictionary<int, QUEST_TABLE>	m_tbl_Quest = new Dictionary<int, QUEST_TABLE>();
	public Dictionary<int, QUESTCONDITION_TABLE>	m_tbl_QuestCondition = new Dictionary<int, QUESTCONDITION_TABLE>();
	public Dictionary<int, NORMALEVENT_TABLE>	m_tbl_NormalEvent = new Dictionary<int, NORMALEVENT_TABLE>();
	public Dictionary<int, HELPGUIDE_TABLE>	m_tbl_HelpGuide = new Dictionary<int, HELPGUIDE_TABLE>();
	public Dictionary<int, ATTEND_GIFT_TABLE>	m_tbl_AttendGift = new Dictionary<int, ATTEND_GIFT_TABLE>();
	public Dictionary<int, RULLET_TABLE>	m_tbl_Rullet = new Dictionary<int, RULLET_TABLE>();
	public Dictionary<int, PET_TABLE>	m_tbl_Pet = new Dictionary<int, PET_TABLE>();
	public Dictionary<int, PET_POS_TABLE>	m_tbl_PetPos = new Dictionary<int, PET_POS_TABLE>();
	public Dictionary<int, PETOPTION_TABLE>	m_tbl_PetOption = new Dictionary<int, PETOPTION_TABLE>();
	public Dictionary<int, PETUPGRADE_TABLE>	m_tbl_PetUpgrade = new Dictionary<int, PETUPGRADE_TABLE>();
	public Dictionary<int, PETCOMPOSE_TABLE>	m_tbl_PetCompose = new Dictionary<int, PETCOMPOSE_TABLE>();
	public Dictionary<int, FURNITUREINFOPOS_TABLE>	m_tbl_FurnitureInfoPos = new Dictionary<int, FURNITUREINFOPOS_TABLE>();
	public Dictionary<int, DESIGNCHANGE_TABLE>	m_tbl_DesignChange = new Dictionary<int, DESIGNCHANGE_TABLE>();
	public Dictionary<int, CUSTOMIZING_TABLE>	m_tbl_Customizing = new Dictionary<int, CUSTOMIZING_TABLE>();
	public Dictionary<int, ANIMATION_TABLE>	m_tbl_Animation = new Dictionary<int, ANIMATION_TABLE>();
	public Dictionary<int, WARP_TABLE>	m_tbl_Warp = new Dictionary<int, WARP_TABLE>();
	public Dictionary<int, EVENTS_TABLE>	m_tbl_Event = new Dictionary<int, EVENTS_TABLE>();
	public Dictionary<int, NPCMOB_TABLE>	m_tbl_NpcMob = new Dictionary<int, NPCMOB_TABLE>();
	public Dictionary<int, NPC_POS_TABLE>	m_tbl_NpcPos = new Dictionary<int, NPC_POS_TABLE>();
	public Dictionary<int, SPEECH_TABLE>	m_tbl_Speech = new Dictionary<int, SPEECH_TABLE>();
	public Dictionary<int, CONVERSATION_TABLE>	m_tbl_Conversation = new Dictionary<int, CONVERSATION_TABLE>();
	public Dictionary<int, FESTIVALSPEECH_TABLE>	m_tbl_FestivalSpeech = new Dictionary<int, FESTIVALSPEECH_TABLE>();
	public Dictionary<int, DIALOG_TABLE>	m_tbl_Dialog = new Dictionary<int, DIALOG_TABLE>();
	/// <summary>
	/// Several DIALOG_TABLE dictionaries share one row type, but each is read from its own text by
	/// name.
	/// </summary>
	public Dictionary<int, DIALOG_TABLE>	m_tbl_EndingDialog = new Dictionary<int, DIALOG_TABLE>();
	public Dictionary<int, DIALOG_TABLE>	m_tbl_WeddingDialog = new Dictionary<int, DIALOG_TABLE>();
	public Dictionary<int, DIALOG_TABLE>	m_tbl_Letter = new Dictionary<int, DIALOG_TABLE>();
	public Dictionary<int, DIALOG_TABLE>	m_tbl_HoroscopeDialog = new Dictionary<int, DIALOG_TABLE>();
	public Dictionary<int, DIALOG_TABLE>	m_tbl_EventDlg = new Dictionary<int, DIALOG_TABLE>();
	public Dictionary<int, TUTORIAL_DIALOG_TABLE>	m_tbl_TutorialDlg = new Dictionary<int, TUTORIAL_DIALOG_TABLE>();
	public Dictionary<int, DIALOG_TABLE>	m_tbl_BattleDlg = new Dictionary<int, DIALOG_TABLE>();
	public Dictionary<int, DIALOG_TABLE>	m_tbl_PersonalDialog = new Dictionary<int, DIALOG_TABLE>();

	// 0: 시작할 때 읽는 기본 테이블 (AssetBundleLoader), 1 ~: 백그라운드 (UIManagers, 이후 DialogDefine.SetData)
	public int MaxLevelCount = 2;

	/// <summary>
	/// Set by InitTableData. While it is null, Load leaves every table empty without raising an
	/// error.
	/// </summary>
	AssetBundle m_tblBundle;

	/// <summary>
	/// Takes the bundle held by the resource and stores it; the tables are read only later, by
	/// TBL_LOAD.
	/// </summary>
	public void InitTableData(ABResource abRes)
	{
		InitTableData(abRes.assetBundle);
	}

	public void InitTableData(AssetBundle tblBundle)
	{
		m_tblBundle = tblBundle;
	}

	/// <summary>
	/// Only levels 0 and 1 have tables, and any other level does nothing. Within a level the tables
	/// load in the order written. An exception from one Load propagates out and stops the rest of
	/// that level.
	/// </summary>
	public void TBL_LOAD(int level)
	{
		switch (level)
		{
		case 0:
			Load("String", m_tbl_String);
			Load("Zone", m_tbl_Zone);
			Load("HouseCamera", m_tbl_HouseCamera);
			Load("SplitAtlas", m_tbl_SplitAtlas);
			Load("Item", m_tbl_Item);
			Load("ItemGroup", m_tbl_ItemGroup);
			Load("DropItem", m_tbl_DropItem);
			Load("Store", m_tbl_Store);
			Load("Pay", m_tbl_Pay);
			Load("Family", m_tbl_Family);
			Load("Ending", m_tbl_Ending);
			Load("EndingAbility", m_tbl_EndingAbility);
			Load("Wedding", m_tbl_Wedding);
			Load("LetterScore", m_tbl_LetterScore);
			Load("Prefer", m_tbl_Prefer);
			Load("Calendar", m_tbl_Calendar);
			Load("BirthStar", m_tbl_BirthStar);
			Load("BloodType", m_tbl_BloodType);
			Load("BodyType", m_tbl_BodyType);
			Load("Buff", m_tbl_Buff);
			Load("Schedule", m_tbl_Schedule);
			Load("FieldMap", m_tbl_FieldMap);
			Load("Quest", m_tbl_Quest);
			Load("QuestCondition", m_tbl_QuestCondition);
			Load("NormalEvent", m_tbl_NormalEvent);
			Load("HelpGuide", m_tbl_HelpGuide);
			Load("AttendGift", m_tbl_AttendGift);
			Load("Rullet", m_tbl_Rullet);
			Load("Pet", m_tbl_Pet);
			Load("PetPos", m_tbl_PetPos);
			Load("PetOption", m_tbl_PetOption);
			Load("PetUpgrade", m_tbl_PetUpgrade);
			Load("PetCompose", m_tbl_PetCompose);
			Load("FurnitureInfoPos", m_tbl_FurnitureInfoPos);
			Load("DesignChange", m_tbl_DesignChange);
			Load("Customizing", m_tbl_Customizing);
			Load("Animation", m_tbl_Animation);
			Load("Warp", m_tbl_Warp);
			Load("Event", m_tbl_Event);
			break;
		// Level 1 holds the NPC and dialog texts; code that reads these dictionaries before this
		// level is loaded finds them empty.
		case 1:
			Load("NpcMob", m_tbl_NpcMob);
			Load("NpcPos", m_tbl_NpcPos);
			Load("Speech", m_tbl_Speech);
			Load("Conversation", m_tbl_Conversation);
			Load("FestivalSpeech", m_tbl_FestivalSpeech);
			Load("Dialog", m_tbl_Dialog);
			Load("EndingDialog", m_tbl_EndingDialog);
			Load("WeddingDialog", m_tbl_WeddingDialog);
			Load("Letter", m_tbl_Letter);
			Load("HoroscopeDialog", m_tbl_HoroscopeDialog);
			Load("EventDlg", m_tbl_EventDlg);
			Load("TutorialDlg", m_tbl_TutorialDlg);
			Load("BattleDlg", m_tbl_BattleDlg);
			Load("PersonalDialog", m_tbl_PersonalDialog);
			break;
		}
	}

	// 필드 이름으로 행 클래스를 채운다. 번들에 없는 테이블은 빈 채로 둔다.
	void Load<T>(string name, Dictionary<int, T> table) where T : new()
	{
		// AssetBundle.Load gives null for a missing name, and the as cast gives null for an asset
		// that is not a TextAsset. Either way the table keeps its current contents.
		TextAsset asset = m_tblBundle != null ? m_tblBundle.Load(name, typeof(TextAsset)) as TextAsset : null;
		if (asset == null) return;

		// Splitting on newline alone leaves a carriage return at the end of each line of a CRLF
		// text, so each line is trimmed before it is split on tabs. Without the trim, the last
		// header name would match no field.
		string[] lines = asset.text.Split('\n');
		// Maps each header name to the public field with the same exact, case-sensitive name. A
		// name with no such field gives null, and that column is skipped. For example, a header of
		// dwID, szName, extra gives [dwID, szName, null].
		FieldInfo[] columns = Array.ConvertAll(lines[0].TrimEnd('\r').Split('\t'), n => typeof(T).GetField(n));
		// All public fields. They are used only to reset string fields, so that a blank or missing
		// cell leaves an empty string instead of null.
		FieldInfo[] fields = typeof(T).GetFields();
		for (int i = 1; i < lines.Length; i++)
		{
			string[] cells = lines[i].TrimEnd('\r').Split('\t');
			// Empty lines, including the one after a final newline, are skipped, and so is any row
			// whose first cell is empty, because that cell is the key.
			if (cells[0].Length == 0) continue;

			// T needs a parameterless constructor; non-string fields start at their default of
			// zero.
			T row = new T();
			foreach (FieldInfo f in fields)
				if (f.FieldType == typeof(string)) f.SetValue(row, string.Empty);
			// Stops at the shorter of the row and the header, so extra cells are ignored and a
			// short row leaves later fields at 0 or empty; blank cells are skipped too.
			// Convert.ChangeType parses by the field's declared type with invariant culture, so
			// 1.5 reads as a float on any device locale. Text that does not fit the type, such as
			// 300 for a byte, throws.
			for (int c = 0; c < cells.Length && c < columns.Length; c++)
				if (columns[c] != null && cells[c].Length > 0)
					columns[c].SetValue(row, Convert.ChangeType(cells[c], columns[c].FieldType, CultureInfo.InvariantCulture));
			// The key is the first cell parsed as an int, whatever the header calls that column. A
			// duplicate key replaces the earlier row. A value above int.MaxValue, such as a large
			// uint ID, makes int.Parse throw.
			table[int.Parse(cells[0])] = row;
		}
	}
}
