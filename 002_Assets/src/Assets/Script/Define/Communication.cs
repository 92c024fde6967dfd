// 방에서 딸과의 소통: 대화 함수 "Communion/종류"(용돈, 설교, 대화)와 "Cuve/식단" 을 서버에 보내고, 결과로 돈과 이번 달 표시를 고쳐 대화를 잇는다
public class Communication
{
	// 결과 대화(이름_success / 이름_fail)를 넣고 진행 중인 대화를 잇는다
	static void Result(string szDialog, bool bSuccess)
	{
		// AddDialog runs first, so the result dialog is already queued when NextData advances.
		Managers.uiDialog.AddDialog(szDialog + (bSuccess ? "_success" : "_fail"));
		Managers.uiDialog.NextData();
	}

	// 방에 돌아와: 스케줄 동안 미룬 이벤트를 대기열로 옮기고 대화 말풍선을 다시 보인다
	public static void PlushEvent()
	{
		// The bubble is resumed only when both the status UI and its bubble exist; otherwise only
		// the events are moved.
		EventMgr.ExcuteAfterScheduleNoticeDialog();
		if (UIManager.Inst.ngStatus != null && UIManager.Inst.ngStatus.conversationBubble != null)
			UIManager.Inst.ngStatus.conversationBubble.Continue();
	}

	// 이벤트를 모두 마친 뒤 엔딩을 시작한다
	public static void EndingAfterEvent()
	{
		GameRoom gameRoom = Managers.Procedure.CurrentComponent as GameRoom;
		if (gameRoom != null)
			gameRoom.EndingStart();
	}

	public void sendCommunicationGirl(string szType)
	{
		switch (szType)
		{
		case "PocketMoney":
			// Gold is checked here first; with too little gold no packet goes out and the fail
			// dialog plays at once.
			int nMoney = CommunicationHelper.GetPocketMoney();
			if (Managers.FamilyData.gold < nMoney)
			{
				Result("Communion_PocketMoney", false);
				return;
			}
			sendPck_PocketMoney money = new sendPck_PocketMoney();
			money.nMoney = nMoney;
			Managers.Packet.sendSchedulePocketMoney(money);
			break;
		case "Preaching":
			Managers.Packet.sendSchedulePreaching(new sendPck_Preaching());
			break;
		case "Talk":
			Managers.Packet.sendScheduleTalk(new sendPck_Talk());
			break;
		// Unknown types send nothing and only advance the dialog.
		default:
			Managers.uiDialog.NextData();
			break;
		}
	}

	// Cuve/식단 번호
	public void sendCommunicationCuve(string[] splitTalk)
	{
		byte byDietType;
		// Expects the diet number in the second part, e.g. "Cuve", "2" sends diet 2; a missing or
		// non-byte part only advances the dialog.
		if (splitTalk.Length < 2 || !byte.TryParse(splitTalk[1], out byDietType))
		{
			Managers.uiDialog.NextData();
			return;
		}
		sendPck_Diet diet = new sendPck_Diet();
		diet.byDietType = byDietType;
		Managers.Packet.sendScheduleDiet(diet);
	}

	public void parserDiet(revPck_Diet pck)
	{
		Result("Cuve_Diet", pck.byResult == 1);
	}

	public void parserPocketMoney(revPck_PocketMoney pck)
	{
		if (pck.byResult == 1)
		{
			// On success the server's nMoney is deducted, and the child is marked as given pocket
			// money with the current date stored.
			Managers.FamilyData.gold -= pck.nMoney;
			Managers.FamilyData.child.bPocketMoney = true;
			Managers.FamilyData.child.moneyDate = Managers.FamilyData.child.curDate;
		}
		Result("Communion_PocketMoney", pck.byResult == 1);
	}

	public void parserPreaching(revPck_Preaching pck)
	{
		// Preaching and talk follow the same pattern: result 1 sets the flag and stores curDate,
		// and the matching result dialog plays either way.
		if (pck.byResult == 1)
		{
			Managers.FamilyData.child.bPreaching = true;
			Managers.FamilyData.child.preachingDate = Managers.FamilyData.child.curDate;
		}
		Result("Communion_Preaching", pck.byResult == 1);
	}

	public void parserTalk(revPck_Talk pck)
	{
		if (pck.byResult == 1)
		{
			Managers.FamilyData.child.bCommunication = true;
			Managers.FamilyData.child.communicationDate = Managers.FamilyData.child.curDate;
		}
		Result("Communion_Talk", pck.byResult == 1);
	}
}
