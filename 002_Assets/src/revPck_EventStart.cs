// NPC 이벤트 시작
public class revPck_EventStart
{
	public int dwEventIndex;
	public int dwNPCID;
	public byte byEventNPCType;
}
