// 가방 칸 늘리기 결과와 마지막 칸 번호
public class revPck_ItemAddMaxInvenSlot
{
	public byte byResult;
	public byte byMaxInvenSlot;
}
