/*
 * One row of the pet list. SetData stores the PetData and owning panel and redraws. Clicks go back
 * to NGPetPanel.OnSelectPet, which decides what the selection means. The read-only properties all
 * read petData, so they work only after SetData.
 */
using UnityEngine;

// 펫 목록의 한 칸 (Pet_Item): 펫 정보(PetData)를 보여 주고, 누르면 펫 창에 선택을 알린다
public class NGPet : MonoBehaviour
{
	public UISprite uiSpriteIcon;
	public UILabel uiLabelName;
	public UILabel uiLabelLevel;
	public UILabel uiLabelEnchant;
	public UILabel uiLabelExp;
	public UILabel uiLabelState;
	public GameObject goSelect;
	public GameObject[] gradeObjs = new GameObject[4];

	public PetData petData;
	NGPetPanel ngPetPanel;

	public int dwIndex { get { return petData.dwIndex; } }
	public short wSlot { get { return petData.wSlot; } }
	public byte byStorageType { get { return petData.byStorageType; } }
	public string szName { get { return petData.szName; } }
	public byte byLevel { get { return petData.byLevel; } }
	public byte byGrade { get { return petData.byGrade; } }
	public int nEnchant { get { return petData.nEnchant; } }
	public bool bSelect { get { return petData.bSelect; } }
	public ePetType petType { get { return petData.petType; } }

	// 펫의 능력치 옵션 (능력 +값, 줄마다)
	public string szTooltip
	{
		get
		{
			// Each of the four ability slots becomes one "name +value" line, and type 0 slots are
			// skipped. With only slots 1 and 3 set, the result is two lines, and TrimEnd drops the
			// last line's newline.
			string tip = AbilityLine(petData.byAbilType_1, petData.sAbil_1) + AbilityLine(petData.byAbilType_2, petData.sAbil_2)
				+ AbilityLine(petData.byAbilType_3, petData.sAbil_3) + AbilityLine(petData.byAbilType_4, petData.sAbil_4);
			return tip.TrimEnd('\n');
		}
	}

	static string AbilityLine(byte type, short value)
	{
		return type == 0 ? string.Empty : string.Format("{0} +{1}\n", Ability.GetAbilityString(type), value);
	}

	public void SetData(PetData data, NGPetPanel panel)
	{
		petData = data;
		ngPetPanel = panel;
		UpdateInfo();
	}

	public void UpdateInfo()
	{
		if (petData == null)
			return;

		if (uiSpriteIcon)
			uiSpriteIcon.spriteName = petType == ePetType.Egg ? petData.szIconName : NGPetPanel.GetBigIcon(dwIndex);
		if (uiLabelName)
			uiLabelName.text = szName;
		// Level 0 and enchant 0 leave their labels empty instead of showing "Lv.0" or "+0".
		if (uiLabelLevel)
			uiLabelLevel.text = byLevel == 0 ? string.Empty : string.Format("Lv.{0}", byLevel);
		if (uiLabelEnchant)
			uiLabelEnchant.text = nEnchant == 0 ? string.Empty : string.Format("+{0}", nEnchant);
		if (uiLabelExp)
			uiLabelExp.text = petData.dwExp.ToString();
		if (uiLabelState)
			uiLabelState.text = bSelect ? StringDefine.Get(1210) : string.Empty;

		for (int i = 0; i < gradeObjs.Length; ++i)
		{
			// The first byGrade grade objects are lit: byGrade 2 lights slots 0 and 1, byGrade 0
			// lights none, and values above 4 light all four.
			if (gradeObjs[i] != null)
				gradeObjs[i].SetActive(i <= byGrade - 1);
		}
	}

	public void SetSelect(bool bSelected)
	{
		if (goSelect)
			goSelect.SetActive(bSelected);
	}

	void OnClick()
	{
		if (ngPetPanel != null)
			ngPetPanel.OnSelectPet(this);
	}
}
