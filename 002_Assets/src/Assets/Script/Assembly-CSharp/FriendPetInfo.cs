// 친구 집의 펫 한 마리 (패킷 makeClass 가 필드 순서대로 읽는다): 슬롯, 펫 아이템, 방 위치(dwPosEnchant 와 같은 인코딩)
public class FriendPetInfo
{
	public byte bySlot;
	public int dwItemID;
	public int dwPos;
}
