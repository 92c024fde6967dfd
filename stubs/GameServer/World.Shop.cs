// Stand-in for the game's servers: what the world keeps for the shop, the inventory, mail, reward boxes and the
// marketing events of each account (attendance stamps, the review reward, the special purchase offer), and the events
// the world runs. Items live in info.EquipList: byItemState 0 (DEPOSITORY_TYPE.INVEN) in a bag slot, 20 (EQUIP) in the
// UIIconType slot they are worn in.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class Account
{
	public int attendDays;					// 출석 도장 수
	public DateTime lastAttend;				// 마지막으로 도장을 찍은 날
	public bool reviewOpened, reviewRewarded;	// 리뷰 창을 보았다, 리뷰 보상을 받았다
	public byte specialPurchaseStep = 1;	// 특별 구매 제안 단계 (PAY 테이블 200+단계), 결제하면 다음 단계
	public int[][] rewardOffer;				// 보상 상자 세 개의 {종류, 값}

	public EquipItem Slot(byte type, short slot) { return info.EquipList.FirstOrDefault(e => e.byItemState == type && e.sSlot == slot); }

	public short FreeSlot()
	{
		for (short s = 0; s <= info.byMaxInvenSlot; s++)
			if (Slot(0, s) == null) return s;
		return -1;
	}

	public int FreeSlots { get { return info.byMaxInvenSlot + 1 - info.EquipList.Count(e => e.byItemState == 0); } }
}

public partial class World
{
	// 월드가 여는 이벤트: 리뷰 이벤트는 일주일 전에 시작했고, NormalEvent 테이블의 판매 촉진(10)과 엔딩(11) 이벤트는
	// 어제부터 엿새 뒤까지 열린다.
	public DateTime reviewStart = DateTime.Today.AddDays(-7);
	public DateTime eventStart = DateTime.Today.AddDays(-1), eventEnd = DateTime.Today.AddDays(6);
	public const int REVIEW_RUBY = 10;		// 리뷰 보상 루비 (한 번)
	public const int FREE_MAIL = 10;		// 하루 무료 메시지
}
