// 가족 버프 두 칸
public class revPck_FBuffList
{
	/// <summary>
	/// Always exactly two slots, 0 and 1. The array length is fixed here.
	/// </summary>
	public FBuffData[] listFBuffData = new FBuffData[2];
}
