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

	public void Awake()
	{
		bGameBattleSceneChange = false;
		bObjEvent = false;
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

	public static void ReturnHomeMessage()
	{
		EnableActionState(0);
		NGMessageBox.Inst.Open(string.Empty, "집으로 돌아가시겠습니까?", NGMessageBox.eMessageBoxType.okeycancel, (param) =>
		{
			EnableActionState(1);
			if (param == NGMessageBox.eMessageBoxType.okey)
				Managers.FamilyData.ReturnHome();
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
