// 아르바이트 종류 (스케줄 번호 / 100 % 100, AbilityType.houseworkCount 순서)
public enum AlbaSubType
{
	/// <summary>
	/// Starts at 1: schedule 1203 gives 1203 / 100 % 100 = 12, Tutor.
	/// </summary>
	Housework = 1,
	Nanny,
	Inn,
	Farm,
	Church,
	Cook,
	Woodcutter,
	Beauty,
	Plastering,
	Hunter,
	Grave,
	Tutor,
	Hof,
	Npub,
	Nclub,
}
