// 메인 퀘스트에 보일 스케줄 이름과 능력치 변화 문자열
public class MainQuestSheduleInfo
{
	public string szName = string.Empty;
	public string szStat = string.Empty;
}
