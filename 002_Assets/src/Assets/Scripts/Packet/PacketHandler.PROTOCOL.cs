public partial class PacketHandler
{
	// PacketHandler 안의 PROTOCOL.X 는 이 패킷 ID (밖의 PROTOCOL 은 네임스페이스: Resources/scripts/PROTOCOL.GAME.cs)
	public enum PROTOCOL : byte
	{
		CHAT = 0x80,
		FAMILY,
		HOPE,
		PET,
		PURCHASE,
		RANK,
		REWARD,
	}
}
