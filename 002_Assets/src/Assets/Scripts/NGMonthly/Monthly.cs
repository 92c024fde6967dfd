/*
 * Lists the schedule kinds: two tied to E_SCHEDULE_TYPE values and two fixed at 3 and 4.
 */
namespace PMO
{
	public static class Monthly
	{
		// SCHEDULE_TABLE.bytype
		public enum MonthlyType
		{
			MONTHLY_TYPE_AFTERSCHOOL = (int)E_SCHEDULE_TYPE.ALBA,
			MONTHLY_TYPE_PRACTICE = (int)E_SCHEDULE_TYPE.TRAIN,
			MONTHLY_TYPE_REST = 3,
			MONTHLY_TYPE_FIELD = 4,
		}
	}
}
