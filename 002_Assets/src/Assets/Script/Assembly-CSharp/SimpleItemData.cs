// 친구 집의 장착 아이템 한 칸 (revPck_FriendVisit.equipItem). 패킷이 필드 순서대로 읽는다
public class SimpleItemData
{
	public int dwItemID;
	public int dwINFO;			// 가구 겉모습 아이템
	public byte byPattUse;
	public byte byValue;
	public int dwPattColor;
	public int dwWallColor;
	public byte byAbilIndex1;
	public int dwAblity1;
	public byte byAbilIndex2;
	public int dwAblity2;
	public byte byAbilIndex3;
	public int dwAblity3;
	public byte byAbilIndex4;
	public int dwAblity4;
}
