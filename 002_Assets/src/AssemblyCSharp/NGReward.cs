/*
 * Collects rewards into a list, shows them as a popup laid out in up to three slots, and clears
 * them after a timer or a click. Each RewardInfo chooses its label text and sprite from its reward
 * type, and an item lookup can change the type to pet or the amount to a supply count. Add merges
 * entries that share a label text. OpenRandomBox should come before ShowReward: it can start a
 * spinning wheel of drop-table items whose length, stored in AniTime, delays showing the won item,
 * the reward sound and the automatic clear. When the spin ends, OptionView can list the stats of
 * the item held in the last-added inventory slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry in the reward popup. go is the object that ShowReward creates for it, and InvokeClear
/// destroys that object.
/// </summary>
public class RewardInfo
{
	public GameObject go;
	public RewardType type;
	public string szText;
	public int dwValue;
	public string spriteName;
	public byte bItemRate;
	/// <summary>
	/// Types with no case here keep szText and spriteName as null. eItem, eItemPet and eAbilty
	/// start with empty text until SetItem or SetAbilty fills it.
	/// </summary>
	public RewardInfo(RewardType type, int dwValue)
	{
		this.type = type;
		this.dwValue = dwValue;
		switch (type)
		{
		case RewardType.eTiara:
			this.szText = "티아라";
			this.spriteName = "5020001";
			break;
		case RewardType.eGold:
			this.szText = "골드";
			this.spriteName = "5010001";
			break;
		case RewardType.eAbilty:
			this.szText = string.Empty;
			this.spriteName = "MUI_Reward3B";
			break;
		case RewardType.eSociality:
			this.szText = "가문 점수";
			this.spriteName = "MUI_Reward4B";
			break;
		case RewardType.eItem:
			this.szText = string.Empty;
			this.spriteName = string.Empty;
			break;
		case RewardType.eItemPet:
			this.szText = string.Empty;
			this.spriteName = string.Empty;
			break;
		case RewardType.eRuby:
			this.szText = "루비";
			this.spriteName = "5000000";
			break;
		case RewardType.eRouletteCoin:
			this.szText = "룰렛 코인";
			this.spriteName = "MUI_Reward7B";
			break;
		case RewardType.eEnding:
			this.szText = Managers.FamilyData.GetFamilyBuff(dwValue);
			// Ending and exp entries start at 1, so ShowReward adds a number only when merged
			// entries push the value above 1. For example, two equal exp texts give 2.
			this.dwValue = 1;
			break;
		case RewardType.eExp:
			this.szText = string.Format("경험치 + {0}", dwValue);
			this.dwValue = 1;
			break;
		}
	}
	/// <summary>
	/// With a table hit, item type 10 becomes a pet reward and types 51–53 replace the amount with
	/// the table's supply count. With a miss, the id's digits are shown and there is no sprite.
	/// </summary>
	public void SetItem(int dwIdx)
	{
		GameTableStruct.ITEM_TABLE iTEM_TABLE;
		if (Managers.table.m_tbl_Item.TryGetValue(dwIdx, out iTEM_TABLE))
		{
			this.szText = iTEM_TABLE.szName;
			this.spriteName = iTEM_TABLE.dwIconNumber.ToString();
			this.bItemRate = iTEM_TABLE.bItemRate;
			if (iTEM_TABLE.byItemType == 10)
			{
				this.type = RewardType.eItemPet;
			}
			if (iTEM_TABLE.byItemType == 51 || iTEM_TABLE.byItemType == 52 || iTEM_TABLE.byItemType == 53)
			{
				this.dwValue = (int)iTEM_TABLE.dwSupplyCount;
			}
		}
		else
		{
			this.szText = dwIdx.ToString();
			this.spriteName = string.Empty;
			this.bItemRate = 0;
		}
	}
	public void SetAbilty(string strAbilty)
	{
		this.szText = strAbilty;
	}
}
public class NGReward : MonoBehaviour
{
	/// <summary>
	/// MaxAngle holds the same 720 that Update passes to ClampRate.
	/// </summary>
	private const int MaxAngle = 720;
	public UILabel labelTitle;
	public RewardItem baseItem;
	public RewardItem baseItemPet;
	public RewardImage baseImage;
	public UILabel baseText;
	public UIEventListener listenerReward;
	public GameObject goRandomBox;
	public UIGridCircle gcRandomBoxGrid;
	public RewardItem goRandomBoxItem;
	public AnimationCurve acRandomBoxCurve;
	private OnEndCallback clickBtn;
	/// <summary>
	/// AniTime is 0 when no spin is pending. While it is non-zero, item rewards stay hidden and the
	/// clear and sound are pushed back by it.
	/// </summary>
	private float AniTime;
	private float time;
	public GameObject goOption;
	public GameObject[] goPosition1 = new GameObject[1];
	public GameObject[] goPosition2 = new GameObject[2];
	public GameObject[] goPosition3 = new GameObject[3];
	private List<RewardInfo> rewardInfoList = new List<RewardInfo>();
	public UILabel[] labelOption = new UILabel[4];
	private void Awake()
	{
		this.time = (this.AniTime = 0f);
		this.listenerReward.onClick = new UIEventListener.VoidDelegate(this.OnClickReward);
	}
	private void Update()
	{
		// Time is clamped so that it lands exactly on AniTime. The equality test then fires once,
		// ending the spin and revealing the first reward if it is an item.
		if (this.goRandomBox.activeSelf)
		{
			if (this.time < this.AniTime)
			{
				this.time = Mathf.Clamp(this.time + Time.deltaTime, 0f, this.AniTime);
				if (this.time == this.AniTime)
				{
					this.goRandomBox.SetActive(false);
					if (this.rewardInfoList[0].type == RewardType.eItem || this.rewardInfoList[0].type == RewardType.eItemPet)
					{
						this.rewardInfoList[0].go.SetActive(true);
					}
					this.OptionView();
				}
				float num = UICommon.ClampRate(this.acRandomBoxCurve.Evaluate(this.time), 0f, 720f);
				this.gcRandomBoxGrid.transform.localRotation = Quaternion.Euler(new Vector3(0f, num, 0f));
			}
		}
	}
	/// <summary>
	/// Merges by label text alone. Gold 100 followed by gold 50 becomes one entry of 150, and two
	/// pulls of the same item name also stack.
	/// </summary>
	private void Add(RewardInfo info)
	{
		foreach (RewardInfo current in this.rewardInfoList)
		{
			if (current.szText == info.szText)
			{
				current.dwValue += info.dwValue;
				return;
			}
		}
		this.rewardInfoList.Add(info);
	}
	public void AddGold(int gold)
	{
		this.Add(new RewardInfo(RewardType.eGold, gold));
		Managers.FamilyData.child.monthData.AddGold(gold);
	}
	public void AddItem(int dwItem)
	{
		RewardInfo rewardInfo = new RewardInfo(RewardType.eItem, 1);
		rewardInfo.SetItem(dwItem);
		this.Add(rewardInfo);
		Managers.FamilyData.child.monthData.AddItem(dwItem, 1);
		// The letter list is requested whenever the inventory has no empty slot after the item is
		// recorded.
		if (EntityMgr.Instance.playerInventory.GetEmptySlotCount() == 0)
		{
			Managers.Packet.sendLoadLetter();
		}
	}
	/// <summary>
	/// Same as AddItem, but nothing is recorded in monthData and the letter list is not requested.
	/// </summary>
	public void AddItemNoSave(int dwItem)
	{
		RewardInfo rewardInfo = new RewardInfo(RewardType.eItem, 1);
		rewardInfo.SetItem(dwItem);
		this.Add(rewardInfo);
	}
	/// <summary>
	/// The reward is added first. The wheel starts only if the drop id exists and dwItem is one of
	/// its 30 entries, so otherwise AniTime stays 0 and the item shows at once.
	/// </summary>
	public void OpenRandomBox(int dropID, int dwItem)
	{
		RewardInfo rewardInfo = new RewardInfo(RewardType.eItem, 1);
		rewardInfo.SetItem(dwItem);
		this.Add(rewardInfo);
		Managers.FamilyData.child.monthData.AddItem(dwItem, 1);
		GameTableStruct.DROPITEM_TABLE dROPITEM_TABLE;
		if (Managers.table.m_tbl_DropItem.TryGetValue(dropID, out dROPITEM_TABLE))
		{
			this.SetGridCircle(dwItem, new uint[]
			{
				dROPITEM_TABLE.nItemIndex1,
				dROPITEM_TABLE.nItemIndex2,
				dROPITEM_TABLE.nItemIndex3,
				dROPITEM_TABLE.nItemIndex4,
				dROPITEM_TABLE.nItemIndex5,
				dROPITEM_TABLE.nItemIndex6,
				dROPITEM_TABLE.nItemIndex7,
				dROPITEM_TABLE.nItemIndex8,
				dROPITEM_TABLE.nItemIndex9,
				dROPITEM_TABLE.nItemIndex10,
				dROPITEM_TABLE.nItemIndex11,
				dROPITEM_TABLE.nItemIndex12,
				dROPITEM_TABLE.nItemIndex13,
				dROPITEM_TABLE.nItemIndex14,
				dROPITEM_TABLE.nItemIndex15,
				dROPITEM_TABLE.nItemIndex16,
				dROPITEM_TABLE.nItemIndex17,
				dROPITEM_TABLE.nItemIndex18,
				dROPITEM_TABLE.nItemIndex19,
				dROPITEM_TABLE.nItemIndex20,
				dROPITEM_TABLE.nItemIndex21,
				dROPITEM_TABLE.nItemIndex22,
				dROPITEM_TABLE.nItemIndex23,
				dROPITEM_TABLE.nItemIndex24,
				dROPITEM_TABLE.nItemIndex25,
				dROPITEM_TABLE.nItemIndex26,
				dROPITEM_TABLE.nItemIndex27,
				dROPITEM_TABLE.nItemIndex28,
				dROPITEM_TABLE.nItemIndex29,
				dROPITEM_TABLE.nItemIndex30
			});
		}
	}
	public void AddTiara(int count)
	{
		this.Add(new RewardInfo(RewardType.eTiara, count));
		Managers.FamilyData.child.monthData.AddItem(5020001, count);
	}
	public void AddRuby(int count)
	{
		this.Add(new RewardInfo(RewardType.eRuby, count));
		Managers.FamilyData.child.monthData.AddItem(5000000, count);
	}
	public void AddSociality(int dwValue)
	{
		this.Add(new RewardInfo(RewardType.eSociality, dwValue));
	}
	public void AddAbility(int dwAbility, int dwValue)
	{
		RewardInfo rewardInfo = new RewardInfo(RewardType.eAbilty, dwValue);
		rewardInfo.SetAbilty(Ability.GetAbilityString(dwAbility));
		this.Add(rewardInfo);
	}
	public void AddRouletteCoin(int dwValue)
	{
		this.Add(new RewardInfo(RewardType.eRouletteCoin, dwValue));
	}
	public void AddEnding(int dwValue)
	{
		this.Add(new RewardInfo(RewardType.eEnding, dwValue));
	}
	public void AddExp(int dwValue)
	{
		this.Add(new RewardInfo(RewardType.eExp, dwValue));
	}
	/// <summary>
	/// Calls made while the popup is already showing return without effect, and the entries stay
	/// queued. With 3 or more entries the three-slot layout is used and only the first three get
	/// objects.
	/// </summary>
	public void ShowReward(string title, OnEndCallback func = null)
	{
		if (base.gameObject.activeSelf)
		{
			return;
		}
		GameObject[] array;
		switch (this.rewardInfoList.Count)
		{
		case 0:
			return;
		case 1:
			array = this.goPosition1;
			break;
		case 2:
			array = this.goPosition2;
			break;
		default:
			array = this.goPosition3;
			break;
		}
		this.clickBtn = func;
		base.gameObject.SetActive(true);
		this.labelTitle.text = title;
		for (int i = 0; i < this.rewardInfoList.Count && i < array.Length; i++)
		{
			RewardInfo rewardInfo = this.rewardInfoList[i];
			switch (rewardInfo.type)
			{
			case RewardType.eTiara:
			case RewardType.eGold:
			case RewardType.eAbilty:
			case RewardType.eSociality:
			case RewardType.eRuby:
			case RewardType.eRouletteCoin:
				rewardInfo.go = (UnityEngine.Object.Instantiate(this.baseImage.gameObject) as GameObject);
				rewardInfo.go.SetActive(true);
				rewardInfo.go.GetComponent<RewardImage>().Set(rewardInfo);
				break;
			case RewardType.eItem:
				rewardInfo.go = (UnityEngine.Object.Instantiate(this.baseItem.gameObject) as GameObject);
				rewardInfo.go.GetComponent<RewardItem>().Set(rewardInfo);
				// While a spin is pending the item object stays inactive, and Update activates it
				// when the spin ends.
				if (this.AniTime == 0f)
				{
					rewardInfo.go.SetActive(true);
				}
				break;
			case RewardType.eItemPet:
				rewardInfo.go = (UnityEngine.Object.Instantiate(this.baseItemPet.gameObject) as GameObject);
				rewardInfo.go.GetComponent<RewardItem>().Set(rewardInfo);
				if (this.AniTime == 0f)
				{
					rewardInfo.go.SetActive(true);
				}
				break;
			case RewardType.eEnding:
			case RewardType.eExp:
			{
				rewardInfo.go = (UnityEngine.Object.Instantiate(this.baseText.gameObject) as GameObject);
				rewardInfo.go.SetActive(true);
				UILabel component = rewardInfo.go.GetComponent<UILabel>();
				component.text = rewardInfo.szText;
				if (rewardInfo.dwValue > 1)
				{
					component.text = component.text + " " + rewardInfo.dwValue.ToString();
				}
				break;
			}
			}
			rewardInfo.go.transform.parent = base.gameObject.transform;
			rewardInfo.go.transform.localPosition = array[i].transform.position;
		}
		// Drops any pending clear or sound from an earlier showing before new ones are scheduled.
		base.CancelInvoke();
		// The popup stays 2 seconds after the spin. With no spin, it clears after 2 seconds and
		// the sound plays at once.
		base.Invoke("InvokeClear", 2f + this.AniTime);
		base.Invoke("ReceiveRewardSnd", this.AniTime);
	}
	public void ReceiveRewardSnd()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.ReceiveRewardSnd();
		}
	}
	/// <summary>
	/// Runs the callback once, then sends the list to chat before the list is cleared, because the
	/// chat call reads the entries.
	/// </summary>
	public void InvokeClear()
	{
		if (this.clickBtn != null)
		{
			this.clickBtn();
			this.clickBtn = null;
		}
		UIManager.Inst.ngChatting.RewardMessage(this.rewardInfoList, this.labelTitle.text);
		for (int i = 0; i < this.rewardInfoList.Count; i++)
		{
			UnityEngine.Object.DestroyImmediate(this.rewardInfoList[i].go);
		}
		this.rewardInfoList.Clear();
		int childCount = this.gcRandomBoxGrid.transform.childCount;
		// Goes backwards because DestroyImmediate removes the child at once and shifts later
		// indices. Inactive children are kept.
		for (int j = childCount - 1; j >= 0; j--)
		{
			if (this.gcRandomBoxGrid.transform.GetChild(j).gameObject.activeSelf)
			{
				UnityEngine.Object.DestroyImmediate(this.gcRandomBoxGrid.transform.GetChild(j).gameObject);
			}
		}
		base.gameObject.SetActive(false);
		this.time = (this.AniTime = 0f);
		if (UIManager.Inst.ngRoomMenu.gameObject.activeSelf)
		{
			UIManager.Inst.ngRoomMenu.SetSafeTime();
		}
		this.goOption.SetActive(false);
		// Setting this to -1 makes the next OptionView return early until another item sets a
		// slot.
		Managers.FamilyData.sLastAddItemInvenSlot = -1;
	}
	private void OnClickReward(GameObject go)
	{
		// Both values are 0 when there is no spin, so a click closes the popup at once. During a
		// spin, clicks are ignored.
		if (this.time == this.AniTime)
		{
			this.InvokeClear();
		}
	}
	/// <summary>
	/// num is the last index whose id equals dwItem, and num2 counts the non-zero entries. For
	/// example, 8 filled entries with the match at 2 give 45 degrees per slot and a final key value
	/// of -(2×45)/720 = -0.125.
	/// </summary>
	private void SetGridCircle(int dwItem, params uint[] dwItemIDs)
	{
		int num = -1;
		int num2 = 0;
		for (int i = 0; i < dwItemIDs.Length; i++)
		{
			num2 += (dwItemIDs[i] != 0u) ? 1 : 0;
			if (dwItemIDs[i] == dwItem)
			{
				num = i;
			}
		}
		if (num == -1)
		{
			return;
		}
		this.goRandomBox.SetActive(true);
		// The spin lasts one second past the curve's last key, so the final pose holds before the
		// reveal.
		this.AniTime = this.acRandomBoxCurve[this.acRandomBoxCurve.length - 1].time + 1f;
		this.time = 0f;
		float num5 = 360f / num2;
		Keyframe keyframe = this.acRandomBoxCurve[this.acRandomBoxCurve.length - 1];
		keyframe.value = -(num * num5) * 0.0013888889f;
		// Only the last key is changed, so the curve ends on the won item's slot. Earlier keys are
		// left as they are.
		this.acRandomBoxCurve.MoveKey(this.acRandomBoxCurve.length - 1, keyframe);
		for (int j = 0; j < dwItemIDs.Length; j++)
		{
			if (dwItemIDs[j] == 0u)
			{
				continue;
			}
			GameObject gameObject = UnityEngine.Object.Instantiate(this.goRandomBoxItem.gameObject) as GameObject;
			gameObject.SetActive(true);
			gameObject.transform.parent = this.gcRandomBoxGrid.transform;
			gameObject.GetComponent<RewardItem>().Set((int)dwItemIDs[j], 1);
		}
		this.gcRandomBoxGrid.Reposition();
		this.gcRandomBoxGrid.transform.position = -this.gcRandomBoxGrid.startPosition;
	}
	/// <summary>
	/// Fills up to four lines: the four base options come first, then the slot's ability rows while
	/// space remains.
	/// </summary>
	private void OptionView()
	{
		if (Managers.FamilyData.sLastAddItemInvenSlot < 0)
		{
			return;
		}
		for (int i = 0; i < 4; i++)
		{
			// Labels are cleared only after the slot check passes, so an early return before this
			// leaves the earlier text in place.
			this.labelOption[i].text = string.Empty;
		}
		EquipItem equipItem;
		if (!EntityMgr.Instance.playerInventory.InvenList.TryGetValue(Managers.FamilyData.sLastAddItemInvenSlot, out equipItem))
		{
			return;
		}
		GameTableStruct.ITEM_TABLE iTEM_TABLE;
		if (!Managers.table.m_tbl_Item.TryGetValue(equipItem.dwItemID, out iTEM_TABLE))
		{
			return;
		}
		if (iTEM_TABLE.bItemRate == 0)
		{
			return;
		}
		int num = 0;
		string text = string.Empty;
		if (iTEM_TABLE.bBasicOptionType01 != 0)
		{
			if (iTEM_TABLE.IBasicOptionValue01 >= 0)
			{
				text = "+";
			}
			else
			{
				text = string.Empty;
			}
			this.labelOption[num].text = string.Format("{0}{1}{2} ", iTEM_TABLE.OptionName(iTEM_TABLE.bBasicOptionType01), text, iTEM_TABLE.IBasicOptionValue01);
			num++;
		}
		if (iTEM_TABLE.bBasicOptionType02 != 0)
		{
			if (iTEM_TABLE.IBasicOptionValue02 >= 0)
			{
				text = "+";
			}
			else
			{
				text = string.Empty;
			}
			this.labelOption[num].text = string.Format("{0}{1}{2} ", iTEM_TABLE.OptionName(iTEM_TABLE.bBasicOptionType02), text, iTEM_TABLE.IBasicOptionValue02);
			num++;
		}
		if (iTEM_TABLE.bBasicOptionType03 != 0)
		{
			if (iTEM_TABLE.IBasicOptionValue03 >= 0)
			{
				text = "+";
			}
			else
			{
				text = string.Empty;
			}
			this.labelOption[num].text = string.Format("{0}{1}{2} ", iTEM_TABLE.OptionName(iTEM_TABLE.bBasicOptionType03), text, iTEM_TABLE.IBasicOptionValue03);
			num++;
		}
		if (iTEM_TABLE.bBasicOptionType04 != 0)
		{
			if (iTEM_TABLE.IBasicOptionValue04 >= 0)
			{
				text = "+";
			}
			else
			{
				text = string.Empty;
			}
			this.labelOption[num].text = string.Format("{0}{1}{2} ", iTEM_TABLE.OptionName(iTEM_TABLE.bBasicOptionType04), text, iTEM_TABLE.IBasicOptionValue04);
			num++;
		}
		if (equipItem.byAbilIndex1 != 0 && num < 4)
		{
			if (equipItem.sAblity1 >= 0)
			{
				text = "+";
			}
			else
			{
				text = string.Empty;
			}
			this.labelOption[num].text = string.Format("{0}{1}{2} ", iTEM_TABLE.OptionName(equipItem.byAbilIndex1), text, equipItem.sAblity1);
			num++;
		}
		if (equipItem.byAbilIndex2 != 0 && num < 4)
		{
			if (equipItem.sAblity2 >= 0)
			{
				text = "+";
			}
			else
			{
				text = string.Empty;
			}
			this.labelOption[num].text = string.Format("{0}{1}{2} ", iTEM_TABLE.OptionName(equipItem.byAbilIndex2), text, equipItem.sAblity2);
			num++;
		}
		if (equipItem.byAbilIndex3 != 0 && num < 4)
		{
			if (equipItem.sAblity3 >= 0)
			{
				text = "+";
			}
			else
			{
				text = string.Empty;
			}
			this.labelOption[num].text = string.Format("{0}{1}{2} ", iTEM_TABLE.OptionName(equipItem.byAbilIndex3), text, equipItem.sAblity3);
			num++;
		}
		if (equipItem.byAbilIndex4 != 0 && num < 4)
		{
			if (equipItem.sAblity4 >= 0)
			{
				text = "+";
			}
			else
			{
				text = string.Empty;
			}
			this.labelOption[num].text = string.Format("{0}{1}{2} ", iTEM_TABLE.OptionName(equipItem.byAbilIndex4), text, equipItem.sAblity4);
			num++;
		}
		bool flag = true;
		UISprite component = this.goOption.GetComponent<UISprite>();
		if (component != null)
		{
			// The panel height grows with the number of rows, from 70 for one row to 200 for four.
			// With zero rows the panel is hidden, but if there is no UISprite it is always shown.
			if (num == 1)
			{
				component.height = 70;
			}
			else if (num == 2)
			{
				component.height = 110;
			}
			else if (num == 3)
			{
				component.height = 155;
			}
			else if (num == 4)
			{
				component.height = 200;
			}
			else
			{
				flag = false;
			}
		}
		this.goOption.SetActive(flag);
	}
}
