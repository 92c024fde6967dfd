// 상점/아이템 공용 분류값
public class GameMain
{
	// ITEM_TABLE.bCostType
	public enum eCOSTTYPE : byte
	{
		GOLD = 1,
		RUBY = 2,
		CASH = 3,
	}

	// ITEM_TABLE.byItemType 중 상점 구매 규칙이 다른 종류 (UIIconType 뒤 번호)
	public enum eITEM_TYPE : byte
	{
		BOOK = 200,
		ARMOR_BOOK,
		WEAPON_BOOK,
		SUPPLY,				// 루비 소모품
		FOODCOURT,
		RANDOM_BOX = 69,	// 물건 상자 (UIIconType.Gacha): 기본 옵션이 (개수, 아이템 번호) 라서 옵션으로 보이지 않는다
		RANDOM_BOX_LIMIT = 206,
		RANDOM_BOX_UNLIMIT,
		CASH = 78,			// 결혼권 (결제 아이템, ITEM_TABLE.byItemType 78)
	}

	// 카카오 메시지 종류 (KakaoManager.CallSendMessage 의 type)
	public enum kakao_url_type
	{
		PAYBACK_RESULT = 6,	// 선물 받은 결혼권 감사
	}
}
