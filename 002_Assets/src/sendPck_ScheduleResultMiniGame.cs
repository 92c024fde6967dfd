/// <summary>
/// Money and family points as shorts, then two box counts and an egg count.
/// </summary>
public class sendPck_ScheduleResultMiniGame
{
	public short wMoney;
	public short wFamilyPoint;
	public byte byBoxCount1;
	public byte byBoxCount2;
	public byte byEggItemCount;
}
