public static class GameTextID
{
	// StringDefine 번호
	public enum eGameText
	{
		FAMILY_RANK_TYPE_01 = 4100,	// + 가문 등급
	}
}
