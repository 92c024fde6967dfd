// FriendData.friendType 의 앱(카카오) 친구 값
public enum FriendType
{
	AppFriend = 1,
}
