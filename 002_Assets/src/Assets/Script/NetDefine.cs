// 서버와 같은 값: 능력치 번호, 스케줄 번호의 분류 (스케줄 번호 / 10000)
public static class NetDefine
{
	public enum AbilityTypes
	{
		Stress = AbilityType.Stress,
	}

	public enum SchCate
	{
		Alba = ScheduleType.Arbeit,
		School = ScheduleType.Edu,
		Edu = ScheduleType.Edu,
		Rest = ScheduleType.Rest,
	}
}
