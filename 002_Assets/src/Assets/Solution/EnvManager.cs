using UnityEngine;
using System.Collections.Generic;

// 배경(환경) 관리: 방의 가구 슬롯과 가문 등급별 방 소품, 방 그림, 메뉴 안내(튜토리얼) 표시,
// 필드의 남은 날/시간, 전투(축제/훈련) 중간 상태와 상대 NPC
public class EnvManager : MonoBehaviour
{
	const int ROOM_ZONE = 2;
	const int COMMON_TUTORIAL_FLAG = 20;			// FlagCheck 번호 = 20 + CommonTutorialdlgSet 번호
	const string FLAG_KEY = "EnvFlag";

	// 서버가 준 딸의 위치 (필드)
	public Vector3 servPos;

	// 전투
	public bool bBattleState;				// 전투 중
	public bool bMiddleStart;				// 접속 중 끊긴 전투를 다시 시작
	public byte byMiddleStartBattleType;
	public byte byAbnormalEnd;				// 다시 시작한 축제 라운드
	public int curMonsterID;				// 상대 엔티티(소켓 ID)
	public string curMonster = string.Empty;	// 상대 이름
	public bool bForeceReturnHome;			// 다음 갱신에 집으로 돌아간다

	// 필드(무사 수행): 남은 날, 남은 시간과 그 스케줄의 전체 시간 (시간 단위: 텐트는 하루보다 많이 남았을 때, NGFieldMenu)
	public int RemainDate;
	public float _curRemainTime;
	const float HOUR_PER_SECOND = 1f / 60f;	// 실제 1초에 흐르는 필드 시간
	const int FIELD_DAYS = 10;				// 필드 스케줄 하나의 날 (달력 한 칸, 서버도 스케줄마다 열흘)
	public float MxaTime = FIELD_DAYS * 24f;
	const string FIELD_KEY = "FieldRemainTime";	// 기기에 남긴 남은 시간: 필드 안에서 다시 켜도 그 날들이 이어진다

	// 방
	public byte byRoomPictureValue;

	int nFlag;

	public EnviromentManager.ENVData envState
	{
		get
		{
			int hour = System.DateTime.Now.Hour;
			return (hour >= 6 && hour < 18) ? EnviromentManager.ENVData.MORNING : EnviromentManager.ENVData.NIGHT;
		}
	}

	void Awake()
	{
		nFlag = PlayerPrefs.GetInt(FLAG_KEY, 0);
		SetFieldTime(PlayerPrefs.GetFloat(FIELD_KEY, 0f));
	}

	void Update()
	{
		if (Managers.Procedure == null || Managers.Procedure.CurrentStateType == null)
			return;

		if (bForeceReturnHome && !bBattleState)
		{
			bForeceReturnHome = false;
			if (Managers.Procedure.sCurZoneID != ROOM_ZONE)
				Managers.FamilyData.ReturnHome();
		}

		if (Managers.Procedure.CurrentStateType == typeof(GameField) && _curRemainTime > 0f)
		{
			int nHour = (int)_curRemainTime;
			SetFieldTime(Mathf.Max(0f, _curRemainTime - Time.deltaTime * HOUR_PER_SECOND));
			if ((int)_curRemainTime != nHour)	// 한 시간마다 기기에 남긴다
				PlayerPrefs.SetFloat(FIELD_KEY, _curRemainTime);
		}
	}

	// 필드 스케줄이 시작된다: 그 날들이 모두 남는다
	public void StartFieldDays()
	{
		SetFieldTime(MxaTime);
		PlayerPrefs.SetFloat(FIELD_KEY, MxaTime);
	}

	void SetFieldTime(float fTime)
	{
		_curRemainTime = fTime;
		RemainDate = Mathf.CeilToInt(fTime / 24f);
	}

	#region Room
	// 방을 비운다: 슬롯을 다시 찾고 올려 둔 가구를 모두 내린다 (다른 방의 가구를 올리기 전)
	public void SettingRoomObject()
	{
		EnvHouseCommon.InitHouseSlots();
		EnvHouseCommon.UnEquipAll();
	}

	// 방이 불렸을 때: 앞의 nCount 개 슬롯에 가구가 없으면 기본 가구를 놓는다
	public void SettingRoomObject(int nCount)
	{
		EnvHouseCommon.InitHouseSlots();
		for (int i = 0; i < nCount && i < EnvHouseCommon.EquipHouseItems.Length; i++)
		{
			if (EnvHouseCommon.EquipHouseItems[i] == null)
				EnvHouseCommon.EquipSlotItem((EnvHouseCommon.HouseSlot)i, EnvHouseCommon.GetDefaultItem(EnvHouseCommon.ConvertIconSlot(i)), true);
		}
	}

