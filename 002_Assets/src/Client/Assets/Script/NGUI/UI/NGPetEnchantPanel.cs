/*
 * Drives a pet upgrade panel with three modes kept in `state`: Enchant, Compose and OptionChange.
 * The first pet picked through SetSelectPetData fills the source slot, and later picks can fill
 * the material slot only in Compose mode; otherwise that slot shows a placeholder for the current
 * mode. UpdateInfo refreshes the bottom icon and label from the pet upgrade and compose tables.
 * funcGoEnchant routes the button to the current mode. Enchant and Compose play an effect and send
 * their packet one second later through Invoke, while OptionChange sends at once. Disabling the
 * panel clears both slots.
 */
using UnityEngine;

public class NGPetEnchantPanel : MonoBehaviour
{
	/// <summary>
	/// Item table keys passed to playerInventory.GetSlotItem to find the stone or scroll stack the
	/// player holds.
	/// </summary>
	const int ENCHANT_STONE_INDEX = 2005003;	// 펫강화석 테이블 인덱스
	const int OPTION_CHANGE_INDEX = 2000001;	// 옵션변경주문서 테이블 인덱스

	/// <summary>
	/// Sprite names written directly to the bottom sprite and the material icon, without going
	/// through NGPetPanel.GetBigIcon.
	/// </summary>
	const string ENCHANT_STONE_ICON = "2005003_01";
	const string GOLD_ICON = "MUI_shopicon01";
	const string OPTION_CHANGE_ICON = "2000001";

	/// <summary>
	/// ngPetSrc is the pet being upgraded. ngPetMat is set only in Compose mode, after the table
	/// and stat checks in SetMaterialData pass.
	/// </summary>
	NGPet ngPetSrc = null;
	NGPet ngPetMat = null;

	public UILabel uiLabelSrcName;
	public UISprite uiSpriteSrcIcon;
	public UILabel uiLabelSrcLevel;
	public UILabel uiLabelSrcEnchant;
	public UILabel uiLabelSrcTooltip;
	/// <summary>
	/// Only the first four entries are used, and only when the array has more than three elements.
	/// </summary>
	public UnityEngine.GameObject[] srcGradeObjs = new UnityEngine.GameObject[4];
	
	public UILabel uiLabelMatName;
	public UISprite uiSpriteMatIcon;
	public UILabel uiLabelMatLevel;
	public UILabel uiLabelMatEnchant;
	public UILabel uiLabelMatTooltip;
	public UnityEngine.GameObject[] matGradeObjs = new UnityEngine.GameObject[4];

	public UILabel uiLabelBottomInfo;
	public UISprite uiSpriteBottomInfo;

	public GameObject goMatInfo;
	
	public GameObject goSuccessRate;
	public UILabel uiLabelSuccessRate;
	public UILabel uiLabelRubyCost;
	public UISprite uiSpriteCheckMark;
	
	public UIEventListener uiListenerRubyEnchant;
	
	public GameObject fxEnchant_1;
	public GameObject fxEnchant_2;
		
	public UIButton uiButtonEnchant;
	public UIAtlas uiAtlasCommon;		// 강화석 등록 슬롯 아이콘 아틀라스
	public UIAtlas uiAtlasPetIcon;		// 펫 아이콘 아틀라스

	/// <summary>
	/// bRubyEnchant follows the checkbox and is reset after an enchant packet is sent. byRubyCost
	/// holds the ruby count from the last upgrade row SetSuccessRate found.
	/// </summary>
	bool bRubyEnchant = false;
	byte byRubyCost = 0;

	ePetMenu state = ePetMenu.Enchant;
	
	void Awake()
	{
		// Wires the ruby checkbox here so clicks toggle bRubyEnchant.
		uiListenerRubyEnchant.onClick = OnClickRubyEnchant;
	}

	void OnDisable()
	{
		// Clearing on disable means a reopened panel starts with no source pet, so the next pick
		// becomes the source again.
		ClearPetData();
	}

	public void ClearPetData()
	{
		ClearSrcData();
		ClearMatData();
	}

