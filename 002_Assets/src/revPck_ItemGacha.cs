/*
 * A box result with a byte count of items, each given as a slot plus an item ID.
 */
using System.Collections.Generic;

// 물건 상자에서 나온 아이템
public class revPck_ItemGacha
{
	public byte byResult;
	public byte byCount;
	public List<GachaItem> gachaItemList = new List<GachaItem>();

	public class GachaItem
	{
		public short sSlot;
		public int dwItemID;
	}
}
