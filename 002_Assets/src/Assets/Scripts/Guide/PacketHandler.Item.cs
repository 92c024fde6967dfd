// 아이템 (0x59) 응답 중 창고, 재화, 룰렛
public partial class PacketHandler
{
	// 0x59/1: 바뀐 두 칸을 내 아이템에 넣고 딸의 옷과 창고 창을 고친다
	public void ParserItemMove(revPacket packet)
	{
		revPck_ItemMove pck = new revPck_ItemMove();
		packet.makeClass(pck);
		EntityMgr.Instance.playerInventory.AddSlot(pck.fromType, pck.fromItem);
		EntityMgr.Instance.playerInventory.AddSlot(pck.toType, pck.toItem);
		EntityMyself me = EntityMgr.Instance.GetEntityMySelf();
		if (me != null && me.gen != null)
		{
			if (pck.fromType == (byte)DEPOSITORY_TYPE.EQUIP)
				me.gen.UnEquipItem(pck.fromItem.sSlot);
			if (pck.toType == (byte)DEPOSITORY_TYPE.EQUIP && pck.toItem.dwItemID != 0)
				me.gen.EquipItem(pck.toItem.sSlot, pck.toItem.dwItemID);
		}
		// 장착한 가구는 내 방의 제 슬롯에 놓인다 (귀한 가구는 빛난다)
		if (pck.toType == (byte)DEPOSITORY_TYPE.EQUIP && EnvHouseCommon.IsFurnitureItem(pck.toItem.dwItemID) && !Managers.FriendRoomData.bIsFrienRoom)
		{
			EnvHouseCommon.EquipSlotItem((UIIconType)pck.toItem.sSlot, pck.toItem.dwItemID);
			EnvHouseCommon.UpdateFurnitureEffect();
		}
		if (UIManager.Inst.ngStorage != null)
		{
			UIManager.Inst.ngStorage.UpdateInventorySlot(pck.fromType, pck.fromItem.sSlot, pck.toType, pck.toItem.sSlot);
			UIManager.Inst.ngStorage.UpdateInfo();
		}
	}

	// 0x59/91: 골드, 루비, 룰렛 코인
	public void ParserItemMoney(revPacket packet)
	{
		revPck_ItemMoney pck = new revPck_ItemMoney();
		packet.makeClass(pck);
		Managers.FamilyData.gold = pck.dwMoney;
		Managers.FamilyData.ruby = pck.dwRuby;
		Managers.FamilyData.rulletCoin = pck.byRulletCoin;
		if (UIManager.Inst.ngShop != null && UIManager.Inst.ngShop.gameObject.activeSelf)
			UIManager.Inst.ngShop.UpdateInfo();
		if (UIManager.Inst.ngStorage != null)
			UIManager.Inst.ngStorage.UpdateInfo();
	}

	// 0x59/36: 늘어난 가방
	public void ParserItemAddMaxInvenSlot(revPacket packet)
	{
		revPck_ItemAddMaxInvenSlot pck = new revPck_ItemAddMaxInvenSlot();
		packet.makeClass(pck);
		Managers.FamilyData.maxInvenSlot = pck.byMaxInvenSlot;
		if (UIManager.Inst.ngStorage != null)
			UIManager.Inst.ngStorage.UpdateMaxInven();
	}

	// 0x59/37: 앨범 칸을 산 뒤의 칸 수
	public void ParserItemAddMaxEndingSlot(revPacket packet)
	{
		Managers.FamilyData.sEndingSlotCount = packet.ReadWORD();
		if (UIManager.Inst.ngAlbum != null)
			UIManager.Inst.ngAlbum.ParserAddSlot();
	}

	// 0x59/23: 룰렛이 멈출 칸 (보상은 판이 멈출 때 NGRoulette 가 더한다)
	public void ParserItemRullet(revPacket packet)
	{
		revPck_ItemRullet pck = new revPck_ItemRullet();
		packet.makeClass(pck);
		Managers.FamilyData.rulletCoin = pck.byRulletCoin;
		if (UIManager.Inst.ngRoulette != null)
			UIManager.Inst.ngRoulette.SetResult(pck.byResult);
	}
}
