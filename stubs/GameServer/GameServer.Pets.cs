// Stand-in for the game server's pet handlers: the pet window (summon, placement, enchant, compose), the egg and its
// hatching, the food bowls, friends' help and help requests. Each answer is computed from the account's pets and the
// game's pet tables (Pet, PetUpgrade, PetCompose, Item).
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	const byte PET = 0x83, FAMILY = 0x81;
	const int ENCHANT_STONE = 2005003, FRIEND_HELP_SECONDS = 600;
	readonly Random petRandom = new Random();

	static EquipItem Pet(Account a, short slot)
	{
		EquipItem pet;
		return a.pets.TryGetValue(slot, out pet) ? pet : null;
	}

	// 인벤의 그 아이템 (칸을 주면 그 칸의 것) 하나를 쓴다
	bool UseItem(Conn c, int itemID, short slot = -1)
	{
		EquipItem item = c.account.info.EquipList.FirstOrDefault(i => i.byItemState == INVEN && i.dwItemID == itemID && (slot < 0 || i.sSlot == slot) && i.sItemCount > 0);
		if (item != null) UseOne(c, item);
		return item != null;
	}

	void SendPets(Conn c)
	{
		Account a = c.account;
		Reply(c, 0x08, 0x03, new revPck_PetInventory { sItemCount = (short)a.pets.Count, EquipList = a.pets.Values.ToList() });
	}

	// 로그인하면: 알, 펫 창, 먹이와 도움, 도움을 청한 친구 목록
	public void SendPetLogin(Conn c)
	{
		Reply(c, 0x59, 60, new revPck_ItemEgg { byLevel = c.account.eggLevel, dwExp = c.account.eggExp });
		SendPets(c);
		SendPetRoom(c, c.account);
		var asked = c.account.petHelpAsked.Select(id => new PetHelpRequest { byLen = Len(id), szAccountID = id }).ToList();
		Reply(c, FAMILY, 0x41, new revPck_PetHelpRequestList { byCount = (byte)asked.Count, listPetHelpRequest = asked });
	}

	// 그 방 (내 방이나 친구 방) 펫들의 먹이와 도와준 친구
	public void SendPetRoom(Conn c, Account owner)
	{
		var foods = owner.petFoods.Values.ToList();
		Reply(c, PET, 0x40, new revPck_PetLoadPetFood { byAccountLen = Len(owner.id), szAccount = owner.id, byCount = (byte)foods.Count, listPetFood = foods });
		Reply(c, PET, 0x41, new revPck_PetLoadPetHelp { byAccountLen = Len(owner.id), szAccount = owner.id, byCount = (byte)owner.petHelps.Count, listPetHelp = owner.petHelps.ToList() });
	}

	// 엔딩 점수가 알의 경험치가 되고, 알 등급의 펫이 태어난다 (엔딩을 처리하는 쪽이 부른다)
	public void HatchEgg(Conn c, int totalScore)
	{
		Account a = c.account;
		a.eggExp += totalScore / 100;
		a.eggLevel = (byte)Math.Min(5, 1 + a.eggExp / 1000);
		Reply(c, 0x59, 60, new revPck_ItemEgg { byLevel = a.eggLevel, dwExp = a.eggExp });
		List<int> kinds = PetKinds().Where(p => Grade(p) <= a.eggLevel).ToList();
		if (kinds.Count == 0 || a.pets.Count >= a.PetSlotMax) return;
		int petID = kinds.OrderByDescending(Grade).First();
		short slot = 0;
		while (a.pets.ContainsKey(slot)) slot++;
		a.pets[slot] = new EquipItem { sSlot = slot, dwItemID = petID, sItemCount = 1, byLevel = 1 };
		a.eggExp = 0;
		a.eggLevel = 1;
		Reply(c, 0x59, 61, new revPck_ItemPetAcquirement { dwItemID = petID });
		SendPets(c);
	}

	IEnumerable<int> PetKinds() { return Tables.Rows(world.gameDir, "Pet").Select(r => r.Int("dwPetID")).Distinct(); }
	int Grade(int itemID) { return Tables.Row(world.gameDir, "Item", itemID).Int("bItemRate"); }

	[Packet(0x59, 67)]
	void PetSummon(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ItemPetSummon>(packet);
		EquipItem pet = Pet(c.account, req.bySlot);
		bool ok = pet != null && pet.dwItemID == req.dwItem;
		if (ok)
		{
			c.account.info.byEquipPetSlot = req.bySlot;
			pet.dwPosEnchant = Account.Enchant(pet.dwPosEnchant);	// 데리고 다니는 펫은 방에 놓여 있지 않다
			SendPets(c);
		}
		Reply(c, 0x59, 67, new revPck_ItemPetSummon { byResult = (byte)(ok ? 1 : 0), bySlot = req.bySlot });
	}

	[Packet(0x59, 64)]
	void PetPosition(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ItemPetPosition>(packet);
		EquipItem pet = Pet(c.account, req.bySlot);
		bool ok = pet != null && req.bySlot != c.account.EquipPetSlot && req.nPosX != 0;
		if (ok)
		{
			pet.dwPosEnchant = Account.PosEnchant(req.nPosX, req.nPosY, Account.Enchant(pet.dwPosEnchant));
			SendPets(c);
		}
		Reply(c, 0x59, 64, new revPck_ItemPetPosition { byResult = (byte)(ok ? 1 : 0), bySlot = req.bySlot, nPosX = req.nPosX, nPosY = req.nPosY });
	}

	// 강화: 강화석 하나와 표의 골드 (루비를 쓰면 표의 루비만큼 더 내고 성공 확률이 오른다)
	[Packet(0x59, 58)]
	void PetUpgrade(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ItemPetUpgrade>(packet);
		Account a = c.account;
		EquipItem pet = req.byStorageType == (byte)DEPOSITORY_TYPE.PET ? Pet(a, req.wSlot) : null;
		Dictionary<string, string> row = pet == null ? null : Tables.Rows(world.gameDir, "PetUpgrade")
			.FirstOrDefault(r => r.Int("dwPetID") == pet.dwItemID && r.Int("bUpgradeValue") == Account.Enchant(pet.dwPosEnchant) + 1);
		bool ruby = req.byRuby == 2;
		bool ok = row != null && a.gold >= row.Int("wUpgradeMoney") && (!ruby || a.info.dwRuby >= row.Int("bRubyCount"))
			&& a.info.EquipList.Any(i => i.byItemState == INVEN && i.dwItemID == ENCHANT_STONE);
		bool success = false;
		if (ok)
		{
			UseItem(c, ENCHANT_STONE);
			a.gold -= row.Int("wUpgradeMoney");
			if (ruby) a.info.dwRuby -= row.Int("bRubyCount");
			SendMoney(c);
			success = petRandom.Next(100) < row.Int("bUpgradeProbability") + (ruby ? row.Int("sUpgradeString") : 0);
			if (success) pet.dwPosEnchant += pet.dwPosEnchant < 0 ? -1 : 1;
			SendPets(c);
		}
		Reply(c, 0x59, 58, new revPck_ItemPetUpgrade { byResult = (byte)(ok ? 1 : 0), bySuccess = (byte)(success ? 1 : 0) });
	}

	// 결합: 재료 펫 (Lv 20 이상, +5 이상, 같은 등급) 과 표의 골드로 원본 칸에 한 등급 높은 펫 (없으면 같은 펫) 이 새로 난다
	[Packet(0x59, 59)]
	void PetCompose(Conn c, revPacket packet)
	{
		var req = Read<sendPck_ItemPetCompose>(packet);
		Account a = c.account;
		EquipItem src = Pet(a, req.wSlot), mat = req.wSlot2 == req.wSlot ? null : Pet(a, req.wSlot2);
		Dictionary<string, string> row = src == null || mat == null ? null : Tables.Rows(world.gameDir, "PetCompose")
			.FirstOrDefault(r => r.Int("dcomposepet1") == src.dwItemID && r.Int("dcomposepet2") == mat.dwItemID);
		bool ok = row != null && mat.byLevel >= 20 && Account.Enchant(mat.dwPosEnchant) >= 5 && Grade(mat.dwItemID) == Grade(src.dwItemID)
			&& a.gold >= row.Int("dcomposemoney");
		if (ok)
		{
			a.gold -= row.Int("dcomposemoney");
			SendMoney(c);
			a.pets.Remove(req.wSlot2);
			a.petFoods.Remove((byte)req.wSlot2);
			if (a.EquipPetSlot == req.wSlot2) a.info.byEquipPetSlot = 100;
			int grade = Grade(src.dwItemID);
			int next = PetKinds().Where(p => Grade(p) == grade + 1).DefaultIfEmpty(src.dwItemID).First();
			a.pets[req.wSlot] = new EquipItem { sSlot = req.wSlot, dwItemID = next, sItemCount = 1, byLevel = 1, dwPosEnchant = src.dwPosEnchant / 100 * 100 };
			SendPets(c);
		}
		Reply(c, 0x59, 59, new revPck_ItemPetCompose { byResult = (byte)(ok ? 1 : 0) });
	}

	// 먹이 주기: 인벤의 먹이 하나가 펫 칸의 그릇에 (다 먹는 시각은 표의 시간 뒤, 경험치는 표의 공급량)
	[Packet(PET, (int)ProtocolCTOS.CTOS.PET_ADD_PET_FOOD)]
	void PetAddFood(Conn c, revPacket packet)
	{
		var req = Read<sendPck_AddPetFood>(packet);
		Account a = c.account;
		Dictionary<string, string> food = Tables.Row(world.gameDir, "Item", req.dwItemID);
		bool ok = food != null && Pet(a, req.byPetSlot) != null && !a.petFoods.ContainsKey(req.byPetSlot) && UseItem(c, req.dwItemID, req.bySlot);
		if (ok)
			a.petFoods[req.byPetSlot] = new PetFood { bySlot = req.byPetSlot, dwTime = World.Now() + food.Int("IBasicOptionValue01"), dwExp = food.Int("dwSupplyCount") };
		Reply(c, PET, (int)ProtocolCTOS.CTOS.PET_ADD_PET_FOOD, new revPck_PetAddPetFood { byResult = (byte)(ok ? 1 : 0), byPetSlot = req.byPetSlot, dwItemID = req.dwItemID });
	}

	// 다 먹었으면 (아니면 루비를 내고) 경험치를 펫에게: Pet 표의 그 펫 행 중 누적 경험치(dwLevelExp)가 닿은 가장 높은 레벨이 된다
	[Packet(PET, (int)ProtocolCTOS.CTOS.PET_FOOD_GET)]
	void PetFoodGet(Conn c, revPacket packet)
	{
		var req = Read<sendPck_PetFoodGet>(packet);
		Account a = c.account;
		PetFood food;
		bool ok = a.petFoods.TryGetValue(req.bySlot, out food) && Pet(a, req.bySlot) != null
			&& (food.dwTime <= World.Now() || (req.dwUseRuby > 0 && a.info.dwRuby >= req.dwUseRuby));
		if (ok)
		{
			if (food.dwTime > World.Now()) { a.info.dwRuby -= req.dwUseRuby; SendMoney(c); }
			a.petFoods.Remove(req.bySlot);
			EquipItem pet = Pet(a, req.bySlot);
			int exp = pet.dwExp + food.dwExp;
			pet.byLevel = (byte)Tables.Rows(world.gameDir, "Pet").Where(r => r.Int("dwPetID") == pet.dwItemID && r.Int("dwLevelExp") <= exp)
				.Select(r => r.Int("bPetLv")).Append(pet.byLevel).Max();
			pet.dwExp = exp;
			SendPets(c);
		}
		Reply(c, PET, (int)ProtocolCTOS.CTOS.PET_FOOD_GET, new revPck_PetFoodGet { byResult = (byte)(ok ? 1 : 0), bySlot = req.bySlot });
	}

	[Packet(PET, (int)ProtocolCTOS.CTOS.PET_FOOD_DELETE)]
	void PetFoodDelete(Conn c, revPacket packet)
	{
		var req = Read<sendPck_PetFoodDelete>(packet);
		bool ok = c.account.petFoods.Remove(req.bySlot);
		Reply(c, PET, (int)ProtocolCTOS.CTOS.PET_FOOD_DELETE, new revPck_PetFoodDelete { byResult = (byte)(ok ? 1 : 0), bySlot = req.bySlot });
	}

	// 친구 방의 먹고 있는 펫을 도우면: 그 먹이가 10분 일찍 끝나고, 주인이 확인할 도움이 남고, 돕는 쪽은 먹이 표의 보상을 받는다
	[Packet(PET, (int)ProtocolCTOS.CTOS.PET_HELP)]
	void PetHelpFriend(Conn c, revPacket packet)
	{
		var req = Read<sendPck_PetHelp>(packet);
		Account owner = world.Find(req.szAccount), me = c.account;
		PetFood food = null;
		bool ok = owner != null && owner != me && owner.petFoods.TryGetValue(req.bySlot, out food) && food.dwTime > World.Now()
			&& !owner.petHelps.Any(h => h.bySlot == req.bySlot && h.szAccount == me.id);
		if (ok)
		{
			food.dwTime -= FRIEND_HELP_SECONDS;
			owner.petHelps.Add(new PetHelp { bySlot = req.bySlot, byAccountLen = Len(me.id), szAccount = me.id });
			Dictionary<string, string> item = Tables.Rows(world.gameDir, "Item").FirstOrDefault(r => r.Int("dwSupplyCount") == food.dwExp && r.Int("byItemType") == 87);
			if (item.Int("IBasicOptionValue02") != 0) GiveItem(c, item.Int("IBasicOptionValue02"), item.Int("bBasicOptionType02"));
			foreach (Conn oc in Online(owner.id)) SendPetRoom(oc, owner);
		}
		Reply(c, PET, (int)ProtocolCTOS.CTOS.PET_HELP, new revPck_PetHelp { byResult = (byte)(ok ? 1 : 0), bySlot = req.bySlot, dwTime = food != null ? food.dwTime : 0 });
	}

	// 주인이 친구의 도움을 확인한다
	[Packet(PET, (int)ProtocolCTOS.CTOS.PET_HELP_CHECK)]
	void PetHelpCheck(Conn c, revPacket packet)
	{
		var req = Read<sendPck_PetHelpCheck>(packet);
		PetHelp help = c.account.petHelps.FirstOrDefault(h => h.bySlot == req.bySlot && string.Equals(h.szAccount, req.szAccount, StringComparison.OrdinalIgnoreCase));
		if (help != null) c.account.petHelps.Remove(help);
		Reply(c, PET, (int)ProtocolCTOS.CTOS.PET_HELP_CHECK, new revPck_PetHelpCheck { byResult = (byte)(help != null ? 1 : 0), bySlot = req.bySlot, byAccountLen = Len(req.szAccount), szAccount = req.szAccount });
	}

	// 친구에게 펫 도움을 청한다: 친구 쪽에 남는다 (한 친구에게 한 번)
	[Packet(FAMILY, (int)ProtocolCTOS.CTOS.FAMILY_PET_HELP_REQUEST)]
	void PetHelpRequest(Conn c, revPacket packet)
	{
		var req = Read<sendPck_PetHelpRequest>(packet);
		Account friend = world.Find(req.szAccount), me = c.account;
		bool ok = friend != null && friend != me && !me.petHelpAsked.Contains(friend.id);
		if (ok)
		{
			me.petHelpAsked.Add(friend.id);
			friend.petHelpAskedBy.Add(me.id);
		}
		Reply(c, FAMILY, (int)ProtocolCTOS.CTOS.FAMILY_PET_HELP_REQUEST, new revPck_PetHelpRequest { byResult = (byte)(ok ? 1 : 0), byAccountLen = Len(req.szAccount), szAccount = req.szAccount });
	}
}
