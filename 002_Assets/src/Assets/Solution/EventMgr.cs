using System.Collections.Generic;
using UnityEngine;

// 이벤트 대기열과 실행 (NPC 이벤트 대화 -> 선택 -> 결과), 퀘스트 관리자를 가진다
public class EventMgr : MonoBehaviour
{
	public static bool bIsSchedule;					// 스케줄 진행 중: 이벤트는 끝난 뒤로 미룬다
	public static OnEndCallback AfterEventFlush;	// 대기 이벤트를 모두 마치면 한 번 부른다

	public EventExcuter m_Excuter = new EventExcuter();
	public Queue<EventInfo> m_EventReadyQueue = new Queue<EventInfo>();
	public List<EventInfo> AfterSchedulEventDialogList = new List<EventInfo>();
	public QuestManager m_QusetMgr = new QuestManager();
	public revPck_EventChoice m_TempEventChoice;	// 실행 중인 이벤트 없이 받은 선택 결과

	void Update()
	{
		if (Managers.uiDialog == null || !UIManager.Inst.bUIResourceLoaded)	// UI 를 다 읽은 뒤부터
			return;

		m_QusetMgr.Update();

		if (m_Excuter.m_ExcuteEvent != null || Managers.uiDialog.active || bIsSchedule)
			return;

		if (m_EventReadyQueue.Count > 0)
		{
			m_Excuter.Excute(m_EventReadyQueue.Dequeue());
		}
		else if (AfterEventFlush != null)
		{
			OnEndCallback func = AfterEventFlush;
			AfterEventFlush = null;
			func();
		}
	}

	public bool IsEventMode()
	{
		return m_Excuter.m_ExcuteEvent != null;
	}

	public void AddNewEvent(int dwEventID, EventInfo info)
	{
		if (bIsSchedule)
			AfterSchedulEventDialogList.Add(info);
		else
			m_EventReadyQueue.Enqueue(info);
	}

	// 선택지를 서버에 보낸다. 앞 선택의 결과를 기다리는 중이면 false
	public bool EventChoice(int nChoice)
	{
		ExcuteEvent ev = m_Excuter.m_ExcuteEvent;
		if (ev == null || ev.m_EventInfo == null)
			return true;
		if (m_Excuter.dwEventStateFlag == EventExcuter.STATE_WAIT_CHOICE)
			return false;

		m_Excuter.dwEventStateFlag = EventExcuter.STATE_WAIT_CHOICE;
		if (ev.IsBattleTraining())
			EventScript.SendBattleTranningPacket(ev.m_EventInfo.dwEventIndex, ev.m_EventInfo.byEventNPCType, nChoice);
		else
			EventScript.SendChoicePacket(ev.m_EventInfo.dwEventIndex, ev.m_EventInfo.dwNPCID, nChoice);
		return true;
	}

	public void ParserEventStart(revPck_EventStart pck)
	{
		EventInfo info = new EventInfo();
		info.dwEventIndex = pck.dwEventIndex;
		info.dwNPCID = pck.dwNPCID;
		info.byEventNPCType = pck.byEventNPCType;
		AddNewEvent(info.dwEventIndex, info);
	}

	// 첫 접속 이벤트: 바로 대기열에 넣는다
	public void ParserEventFirstLogin(revPck_EventFirstLogin pck)
	{
		EventInfo info = new EventInfo();
		info.dwEventIndex = pck.dwEventIndex;
		info.dwNPCID = pck.dwNPCID;
		m_EventReadyQueue.Enqueue(info);
	}

	public void ParserEventChoice(revPck_EventChoice pck)
	{
		if (m_Excuter.m_ExcuteEvent != null)
		{
			m_Excuter.m_ExcuteEvent.m_EventChoicePck = pck;
			m_Excuter.dwEventStateFlag = EventExcuter.STATE_DIALOG;
		}
		else
			m_TempEventChoice = pck;
	}

	// 전투 훈련 메뉴 결과: 실패면 이벤트를 끝낸다 (전투는 BattleTrainingStart 가 시작한다)
	public void ParserBattleTranningMenu(revPck_BattleTrainingMenu pck)
	{
		if (m_Excuter.m_ExcuteEvent == null)
			return;
		m_Excuter.dwEventStateFlag = EventExcuter.STATE_DIALOG;
		if (pck.byResult != 0)
		{
			Managers.uiDialog.active = false;
			m_Excuter.End();
		}
	}

	public void ClearAll()
	{
		m_Excuter.Clear();
		m_EventReadyQueue.Clear();
		AfterSchedulEventDialogList.Clear();
		m_TempEventChoice = null;
		bIsSchedule = false;
		AfterEventFlush = null;
	}

	public static void AllClearUI()
	{
		Managers.uiDialog.active = false;
		Managers.uiDialog.SetDialogEndFunc(null);
		if (UIManager.Inst.ngReward != null)
			UIManager.Inst.ngReward.gameObject.SetActive(false);
	}

	// 스케줄이 끝났으니 미뤄둔 이벤트를 대기열로 옮긴다
	public static void ExcuteAfterScheduleNoticeDialog()
	{
		EventMgr mgr = Managers.eventMgr;
		bIsSchedule = false;
		foreach (EventInfo info in mgr.AfterSchedulEventDialogList)
			mgr.m_EventReadyQueue.Enqueue(info);
		mgr.AfterSchedulEventDialogList.Clear();
	}
}
