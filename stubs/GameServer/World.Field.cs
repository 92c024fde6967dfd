// Stand-in for the game's servers: what the world keeps of where a daughter is (zone, position, tent), her HP/MP out
// of her abilities, the monsters she has beaten in the field she is in, and the battle under way.
using System;
using System.Collections.Generic;

public partial class Account
{
	public short zone = 2;					// her zone (2: her room)
	public float x, z;
	public bool tent;
	public int hp = -1, mp = -1;			// -1: full
	public int monsterKills;
	public HashSet<int> beaten = new HashSet<int>();	// NPC_POS keys of the monsters beaten in this zone
	public Battle battle;
	public byte[] fieldStages = { 1, 0, 0, 0, 0 };	// the stages open in each field (battle training flags)
	public byte maxArea = 1;						// the fields open
	public byte grownAge;							// the age her body last grew at
	public int lastHeight, lastWeight;				// her body before that growth

	// HP from stamina (1), MP from intelligence (3); fighting power from attack skill, attack power and defence (11-13).
	public int MaxHP { get { return 50 + GetAbility(1); } }
	public int MaxMP { get { return 20 + GetAbility(3); } }
	public int HP { get { return hp < 0 ? MaxHP : Math.Min(hp, MaxHP); } set { hp = Math.Max(0, value); } }
	public int MP { get { return mp < 0 ? MaxMP : Math.Min(mp, MaxMP); } set { mp = Math.Max(0, value); } }

	public BattleInfo Unit()
	{
		return new BattleInfo { dwSid = info != null ? info.sid : 0, dwCurHP = HP, dwMaxHP = MaxHP, dwCurMP = MP, dwMaxMP = MaxMP, dwFighting = GetAbility(11) + GetAbility(12) + GetAbility(13) };
	}
}

// A fight with one monster or NPC (NPCMOB table): its strength grows with its body size (bBodyType, percent) and boss rank.
public class Battle
{
	public byte type;			// 1: field monster, 2: harvest festival tournament, 3: battle training
	public int posID, npcID;
	public int hp, maxHp, attack, defence, gold;
	public byte turn;

	public Battle(byte type, int posID, Dictionary<string, string> npc)
	{
		this.type = type;
		this.posID = posID;
		npcID = npc.Int("wID");
		int scale = Math.Max(1, npc.Int("bBodyType")) * (1 + npc.Int("bBossType"));
		hp = maxHp = 40 * scale / 100;
		attack = 8 * scale / 100;
		defence = 2 * scale / 100;
		gold = 20 * scale / 100;
	}

	public BattleInfo Unit()
	{
		return new BattleInfo { dwSid = posID, dwTableID = npcID, dwCurHP = hp, dwMaxHP = maxHp, dwFighting = attack + defence };
	}
}
