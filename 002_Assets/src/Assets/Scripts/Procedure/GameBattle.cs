using UnityEngine;

// 전투 상태: 서버가 보내는 전투 진행(시작/행동/아이템/회복/종료)을 받아 딸의 HP/MP 와 전투 단계를 갱신한다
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
	}

	public void ParserBattleStart(revPck_BattleStart pck)
	{
		battleState = BattleState.Battle;
	}

	public void ParserBattleAction(revPck_BattleAction pck, byte AttackType)
	{
		byLastAttackType = AttackType;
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

	public virtual void ParserBattleEnd(byte byResult)
	{
		byBattleResult = byResult;
		battleState = BattleState.End;
	}

	public void parserItemDropResult(revPck_ItemDropResult pck)
	{
		dropItemPck = pck;
	}

	// 전투 중 쓴 아이템 (HP/MP 는 ParserBattleItemUse 가 갱신)
	public void parserItemUse(revPck_ItemUse pck)
	{
		if (pck.byResult == 1)
			nLastUseItemID = pck.nItemID;
	}
}
