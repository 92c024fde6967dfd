using UnityEngine;

// 전투 상태: 서버가 보내는 전투 진행(시작/행동/아이템/회복/종료)을 받아 딸의 HP/MP 와 전투 단계를 갱신한다
// (수확제 토너먼트에서는 축제 상태 아래 "GameBattle" 오브젝트로: 상대 NPC 를 세우고, 끝나면 축제 대화를 잇는다)
public class GameBattle : MonoBehaviour
{
	public enum BattleState
	{
		None,
		RevInfoDone,	// 전투 정보 받음
		Battle,			// 전투 중
		End,
	}

	public enum FBState		// 축제 토너먼트 연출
	{
		None,
		StartMent,
	}

	public BattleState battleState = BattleState.None;
	public FBState festivalstate = FBState.None;
	public Entity Monster;
	public byte byBattleResult;
	public byte byLastAttackType;
	public int nLastUseItemID;
	public revPck_BattleNewState newStatePck;
	public revPck_ItemDropResult dropItemPck;

	// 턴 진행: 상태 컴포넌트일 때 서버에 자동 행동을 요청한다 (축제는 축제 흐름이 진행)
	public const float TURN_DELAY = 1.0f;
	byte byTurn;
	bool bWaitAction;
	float fNextTurn;
	EntityFSM myFSM;

	bool bFestivalEnd;

	bool IsStateComponent { get { return Managers.Procedure.CurrentComponent == this; } }
	// 축제 토너먼트: 축제 상태에서 UIFestivalBattle 이 만든 "GameBattle" 오브젝트로 싸운다
	bool IsFestival { get { return Managers.Procedure.CurrentStateType == typeof(GameFestival); } }

	void Update()
	{
		if (IsFestival && battleState == BattleState.RevInfoDone)	// "BattleStart" 이벤트: 전투를 청한다
		{
			battleState = BattleState.None;
			Managers.Packet.sendBattleStartReq(EntityMgr.Instance.BattleType);
		}
		if (bFestivalEnd && Time.time >= fNextTurn)	// 결과를 잠시 보이고 대화를 "BattleResult" 로
		{
			bFestivalEnd = false;
			Managers.uiDialog.NextData();
		}
		if (battleState != BattleState.Battle || bWaitAction || Time.time < fNextTurn || !(IsStateComponent || IsFestival))
			return;
		bWaitAction = true;
		Managers.Packet.sendBattleAutoAct(++byTurn, newStatePck != null ? newStatePck.byBattleType : (byte)0);
	}

	// 상대 엔티티: 필드 몬스터(NPC_POS 키 = dwSid) 또는 소켓 ID 의 엔티티
	Entity FindMonster(BattleInfo info)
	{
		Entity en;
		if (EntityMgr.Instance.ObjectMgr.TryGetValue(info.dwSid, out en))
			return en;
		return EntityMgr.Instance.FindSocketID(info.dwSid);
	}

