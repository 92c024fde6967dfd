// 펫 도움을 요청한 친구 계정 (패킷 makeClass 가 필드 순서대로 읽는다)
public class PetHelpRequest
{
	public byte byLen;
	public string szAccountID;
}
