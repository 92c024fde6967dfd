// 상점 목록 (GameRoom.ParserSetItemList)
public class revdPck_StoreOpen
{
}
