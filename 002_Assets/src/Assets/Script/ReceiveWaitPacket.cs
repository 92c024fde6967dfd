// NGAlbum: 앨범 읽기 응답을 받은 뒤 할 일
public enum ReceiveWaitPacket
{
	OPEN_ALBUM,
	OPEN_ENDING,
	REFRESH,
	ALBUMCHECK,
}
