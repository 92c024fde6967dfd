// 캐릭터 서버 패킷 ID (PacketHandler 의 literal 1 과 같다)
public enum CG : byte
{
	CHARACTER = 0x01,
}
