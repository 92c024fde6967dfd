// 아이템 이동 결과 (장착, 해제, 구입, 판매, 사용): 바뀐 두 칸의 지금 모습 (빈 칸은 아이템 번호 0)
public class revPck_ItemMove
{
	public byte fromType;
	/// <summary>
	/// Both items start as new objects, so neither is null even when its slot is empty.
	/// </summary>
	public EquipItem fromItem = new EquipItem();
	public byte toType;
	public EquipItem toItem = new EquipItem();
}