	// 내 방: 장착한 가구와 내장재를 방에 놓는다
	public void SetRoomObject()
	{
		if (Managers.FriendRoomData.bIsFrienRoom)
			return;

		EnvHouseCommon.InitHouseSlots();
		foreach (KeyValuePair<short, EquipItem> slotdata in EntityMgr.Instance.playerInventory.EquipItemList)
		{
			EquipItem item = slotdata.Value;
			if (!EnvHouseCommon.IsFurnitureItem(item.dwItemID) && !EnvHouseCommon.IsInteriorMaterialItem(item.dwItemID))
				continue;

			if (item.dwExp > 0)
				EnvHouseCommon.EquipSlotItem((UIIconType)slotdata.Key, item.dwExp, item.byValue, item.byLevel, item.dwPosEnchant, item.dwWallColor);
			else if (slotdata.Key == (short)UIIconType.WallSlot)
				EnvHouseCommon.EquipSlotItem((UIIconType)slotdata.Key, item.dwItemID, item.byValue, item.byLevel, item.dwPosEnchant, item.dwWallColor);
			else
				EnvHouseCommon.EquipSlotItem((UIIconType)slotdata.Key, item.dwItemID);
		}
	}

	// 가문 등급으로 열리는 가구 슬롯만 보인다 (슬롯 i 는 등급 > (i-3)/2 올림)
	public void ActiveRoomObject(int nRank)
	{
		EnvHouseCommon.InitHouseSlots();
		for (int i = 0; i < EnvHouseCommon.EquipHouseSlots.Length; i++)
		{
			GameObject slot = EnvHouseCommon.EquipHouseSlots[i];
			if (slot != null)
				slot.SetActive(nRank > Mathf.CeilToInt((i - 3) * 0.5f));
		}
	}
	#endregion

	#region Menu guide
	// 메뉴 안내를 아직 보지 않았다
	public bool FlagCheck(int nIndex)
	{
		return (nFlag & (1 << nIndex)) == 0;
	}

	// 메뉴(0: 앨범, 1: 펫)를 처음 열 때 한 번 안내 대화를 연다
	public bool CommonTutorialdlgSet(int nIndex)
	{
		int nFlagIndex = COMMON_TUTORIAL_FLAG + nIndex;
		if (!FlagCheck(nFlagIndex))
			return false;

		nFlag |= 1 << nFlagIndex;
		PlayerPrefs.SetInt(FLAG_KEY, nFlag);
		PlayerPrefs.Save();

		Managers.FamilyData.bCommonTutorial = true;
		Managers.uiDialog.SetDialogEndFunc(() => Managers.FamilyData.bCommonTutorial = false);
		Managers.uiDialog.SetDialog("CommonTutorial_" + nIndex, DialogExcuteType.AddExcute);
		return true;
	}
	#endregion

	#region Battle
	public void ChangeBattleScene(byte byBattleType, int dwNpcID, short sZoneID)
	{
		EntityMgr.Instance.BattleType = byBattleType;
		SetMonster(dwNpcID);
		bBattleState = true;
		GameField.bGameBattleSceneChange = true;
		Managers.Procedure.ZoneChange(sZoneID, 0);
	}

	public void ParserScheduleBattleTrainingStart(revPck_BattleTrainingStart pck)
	{
		if (pck.byResult != 1)
		{
			EventMgr.AllClearUI();
			return;
		}
		SetMonster(pck.dwNPCID);
		bBattleState = true;
	}

	public void parseBattleTrainingState(revPck_BattleTrainingState pck)
	{
		bBattleState = pck.byBattleState == 1;
	}

	// NPC 와의 첫 대화: 성공하면 NPC 의 첫 대사를 넣고 대화를 잇는다
	public void parseFirstTalk(revPck_First_Talk pck)
	{
		if (pck.byResult == 1)
			Managers.uiDialog.InsertSpeech(EntityMgr.Instance.GetTableID(pck.dwNPCID), "firsttalk");
		Managers.uiDialog.NextData();
	}

	void SetMonster(int dwNpcID)
	{
		curMonsterID = dwNpcID;
		Entity monster = EntityMgr.Instance.FindSocketID(dwNpcID);
		curMonster = monster != null ? monster.m_strName : string.Empty;
	}
	#endregion
}
