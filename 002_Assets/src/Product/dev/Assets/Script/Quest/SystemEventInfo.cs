// 시스템 이벤트 목록 패킷 항목
public class SystemEventInfo
{
	public int dwIndex;
}
