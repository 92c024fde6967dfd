// 스케줄 종류 (서버로 보내는 값)
public enum ScheduleType : byte
{
	Arbeit = 1,
	Edu = 2,
	Rest = 3,
}
