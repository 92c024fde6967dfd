// SaveEndingCard 가 가져오는 네임스페이스 (PacketHandler 안의 PROTOCOL 은 PacketHandler.PROTOCOL 패킷 ID)
namespace PROTOCOL.GAME { }
