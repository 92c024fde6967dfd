// 킹덤 페스티벌에서 지금 있는 곳 (PANGPANG/SESESE 는 서버의 게임 번호)
public enum eKFGAME
{
	MYROOM = 0,
	PANGPANG = 1,
	SESESE = 2,
	LOBBY = 3,
}
