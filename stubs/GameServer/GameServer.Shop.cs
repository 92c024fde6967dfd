// Stand-in for the game server: the shop (buy at the table price less the charm discount, sell, gift, random box), the
// inventory (move, equip, use, sort, option change, breast-up, gacha, more slots), money, the roulette, mail, reward
// boxes, purchases, and what the player is told at login: money, bag and worn items, the attendance stamp with the
// day's gift from the AttendGift table, the review event, the events the world runs and the special purchase offer.
// In-app payments only arrive when the device's billing said paid (the billing stand-in answers unpaid).
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	const byte INVEN = (byte)DEPOSITORY_TYPE.INVEN, EQUIP = (byte)DEPOSITORY_TYPE.EQUIP, ITEM = 0x59, STORE = 0x63;
	const byte W2C_FRIEND = (byte)ePROTOCOL.W2C_FRIEND, PURCHASE = (byte)PacketHandler.PROTOCOL.PURCHASE, REWARD = (byte)PacketHandler.PROTOCOL.REWARD;
	static readonly Random shopRandom = new Random();

	Dictionary<string, string> ItemRow(int itemID) { return Tables.Row(world.gameDir, "Item", itemID); }

	// ShopItem/PanelItemInfo 와 같은 값: 골드 값은 내연(75) 100 마다 5% 싸다
	static int Price(Account a, Dictionary<string, string> item)
	{
		int price = item.Int("dwBuyPrice");
		if (item.Int("bCostType") != (int)GameMain.eCOSTTYPE.GOLD) return price;
		float per = a.GetAbility(75) / 100 * 100 * 0.05f;
		return (int)Math.Round(price * (1f - 0.01f * per));
	}

	void SendMoney(Conn c)
	{
		Reply(c, ITEM, 91, new revPck_ItemMoney { dwMoney = c.account.gold, dwRuby = c.account.info.dwRuby, byRulletCoin = c.account.info.byRulletCoin });
	}

	// 두 칸의 지금 모습 (빈 칸은 아이템 번호 0)
	void SendMove(Conn c, byte fromType, short fromSlot, byte toType, short toSlot)
	{
		Account a = c.account;
		Reply(c, ITEM, 1, new revPck_ItemMove { fromType = fromType, fromItem = a.Slot(fromType, fromSlot) ?? new EquipItem { sSlot = fromSlot },
			toType = toType, toItem = a.Slot(toType, toSlot) ?? new EquipItem { sSlot = toSlot } });
	}

	public void SendInventory(Conn c)
	{
		List<EquipItem> bag = c.account.info.EquipList.Where(e => e.byItemState == INVEN).ToList();
		Reply(c, ITEM, 3, new revPck_Inventory { sItemCount = (short)bag.Count, EquipList = bag });
	}

	// 아이템을 인벤에 넣고 그 칸을 알린다 (쓰는 아이템은 같은 것에 쌓인다). 자리가 없으면 false
	bool GiveItem(Conn c, int itemID, int count, byte abil = 0, short value = 0)
	{
		Account a = c.account;
		Dictionary<string, string> row = ItemRow(itemID);
		if (row == null || count <= 0) return false;
		EquipItem item = row.Int("byItemType") >= (int)UIIconType.OptionChange ? a.info.EquipList.FirstOrDefault(e => e.byItemState == INVEN && e.dwItemID == itemID) : null;
		if (item == null)
		{
			short slot = a.FreeSlot();
			if (slot < 0) return false;
			a.info.EquipList.Add(item = new EquipItem { sSlot = slot, dwItemID = itemID, byAbilIndex1 = abil, sAblity1 = value });
			if (abil == 0 && row.Int("byItemType") >= (int)UIIconType.WallSlot && row.Int("byItemType") <= (int)UIIconType.Window02Slot)	// 가구는 테이블의 기본 옵션을 지닌다 (가구 카드, 가문 버프)
			{
				item.byAbilIndex1 = (byte)row.Int("bBasicOptionType01"); item.sAblity1 = (short)row.Int("IBasicOptionValue01");
				item.byAbilIndex2 = (byte)row.Int("bBasicOptionType02"); item.sAblity2 = (short)row.Int("IBasicOptionValue02");
			}
		}
		item.sItemCount += (short)count;
		SendMove(c, INVEN, item.sSlot, INVEN, item.sSlot);
		return true;
	}

	void UseOne(Conn c, EquipItem item)
	{
		if (--item.sItemCount <= 0) c.account.info.EquipList.Remove(item);
		SendMove(c, INVEN, item.sSlot, INVEN, item.sSlot);
	}

	// 보상 하나를 월드에 더하고 알린다 (RewardType 번호). 인벤이 차면 아이템은 우편함으로
	void GiveReward(Conn c, RewardType type, int value)
	{
		Account a = c.account;
		switch (type)
		{
			case RewardType.eGold: a.gold += value; SendMoney(c); break;
			case RewardType.eRuby: a.info.dwRuby += value; SendMoney(c); break;
			case RewardType.eRouletteCoin: a.info.byRulletCoin = (byte)Math.Min(255, a.info.byRulletCoin + value); SendMoney(c); break;
			case RewardType.eTiara: a.actingPower += (short)value; SendActingPower(c); break;
			case RewardType.eSociality: case RewardType.eExp:
				if (type == RewardType.eSociality) a.info.fSociality += value; else { a.info.fFamilyPoint += value; a.weekPoints = a.WeeklyScore + value; }
				Reply(c, 0x02, 0x05, new revPck_CharacterFamilyPoint { fFamilyPoint = a.info.fFamilyPoint, fSociality = a.info.fSociality, byFamilyRank = a.Grade });
				FamilyRankCheck(c);
				if (type == RewardType.eExp) SendRankMyScore(c);
				break;
			default:
				if (!GiveItem(c, value, 1)) Post(a, new Letter { wType = 100, strSenderAccount = "운영자", strSenderName = "운영자", strMsg = "보상", dwItem1 = value });
				break;
		}
	}

	// 우편함에 넣고 접속해 있으면 새 편지를 알린다
	void Post(Account to, Letter letter)
	{
		letter.dwID = world.nextLetterId++;
		letter.dwExpireTime = World.Now() + 7 * 24 * 3600;
		to.mailbox.Add(letter);
		Push(to.id, W2C_FRIEND, 0x42, null);
	}

	// 로그인하면: 재화, 가방과 입은 옷, 가족 버프, 출석 도장, 리뷰와 판매 촉진 이벤트, 특별 구매 제안, 편지가 있다는 알림
	public void SendShopLogin(Conn c)
	{
		Account a = c.account;
		SendMoney(c);
		SendInventory(c);
		foreach (EquipItem e in a.info.EquipList.Where(e => e.byItemState == EQUIP).ToList()) SendMove(c, EQUIP, e.sSlot, EQUIP, e.sSlot);
		SendFBuffList(c);
		Attend(c);
		Reply(c, 0x57, 17, new revPck_EventReviewState { reviewState = a.reviewRewarded ? 1 : 0, reviewTime = (int)(world.reviewStart - new DateTime(1970, 1, 1, 9, 0, 0)).TotalSeconds });
		var events = Tables.Rows(world.gameDir, "NormalEvent").Where(r => r.Int("bEventType1") == 10 || r.Int("bEventType1") == 11).Select(r => new revPck_SystemEventList.SystemEventDate
		{
			dwIndex = r.Int("dwID"), startYear = (short)world.eventStart.Year, startMonth = (byte)world.eventStart.Month, startDay = (byte)world.eventStart.Day,
			endYear = (short)world.eventEnd.Year, endMonth = (byte)world.eventEnd.Month, endDay = (byte)world.eventEnd.Day
		}).ToList();
		if (events.Count > 0) Reply(c, 0x65, 0x04, new revPck_SystemEventList { dwCount = events.Count, systemEventInfoDate = events });
		ReplyBytes(c, PURCHASE, 0x40, a.specialPurchaseStep);
		if (a.mailbox.Count > 0) Reply(c, W2C_FRIEND, 0x42, null);
	}

	// 오늘 처음 들어오면 도장을 하나 더 찍고 AttendGift 의 그날 선물 (도장 수 + 1 번, 없으면 1 번) 을 준다. 무료 메시지도 다시 열 개
	void Attend(Conn c)
	{
		Account a = c.account;
		bool today = a.lastAttend != DateTime.Today;
		if (today)
		{
			a.lastAttend = DateTime.Today;
			a.info.dwMailCount = World.FREE_MAIL;
			a.attendDays = a.attendDays % 25 + 1;
			Dictionary<string, string> gift = Tables.Row(world.gameDir, "AttendGift", a.attendDays + 1);
			if (gift == null || gift.Int("byCheckItemType") == 0) gift = Tables.Row(world.gameDir, "AttendGift", 1);
			int count = gift.Int("dwCheckItemCount"), index = gift.Int("dwItemIndex");
			switch (gift.Int("byCheckItemType"))
			{
				case 1: a.actingPower += (short)count; Reply(c, 0x4A, 0x4C, new revPck_GetPoint { dwTiara = count }); break;
				case 2: a.gold += count; Reply(c, 0x4A, 0x4C, new revPck_GetPoint { dwMoney = count }); break;
				case 3: a.AddAbility(index, count); Reply(c, 0x08, 0x04, a.state); break;
				case 4: GiveReward(c, RewardType.eExp, count); break;
				case 5: for (int i = 0; i < count; i++) GiveReward(c, RewardType.eItem, index); break;
				default: GiveReward(c, RewardType.eRuby, count); break;
			}
		}
		Reply(c, 0x57, 3, new revPck_EventAttendInfo { isReward = 1, todayAttend = (byte)(today ? 1 : 0), attendCount = (byte)a.attendDays });
	}

	void SendFBuffList(Conn c)
	{
		var list = new revPck_FBuffList();
		for (int i = 0; i < 2; i++)
		{
			EquipItem e = c.account.Slot(EQUIP, (short)(29 + i)) ?? new EquipItem();
			list.listFBuffData[i] = new FBuffData { dwItemID = e.dwItemID, dwRemainCount = e.sItemCount, byOption1 = e.byAbilIndex1, nValue1 = e.sAblity1,
				byOption2 = e.byAbilIndex2, nValue2 = e.sAblity2, byOption3 = e.byAbilIndex3, nValue3 = e.sAblity3, byOption4 = e.byAbilIndex4, nValue4 = e.sAblity4 };
		}
		Reply(c, ITEM, 0x45, list);
	}

	#region 상점 (0x63)

	// 상점 물건: 값을 치르고 가방에. 티아라 (상점 탭 7) 와 골드 (탭 8) 탭의 물건은 가방이 아니라 그 개수 (dwSupplyCount) 만큼의 티아라, 골드
	[Packet(STORE, 2)]
	void StoreBuy(Conn c, revPacket packet)
	{
		var req = Read<sendPck_StoreTranBuy>(packet);
		Account a = c.account;
		Dictionary<string, string> item = ItemRow(req.dwItemID);
		Dictionary<string, string> store = Tables.Rows(world.gameDir, "Store").FirstOrDefault(r => r.Int("dwItemIndex") == req.dwItemID);
		int count = Math.Max(1, (int)req.wCount), price = item == null ? 0 : Price(a, item) * count, cost = item.Int("bCostType"), tab = store.Int("bItemTapType");
		bool ok = store != null && (cost == (int)GameMain.eCOSTTYPE.GOLD ? a.gold >= price : cost == (int)GameMain.eCOSTTYPE.RUBY && a.info.dwRuby >= price)
			&& (tab == 7 || tab == 8 || GiveItem(c, req.dwItemID, Math.Max(1, store.Int("dwItemCount")) * count));
		if (ok)
		{
			if (cost == (int)GameMain.eCOSTTYPE.GOLD) a.gold -= price; else a.info.dwRuby -= price;
			SendMoney(c);
			if (tab == 7 || tab == 8) GiveReward(c, tab == 7 ? RewardType.eTiara : RewardType.eGold, item.Int("dwSupplyCount") * count);
		}
		Reply(c, STORE, 2, new revdPck_StoreBuyResult { byResult = (byte)(ok ? 1 : 0) });
	}

	[Packet(STORE, 3)]
	void StoreSell(Conn c, revPacket packet)
	{
		var req = Read<sendPck_StoreTranSell>(packet);
		Account a = c.account;
		bool ok = false;
		foreach (StoreSellItem s in req.storeSellList)
		{
			EquipItem item = a.Slot(s.byStorageType, s.byIndex);
			if (item == null) continue;
			int n = Math.Min(Math.Max(1, (int)s.wCount), Math.Max(1, (int)item.sItemCount));
			a.gold += ItemRow(item.dwItemID).Int("dwSellPrice") * n;
			item.sItemCount -= (short)n;
			if (item.sItemCount <= 0) a.info.EquipList.Remove(item);
			SendMove(c, s.byStorageType, s.byIndex, s.byStorageType, s.byIndex);
			ok = true;
		}
		SendMoney(c);
		ReplyBytes(c, STORE, 3, (byte)(ok ? 1 : 0));
	}

	// 친구에게 루비로 선물: 친구의 우편함에 아이템이 든 편지
	[Packet(STORE, 5)]
	void StorePresent(Conn c, revPacket packet)
	{
		string to = ReadB(packet);
		packet.ReadBYTE();
		int itemID = packet.ReadDWORD();
		Account a = c.account, friend = world.Find(to);
		Dictionary<string, string> item = ItemRow(itemID);
		bool ok = friend != null && friend != a && item != null && item.Int("bCostType") == (int)GameMain.eCOSTTYPE.RUBY && a.info.dwRuby >= item.Int("dwBuyPrice");
		if (ok)
		{
			a.info.dwRuby -= item.Int("dwBuyPrice");
			Post(friend, new Letter { wType = 15, strSenderAccount = a.id, strSenderName = a.FamilyName, strMsg = a.FamilyName, dwItem1 = itemID });
			SendMoney(c);
		}
		Reply(c, STORE, 5, new revdPck_StoreTranPresent { byResult = (byte)(ok ? 1 : 0) });
	}

	class RandomBoxResult { public int dwItemID; public byte byResult; public int dwRet; public int dwRestCash; }
	class DropResult { public int dropID; public int itemID; }	// 0x59/62 ParserItemSingleRandomResult

	// 랜덤 상자: 값을 치르면 DropItem 의 같은 번호 줄 (없으면 상자 그것) 가운데 하나가 나와, 고른 능력치 (0 이면 아무것) 에 1~5 의
	// 옵션이 붙어 가방에 든다. 답 (나온 아이템과 그 칸) 뒤에 무엇이 나왔는지 알린다 (0x59/62: 돌림판이 그것에 멈춘다)
	[Packet(STORE, 6)]
	void StoreBuyRandomBox(Conn c, revPacket packet)
	{
		int itemID = packet.ReadDWORD();
		byte costType = packet.ReadBYTE(), abil = packet.ReadBYTE();
		Account a = c.account;
		Dictionary<string, string> item = ItemRow(itemID), drop = Tables.Row(world.gameDir, "DropItem", itemID);
		int[] drops = drop == null ? new[] { itemID } : Enumerable.Range(1, 30).Select(i => drop.Int("nItemIndex" + i)).Where(i => i != 0).ToArray();
		int price = item == null ? 0 : Price(a, item), won = drops[shopRandom.Next(drops.Length)];
		short slot = a.FreeSlot();
		bool ok = item != null && (costType == (int)GameMain.eCOSTTYPE.GOLD ? a.gold >= price : a.info.dwRuby >= price)
			&& GiveItem(c, won, 1, abil != 0 ? abil : (byte)shopRandom.Next(1, 10), (short)shopRandom.Next(1, 6));
		if (ok)
		{
			if (costType == (int)GameMain.eCOSTTYPE.GOLD) a.gold -= price; else a.info.dwRuby -= price;
			SendMoney(c);
		}
		Reply(c, STORE, 6, new RandomBoxResult { dwItemID = won, byResult = (byte)(ok ? 1 : 0), dwRet = slot, dwRestCash = a.info.dwRuby });
		if (ok && drop != null) Reply(c, ITEM, 62, new DropResult { dropID = itemID, itemID = won });
	}

	#endregion

	#region 아이템 (0x59)

	[Packet(ITEM, 91)]
	void ItemMoney(Conn c, revPacket packet) { SendMoney(c); }

	// 인벤 <-> 장착 (가구 106 도 장착 칸): 옮길 칸에 있던 것은 자리를 바꾼다
	[Packet(ITEM, 1)]
	void ItemMove(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ItemMove>(packet);
		Account a = c.account;
		byte from = req.fromType == INVEN ? INVEN : EQUIP, to = req.toType == INVEN ? INVEN : EQUIP;
		EquipItem src = a.Slot(from, req.fromSlot), dst = a.Slot(to, req.toSlot);
		if (src != null && src.dwItemID == req.fromItemID && (to == INVEN ? req.toSlot <= a.info.byMaxInvenSlot : from == INVEN))
		{
			src.byItemState = to; src.sSlot = req.toSlot;
			if (dst != null) { dst.byItemState = from; dst.sSlot = req.fromSlot; }
		}
		SendMove(c, from, req.fromSlot, to, req.toSlot);
		SendInventory(c);		// the client waits for the bag after a move (RequestPck: 0x59/1 -> 0x59/3)
	}

	// 쓰는 아이템: 기본 옵션 (능력치 번호, 값) 만큼 능력치가 오르고 하나가 줄어든다
	[Packet(ITEM, 2)]
	void ItemUse(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ItemUse>(packet);
		Account a = c.account;
		EquipItem item = a.Slot(INVEN, req.sSlot);
		Dictionary<string, string> row = item == null ? null : ItemRow(item.dwItemID);
		bool ok = row != null && item.dwItemID == req.nItemID;
		if (ok)
		{
			for (int i = 1; i <= 2; i++)
				if (row.Int("bBasicOptionType0" + i) != 0) a.AddAbility(row.Int("bBasicOptionType0" + i), row.Int("IBasicOptionValue0" + i));
			UseOne(c, item);
			Reply(c, 0x08, 0x04, a.state);
		}
		Reply(c, ITEM, 2, new revPck_ItemUse { byResult = (byte)(ok ? 1 : 0), sSlot = req.sSlot, nItemID = req.nItemID });
	}

	// 옵션 변경권으로 장비 (또는 펫 창의 펫) 의 추가 옵션 두 개를 새로 뽑는다
	[Packet(ITEM, 28)]
	void ItemChangeOption(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ItemChangeOption>(packet);
		Account a = c.account;
		bool pet = req.toType == (byte)DEPOSITORY_TYPE.PET;
		EquipItem ticket = a.Slot(INVEN, req.fromSlot), target = pet ? a.pets.GetValueOrDefault(req.toSlot) : a.Slot(req.toType == INVEN ? INVEN : EQUIP, req.toSlot);
		bool ok = ticket != null && ticket.dwItemID == req.fromItemID && target != null && target.dwItemID == req.toItemID;
		if (ok)
		{
			target.byAbilIndex1 = (byte)shopRandom.Next(1, 10); target.sAblity1 = (short)shopRandom.Next(1, 6);
			target.byAbilIndex2 = (byte)shopRandom.Next(1, 10); target.sAblity2 = (short)shopRandom.Next(1, 6);
			UseOne(c, ticket);
			if (pet) SendPets(c); else SendMove(c, target.byItemState, target.sSlot, target.byItemState, target.sSlot);
		}
		Reply(c, ITEM, 28, new revPck_ItemChangeOption { sSlot = req.toSlot, dwItemID = req.toItemID, bySuccess = (byte)(ok ? 1 : 0) });
	}

	// 풍류환: 가슴(71) 이 기본 옵션 값 (없으면 100) 만큼 커진다
	[Packet(ITEM, 33)]
	void ItemChestUp(Conn c, revPacket packet)
	{
		short slot = packet.ReadWORD();
		int itemID = packet.ReadDWORD();
		Account a = c.account;
		EquipItem item = a.Slot(INVEN, slot);
		var res = new revPck_ItemChestUp { dwItem = itemID, dwPreBrest = a.GetAbility(71) };
		if (item != null && item.dwItemID == itemID)
		{
			int up = ItemRow(itemID).Int("IBasicOptionValue01");
			a.AddAbility(71, up != 0 ? up : 100);
			UseOne(c, item);
			res.byResult = 1;
		}
		res.dwBrest = a.GetAbility(71);
		Reply(c, ITEM, 33, res);
	}

	// 물건 상자: 기본 옵션마다 (개수, 아이템 번호) 만큼 아이템이 나온다
	[Packet(ITEM, 39)]
	void ItemGacha(Conn c, revPacket packet)
	{
		Account a = c.account;
		EquipItem box = a.Slot(INVEN, packet.ReadWORD());
		Dictionary<string, string> row = box == null ? null : ItemRow(box.dwItemID);
		var res = new revPck_ItemGacha();
		if (row != null)
		{
			UseOne(c, box);
			for (int i = 1; i <= 2; i++)
				for (int n = 0; n < row.Int("bBasicOptionType0" + i) && row.Int("IBasicOptionValue0" + i) != 0; n++)
					if (GiveItem(c, row.Int("IBasicOptionValue0" + i), 1))
						res.gachaItemList.Add(new revPck_ItemGacha.GachaItem { sSlot = a.info.EquipList.Last().sSlot, dwItemID = row.Int("IBasicOptionValue0" + i) });
			res.byResult = 1;
		}
		res.byCount = (byte)res.gachaItemList.Count;
		Reply(c, ITEM, 39, res);
	}

	// 가방 세 칸 더: 루비 5 또는 NGShopPopup.GetAddSlotGold 의 골드
	[Packet(ITEM, 36)]
	void ItemAddMaxInvenSlot(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ItemBuyAddMaxInvenSlot>(packet);
		Account a = c.account;
		int max = a.info.byMaxInvenSlot, gold = 0;
		for (int i = 0; i < 3; i++) gold += 200 + (max + i - 30) * 100;
		bool ok = max + 3 < NGStorage.MAX_INVEN_SLOT && (req.byType == 1 ? a.info.dwRuby >= 5 : a.gold >= gold);
		if (ok)
		{
			if (req.byType == 1) a.info.dwRuby -= 5; else a.gold -= gold;
			a.info.byMaxInvenSlot += 3;
			SendMoney(c);
		}
		Reply(c, ITEM, 36, new revPck_ItemAddMaxInvenSlot { byResult = (byte)(ok ? 1 : 0), byMaxInvenSlot = a.info.byMaxInvenSlot });
	}

	// 루비 5 로 스트레스(10) 를 10 낮추거나 과식(74: 비만도 77) 을 푼다
	[Packet(ITEM, 0x5C)]
	void ItemChangeStress(Conn c, revPacket packet)
	{
		int abil = packet.ReadDWORD();
		Account a = c.account;
		bool ok = a.info.dwRuby >= 5 && (abil == 10 || abil == 74);
		if (ok)
		{
			a.info.dwRuby -= 5;
			if (abil == 10) a.AddAbility(10, -10); else a.AddAbility(77, -a.GetAbility(77));
			SendMoney(c);
			Reply(c, 0x08, 0x04, a.state);
			if (abil == 10) Condition(c, true);
		}
		ReplyBytes(c, ITEM, 0x5C, (byte)(ok ? 1 : 0));
	}

	// 빌린 가구 버프 칸 (장착 29, 30) 을 비운다: 빌린 것이라 가방에는 오지 않는다 (NGStorage 도 빈 칸을 묻지 않는다)
	[Packet(ITEM, 0x47)]
	void ItemFBuffRemove(Conn c, revPacket packet)
	{
		Account a = c.account;
		EquipItem item = a.Slot(EQUIP, (short)(29 + packet.ReadBYTE()));
		bool ok = item != null && a.info.EquipList.Remove(item);
		if (ok) SendFBuffList(c);
		ReplyBytes(c, ITEM, 0x47, (byte)(ok ? 1 : 0));
	}

	// 정렬: 아이템 번호 순으로 앞 칸부터
	[Packet(ITEM, 0x49)]
	void ItemInvenSort(Conn c, revPacket packet)
	{
		short slot = 0;
		foreach (EquipItem e in c.account.info.EquipList.Where(e => e.byItemState == INVEN).OrderBy(e => e.dwItemID).ToList()) e.sSlot = slot++;
		SendInventory(c);
	}

	// 룰렛: 코인 하나로 판을 돌려 RULLET 테이블의 한 칸. 보상은 월드에 바로, 클라이언트는 판이 멈출 때 더한다
	[Packet(ITEM, 23)]
	void ItemRullet(Conn c, revPacket packet)
	{
		Account a = c.account;
		List<Dictionary<string, string>> rows = Tables.Rows(world.gameDir, "Rullet");
		if (a.info.byRulletCoin == 0 || rows.Count == 0) { Reply(c, ITEM, 23, new revPck_ItemRullet { byRulletCoin = a.info.byRulletCoin }); return; }
		a.info.byRulletCoin--;
		Dictionary<string, string> row = rows[shopRandom.Next(rows.Count)];
		Reply(c, ITEM, 23, new revPck_ItemRullet { byResult = (byte)row.Int("dwID"), byRulletCoin = a.info.byRulletCoin });
		int count = row.Int("dDlRewardCount");
		switch (row.Int("bDlRewardType"))
		{
			case 1: a.actingPower += (short)count; break;
			case 2: a.gold += count; break;
			case 4: GiveReward(c, RewardType.eSociality, count); break;
			case 5: if (!GiveItem(c, row.Int("dDlReward"), count)) Post(a, new Letter { wType = 100, strSenderAccount = "운영자", strSenderName = "운영자", strMsg = "룰렛 보상", dwItem1 = row.Int("dDlReward") }); break;
			case 6: a.info.dwRuby += count; break;
			case 7: a.info.byRulletCoin = (byte)Math.Min(255, a.info.byRulletCoin + count); break;
		}
	}

	// 룰렛 코인: 하나에 루비 10, 열 개에 100
	[Packet(ITEM, 32)]
	void ItemBuyRulletCoin(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ItemBuyRulletCoin>(packet);
		Account a = c.account;
		bool ok = (req.byCount == 1 || req.byCount == 10) && a.info.dwRuby >= req.byCount * 10 && a.info.byRulletCoin + req.byCount <= 255;
		if (ok)
		{
			a.info.dwRuby -= req.byCount * 10;
			a.info.byRulletCoin += req.byCount;
			SendMoney(c);
		}
		Reply(c, ITEM, 32, new revPck_ItemBuyRulletCoin { bySuccess = (byte)(ok ? 1 : 0) });
	}

	// 결제가 끝났다는 기기의 알림 (PAY 테이블 번호): PAY 의 아이콘이 아이템 (결혼 허가증) 이면 그 아이템을, 아니면 (루비 상품,
	// 특별 구매) 루비를, PAY 의 개수만큼 준다
	[Packet(ITEM, 38)]
	void ItemBuyItemPay(Conn c, revPacket packet)
	{
		int pay = packet.ReadDWORD();
		Dictionary<string, string> product = Tables.Row(world.gameDir, "Pay", pay);
		Dictionary<string, string> item = ItemRow(product.Int("dPayIconID"));
		int count = product.Int("dPayCount");
		bool ok = count > 0 && (item == null || GiveItem(c, item.Int("dwID"), count));
		if (ok && item == null) GiveReward(c, RewardType.eRuby, count);
		Reply(c, ITEM, 38, new revPck_BuyItemPay { byResult = (byte)(ok ? 1 : 0), dwPayIndex = pay });
	}

	#endregion

	#region 편지 (C2W_FRIEND)

	// 친구에게 메시지: 하루 무료 개수 (dwMailCount) 가 끝나면 루비 하나
	[Packet((byte)ePROTOCOL.C2W_FRIEND, (int)FRIEND_TYPE.SEND_LETTER)]
	void SendLetter(Conn c, revPacket packet)
	{
		string to = ReadB(packet);
		ReadB(packet);
		string msg = ReadB(packet);
		Account a = c.account, friend = world.Find(to);
		bool ok = friend != null && (a.info.dwMailCount > 0 || a.info.dwRuby > 0);
		if (ok)
		{
			if (a.info.dwMailCount > 0) a.info.dwMailCount--; else { a.info.dwRuby--; SendMoney(c); }
			var free = new sendPacket(0x4A, 0x4D);		// 남은 무료 개수 (ParserGPSCoin -> FamilyData.dwMailCount)
			free.InsertDWORD(a.info.dwMailCount);
			c.socket.Send(free.Data);
			Post(friend, new Letter { wType = 1, byNotice = 1, strSenderAccount = a.id, strSenderName = a.FamilyName, strMsg = msg });
		}
		Reply(c, W2C_FRIEND, (int)FRIEND_TYPE.SEND_LETTER, new revPck_SendLetter { byResult = (byte)(ok ? 1 : 0) });
	}

	// 우편함: 남은 시간은 분으로 (MailItem)
	[Packet((byte)ePROTOCOL.C2W_FRIEND, (int)FRIEND_TYPE.LOAD_LETTER)]
	void LoadLetter(Conn c, revPacket packet)
	{
		Account a = c.account;
		a.mailbox.RemoveAll(l => l.dwExpireTime <= World.Now());
		var list = a.mailbox.Select(l => new Letter { dwID = l.dwID, wType = l.wType, byNotice = l.byNotice, bySenderAccountLen = Len(l.strSenderAccount), strSenderAccount = l.strSenderAccount ?? "",
			bySenderNameLen = Len(l.strSenderName), strSenderName = l.strSenderName ?? "", wMsgLen = (short)Len2(l.strMsg), strMsg = l.strMsg ?? "", dwMoney = l.dwMoney, dwRuby = l.dwRuby,
			dwTiara = l.dwTiara, dwSocial = l.dwSocial, dwItem1 = l.dwItem1, dwItem2 = l.dwItem2, dwItem3 = l.dwItem3, dwExpireTime = (l.dwExpireTime - World.Now()) / 60 }).ToList();
		Reply(c, W2C_FRIEND, (int)FRIEND_TYPE.LOAD_LETTER, new revPck_LoadLetter { dwCount = list.Count, LetterList = list });
	}

	// 편지를 지운다: 선물 편지는 든 것을 받는다
	[Packet((byte)ePROTOCOL.C2W_FRIEND, (int)FRIEND_TYPE.DEL_LETTER)]
	void DeleteLetter(Conn c, revPacket packet)
	{
		Account a = c.account;
		short n = packet.ReadWORD(), done = 0;
		for (int i = 0; i < n; i++)
		{
			int id = packet.ReadDWORD();
			Letter l = a.mailbox.FirstOrDefault(m => m.dwID == id);
			if (l == null) continue;
			a.mailbox.Remove(l);
			done++;
			if (l.byNotice == 1) continue;
			if (l.dwMoney != 0) GiveReward(c, RewardType.eGold, l.dwMoney);
			if (l.dwRuby != 0) GiveReward(c, RewardType.eRuby, l.dwRuby);
			if (l.dwTiara != 0) GiveReward(c, RewardType.eTiara, l.dwTiara);
			if (l.dwSocial != 0) GiveReward(c, RewardType.eSociality, l.dwSocial);
			foreach (int item in new[] { l.dwItem1, l.dwItem2, l.dwItem3 })
				if (item != 0) GiveReward(c, RewardType.eItem, item);
		}
		Reply(c, W2C_FRIEND, (int)FRIEND_TYPE.DEL_LETTER, new revPck_DeleteLetter { byResult = 1, wCount = done });
	}

	#endregion

	#region 보상 상자, 결제, 이벤트

	// 보상 상자 세 개: 골드, 티아라, 루비, 룰렛 코인 가운데
	[Packet(REWARD, (int)ProtocolCTOS.CTOS.REWARD_LIST)]
	void RewardList(Conn c, revPacket packet)
	{
		int index = packet.ReadDWORD();
		RewardType[] kinds = { RewardType.eGold, RewardType.eTiara, RewardType.eRuby, RewardType.eRouletteCoin };
		int[] amounts = { 500, 3, 5, 2 };
		c.account.rewardOffer = Enumerable.Range(0, 3).Select(i => shopRandom.Next(kinds.Length)).Select(k => new[] { (int)kinds[k], amounts[k] * shopRandom.Next(1, 3) }).ToArray();
		int[][] o = c.account.rewardOffer;
		Reply(c, REWARD, (int)ProtocolCTOS.CTOS.REWARD_LIST, new revPck_RewardList { dwIndex = index, byType1 = (byte)o[0][0], dwValue1 = o[0][1], byType2 = (byte)o[1][0], dwValue2 = o[1][1], byType3 = (byte)o[2][0], dwValue3 = o[2][1] });
	}

	[Packet(REWARD, (int)ProtocolCTOS.CTOS.REWARD_SELECT1)]
	void RewardSelect1(Conn c, revPacket packet) { RewardSelect(c, packet); }
	[Packet(REWARD, (int)ProtocolCTOS.CTOS.REWARD_SELECT2)]
	void RewardSelect2(Conn c, revPacket packet) { RewardSelect(c, packet); }
	[Packet(REWARD, (int)ProtocolCTOS.CTOS.REWARD_SELECT3)]
	void RewardSelect3(Conn c, revPacket packet) { RewardSelect(c, packet); }

	void RewardSelect(Conn c, revPacket packet)
	{
		int[][] o = c.account.rewardOffer;
		byte select = (byte)(packet.SubID - (int)ProtocolCTOS.CTOS.REWARD_SELECT1);
		c.account.rewardOffer = null;
		if (o == null) { Reply(c, REWARD, packet.SubID, new revPck_RewardResult { bySelect = select }); return; }
		GiveReward(c, (RewardType)o[select][0], o[select][1]);
		Reply(c, REWARD, packet.SubID, new revPck_RewardResult { byResult = 1, bySelect = select, byType = (byte)o[select][0], dwValue = o[select][1] });
	}

	// 리뷰를 남겼다: 보상 루비는 한 번만, 우편으로
	[Packet(0x57, 17)]
	void EventReview(Conn c, revPacket packet)
	{
		Account a = c.account;
		if (!a.reviewRewarded)
		{
			a.reviewRewarded = true;
			Post(a, new Letter { wType = 100, strSenderAccount = "운영자", strSenderName = "운영자", strMsg = "리뷰 감사 보상", dwRuby = World.REVIEW_RUBY });
		}
		Reply(c, 0x57, 17, new revPck_EventReviewState { reviewState = 1 });
	}

	[Packet(0x57, 18)]
	void EventOpenReview(Conn c, revPacket packet)
	{
		c.account.reviewOpened = true;
		Reply(c, 0x57, 18, null);
	}

	#endregion
}

// 0x57/17 ParserEventReview 가 읽는 값: 리뷰 상태 (0 이면 리뷰 이벤트를 연다) 와 이벤트 시작 시각 (1970-01-01 09:00 부터 초)
class revPck_EventReviewState { public int reviewState; public int reviewTime; }
