public static class GlobalVars
{
	// 대사하는 사람 (0 = 딸)
	public enum eTALKER
	{
		PLAYER = 0,
	}
}
