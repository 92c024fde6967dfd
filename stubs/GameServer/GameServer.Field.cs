// Stand-in for the game server: the field. Moving the daughter to a zone (the 0x73 answer the client changes zone by,
// then the zone's NPCs as field objects), her moves, her tent, meeting a field monster (which starts a battle), and
// battle training with an NPC in the arena.
using System;
using System.Linq;

public partial class GameServer
{
	public class ZoneMoveMsg { public int dwFamilyKeyID; public short wZoneID; public float fPosX, fPosZ; public byte byFloorID; }
	public class FieldObjectMsg { public int dwPosID; public int dwNpcID; public byte byState; }
	public class ResultMsg { public byte byResult; }
	public class TrainingFlagMsg { public byte[] byStage; public byte byMaxArea; }

	// Puts her in a zone: the client changes zone on 0x73; in a field each NPC of the zone (NPC_POS, not a monster) comes
	// as a field object (0x1D/15) and the zone's monsters are fresh again.
	public void EnterZone(Conn c, short zone, float x, float z)
	{
		Account a = c.account;
		if (a.zone != zone) a.beaten.Clear();
		a.zone = zone;
		if (a.info != null) a.info.zoneid = zone;	// where the next login starts her
		a.x = x;
		a.z = z;
		a.tent = false;
		Reply(c, 0x73, PacketHandler.NO_SUB, new ZoneMoveMsg { dwFamilyKeyID = a.info != null ? a.info.ufid : 0, wZoneID = zone, fPosX = x, fPosZ = z });
		FieldObjects(c);
	}

	void FieldObjects(Conn c)
	{
		if (!IsField(c.account.zone)) return;
		foreach (var pos in Tables.Rows(world.gameDir, "NpcPos").Where(p => p.Int("wZoneID") == c.account.zone && p.Int("bMOBType") == 0))
			Reply(c, 0x1D, 15, new FieldObjectMsg { dwPosID = pos.Int("wID"), dwNpcID = pos.Int("wNPCID") });
	}

	// The users of her zone as they come in (0x24, after sendUserWarp): only she is in her world, wearing what she wears;
	// the month's helping friends (0x21/1); then the fields and stages open to her (0x1D/22) and, in a field, its NPCs; a
	// festival tournament left midway resumes.
	[Packet(0x24)]
	void UserWarp(Conn c, revPacket packet)
	{
		revPck_MyInfoCharacter i = c.account.info;
		if (i == null) return;
		c.account.zone = i.zoneid;
		var me = new UserIn { sid = i.sid, ucid = i.ucid, namelen = Len(i.parentName), strName = i.parentName, daughterlen = Len(i.childName), strDaughter = i.childName,
			byFaceType = i.faceType, byHairType = i.hairType, byHairColor = i.hairColor, bySkinColor = i.skinColor, byEyeColor = i.eyeColor,
			fromX = c.account.x, fromZ = c.account.z, toX = c.account.x, toZ = c.account.z, dwBreastType = i.byBreastType, dwHipType = i.byHipType,
			dwHeight = c.account.GetAbility(73), dwWeight = c.account.GetAbility(74), byTatooType = i.byTatooType, nCustomEyeShadow = i.nCustomEyeShadow,
			nCustomEyelashes = i.nCustomEyelashes, nCustomBrush = i.nCustomBrush, nCustomLib = i.nCustomLib, nFaceType = i.nFaceType,
			byAniRepeatSlotCnt = i.byAniRepeatSlotCnt, byAniRepeat1 = i.byAniRepeat1, byAniRepeat2 = i.byAniRepeat2, byAniRepeat3 = i.byAniRepeat3,
			byAniRepeat4 = i.byAniRepeat4, byAniRepeat5 = i.byAniRepeat5, byAniRepeatPlayFlag = i.byAniRepeatPlayFlag };
		me.EquipList = i.EquipList.Where(e => e.byItemState == 20).ToList();
		me.sItemCount = (short)me.EquipList.Count;
		var users = new revPck_UserIn { byUserCount = 1 };
		users.UserInList.Add(me);
		Reply(c, 0x24, PacketHandler.NO_SUB, users);
		var help = new revPck_SchedlueFriendHelpList();		// the friends who helped this month (the client waits for it)
		if (c.account.helper != null) help.helpFriendList.Add(new revPck_SchedlueFriendHelpList.FriendInfo { fnamelen = Len(c.account.helper), fname = c.account.helper });
		help.dwCount = help.helpFriendList.Count;
		Reply(c, 0x21, 1, help);
		Reply(c, 0x1D, 22, new TrainingFlagMsg { byStage = c.account.fieldStages, byMaxArea = c.account.maxArea });
		FieldObjects(c);
		FestivalResume(c);
	}

	// A planned field schedule (50000 + field * 100 + stage, run as byType 5) takes her to that field: zone 10 + field.
	// For ScheduleProgress (0x1D/52) to call first: true when the schedule was a field.
	public bool FieldSchedule(Conn c, sendPck_ProgressReq req)
	{
		if (req.byType != 5 || !IsField((short)(10 + req.byKind))) return false;
		EnterZone(c, (short)(10 + req.byKind), 0f, 0f);
		return true;
	}

	bool IsField(short zone)
	{
		return Tables.Row(world.gameDir, "Zone", zone).Int("byZoneType") == 1;
	}

	[Packet(34)]
	void UserMove(Conn c, revPacket packet)
	{
		var req = Read<sendPck_userMove>(packet);
		c.account.x = req.toX;
		c.account.z = req.toZ;
	}

	[Packet(39)]
	void UserRegion(Conn c, revPacket packet)
	{
		var req = Read<sendPck_userRegion>(packet);
		c.account.x = req.x;
		c.account.z = req.z;
	}

