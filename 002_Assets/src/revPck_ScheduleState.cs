// 질병/불량/연애 상태
public class revPck_ScheduleState
{
	/// <summary>
	/// Each state is a single byte, so its values run from 0 to 255.
	/// </summary>
	public byte bySickState;
	public byte byBadState;
	public byte byLoveState;
}
