// revPck_MsgBroadcasting.byType (그 밖의 값은 편지 도착)
public enum eNOTICE_TYPE : byte
{
	REGIST_BF = 10,		// FriendsData.revAddDelBF: 10 = named best friend
	REMOVE_BF,
	NOTICE_CRAFT,
	NOTICE_ENDING,
}
