// PacketHandler 소켓 번호
public enum eDOMAIN_KIND
{
	SESSION = 0,
	ROOM = 1,
}
