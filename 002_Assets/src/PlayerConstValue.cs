// 설정 파일(ConfigMgr) 의 키 (AssetBundleLoader.ResourceLoading 이 기록하는 이름)
public static class PlayerConstValue
{
	public const string STR_PPMRESOURCEVER = "PMMResourceVer";
	public const string STR_RESOURCE_CLEAN = "RESOURCE_CLEAN";
}
