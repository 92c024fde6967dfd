/*
 * Item row, filled by Load from the Item text, with helpers that turn its codes into display
 * names. BodyName and TypeName read other level 0 tables through the table manager. They return an
 * empty string before level 0 is loaded, or when the key is missing from those tables.
 */
using System;

namespace GameTableStruct
{
	// 아이템
	[Serializable]
	public class ITEM_TABLE
	{
		// 등급 (bItemRate)
		public enum Rate : byte { CommonUse = 1, Normal = 2, Premium = 3, Unique = 4 }

		public uint		dwID;
		public string	szName;
		public byte		byItemType;
		public byte		bTapType;
		public byte		bItemRate;
		public uint		dwIconNumber;
		public string	szItemModelName;
		public byte		bCostType;
		public uint		dwBuyPrice;
		public uint		dwSellPrice;
		public uint		dwFriendBuyString;
		public byte		bFamilyIndex;
		public byte		bReqAge;
		public byte		bReqBody;
		public byte		bdestory;
		public byte		bAuction;
		public byte		bOptionMinCounter;
		public byte		bBasicOptionType01;
		public int		IBasicOptionValue01;
		public byte		bBasicOptionType02;
		public int		IBasicOptionValue02;
		public byte		bBasicOptionType03;
		public int		IBasicOptionValue03;
		public byte		bBasicOptionType04;
		public int		IBasicOptionValue04;
		public uint		dwSupplyCount;
		public string	szExplanation;
		public string	szInterpretation;

		// 옵션(능력치) 이름, 옵션이 없으면 빈 문자열
		public string OptionName(int abilityType)
		{
			// A type of 0 means no option, so the method returns empty without calling Ability.
			return abilityType == 0 ? string.Empty : Ability.GetAbilityString(abilityType);
		}

		// 착용 체격 이름 (체형 테이블)
		public string BodyName()
		{
			BODYTYPE_TABLE body;
			// bReqBody is widened to the int key of the body type table. For example, a bReqBody
			// of 3 returns the szName of row 3.
			return Managers.table.m_tbl_BodyType.TryGetValue(bReqBody, out body) ? body.szName : string.Empty;
		}

		// 장착 슬롯(가구 위치)의 이름
		public static string TypeName(byte slot)
		{
			FURNITUREINFOPOS_TABLE pos;
			// Static because it needs only the slot byte, which serves as the key of the furniture
			// info position table.
			return Managers.table.m_tbl_FurnitureInfoPos.TryGetValue(slot, out pos) ? pos.szName : string.Empty;
		}
	}
}
