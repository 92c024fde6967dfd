// 가문 버프 아이템 한 칸
public class FBuffData
{
	/// <summary>
	/// Read by makeClass in declaration order. listFBuffData always holds exactly two of these.
	/// </summary>
	public int dwItemID;
	public int dwRemainCount;
	public byte byOption1;
	public int nValue1;
	public byte byOption2;
	public int nValue2;
	public byte byOption3;
	public int nValue3;
	public byte byOption4;
	public int nValue4;
}
