// 펫 먹이 한 칸 (패킷 makeClass 가 필드 순서대로 읽는다): 펫 슬롯, 다 먹는 시각(초), 얻을 경험치
public class PetFood
{
	public byte bySlot;
	public int dwTime;
	public int dwExp;
}
