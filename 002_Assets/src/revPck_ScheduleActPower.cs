// 행동력
public class revPck_ScheduleActPower
{
	/// <summary>
	/// Current and maximum acting power, plus the remaining seconds, all as shorts.
	/// </summary>
	public short wActingPower;
	public short wMaxActingPower;
	public short wRemainSec;
}
