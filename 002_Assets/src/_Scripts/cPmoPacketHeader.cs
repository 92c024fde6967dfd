// 캐릭터 육성 종료 패킷의 ID (엔딩/튜토리얼 스킵이 literal 로 보내는 0x60, 0x02 와 같다)
public static class cPmoPacketHeader
{
	public enum CmdHead : byte
	{
		Request = 0x60,
	}
}
