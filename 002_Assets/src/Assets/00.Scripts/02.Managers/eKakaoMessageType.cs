// 카카오 메시지 종류 (CallSendMessage 의 nType)
public enum eKakaoMessageType
{
	KMT_INVITE_DOJO = 1,	// 조르기 (루비)
	KMT_REQUEST_DOJO = 2,	// 조르기 (티아라)
	KMT_INVITE_GVG = 10,	// guild war: no call of this game sends them (3 is a tiara gift, 4 an item gift)
	KMT_REQUEST_GVG = 11,
	KMT_HELP_EVENT = 7,		// 펫 도움 요청
	KMT_SHARE_EVENT = 8,	// 자랑하기
}
