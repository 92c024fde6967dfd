// 다른 기사단 정보 요청 결과
public class revPck_KFFriendFeature
{
	public byte byAccountLen;
	public string strAccount;
	public byte byNameLen;
	public string strName;
}
