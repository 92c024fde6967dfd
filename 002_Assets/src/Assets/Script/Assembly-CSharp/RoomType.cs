// FriendRoomData.StartFade 로 옮겨 갈 방 (0: 없음)
public enum RoomType
{
	None = 0,
	My = 1,
	Friend = 2,
	FriendInAlbum = 3,
}
