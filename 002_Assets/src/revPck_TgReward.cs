// 축제 보상
public class revPck_TgReward
{
	public int dwItemID;
	public int dwMoney;
	/// <summary>
	/// Three ability and value pairs, each ability a byte and each value a short.
	/// </summary>
	public byte byAbility1;
	public short nValue1;
	public byte byAbility2;
	public short nValue2;
	public byte byAbility3;
	public short nValue3;
}
