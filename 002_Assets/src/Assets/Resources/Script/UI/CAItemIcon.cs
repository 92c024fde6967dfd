/*
 * SetIcon stores an icon's grade, item, slot, design table id and purchase state, sets the sprites
 * and clears the selection. The state picks both the label text and, in SendPurchase, the refusal
 * message. RefreshRateIcon can lower state 3 to 0. PreView and SendPurchase branch on the slot:
 * wall, furniture or character equipment.
 */
using UnityEngine;

// 외형 변경(CAWindow) 창의 디자인 아이콘
public class CAItemIcon : MonoBehaviour
{
	static readonly string[] STATE_TEXT = { string.Empty, "나이", "체형", "등급", "장착중" };

	public UISprite sprIcon;
	public UISprite sprGrade;
	public GameObject goSelect;
	public UILabel labelState;
	[HideInInspector]
	public int nDesignChangeTableID;

	byte byRate;
	byte bySlot;
	int nItemID;
	int nState;

	/// <summary> state: 0 구입 가능, 1 나이, 2 체형, 3 등급, 4 장착중 (CAWindow.CheckItem) </summary>
	public void SetIcon(byte rate, int itemID, byte slot, int tableID, int state)
	{
		byRate = rate;
		nItemID = itemID;
		bySlot = slot;
		nDesignChangeTableID = tableID;
		GameTableStruct.ITEM_TABLE tbl;
		// Uses the GameObject's own name as the sprite when the item is not in the table.
		sprIcon.spriteName = Managers.table.m_tbl_Item.TryGetValue(itemID, out tbl) ? tbl.dwIconNumber.ToString() : name;
		// Rates 1 to 4 map to grade sprites 00 to 03, e.g. rate 3 gives MUI_itemgrade02; any other
		// rate clears the sprite.
		sprGrade.spriteName = (rate >= 1 && rate <= 4) ? "MUI_itemgrade0" + (rate - 1) : null;
		SetState(state);
		SelectIcon(false);
	}

	void SetState(int state)
	{
		nState = state;
		labelState.text = STATE_TEXT[state];
	}

	public int GetRate()
	{
		return byRate;
	}

	public byte GetSlot()
	{
		return bySlot;
	}

	public void SelectIcon(bool isSelect)
	{
		goSelect.SetActive(isSelect);
	}

	/// <summary> 뽑기로 얻은 등급까지 잠금 해제 </summary>
	public void RefreshRateIcon(int grade)
	{
		if (nState == 3 && byRate <= grade)
			SetState(0);
	}

	public void ChangeTexture(string goName, string matName, string texture, Color color, int opt)
	{
		EnvHouseCommon.ChangeTexture(goName, matName, texture, color, opt);
	}

	/// <summary> 구입 전에 방/캐릭터에 입혀 보기 </summary>
	public void PreView()
	{
		if (bySlot == (byte)UIIconType.MDWall)
			ChangeTexture(EnvHouseCommon.HouseWall, EnvHouseCommon.HouseWall, name, EnvHouseCommon.cColorWall, 3);
		else if (EnvHouseCommon.IsFurnitureInventory(bySlot))
			EnvHouseCommon.EquipSlotItem((UIIconType)bySlot, nItemID);
		else
			EntityMgr.Instance.GetEntityMySelf().gen.EquipItem((short)bySlot, nItemID);
	}

	/// <summary> 외형 변경 구입 요청. 구입할 수 없는 디자인이면 이유를 보이고 false </summary>
	public bool SendPurchase(int tableID, int pattID)
	{
		if (nState != 0)
		{
			// Indexed by nState in the same order as STATE_TEXT; entry 0 is never read, because
			// state 0 skips this branch.
			int[] msg = { 0, 1048, 1049, 1122, 2004029 };
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(msg[nState]), NGMessageBox.eMessageBoxType.okey, null);
			return false;
		}
		if (bySlot == (byte)UIIconType.MDWall)
		{
			NGCustomizing custom = UIManager.Inst.ngCustomizing;
			// Sends the pattern id, both colours converted with Color_To_DWORD and the design
			// table id, under the wall slot type rather than this icon's slot.
			Managers.Packet.SendItemChangeAppearanceWall((byte)UIIconType.WallSlot, pattID, custom.Color_To_DWORD(EnvHouseCommon.cColorPatt), tableID, custom.Color_To_DWORD(EnvHouseCommon.cColorWall));
		}
		else
			Managers.Packet.SendItemChangeAppearance(bySlot, nItemID);
		return true;
	}
}
