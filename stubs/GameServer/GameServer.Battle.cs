// Stand-in for the game server: battles (ePROTOCOL.C2W_BATTLE 0xA8). Each turn the daughter acts (1 attack, 2 magic,
// 3 guard) and the monster strikes back, damage computed from her abilities and the monster's NPCMOB row; a beaten
// monster pays its gold and counts as a kill, a beaten daughter goes home.
using System;

public partial class GameServer
{
	const byte BATTLE = 0xA8;
	const int MAGIC_MP = 5;

	public class ReStart { public int dwFamilyKeyID; public short wZoneID; public float fPosX, fPosZ; public byte byFloorID; }
	public class BattleStateMsg { public byte byBattleType, byRound, byBattleState; }

	[Packet(BATTLE, 5)]
	void BattleStart(Conn c, revPacket packet)
	{
		Battle b = c.account.battle;
		Reply(c, BATTLE, 5, new revPck_BattleStart { byBattleType = b != null ? b.type : (byte)0, battleArr = Units(c.account) });
	}

	[Packet(BATTLE, 1)] void BattleAttack(Conn c, revPacket packet) { BattleTurn(c, 1); }
	[Packet(BATTLE, 2)] void BattleMagic(Conn c, revPacket packet) { BattleTurn(c, 2); }
	[Packet(BATTLE, 3)] void BattleGuard(Conn c, revPacket packet) { BattleTurn(c, 3); }

	// The server chooses: magic when her magic is the stronger and she has the MP, else an attack.
	[Packet(BATTLE, 10)]
	void BattleAutoAct(Conn c, revPacket packet)
	{
		Account a = c.account;
		BattleTurn(c, (byte)(a.GetAbility(15) > a.GetAbility(12) && a.MP >= MAGIC_MP ? 2 : 1));
	}

	void BattleTurn(Conn c, byte attackType)
	{
		Account a = c.account;
		Battle b = a.battle;
		if (b == null)
		{
			Reply(c, BATTLE, attackType, new revPck_BattleAction { battleArr = Units(a) });
			return;
		}
		if (attackType == 2 && a.MP < MAGIC_MP) attackType = 1;
		b.turn++;

		int damage = 0;
		if (attackType == 1) damage = Math.Max(1, 5 + a.GetAbility(12) + a.GetAbility(2) / 5 - b.defence);
		else if (attackType == 2) { damage = Math.Max(1, 5 + a.GetAbility(15) + a.GetAbility(3) / 5); a.MP -= MAGIC_MP; }
		b.hp = Math.Max(0, b.hp - damage);
		Reply(c, BATTLE, attackType, new revPck_BattleAction { byTurnActionIndex = b.turn, byTurnActionType = 0, byResult = (byte)(damage > 0 ? 1 : 0), nDamage = damage, battleArr = Units(a) });

		if (b.hp > 0)
		{
			int hurt = Math.Max(0, b.attack - a.GetAbility(13) / 2);
			if (attackType == 3) hurt /= 2;
			a.HP -= hurt;
			Reply(c, BATTLE, attackType, new revPck_BattleAction { byTurnActionIndex = b.turn, byTurnActionType = 1, byResult = (byte)(hurt > 0 ? 1 : 0), nDamage = hurt, battleArr = Units(a) });
		}

		if (b.type == 2 && (b.hp == 0 || a.HP == 0)) FestivalBout(c, b.hp == 0);	// 수확제 토너먼트
		else if (b.hp == 0)
		{
			a.battle = null;
			a.beaten.Add(b.posID);
			a.gold += b.gold;
			a.monsterKills++;
			Reply(c, 0x59, 5, new revPck_ItemDropResult { nMoney = b.gold });
			Reply(c, 0x1D, 8, new revPck_MonsterKillCount { dwCount = a.monsterKills });
			Reply(c, BATTLE, 0x0B, new revPck_BattleEnd { byResult = 1 });
		}
		else if (a.HP == 0)
		{
			a.battle = null;
			a.HP = 1;
			Reply(c, BATTLE, 0x0B, new revPck_BattleEnd { byResult = 2 });
		}
	}

	// An item from her inventory (slot and item as the client names them): potions restore HP (option 84) or MP (85).
	[Packet(BATTLE, 4)]
	void BattleItemUse(Conn c, revPacket packet)
	{
		Account a = c.account;
		byte turn = packet.ReadBYTE(), type = packet.ReadBYTE();
		short slot = packet.ReadWORD();
		int itemID = packet.ReadDWORD();
		EquipItem item = a.info == null ? null : a.info.EquipList.Find(e => e.byItemState == 0 && e.sSlot == slot && e.dwItemID == itemID);
		var row = Tables.Row(world.gameDir, "Item", itemID);
		bool ok = a.battle != null && item != null && row != null;
		if (ok)
		{
			int option = row.Int("bBasicOptionType01"), value = row.Int("IBasicOptionValue01");
			if (option == 84) a.HP += value;
			else if (option == 85) a.MP += value;
			if (--item.sItemCount <= 0) a.info.EquipList.Remove(item);
		}
		Reply(c, BATTLE, 4, new revPck_BattleItemUse { byTurnActionIndex = turn, byTurnActionType = type, byResult = (byte)(ok ? 1 : 0), dwItemID = itemID, battleArr = Units(a) });
	}

	[Packet(BATTLE, 6)]
	void BattleRestore(Conn c, revPacket packet)
	{
		Account a = c.account;
		a.hp = a.mp = -1;
		Reply(c, BATTLE, 6, new revPck_BattleRestore { dwHP = a.HP, dwMP = a.MP });
	}

	// After a dropped connection: is a battle still under way (1) or over (2)?
	[Packet(BATTLE, 7)]
	void BattleMiddleStart(Conn c, revPacket packet)
	{
		Battle b = c.account.battle;
		Reply(c, BATTLE, 7, new BattleStateMsg { byBattleType = b != null ? b.type : (byte)0, byRound = b != null ? b.turn : (byte)0, byBattleState = (byte)(b != null ? 1 : 2) });
	}

	// The foe leaves the battle.
	[Packet(BATTLE, 8)]
	void BattleNpcOut(Conn c, revPacket packet)
	{
		Battle b = c.account.battle;
		c.account.battle = null;
		if (b != null) Reply(c, 0x68, 3, new revPck_NpcOut { dwSid = b.posID });
	}

	// Back to the zone she fought in, where she stood.
	[Packet(BATTLE, 9)]
	void BattleReturnZone(Conn c, revPacket packet)
	{
		c.account.battle = null;
		EnterZone(c, c.account.zone, c.account.x, c.account.z);
	}

	static BattleInfo[] Units(Account a)
	{
		return new[] { a.Unit(), a.battle != null ? a.battle.Unit() : new BattleInfo() };
	}
}
