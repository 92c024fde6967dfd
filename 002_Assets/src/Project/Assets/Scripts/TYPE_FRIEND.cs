// FriendData.friendType
public enum TYPE_FRIEND
{
	/// <summary>
	/// Values start at 1, so a default zero matches neither member.
	/// </summary>
	KAKAO = 1,
	GAME = 2,
}
