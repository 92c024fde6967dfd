/*
 * Holds child-related enums inside a static class in namespace PMO.
 */
namespace PMO
{
	public static class Child
	{
		// 혈액형별 기질 (ChildData.blood 1 ~ 4)
		public enum PersonalitiesList
		{
			Sanguine = 1,
			Choleric,
			Phlegmatic,
			Melancholic,
		}
	}
}
