// 도움을 주고받은 계정과 도움 종류 세 칸 (패킷 makeClass 가 필드 순서대로 읽는다)
public class HelpAC
{
	public byte byAccountLen;
	public string strSenderAccount;
	public byte byType1;
	public byte byType2;
	public byte byType3;
}