	// She walked up to a monster of her zone (by its NPCMOB key): one not beaten yet starts a field battle (0xA8/0x0D).
	[Packet(0x1D, 61)]
	void MeetMonster(Conn c, revPacket packet)
	{
		Account a = c.account;
		int npcID = packet.ReadDWORD();
		var pos = Tables.Rows(world.gameDir, "NpcPos").FirstOrDefault(p => p.Int("wZoneID") == a.zone && p.Int("bMOBType") == 1 && p.Int("wNPCID") == npcID && !a.beaten.Contains(p.Int("wID")));
		var npc = Tables.Row(world.gameDir, "NpcMob", npcID);
		bool meet = a.battle == null && !a.tent && pos != null && npc != null && a.HP > 0;
		Reply(c, 0x1D, 61, new ResultMsg { byResult = (byte)(meet ? 1 : 0) });
		if (!meet) return;
		a.battle = new Battle(1, pos.Int("wID"), npc);
		Reply(c, BATTLE, 0x0D, new revPck_BattleNewState { byBattleType = 1, byBattleState = 1, battleArr = Units(a) });
	}

	// Her body after an age up (0x1D/41): each year older she grows 5 cm (height in 0.01 cm) and 3 kg (weight in g).
	[Packet(0x1D, 41)]
	void BodyUp(Conn c, revPacket packet)
	{
		Account a = c.account;
		if (a.info == null) return;
		if (a.grownAge == 0) a.grownAge = 10;
		if (a.Age > a.grownAge)
		{
			a.lastHeight = a.GetAbility(73);
			a.lastWeight = a.GetAbility(74);
			a.AddAbility(73, 500 * (a.Age - a.grownAge));
			a.AddAbility(74, 3000 * (a.Age - a.grownAge));
			a.grownAge = a.Age;
		}
		Reply(c, 0x1D, 41, new revPck_ScheduleBodyUp { dwSID = a.info.sid, dwHeight = a.GetAbility(73), dwWeight = a.GetAbility(74), dwLastHeight = a.lastHeight, dwLastWeight = a.lastWeight });
	}

	[Packet(0x1D, 26)]
	void Tent(Conn c, revPacket packet)
	{
		Account a = c.account;
		bool ok = !a.tent && a.battle == null && IsField(a.zone);
		a.tent |= ok;
		Reply(c, 0x1D, 26, new revPck_Tent { byResult = (byte)(ok ? 1 : 0) });
	}

	[Packet(0x1D, 27)]
	void TentReturn(Conn c, revPacket packet)
	{
		c.account.tent = false;
		Reply(c, 0x1D, 27, null);
	}

	#region Battle training (an NPC of the schedule's event, fought in the arena)
	[Packet(0x1D, 24)]
	void BattleTrainingMenu(Conn c, revPacket packet)
	{
		var req = Read<sendPck_BattleTrainingMenu>(packet);
		Reply(c, 0x1D, 24, new revPck_BattleTrainingMenu { byResult = (byte)(c.account.battle == null ? 0 : 1), byMenu = req.byMenu });
	}

	[Packet(0x1D, 34)]
	void BattleTrainingReady(Conn c, revPacket packet)
	{
		var req = Read<sendPck_BattleTrainingReady>(packet);
		bool ok = Tables.Row(world.gameDir, "NpcMob", req.dwNPCID) != null;
		Reply(c, 0x1D, 34, new revPck_BattleTrainingReady { byResult = (byte)(ok ? 1 : 0), dwEventID = req.dwEventID, dwNPCID = req.dwNPCID });
	}

	// The fight starts in the arena zone (zone type 2): 0xA8/0x0C takes the client there, 0xA8/0x0D brings the units.
	[Packet(0x1D, 29)]
	void BattleTrainingStart(Conn c, revPacket packet)
	{
		Account a = c.account;
		var req = Read<sendPck_BattleTrainingStart>(packet);
		var npc = Tables.Row(world.gameDir, "NpcMob", req.dwNPCID);
		var arena = Tables.Rows(world.gameDir, "Zone").FirstOrDefault(r => r.Int("byZoneType") == 2);
		bool ok = a.battle == null && npc != null && arena != null;
		Reply(c, 0x1D, 29, new revPck_BattleTrainingStart { byResult = (byte)(ok ? 1 : 0), dwEventID = req.dwEventID, dwNPCID = req.dwNPCID });
		if (!ok) return;
		a.battle = new Battle(3, req.dwNPCID, npc);
		Reply(c, BATTLE, 0x0C, new revPck_BattleMeet { byBattleType = 3, dwNpcID = req.dwNPCID, dwZoneID = (short)arena.Int("zoneid") });
		Reply(c, BATTLE, 0x0D, new revPck_BattleNewState { byBattleType = 3, byBattleState = 1, battleArr = Units(a) });
	}

	[Packet(0x1D, 23)]
	void BattleTrainingState(Conn c, revPacket packet)
	{
		Read<sendPck_BattleTrainingState>(packet);
		Reply(c, 0x1D, 23, new revPck_BattleTrainingState { byBattleState = (byte)(c.account.battle != null ? 1 : 0) });
	}

	// The end of a battle training; home from the field, her field schedule is done and its days are gone.
	[Packet(0x1D, 33)]
	void BattleTrainingEnd(Conn c, revPacket packet)
	{
		Account a = c.account;
		a.battle = null;
		if (a.curSchedule / 10000 == 5 && Array.IndexOf(a.schedules, a.curSchedule) >= 0)
		{
			a.zone = a.info.zoneid = 2;
			DaysOver(c, a.curSchedule);
			ScheduleDone(c, 5, a.curSchedule);
		}
		Reply(c, 0x1D, 33, null);
	}
	#endregion
}
