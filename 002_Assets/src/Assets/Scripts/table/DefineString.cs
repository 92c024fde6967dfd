public static class DefineString
{
	// StringDefine 번호
	public enum COMMON_STRING
	{
		CS_DATEFORMAT = 100,	// "{0}월 {1}일"
	}
}
