// 이벤트 정보 (패킷 항목 / 이벤트 실행 대기열)
public class EventInfo
{
	public int dwEventIndex;
	public int dwNPCID;
	/// <summary>
	/// A single byte, so type values range from 0 to 255.
	/// </summary>
	public byte byEventNPCType;
}
