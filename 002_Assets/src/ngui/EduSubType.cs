// 교육 종류 (스케줄 번호 / 100 % 100, AbilityType.scienceCount 순서)
public enum EduSubType
{
	/// <summary>
	/// Starts at 1: schedule 210 gives 210 / 100 % 100 = 2, Poem.
	/// </summary>
	Science = 1,
	Poem,
	Theology,
	Army,
	Fencing,
	Fighter,
	Magic,
	Manner,
	Picture,
	Dance,
}
