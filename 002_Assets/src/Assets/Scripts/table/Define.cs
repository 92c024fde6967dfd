public static class Define
{
	// ZONE_TABLE.byZoneType (0 = 집)
	public enum ZoneType : byte
	{
		FIELD = 1,
		ARENA = 2,
		FESTIVAL = 3,
	}

	// ITEM_TABLE.byItemType : 스티그마는 가구 슬롯으로 본다
	public enum ItemType : byte
	{
		ItemType_Furniture_House2 = (byte)UIIconType.Bedsid2Slot,
		ItemType_Stigma = 47,
	}
}
