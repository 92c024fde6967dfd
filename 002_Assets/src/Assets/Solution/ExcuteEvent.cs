// 실행 중인 이벤트의 정보와 선택 결과
public class ExcuteEvent
{
	public EventInfo m_EventInfo;
	public revPck_EventChoice m_EventChoicePck;

	public ExcuteEvent(EventInfo info)
	{
		m_EventInfo = info;
	}

	// 10000: 자동 스케줄 NPC 만남, 20000: 몬스터 만남 (전투 훈련 메뉴)
	public bool IsBattleTraining()
	{
		return m_EventInfo.dwEventIndex == 10000 || m_EventInfo.dwEventIndex == 20000;
	}
}
