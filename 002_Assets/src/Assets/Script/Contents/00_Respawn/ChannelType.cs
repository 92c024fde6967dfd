// 접속할 서버 (PacketHandler.SESSION / GAME 소켓 번호)
public enum ChannelType
{
	SessionSvrChannel = PacketHandler.SESSION,
	CharacterSvrChannel = PacketHandler.GAME,
}