	// 내 캐릭터와 상대의 전투 상태 머신을 서로 겨누게 한다
	void InitFSM(BattleInfo[] units)
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null && myself.entityGO != null)
		{
			if (myself.m_OwnerFSM == null)
				myself.m_OwnerFSM = myself.entityGO.AddComponent<EntityFSM>();
			myself.m_OwnerFSM.InitFSM(myself);
			myFSM = myself.m_OwnerFSM;
		}
		if (Monster != null && Monster.m_OwnerFSM != null)
			Monster.m_OwnerFSM.ChangeState(MonsterIdle.Instance);
		SetUnits(units);
		if (myFSM != null && Monster != null && Monster.m_OwnerFSM != null)
		{
			myFSM.TargetFSM = Monster.m_OwnerFSM;
			Monster.m_OwnerFSM.TargetFSM = myFSM;
		}
	}

	// 전투 화면과 상태 머신에 두 유닛의 HP/MP 를 넣는다
	void SetUnits(BattleInfo[] units)
	{
		if (UIManager.Inst.ngBattle != null)
		{
			UIManager.Inst.ngBattle.gameObject.SetActive(true);
			UIManager.Inst.ngBattle.SetUnit(NGBattle.PLAYER, units[0]);
			UIManager.Inst.ngBattle.SetUnit(NGBattle.MONSTER, units[1]);
		}
		Managers.FamilyData.child.dwHP = units[0].dwCurHP;
		Managers.FamilyData.child.dwMP = units[0].dwCurMP;
		Managers.FamilyData.child.dwMaxHP = units[0].dwMaxHP;
		Managers.FamilyData.child.dwMaxMP = units[0].dwMaxMP;
		SetFSM(myFSM, units[0]);
		SetFSM(Monster != null ? Monster.m_OwnerFSM : null, units[1]);
	}

	static void SetFSM(EntityFSM fsm, BattleInfo info)
	{
		if (fsm == null)
			return;
		fsm.HP = info.dwCurHP;
		fsm.MaxHP = info.dwMaxHP;
		fsm.MP = info.dwCurMP;
		fsm.nFighting = info.dwFighting;
	}

	public void statInit()
	{
		battleState = BattleState.None;
		byBattleResult = 0;
		newStatePck = null;
		dropItemPck = null;
	}

	public void ResetBattle()
	{
		statInit();
		festivalstate = FBState.None;
	}

	public virtual void ParserBattleNewState(revPck_BattleNewState pck)
	{
		newStatePck = pck;
		battleState = pck.byBattleState == 1 ? BattleState.RevInfoDone : BattleState.End;
		if (battleState == BattleState.RevInfoDone && IsFestival)
		{
			battleState = BattleState.None;
			FestivalMonster(pck.battleArr[1]);
			festivalstate = FBState.StartMent;		// UIFestivalBattle 이 라운드 시작 멘트를 넣는다
			return;
		}
		if (battleState != BattleState.RevInfoDone || !IsStateComponent)
			return;
		Monster = FindMonster(pck.battleArr[1]);
		InitFSM(pck.battleArr);
		if (UIManager.Inst.ngBattle != null)
			UIManager.Inst.ngBattle.ShowResult(string.Empty);
		Managers.Packet.sendBattleStartReq(pck.byBattleType);
	}

	// 이번 라운드 상대 NPC 를 무대에 세운다
	void FestivalMonster(BattleInfo info)
	{
		Monster = EntityMgr.Instance.FindSocketID(info.dwSid);
		GameTableStruct.NPCMOB_TABLE tbl;
		if (Monster == null && Managers.table.m_tbl_NpcMob.TryGetValue(info.dwTableID, out tbl))
		{
			EntityNpc npc = new EntityNpc(info.dwSid, info.dwTableID, 0);
			npc.EntityNpcBuild(tbl.szName, tbl.szModelName, new Vector3(0f, 0f, 2f), new Vector3(0f, 180f, 0f), 1f);
			EntityMgr.Instance.InsertEntity(npc);
			Monster = npc;
		}
		Managers.evnMgr.curMonsterID = info.dwSid;
		Managers.evnMgr.curMonster = Monster != null ? Monster.m_strName : string.Empty;
	}

	public void ParserBattleStart(revPck_BattleStart pck)
	{
		battleState = BattleState.Battle;
		byTurn = 0;
		bWaitAction = false;
		fNextTurn = Time.time + TURN_DELAY;
		SetUnits(pck.battleArr);
	}

	// byTurnActionType 0: 내 공격 (상대가 맞는다), 1: 상대의 공격. byResult 1 이면 맞았다.
	public void ParserBattleAction(revPck_BattleAction pck, byte AttackType)
	{
		byLastAttackType = AttackType;
		bWaitAction = false;
		fNextTurn = Time.time + TURN_DELAY;
		SetUnits(pck.battleArr);

		EntityFSM target = pck.byTurnActionType == 0 ? (Monster != null ? Monster.m_OwnerFSM : null) : myFSM;
		if (target == null)
			return;
		target.byHit = pck.byResult;
		target.ReActionDamageOrDodge();
		if (Camera.main != null)
			Damage.Add(target.OwnerEntity.entityGO.transform.position, pck.nDamage.ToString(), pck.byTurnActionType == 0 ? Color.white : Color.red);
	}

	public void ParserBattleItemUse(revPck_BattleItemUse pck)
	{
		Managers.FamilyData.child.dwHP = pck.battleArr[0].dwCurHP;
		Managers.FamilyData.child.dwMP = pck.battleArr[0].dwCurMP;
	}

	public void ParserBattleRestore(int dwHP, int dwMP)
	{
		Managers.FamilyData.child.dwHP = dwHP;
		Managers.FamilyData.child.dwMP = dwMP;
	}

	// 1: 승리, 2: 패배. 받은 보상(골드)을 전투 화면에 보인다.
	public virtual void ParserBattleEnd(byte byResult)
	{
		byBattleResult = byResult;
		battleState = BattleState.End;
		bFestivalEnd = IsFestival;
		fNextTurn = Time.time + TURN_DELAY;
		if (UIManager.Inst.ngBattle != null && IsStateComponent)
			UIManager.Inst.ngBattle.ShowResult(byResult == 1 ? string.Format("승리! 골드 +{0}", dropItemPck != null ? dropItemPck.nMoney : 0) : "패배...");
	}

	public void parserItemDropResult(revPck_ItemDropResult pck)
	{
		dropItemPck = pck;
		Managers.FamilyData.gold += pck.nMoney;
	}

	// 전투 중 쓴 아이템 (HP/MP 는 ParserBattleItemUse 가 갱신)
	public void parserItemUse(revPck_ItemUse pck)
	{
		if (pck.byResult == 1)
			nLastUseItemID = pck.nItemID;
	}
}
