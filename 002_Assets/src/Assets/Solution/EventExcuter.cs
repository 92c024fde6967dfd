// 실행 중인 이벤트 하나: 이벤트 대화("Event_<번호>")를 띄우고 끝나면 서버에 종료를 알린다
public class EventExcuter
{
	public const int STATE_NONE = 0;
	public const int STATE_DIALOG = 1;
	public const int STATE_WAIT_CHOICE = 2;

	public ExcuteEvent m_ExcuteEvent;
	public OnEndCallback OnReturnScene;		// 이벤트 전투 뒤 스케줄 씬으로 돌아왔을 때 부른다
	public int dwEventStateFlag;

	public void Excute(EventInfo info)
	{
		m_ExcuteEvent = new ExcuteEvent(info);
		dwEventStateFlag = STATE_DIALOG;

		EventScript.DialogStart();
		Managers.uiDialog.SetDialog(string.Format("Event_{0}", info.dwEventIndex));
		Managers.uiDialog.SetDialogEndFunc(End);
	}

	public void End()
	{
		if (m_ExcuteEvent == null)
			return;

		sendPck_EventEnd pck = new sendPck_EventEnd();
		pck.dwEventIndex = m_ExcuteEvent.m_EventInfo.dwEventIndex;
		pck.dwNPCID = m_ExcuteEvent.m_EventInfo.dwNPCID;
		Managers.Packet.sendEventEnd(pck);

		Clear();
	}

	public void Clear()
	{
		m_ExcuteEvent = null;
		dwEventStateFlag = STATE_NONE;
	}
}
