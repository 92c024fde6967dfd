using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSchedule : MonoBehaviour
{
	public enum State
	{
		Start,
		Load,
		CharLoad,
		None
	}

	private const float SKIP_DAY_TIME = 0.3f; // 스킵 기간동안 UI보여주는 시간
	private const float SKIP_RESULT_TIME = 3.0f;	//연습시
	private const float SKIP_RESULT_TIME_RUBY = 5.0f;   //루비 연습시

	private GameSchedule.State state;

	private int nRealDayCount;
	private int nDayIndex;
	private int nFriendSuccessCount;

	private EntityNpc entityNpc;

	private bool bLoadScheduleNPC = false;

	public Schedule activeSchedule = null;

	public bool ReturnHome = false;
	public bool bNextSchedule = false;
	public bool bNextScheduleStart = false;

	public static bool s_bRubySchedule = false;

	private bool bSkipDays = false;
	private int nDay = 0;
	private float fAddTime = 0;
	private float fTimer = 0;

	private float fSkipTimer = 0;

	private bool bEndSchedule = false;

	private bool bRequestCharLoad = false;

	private bool bFriendHelp = false;

	private float fDelay = 0;

	public static List<EventDialogInfo> afterSchedulEventDialogList = new List<EventDialogInfo>();
	private bool bPlushEventDialog = false;

	private void Start()
	{
		state = GameSchedule.State.Load;
	}

	public void Rerect()
	{
	}

	private void OnGUI()
	{
		switch (state)
		{
			case GameSchedule.State.Start:

				break;
			case GameSchedule.State.Load:
				if (!AssetBundleManager.Instance.IsLoadingLevel)
				{
					GameObject gameObject = GameObject.Find(AssetBundleManager.Instance.curScene);
					if (gameObject != null)
					{
						Managers.ShaderSetting<MeshRenderer>(gameObject);
					}

					EntityMgr.Instance.petContainer.ClearAllPetObjs();

					state = GameSchedule.State.CharLoad;
				}
				break;
			case GameSchedule.State.CharLoad:
				{
					EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
					if (entityMySelf == null || !entityMySelf.IsShapeLoad)
						return;

					LoadScheduleNPC();

					if (bLoadScheduleNPC)
					{
						if (entityNpc == null || entityNpc.entityGO == null)
							return;

						if (entityNpc.entityGO.animation == null || !entityNpc.entityGO.animation.isPlaying)
							return;
					}

					if (NGBuff.HaveConcentrationBuff() || IsFriendHelp())
						Time.timeScale = 1.2f;

					entityMySelf.UserIn();
					entityMySelf.gen.character.transform.localScale = new Vector3(1f, 1f, 1f);

					if (entityMySelf.entityGO != null)
					{
						EntityMgr.Instance.SetEntityHeight(entityMySelf.entityGO, CharacterScale.MaxHeight, entityMySelf.eScaleState, entityMySelf.nBreastType);
					}

					if (Managers.eventMgr.m_Excuter.OnReturnScene != null)
					{
						Managers.eventMgr.m_Excuter.OnReturnScene();
						Managers.eventMgr.m_Excuter.OnReturnScene = null;
						Managers.Audio.IsAudioReady = true;
					}
					else
						InitSchedule();

					EntityMgr.Instance.petContainer.ClearAllPetObjs();

					Managers.uiDialog.dialogPause = false;
					if (Managers.uiDialog.dialog.Count > 0)
						Managers.uiDialog.StartDialog();

					if (UIManager.Inst.ngRoomMenu != null)
						UIManager.Inst.ngRoomMenu.gameObject.SetActive(false);
					if (UIManager.Inst.ngBattle != null)
						UIManager.Inst.ngBattle.gameObject.SetActive(false);

					UIManager.Inst.ngEventFade.SceneInfoEnd();

					state = GameSchedule.State.None;
				}
				break;
		}
	}

	private void Update()
	{
		if (activeSchedule != null)
			activeSchedule.Update();

		if (bSkipDays)
		{
			fTimer -= Time.deltaTime;

			if (nDay > 0 && fTimer < nDay * SKIP_DAY_TIME)
			{
				funcNextDate(0);
				funcDailyAccrue(0);
				nDay--;
			}
			else if (fTimer <= 0)
			{
				fAddTime = 0;
				bSkipDays = false;
				Managers.uiDialog.NextData();

				if (UIManager.Inst.ngStatus != null)
					UIManager.Inst.ngStatus.SetFastUpdateStat(false);

				if (IsScheduleNotice())
				{
					if (UIManager.Inst.ngScheduleNotice != null)
						UIManager.Inst.ngScheduleNotice.EndNotice();
				}

				if (UIManager.Inst.ngScheduleFriend != null)
					UIManager.Inst.ngScheduleFriend.SetActive(false);
			}
		}

		if (bEndSchedule)
		{
			fSkipTimer -= Time.deltaTime;

			if (fSkipTimer < 0)
			{
				funcScheduleResult(0);
				bEndSchedule = false;
			}
		}
	}

	private void CheckNextSchedule()
	{
		if (Managers.FamilyData.dwSchedule1 == 0 && Managers.FamilyData.dwSchedule2 != 0)
		{
			if (Managers.FamilyData.dwSchedule2 < 40000 && Managers.FamilyData.dwSchedule2 / 30000 == 1)
				GoMainRoom();
		}
		else if (Managers.FamilyData.dwSchedule2 == 0 && Managers.FamilyData.dwSchedule3 != 0 && Managers.FamilyData.dwSchedule3 < 40000 && Managers.FamilyData.dwSchedule3 / 30000 == 1)
			GoMainRoom();
	}

	public void GoMainRoom()
	{
		DisposeNPC();

		EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
		if (entityMySelf != null)
		{
			entityMySelf.bEntityReload = false;
		}

		if (Managers.Procedure.sCurZoneID >= 10000)
		{
			// 트레이닝 종료 패킷
			sendPck_BattleTrainingEnd end = new sendPck_BattleTrainingEnd();
			end.byType = 1;
			Managers.Packet.sendScheduleBattleTrainingEnd(end);

			Managers.FamilyData.ForceReturnHome();
		}
		else
		{
			Managers.Procedure.ZoneChange(2, 0);
		}

		bNextScheduleStart = false;
	}

	private void sendPckSpeedUp()
	{
		if (Managers.Packet == null)
		{
			Managers.DebugLogError("Packet Error.(Managers)");
			return;
		}

		sendPck_ScheduleSpeedUp pck = new sendPck_ScheduleSpeedUp();
		Managers.Packet.sendScheduleSpeedUp(pck);
	}

	public void parserScheduleSpeedUp(revPck_ScheduleSpeedUp data)
	{
		if (data.byResult == 0)
			return;


	}

	public void parserScheduleResultMiniGame(revPck_ScheduleResultMiniGame data)
	{
		Managers.FamilyData.gold += (int)data.wMoney;
		Managers.FamilyData.child.monthData.AddGold(data.wMoney);
		Managers.FamilyData.familyPoint += (int)data.wFamilyPoint;

		UIManager.Inst.ngScheduleResult.SetMiniGameSuccessCount(data);
	}

	public static void funcScheduleEnd()
	{
		Managers.FamilyData.ScheduleEndCheck();

		Component com = Managers.Procedure.CurrentComponent;
		if (com != null)
		{
			switch (Managers.Procedure.CurrentState.name)
			{
				case "GameSchedule":
					{
						if (Managers.FamilyData.dwSchedule1 != 0
							|| Managers.FamilyData.dwSchedule2 != 0
							|| Managers.FamilyData.dwSchedule3 != 0)
						{
							EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
							if (entityMySelf != null)
								entityMySelf.bEntityReload = true;

							((GameSchedule)com).CheckNextSchedule();
							((GameSchedule)com).bNextScheduleStart = true;
						}
						else
							((GameSchedule)com).GoMainRoom();
					}
					break;
			}
		}
		
		if (Managers.Procedure.CurrentStateType != typeof(GameBattle))
		{
			if (Managers.FamilyData.IsNextSchedule())
				Managers.FamilyData.DoNextSchedule();
		}
	}

	public void funcScheduleResult(int id)
	{
		if (activeSchedule != null)
			activeSchedule.ScheduleEventMode();

		if (id == 0)
		{
			Time.timeScale = 1;
			EventMgr.bIsSchedule = false;
			bEndSchedule = false;
			UIManager.Inst.ngScheduleResult.gameObject.SetActive(false);
			UIManager.Inst.ngScheduleMiniGame.gameObject.SetActive(false);	// 결과를 닫으면 미니 게임도 닫힌다
			EndSchedule();
		}
		else
		{
			bEndSchedule = true;
			if (s_bRubySchedule)
				fSkipTimer = SKIP_RESULT_TIME_RUBY;
			else
				fSkipTimer = SKIP_RESULT_TIME;

			UIManager.Inst.ngScheduleMiniGame.sendPckMiniGameResult();
			UIManager.Inst.ngScheduleResult.gameObject.SetActive(true);
			UIManager.Inst.ngScheduleResult.Init();
		}		
	}

	private void EndSchedule()
	{
		if (activeSchedule != null)
		{
			activeSchedule.ActiveEntity(true);
			activeSchedule.DestroyScheduleObj();
		}

		bSkipDays = false;

		DisposeNPC();

		PlushEvent();
	}

	public void InitNextSchedule()
	{
		if (NGBuff.HaveConcentrationBuff() || IsFriendHelp())
			Time.timeScale = 1.2f;

		DisposeNPC();

		entityNpc = null;
		bLoadScheduleNPC = false;
		bPlushEventDialog = false;

		state = GameSchedule.State.Load;
	}

	// 도우미 친구일지 아닌지 체크(도우미의 경우 배율 적용)
	private bool IsFriendHelp()
	{
		foreach (FriendData fd in Managers.FriendsData.dicAppFriendData.Values)
		{
			if (fd != null)
			{
				if (fd.bAssistor)
					return true;

				if (fd.szUserID.ToLower() == Managers.FriendsData.curHelpFriendId.ToLower())
					return true;
			}
		}
		return false;
	}

	private void PlushEvent()
	{
		Managers.uiDialog.active = false;
		Managers.uiDialog.SetDialogEndFunc(null);

		DeActiveFriend();

		if (afterSchedulEventDialogList.Count == 0 && Managers.eventMgr.m_EventReadyQueue.Count == 0)
		{
			funcScheduleEnd();
			return;
		}

		if (!bPlushEventDialog)
		{
			bPlushEventDialog = true;
			afterSchedulEventDialogList.Sort(new EventComparer());

			for (int i = 0; i < afterSchedulEventDialogList.Count; i++)
			{
				if (Managers.FamilyData.child.age >= 18 && afterSchedulEventDialogList[i].dwEventID != 6)
					continue;

				EventDialogInfo info = afterSchedulEventDialogList[i];

				EventInfo news = new EventInfo();
				news.dwEventIndex = info.dwEventID;
				news.dwNPCID = info.dwNpcID;
				news.byEventNPCType = 1;

				Managers.eventMgr.AddNewEvent(info.dwEventID, news);
			}

			EventMgr.AfterEventFlush = funcScheduleEnd;

			afterSchedulEventDialogList.Clear();
		}
	}

	public class EventComparer : IComparer<EventDialogInfo>
	{
		public int Compare(EventDialogInfo info1, EventDialogInfo info2)
		{
			if (info1.priority > info2.priority)
				return 1;
			else if (info1.priority == info2.priority)
				return 0;
			else
				return -1;
		}
	}

	private void LoadScheduleNPC()
	{
		if (bLoadScheduleNPC == false)
		{
			foreach (GameTableStruct.NPC_POS_TABLE posTable in Managers.table.m_tbl_NpcPos.Values)
			{
				if (AssetBundleManager.Instance.curScene.ToLower().Contains(posTable.szScene.ToLower()))
				{
					GameTableStruct.NPCMOB_TABLE npcTable;
					if (Managers.table.m_tbl_NpcMob.TryGetValue(posTable.wNPCID, out npcTable))
					{
						DisposeNPC();

						entityNpc = new EntityNpc(0, posTable.wID, 0);
						entityNpc.EntityNpcBuild(npcTable.szName, npcTable.szModelName, new Vector3(posTable.fX, posTable.fY, posTable.fZ),
							new Vector3(0.0f, posTable.wDirection, 0.0f), posTable.fScale);

						bLoadScheduleNPC = true;
						break;
					}
				}
			}		
		}
	}

	private void DisposeNPC()
	{
		if (entityNpc != null)
		{
			if (entityNpc.entityGO)
				entityNpc.Dispose();
		}
	}

	public void SetFriendHelp(int dayCount, int realDayCount)
	{
		this.nRealDayCount = realDayCount;
		this.nFriendSuccessCount = Mathf.Abs(dayCount - realDayCount);
	}

	private void InitSchedule()
	{
		if (Managers.scheduleDialog.scheduleType == ScheduleType.Arbeit)
			activeSchedule = new ScheduleAlba();
		else
			activeSchedule = new ScheduleEdu();

		activeSchedule.InitSchedule(entityNpc);
	}

	public void funcNextDate(int id)
	{
		if ((nDayIndex != 0 && nDayIndex < nRealDayCount)
			|| (bSkipDays == true || Managers.scheduleDialog.nTableIdx == 60001))
		{
			Managers.FamilyData.child.AddDate();
		}

		nDayIndex++;
	}

	public void funcDailyAccrue(int id)
	{
		UIManager.Inst.ngBuff.UpdateScheduleStatesLove();
		UIManager.Inst.ngStatus.DailyAccrue();
	}

	public void funcDietCost()
	{
		Managers.FamilyData.gold += Managers.scheduleDialog.nDietCost;
	}

	public void parserUpdateAblity(revPck_UpdateAbility pck)
	{
		switch (pck.byType)
		{
			case 0: break;
			case 1: AddMonthlyStat(pck); break;
			case 2: break;
			case 3: break;
			case 4: break;
			case 5: break;
			case 6: break;
			case 7: break;
			case 8: break;
			case 9: break;
			case 10: break;
		}
	}

	private void AddMonthlyStat(revPck_UpdateAbility pck)
	{
		if (pck.byCount > 0)
		{
			List<MonthlyStat> mosList = new List<MonthlyStat>();
			for (int i = 0; i < pck.UpdateAbilityList.Count; i++)
				mosList.Add(new MonthlyStat(pck.UpdateAbilityList[i].byAbilityIndex, pck.UpdateAbilityList[i].sValue));

			if (!Managers.FamilyData.child.monthlyStatContainer.ContainsKey(MonthlyStatType.Blood))
				Managers.FamilyData.child.monthlyStatContainer.Add(MonthlyStatType.Blood, mosList);
			else
				Managers.FamilyData.child.monthlyStatContainer[MonthlyStatType.Blood] = mosList;
		}
	}

	private bool IsFriendSuccess()
	{
		if (nFriendSuccessCount > 0)
			return true;

		return false;
	}

	private bool IsScheduleNotice()
	{
		if (Managers.scheduleDialog.nTableIdx > 60000)
			return true;

		return false;
	}

	public void funcStart()
	{
		EventMgr.bIsSchedule = true;

		if (activeSchedule != null)
			activeSchedule.ScheduleStart();

		if (IsFriendSuccess())
		{
			if (UIManager.Inst.ngScheduleFriend != null)
			{
				UIManager.Inst.ngScheduleFriend.SetFriendData();
				UIManager.Inst.ngScheduleFriend.SetActive(true);
			}
		}

		nDayIndex = 0;
	}

	public void funcEnd()
	{
		if (activeSchedule != null)
		{
			if (bSkipDays)
				activeSchedule.ScheduleEnd();
			else
				activeSchedule.ScheduleEventMode();
		}
	}

	public void DeActiveFriend()
	{
		if (UIManager.Inst.ngScheduleFriend != null)
		{
			UIManager.Inst.ngScheduleFriend.SetActive(false);
		}
	}

	public void funcSunday()
	{
		if (activeSchedule != null)
			activeSchedule.ScheduleSunday();
	}

	public void funcNextDay()
	{
		if (Managers.scheduleDialog.nTableIdx == 60001)
		{
			if (activeSchedule != null)
				activeSchedule.ScheduleNextDay();

			funcNextDate(0);
		}
		else if (nDayIndex != 0)
		{
			if (activeSchedule != null)
				activeSchedule.ScheduleNextDay();
		}
	}

	public void funcSuccess()
	{
		if (activeSchedule != null)
			activeSchedule.ScheduleSuccess();

		if (nDayIndex >= nRealDayCount)
		{
			bFriendHelp = true;
			if (UIManager.Inst.ngScheduleFriend != null)
				UIManager.Inst.ngScheduleFriend.StartFX();
		}
	}

	public void funcFail()
	{
		if (activeSchedule != null)
			activeSchedule.ScheduleFail();
	}

	public void funcEdu()
	{
		
	}

	public void AddScheduleDays(int days)
	{
		bSkipDays = true;
		nDay = days;
		fAddTime = days * SKIP_DAY_TIME;
		fTimer = fAddTime;

		if (UIManager.Inst.ngStatus != null)
			UIManager.Inst.ngStatus.SetFastUpdateStat(true);

		if (Managers.scheduleDialog.nTableIdx < 60000)
		{
			if(activeSchedule != null)
				activeSchedule.ScheduleSkipDay();
		}

		if (IsScheduleNotice())
		{
			if (UIManager.Inst.ngScheduleNotice != null)
				UIManager.Inst.ngScheduleNotice.SetNotice(Managers.scheduleDialog.nTableIdx);
		}

		if (IsFriendSuccess())
		{
			if (UIManager.Inst.ngScheduleFriend != null)
			{
				UIManager.Inst.ngScheduleFriend.SetFriendData();
				UIManager.Inst.ngScheduleFriend.SetActive(true);
			}
		}
	}
}