	/// <summary>
	/// Compose drops any material and OptionChange shows the scroll placeholder. Enchant leaves the
	/// material slot untouched here.
	/// </summary>
	public void ChangeEnchantState(ePetMenu eState)
	{
		state = eState;

		if (state == ePetMenu.Compose)
		{
			// 결합 상태에서 에디트 판넬을 열면 재료 버리기
			SetEmptyMaterial();
		}
		else if (state == ePetMenu.OptionChange)
		{
			SetOptionChange();
		}
		SetMaterialAtlas(state);
		UpdateInfo();
	}

	/// <summary>
	/// Reads the `state` field, which ChangeEnchantState sets just before this call. In
	/// OptionChange no branch matches, so the icon keeps whichever atlas was assigned last.
	/// </summary>
	void SetMaterialAtlas(ePetMenu eState)
	{
		if (uiSpriteMatIcon)
		{
			// 결합 상태면 팻 아이콘을 ,  강화 상태면 강화석 아이콘을 사용해야 하기 때문에 아틀라스를 다룬다

			if (state == ePetMenu.Compose)
			{
				uiSpriteMatIcon.atlas = uiAtlasPetIcon;
			}
			else if (state == ePetMenu.Enchant)
			{
				uiSpriteMatIcon.atlas = uiAtlasCommon;
			}
		}
	}

	public void UpdateInfo()
	{
		SetBottomIcon();
		SetBottomLabel();
	}

	/// <summary>
	/// Modes outside the three cases leave the sprite name empty.
	/// </summary>
	void SetBottomIcon()
	{
		string strIcon = string.Empty;
		switch (state)
		{
		case ePetMenu.Enchant:
			strIcon = ENCHANT_STONE_ICON;
			break;

		case ePetMenu.Compose:
			strIcon = GOLD_ICON;

			break;

		case ePetMenu.OptionChange:
			strIcon = OPTION_CHANGE_ICON;
			break;
		}

		if (uiSpriteBottomInfo != null)
			uiSpriteBottomInfo.spriteName = strIcon;
	}

	/// <summary>
	/// In Enchant mode strLabel stays empty, so the bottom label is blanked and the rate appears
	/// under goSuccessRate instead. In Compose the cost reads 0 until both pets match a compose
	/// row. In OptionChange the label shows the held scroll count, or 0 with no stack.
	/// </summary>
	void SetBottomLabel()
	{
		string strLabel = string.Empty;
		int count = 0;

		switch (state)
		{
		case ePetMenu.Enchant:
			SetSuccessRate();
			break;
			
		case ePetMenu.Compose:
			count = GetComposeMoney();
			strLabel = string.Format(StringDefine.Get(1206), count);
			break;
			
		case ePetMenu.OptionChange:
			EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem(OPTION_CHANGE_INDEX);
			if (item != null)
				count = item.sItemCount;

			strLabel = string.Format(StringDefine.Get(1207), count);
			break;
		}

		if (uiLabelBottomInfo != null)
			uiLabelBottomInfo.text = strLabel;

		if (goMatInfo)
		{
			goMatInfo.SetActive (state == ePetMenu.Compose);
		}

		if(goSuccessRate)
		{
			goSuccessRate.SetActive (state == ePetMenu.Enchant);
		}
	}

	/// <summary>
	/// Scans every upgrade row for the source pet's index and the next enchant step. For example, a
	/// pet at +4 matches a row with bUpgradeValue 5. If several rows match, the last one wins. With
	/// no source or no row, the labels and byRubyCost keep their previous values.
	/// </summary>
	void SetSuccessRate()
	{
		GameTableStruct.PETUPGRADE_TABLE data = null;

		if (ngPetSrc != null)
		{
			foreach (GameTableStruct.PETUPGRADE_TABLE petUpgrade in Managers.table.m_tbl_PetUpgrade.Values)
			{
				if (ngPetSrc.dwIndex == (long)petUpgrade.dwPetID &&
					ngPetSrc.nEnchant + 1 == petUpgrade.bUpgradeValue)
				{
					data = petUpgrade;
				}
			}
		}

		if (data != null)
		{
			if (uiLabelSuccessRate != null)
			{
				// The ruby bonus sUpgradeString is passed as the second format argument only while
				// the checkbox is on; otherwise 0 is passed.
				if(bRubyEnchant)
					uiLabelSuccessRate.text = string.Format(StringDefine.Get(1229), data.bUpgradeProbability, data.sUpgradeString);
				else
					uiLabelSuccessRate.text = string.Format(StringDefine.Get(1229), data.bUpgradeProbability, 0);
			}
	
			if (uiLabelRubyCost != null)
			{
				uiLabelRubyCost.text = string.Format("x {0}", data.bRubyCount);
			}
			
			byRubyCost = data.bRubyCount;
		}
	}

