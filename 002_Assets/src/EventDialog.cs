// 대사의 Event/.. , Battle/.. 함수: 실행 중인 이벤트의 서버 요청
public class EventDialog
{
	/// <summary>
	/// Null when no event is running, so both handlers ignore dialog commands outside an event.
	/// </summary>
	EventInfo CurrentEvent
	{
		get
		{
			if (Managers.eventMgr.m_Excuter.m_ExcuteEvent == null)
				return null;
			return Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo;
		}
	}

	// Event/Choice/n : 정해진 선택 (EventMgr.EventChoice), Event/Start, Event/Ready
	public void SetDialog(string talk)
	{
		string[] args = talk.Split('/');
		EventInfo info = CurrentEvent;
		if (info == null || args.Length < 2)
			return;
		switch (args[1])
		{
		case "Choice":
			// Expects a third part, e.g. "Event/Choice/2" passes 2 to EventMgr.EventChoice; the
			// returned bool is ignored.
			Managers.eventMgr.EventChoice(int.Parse(args[2]));
			break;
		case "Start":
			EventScript.SendEventStartPacket(info.dwEventIndex, info.dwNPCID);
			break;
		case "Ready":
			EventScript.SendBattleTrainingReady(info.dwEventIndex, info.dwNPCID);
			break;
		}
	}

	// Battle/n : 수련 메뉴 선택
	public void SetBattleDialog(string talk)
	{
		string[] args = talk.Split('/');
		EventInfo info = CurrentEvent;
		if (info == null || args.Length < 2)
			return;
		// The number follows the first slash, e.g. "Battle/3" sends choice 3 together with the
		// event's NPC type rather than its NPC ID.
		EventScript.SendBattleTranningPacket(info.dwEventIndex, info.byEventNPCType, int.Parse(args[1]));
	}
}
