// 펫 먹이를 도와준 친구 (패킷 makeClass 가 필드 순서대로 읽는다)
public class PetHelp
{
	public byte bySlot;
	public byte byAccountLen;
	public string szAccount;
}
