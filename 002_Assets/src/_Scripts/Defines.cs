public static class Defines
{
	// 전투 직업 (PMO_ENDING_TABLE 의 직업 종류)
	public enum eWorkClassType
	{
		Knight = 1,
		Wizard,
		Bishop,
		Priest,
	}
}
