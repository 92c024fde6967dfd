namespace PMO
{
	public static class Place
	{
		// 필드 깊이 (1 ~ 4, FamilyData.byMaxArea 와 비교)
		public enum Field : byte
		{
			FIELD_NORMAL = 1,
			FIELD_DEEP,
			FIELD_VERY_DEEP,
			FIELD_DEEPEST,
		}
	}
}
