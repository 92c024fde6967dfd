// 가진 아이템 한 칸 (인벤 / 장착 / 펫). 패킷(makeClass) 이 필드 순서대로 읽는다
public class EquipItem
{
	public short sSlot;
	public int dwItemID;
	public short sItemCount;
	public byte byItemState;
	public byte byLevel;			// 펫 레벨, 벽지 무늬
	public int dwExp;				// 펫 경험치, 가구 겉모습 아이템
	public int dwPosEnchant;		// 펫 강화, 무늬 색
	public byte byAbilIndex1;
	public short sAblity1;
	public byte byAbilIndex2;
	public short sAblity2;
	public byte byAbilIndex3;
	public short sAblity3;
	public byte byAbilIndex4;
	public short sAblity4;
	public byte byValue;			// 무늬 사용
	public int dwWallColor;
}