	/// <summary>
	/// Each failing check disables the button and returns early. Enchant needs a stone stack and
	/// enough gold, Compose needs a material pet and enough gold, and OptionChange needs a scroll.
	/// </summary>
	void SetActiveButtons()
	{
		if (uiButtonEnchant != null)
		{
			switch (state)
			{
			case ePetMenu.Enchant:
				// 팻 강화 슬롯에 강화석이 없을 경우 비활성화.
				EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem(ENCHANT_STONE_INDEX);
				if (item == null)
				{
					UIManager.SetBtnEnable(uiButtonEnchant, false, true);
					return;
				}
				else if (Managers.FamilyData.gold < GetEnchantCost())
				{
					// 골드가 없을 경우 비활성화
					UIManager.SetBtnEnable(uiButtonEnchant, false, true);
					return;
				}
				else
				{
					UIManager.SetBtnEnable(uiButtonEnchant, true, true);
				}
				break;
				
			case ePetMenu.Compose:
				// 팻 강화 슬롯에 팻이 없을 경우 비활성화.
				if (ngPetMat == null)
				{
					UIManager.SetBtnEnable(uiButtonEnchant, false, true);
					return;
				}
				else if (Managers.FamilyData.gold < GetComposeMoney())
				{
					// 골드가 없을 경우 비활성화
					UIManager.SetBtnEnable(uiButtonEnchant, false, true);
					return;
				}
				else
				{
					UIManager.SetBtnEnable(uiButtonEnchant, true, true);
				}
				break;

			case ePetMenu.OptionChange:
				// 옵션변경 주문서가 없을 경우 비활성화
				EquipItem optionitem = EntityMgr.Instance.playerInventory.GetSlotItem(OPTION_CHANGE_INDEX);
				if (optionitem == null)
				{
					UIManager.SetBtnEnable(uiButtonEnchant, false, true);
					return;
				}
				else
				{
					UIManager.SetBtnEnable(uiButtonEnchant, true, true);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Returns the money of the first compose row whose pet1 is the source and whose pet2 is the
	/// material, so the order matters. Returns 0 when either pet is missing or no row matches.
	/// </summary>
	int GetComposeMoney()
	{
		int money = 0;

		if (ngPetSrc != null && ngPetMat != null)
		{
			foreach (GameTableStruct.PETCOMPOSE_TABLE petCompose in Managers.table.m_tbl_PetCompose.Values)
			{
				if (petCompose.dcomposepet1 == ngPetSrc.dwIndex &&
					petCompose.dcomposepet2 == ngPetMat.dwIndex)
				{
					return (int)petCompose.dcomposemoney;
				}
			}
		}

		return money;
	}

	/// <summary>
	/// Uses the same lookup as SetSuccessRate (last match wins). Returns 0 with no source or no
	/// row, so the gold check in funcEnchant then passes.
	/// </summary>
	int GetEnchantCost()
	{
		int money = 0;

		if (ngPetSrc != null)
		{
			GameTableStruct.PETUPGRADE_TABLE data = null;
			foreach (GameTableStruct.PETUPGRADE_TABLE petUpgrade in Managers.table.m_tbl_PetUpgrade.Values)
			{
				if (ngPetSrc.dwIndex == (long)petUpgrade.dwPetID &&
					ngPetSrc.nEnchant + 1 == petUpgrade.bUpgradeValue)
				{
					data = petUpgrade;
				}
			}
			if (data != null)
			{
				money = data.wUpgradeMoney;
			}
		}

		return money;
	}

	/// <summary>
	/// The source is never replaced here; only ClearPetData empties it. SetSrcPetData runs before
	/// SetMaterialData(null) so the placeholder tooltip's enchant cost is based on the new source.
	/// </summary>
	public void SetSelectPetData(NGPet ngPet)
	{
		// Src 데이터가 없으면 Src로 등록
		if (ngPetSrc == null)
		{
			SetSrcPetData(ngPet);
			SetMaterialData(null);
		}
		else
		{
			// Src와 다른 펫이고 재료로 등록할 수 있는 펫이면 Material로 등록
			if (CheckMaterialPet(ngPet))
			{
				SetMaterialData(ngPet);
			}
		}

		UpdateInfo();
	}

	/// <summary>
	/// Returns true only in Compose mode, and rejects the source pet itself by comparing storage
	/// slots. This assumes ngPetSrc is set, which SetSelectPetData guarantees.
	/// </summary>
	bool CheckMaterialPet(NGPet ngPet)
	{
		bool possible = false;
		
		if (ngPet == null)
			return false;
		
		if (state == ePetMenu.Compose)
		{
			if (ngPet.wSlot == ngPetSrc.wSlot)
				return false;
			
			return CheckCompose(ngPet);
		}
		
		return possible;
	}
	
	/// <summary>
	/// A pair is valid only when the compose table lists the source as pet1 and the candidate as
	/// pet2.
	/// </summary>
	bool CheckCompose(NGPet ngPet)
	{
		bool possible = false;
		
		if (ngPet == null)
			return false;
		
		if (ngPetSrc != null)
		{
			foreach (GameTableStruct.PETCOMPOSE_TABLE petCompose in Managers.table.m_tbl_PetCompose.Values)
			{
				if (petCompose.dcomposepet1 == ngPetSrc.dwIndex &&
				    petCompose.dcomposepet2 == ngPet.dwIndex)
				{
					possible = true;
					break;
				}
			}
		}
		
		return possible;
	}

	/// <summary>
	/// ngPet must be non-null because its fields are read right away.
	/// </summary>
	void SetSrcPetData(NGPet ngPet)
	{
		ngPetSrc = ngPet;

		SetSrcName(ngPet.szName);
		SetSrcIcon(ngPet.dwIndex);
		SetSrcTooltip(ngPet.szTooltip);
		SetSrcLevel(ngPet.byLevel);
		SetSrcEnchant(ngPet.nEnchant);
		SetSrcGrade(ngPet.byGrade);
	}

	void ClearSrcData()
	{
		ngPetSrc = null;
		
		SetSrcName(string.Empty);
		SetSrcIcon(0);
		SetSrcTooltip(string.Empty);
		// Level 1 is passed, so the empty source label reads "Lv.1" instead of being blanked as in
		// ClearMatData.
		SetSrcLevel(1);
		SetSrcEnchant(0);
		SetSrcGrade(0);
	}

	void SetSrcName(string szName)
	{
		if (uiLabelSrcName != null)
			uiLabelSrcName.text = szName;
	}
	
	void SetSrcIcon(int index)
	{
		if (uiSpriteSrcIcon != null)
			uiSpriteSrcIcon.spriteName = NGPetPanel.GetBigIcon(index);
	}
	
	/// <summary>
	/// A level of 0 blanks the label.
	/// </summary>
	void SetSrcLevel(byte byLevel)
	{
		if (uiLabelSrcLevel != null)
		{
			if (byLevel == 0)
				uiLabelSrcLevel.text = string.Empty;
			else
				uiLabelSrcLevel.text = string.Format("Lv.{0}", byLevel);
		}
	}

	void SetSrcEnchant(int nEnchant)
	{
		if (uiLabelSrcEnchant != null)
		{
			if (nEnchant == 0)
				uiLabelSrcEnchant.text = string.Empty;
			else
				uiLabelSrcEnchant.text = string.Format("+{0}", nEnchant);
		}
	}

	void SetSrcTooltip(string szTooltip)
	{
		if (uiLabelSrcTooltip != null)
			uiLabelSrcTooltip.text = szTooltip;
	}

	/// <summary>
	/// Grade g lights the first g objects. For example, grade 2 activates indices 0 and 1. The byte
	/// is promoted to int, so grade 0 gives -1 and turns all of them off.
	/// </summary>
	void SetSrcGrade(byte byGrade)
	{
		if (srcGradeObjs != null)
		{
			if (srcGradeObjs.Length > 3)
				for (int i = 0; i < 4; ++i)
				{
					if (srcGradeObjs[i] != null)
						srcGradeObjs[i].SetActive((i <= (byGrade - 1) ? true : false));
				}
		}
	}

	/// <summary>
	/// A pet that fails any condition is ignored silently, and any earlier material stays in place.
	/// </summary>
	void SetMaterialData(NGPet ngPet)
	{
		if (ngPet == null)
		{
			// 강화상태이고 재료 입력이 없을 경우 강화석 아이콘으로 교체
			if (state == ePetMenu.Enchant)
			{
				SetEnchantStone();
			}
			else
			if (state == ePetMenu.Compose)
			{
				SetEmptyMaterial();
			}
			else if (state == ePetMenu.OptionChange)
			{
				SetOptionChange();
			}
			return;
		}

		if (state != ePetMenu.Compose)
		{
			// 펫 결합만 허용
			return;
		}

		//결합 재료 조건	
		//1. 펫 레벨 20 이상
		//2. 펫 강화 단계가 5 이상
		//3. 강화하고 같은 펫 등급

		// src에 등록한 펫과 재료로 사용하는 펫의 등급이 같아야 함
		if (ngPet.byLevel < 20 || ngPet.nEnchant < 5 || ngPet.byGrade != ngPetSrc.byGrade)
			return;

		ngPetMat = ngPet;
		
		SetMatName(ngPet.szName);
		SetMatIcon(ngPet.dwIndex);
		SetMatTooltip(ngPet.szTooltip);
		SetMatLevel(ngPet.byLevel);
		SetMatEnchant(ngPet.nEnchant);
		SetMatGrade(ngPet.byGrade);
	}

	void ClearMatData()
	{
		ngPetMat = null;

		SetMatName(string.Empty);
		SetMatIcon(0);
		SetMatTooltip(string.Empty);
		SetMatLevel(0);
		SetMatEnchant(0);
		SetMatGrade(0);
	}

	/// <summary>
	/// Grade -1 hides every grade object. The stone icon is a sprite name looked up in whichever
	/// atlas is currently set.
	/// </summary>
	void SetEnchantStone()
	{
		ClearMatData();

		SetMatName(StringDefine.Get(1215)); // "강화재료"
		ForceSetMatIcon(ENCHANT_STONE_ICON);
		SetMatTooltip(GetMaterialTooltip());
		SetMatGrade(-1);
	}

	void SetEmptyMaterial()
	{
		ClearMatData();
	}

	void SetOptionChange()
	{
		ClearMatData();
		
		SetMatName("옵션 변경 주문서");
		ForceSetMatIcon(OPTION_CHANGE_ICON);
		SetMatTooltip(GetMaterialTooltip());
		SetMatGrade(-1);
	}

	/// <summary>
	/// The enchant tooltip shows a count of 1 and the cost from GetEnchantCost, so it depends on
	/// the source already being set.
	/// </summary>
	string GetMaterialTooltip()
	{
		string toolTip = string.Empty;

		if (state == ePetMenu.Enchant)
		{
			toolTip = string.Format(StringDefine.Get(1213), 1, GetEnchantCost());
		}
		else if (state == ePetMenu.OptionChange)
		{
			toolTip = string.Format(StringDefine.Get(1214), 1);
		}

		return toolTip;
	}

	void SetMatName(string szName)
	{
		if (uiLabelMatName != null)
			uiLabelMatName.text = szName;
	}

	void SetMatIcon(int index)
	{
		if (uiSpriteMatIcon != null)
			uiSpriteMatIcon.spriteName = NGPetPanel.GetBigIcon(index);
	}

	/// <summary>
	/// Unlike SetMatIcon, this assigns the sprite name as given.
	/// </summary>
	void ForceSetMatIcon(string icon)
	{
		if (uiSpriteMatIcon != null)
			uiSpriteMatIcon.spriteName = icon;
	}

	void SetMatLevel(byte byLevel)
	{
		if (uiLabelMatLevel != null)
		{
			if (byLevel == 0)
				uiLabelMatLevel.text = string.Empty;
			else
				uiLabelMatLevel.text = string.Format("Lv.{0}", byLevel);
		}
	}

	void SetMatEnchant(int nEnchant)
	{
		if (uiLabelMatEnchant != null)
		{
			if (nEnchant == 0)
				uiLabelMatEnchant.text = string.Empty;
			else
				uiLabelMatEnchant.text = string.Format("+{0}", nEnchant);
		}
	}

	void SetMatTooltip(string szTooltip)
	{
		if (uiLabelMatTooltip != null)
			uiLabelMatTooltip.text = szTooltip;
	}

	void SetMatGrade(int grade)
	{
		if (matGradeObjs != null)
		{
			if (matGradeObjs.Length > 3)
				for (int i = 0; i < 4; ++i)
				{
					if (matGradeObjs[i] != null)
						matGradeObjs[i].SetActive((i <= (grade - 1) ? true : false));
				}
		}
	}
		
	/// <summary>
	/// Refreshes only the bottom label, which re-runs SetSuccessRate to change the shown rate.
	/// </summary>
	public void OnClickRubyEnchant(GameObject go)
	{
		bRubyEnchant = !bRubyEnchant;
		
		if(uiSpriteCheckMark != null)
			uiSpriteCheckMark.gameObject.SetActive(bRubyEnchant);

		SetBottomLabel();
	}
	
	public void funcGoEnchant(GameObject go)
	{
		if (state == ePetMenu.Enchant)
		{
			funcEnchant(go);
		}
		else if (state == ePetMenu.Compose)
		{
			funcCompose(go);
		}
		else if (state == ePetMenu.OptionChange)
		{
			funcOptionChange(go);
		}
	}

	/// <summary>
	/// Checks run in order: rubies first when the checkbox is on, then the stone stack, then gold.
	/// Only the first failing check shows a message box.
	/// </summary>
	public void funcEnchant(GameObject go)
	{
		if (ngPetSrc == null)
			return;

		EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem(ENCHANT_STONE_INDEX);
		
		if(bRubyEnchant)
		{
			if(Managers.FamilyData.ruby < byRubyCost)
			{
				NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1227), NGMessageBox.eMessageBoxType.okey, funcGoStoreRuby);
				return;
			}
		}

		if (item == null)
		{
			
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1231), 
					NGMessageBox.eMessageBoxType.okey, funcGoStore);
		}
		else if (Managers.FamilyData.gold < GetEnchantCost())
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1228), 
					NGMessageBox.eMessageBoxType.okey, funcGoStoreGold);

		}
		else
		{	
			SetEffect();
			Managers.Audio.Play("E_OpenImpect");
			
			// Invoke looks up methods by name, so renaming EffectOff or sendEnchant would silently
			// stop them from running.
			Invoke("EffectOff", 1f);	
			Invoke ("sendEnchant", 1f);
		}
	}

	void SetEffect()
	{
		if (fxEnchant_1)
		{
			fxEnchant_1.SetActive(true);
			NGPetPanel.PlayAllTweeners(fxEnchant_1);
		}
		
		if (fxEnchant_2)
		{
			fxEnchant_2.SetActive(true);
			NGPetPanel.PlayAllTweeners(fxEnchant_2);
		}
	}
	
	
	void EffectOff()
	{
		if (fxEnchant_1)
		{
			fxEnchant_1.SetActive(false);
			NGPetPanel.ResetAllTweeners(fxEnchant_1);
		}
		
		if (fxEnchant_2)
		{
			fxEnchant_2.SetActive(false);
			NGPetPanel.ResetAllTweeners(fxEnchant_2);
		}
	}
	
	/// <summary>
	/// The source is checked again because ClearPetData may have run during the one-second delay.
	/// Upgrade type 2 is sent with rubies and 1 without.
	/// </summary>
	void sendEnchant()
	{
		if (ngPetSrc == null)
			return;
		
		// The result panel gets the pet before the packet goes out.
		if (UIManager.Inst.ngPetPanel)
			UIManager.Inst.ngPetPanel.SetResultSrcPet(ngPetSrc);
		
		if(Managers.Packet != null)
		{
			Managers.Packet.sendItemPetUpgrade(ngPetSrc.byStorageType, ngPetSrc.wSlot, bRubyEnchant? (byte)2 : (byte)1);
			bRubyEnchant = false;
			
			if(uiSpriteCheckMark != null)
				uiSpriteCheckMark.gameObject.SetActive(bRubyEnchant);	
		}
	}
	
	/// <summary>
	/// Each store callback opens its shop tab only when the okey button was pressed.
	/// </summary>
	void funcGoStore(NGMessageBox.eMessageBoxType type)
	{
		if (type == NGMessageBox.eMessageBoxType.okey)
		{
			UIManager.Inst.ngShop.Show(NGShop.eShopTab.Consumption);
		}
	}
	
	void funcGoStoreRuby(NGMessageBox.eMessageBoxType type)
	{
		if (type == NGMessageBox.eMessageBoxType.okey)
		{
			UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
		}
	}
	
	void funcGoStoreGold(NGMessageBox.eMessageBoxType type)
	{
		if (type == NGMessageBox.eMessageBoxType.okey)
		{
			UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
		}
	}

	/// <summary>
	/// Gold is checked before the material. With no material the cost is 0, the gold check passes,
	/// and nothing happens without any message.
	/// </summary>
	public void funcCompose(GameObject go)
	{
		if (ngPetSrc == null)
			return;

		if (Managers.FamilyData.gold < GetComposeMoney())
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1228), 
			                       NGMessageBox.eMessageBoxType.okey, funcGoStoreGold);
		} 
		else if (ngPetMat != null)
		{
			SetEffect();
			Managers.Audio.Play("E_OpenImpect");
			
			Invoke("EffectOff", 1f);	
			Invoke ("sendCompose", 1f);
		}
	}
	
	void sendCompose()
	{
		if (ngPetSrc == null)
			return;

		if (UIManager.Inst.ngPetPanel)
			UIManager.Inst.ngPetPanel.SetResultSrcPet(ngPetSrc);

		// Sends the material's slot together with the source's storage type and slot.
		if (Managers.Packet != null)
			Managers.Packet.sendItemPetCompose(ngPetSrc.byStorageType, ngPetSrc.wSlot, ngPetMat.wSlot);
	}
	
	/// <summary>
	/// With no scroll, shows an ok/cancel prompt that leads to the Consumption shop tab and returns
	/// false.
	/// </summary>
	public bool  IsOptionChange()
	{
		EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem(OPTION_CHANGE_INDEX);
		
		if (item == null)
		{
			
			NGMessageBox.Inst.Open(string.Empty, "옵션변경 주문서가 부족합니다.\n상점으로 이동 하시겠습니까?", 
					NGMessageBox.eMessageBoxType.okeycancel, funcGoStore);
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Unlike the other modes, this sends at once with no effect or delay. It sends the scroll's
	/// slot and item id along with the pet's storage type, slot and index. Without a scroll nothing
	/// is sent and no message is shown.
	/// </summary>
	void funcOptionChange(GameObject go)
	{
		if (ngPetSrc != null)
		{
			EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem(OPTION_CHANGE_INDEX);
			if (UIManager.Inst.ngPetPanel)
				UIManager.Inst.ngPetPanel.SetResultSrcPet(ngPetSrc);	// 결과 창이 바뀌기 전의 옵션을 보여 준다
			if(item != null)
				Managers.Packet.sendItemChangeOption(item.sSlot, item.dwItemID, 
				                                     ngPetSrc.byStorageType,
				                                     ngPetSrc.wSlot,
				                                     ngPetSrc.dwIndex);
			
		}
	}
}
