using UnityEngine;

// 필드(무사 수행) 상태: 텐트, 귀가, 플레이어 조작 잠금, 필드에서 받는 아이템 결과
public class GameField : MonoBehaviour
{
	public enum State
	{
		None,
		Tent,		// 텐트 안
	}

	public static bool bGameBattleSceneChange;	// 전투 씬으로 바뀌는 중
	public static bool bObjEvent;				// 필드 오브젝트 이벤트 중: 서버 이벤트를 받지 않는다
	public static bool bWarpZoneFloor;			// 층 이동 워프 중
	public static bool IsTentActive;

	public revPck_ItemDropResult dropItemPck;
	bool bEntityIn;
	Entity meetMonster;		// 눌러서 다가가는 몬스터: 닿으면 만남을 서버에 알린다

	public void Awake()
	{
		bGameBattleSceneChange = false;
		bObjEvent = false;
	}

	void Start()
	{
		UICamera.genericEventHandler = gameObject;
	}

	void OnDestroy()
	{
		if (UICamera.genericEventHandler == gameObject)
			UICamera.genericEventHandler = null;
	}

	// 내 캐릭터를 서버 위치에 세우고 존의 몬스터를 만든다 (전투에서 돌아올 때는 그 자리 그대로). 받은 NPC 를 만든다.
	void Update()
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself == null && Managers.FamilyData.bFirstCharLoad)	// 필드에서 접속했을 때: 유저 정보를 받는다
		{
			Managers.FamilyData.bFirstCharLoad = false;
			Managers.Packet.sendUserWarp();
		}
		if (myself == null || !myself.IsShapeLoad)
			return;
		if (!bEntityIn)
		{
			bEntityIn = true;
			if (!GameFieldBattle.bGameBattleReturn)
			{
				myself.UserIn();
				Managers.Packet.SendBattleRestore();	// 집에서 왔다: 상태창의 HP, MP 를 받는다
			}
			GameFieldBattle.bGameBattleReturn = false;
			EntityMgr.Instance.CreateFieldMonster();
		}
		EntityMgr.Instance.CreateReadyNpcObject();

		if (meetMonster != null && !myself.m_bRun)
		{
			Managers.Packet.sendScheduleMeetMonster(meetMonster.m_dwNpcTblID);
			meetMonster = null;
		}
	}

	// 화면을 누르면 (NGUI 가 모든 이벤트를 넘겨 준다): 누른 엔터티를 강조하고, 몬스터면 다가가서 만나고, NPC 면 옆으로 걸어간다.
	// UI 가 아닌 땅(워프 문, 어두운 숲 ..)을 누르면 그곳으로 걸어간다.
	void OnClick()
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself == null || myself.MySelfState != EntityMyself.ControllerState.none)
			return;
		EntityMgr.Instance.MouseOverEntity();
		Entity en = EntityMgr.Instance.GetPickingEntity();
		if (en is EntityMonster && en.entityGO != null && en.entityGO.activeSelf)
		{
			myself.MoveToPos(en.m_vPos - (en.m_vPos - myself.m_vPos).normalized);
			meetMonster = en;
		}
		else
		{
			EntityMgr.Instance.PickingEvent();
			RaycastHit hit;
			if (myself.clickEntity == null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && NGUITools.FindInParents<UIPanel>(hit.collider.gameObject) == null)
				myself.MoveToPos(hit.point);
		}
	}

	public State GetState()
	{
		return IsTentActive ? State.Tent : State.None;
	}

	// 0: 조작 잠금 (대화/안내 중), 그 외: 조작 가능
	public static void EnableActionState(int nEnable)
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null)
			myself.MySelfState = nEnable == 0 ? EntityMyself.ControllerState.dialogClick : EntityMyself.ControllerState.none;
	}

	public void funcEnablePlayerAction()
	{
		EnableActionState(1);
	}

	public static void funcMakeTent(NGMessageBox.eMessageBoxType param)
	{
		if (param == NGMessageBox.eMessageBoxType.okey)
			Managers.Packet.sendScheduleTent(new sendPck_Tent());
		else
			EnableActionState(1);
	}

	public void ParserScheduleTent(revPck_Tent pck)
	{
		IsTentActive = true;
		EnableActionState(1);
	}

	// 집으로 돌아가면 무사 수행(필드 스케줄)이 끝난다: 다음 스케줄이 있으면 이어 간다 (UIDialog 의 "trainingend" 처럼)
	public static void ReturnHomeMessage()
	{
		EnableActionState(0);
		NGMessageBox.Inst.Open(string.Empty, "집으로 돌아가시겠습니까?", NGMessageBox.eMessageBoxType.okeycancel, (param) =>
		{
			EnableActionState(1);
			if (param != NGMessageBox.eMessageBoxType.okey)
				return;
			Managers.Packet.sendScheduleBattleTrainingEnd(new sendPck_BattleTrainingEnd());
			Managers.FamilyData.ScheduleEndCheck();
			Managers.FamilyData.ReturnHome();
			if (Managers.FamilyData.IsNextSchedule())
				Managers.FamilyData.DoNextSchedule();
		});
	}

	public void parserItemDropResult(revPck_ItemDropResult pck)
	{
		dropItemPck = pck;
	}

	public void parserItemUse(revPck_ItemUse pck)
	{
		if (pck.byResult == 1)
			Managers.Packet.sendMyInfoStateReq();
	}
}
