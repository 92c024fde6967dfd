// 설정 파일(ConfigMgr) 의 키
public static class PlayerConstValue
{
	public const string STR_PPMRESOURCEVER = "PPMResourceVer";
	public const string STR_RESOURCE_CLEAN = "ResourceClean";
}
