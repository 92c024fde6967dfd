// 소켓 종류 (PacketHandler.SESSION / GAME 소켓 번호)
public enum NetType
{
	Session = PacketHandler.SESSION,
	Game = PacketHandler.GAME,
}
