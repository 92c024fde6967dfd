// 월드 서버 패킷 ID: C2W 는 보내는 쪽, W2C 는 받는 쪽 (C2W_FRIEND 는 PacketHandler 가 literal 75 로도 쓴다)
public enum ePROTOCOL : byte
{
	C2W_ENDING = 0x1F,
	W2C_ENDING = 0x1E,
	C2W_FRIEND = 0x4B,
	W2C_FRIEND = 0x4C,
	C2W_SYSTEM = 0x72,
	C2W_BATTLE = 0xA8,
	C2W_FESTIVAL = 0xA9,
}
