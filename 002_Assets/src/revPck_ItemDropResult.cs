// 아이템 획득 결과 (필드/전투)
public class revPck_ItemDropResult
{
	public int nItem;
	public int nMoney;
	public byte byInvenState;
}
