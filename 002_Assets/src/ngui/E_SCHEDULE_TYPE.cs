// SCHEDULE_TABLE.bytype
public enum E_SCHEDULE_TYPE : byte
{
	/// <summary>
	/// Part-time work schedules; other bytype values are not named here.
	/// </summary>
	ALBA = 1,
	TRAIN = 2,
}
