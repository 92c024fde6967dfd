// 방의 인맥 대화: "Personal/Enter", "Personal/Talk/n", "Personal/Prince/n", "Love/n", "Salary/n" 을 서버에 보내고 결과로 대화를 잇는다
public class PersonalDialog
{
	/// <summary>
	/// Returns the byte at index, or 0 when the argument is missing or does not parse, e.g. "300"
	/// overflows a byte and gives 0.
	/// </summary>
	static byte GetByte(string[] args, int index)
	{
		byte value;
		return (args.Length > index && byte.TryParse(args[index], out value)) ? value : (byte)0;
	}

	/// <summary>
	/// Inserts the named dialog and advances at once, so each server response carries the
	/// conversation forward.
	/// </summary>
	static void Result(string szDialog)
	{
		Managers.uiDialog.AddDialog(szDialog);
		Managers.uiDialog.NextData();
	}

	public void sendManConnection(string[] splitTalk)
	{
		// The three known requests wait for a server response whose parser calls Result; any other
		// or missing value skips the server and just advances.
		switch (splitTalk.Length > 1 ? splitTalk[1] : string.Empty)
		{
		case "Enter":
			Managers.Packet.sendScheduleEnterManConnection(new sendPck_EnterManConnection());
			break;
		case "Talk":
			sendPck_TalkManConnection talk = new sendPck_TalkManConnection();
			talk.byTalkType = GetByte(splitTalk, 2);
			Managers.Packet.sendScheduleTalkManConnection(talk);
			break;
		case "Prince":
			sendPck_SchedulePrince prince = new sendPck_SchedulePrince();
			prince.byType = GetByte(splitTalk, 2);
			Managers.Packet.sendSchedulePrince(prince);
			break;
		default:
			Managers.uiDialog.NextData();
			break;
		}
	}

	// 인맥 모임에 들어감: 이번 달은 다시 열리지 않는다
	public void parserEnterManConnection(revPck_EnterManConnection pck)
	{
		if (pck.byResult != 1)
		{
			Result("Personal_Enter_fail");
			return;
		}
		Managers.FamilyData.child.bManConnection = true;
		Managers.FamilyData.child.manConnectionDate = Managers.FamilyData.child.curDate;
		// byPrince 1 picks the first click dialog, any other value the second.
		Result(pck.byPrince == 1 ? "ConversationClick_1" : "ConversationClick_2");
	}

	// 대화 결과: 왕자(1)면 왕자 인맥, 아니면 인맥 능력치가 바뀐다
	public void parserTalkManConnection(revPck_TalkManConnection pck)
	{
		// The ability changes only on success, but the dialog is shown either way.
		if (pck.byResult == 1)
			Managers.FamilyData.child.ability.AddAbility(pck.byPrince == 1 ? AbilityType.PrinceConnection : AbilityType.PersonalConnection, pck.sValue);
		Result(pck.byResult == 1 ? "Personal_Talk_success" : "Personal_Talk_fail");
	}

	public void parserPrince(revPck_Prince pck)
	{
		// On success the requested type comes back in the dialog name, e.g. type 2 gives
		// "Personal_Prince_2".
		Result(pck.byResult == 1 ? "Personal_Prince_" + pck.byType : "Personal_Prince_fail");
	}

	public void sendLove(string[] splitTalk)
	{
		sendPck_Love love = new sendPck_Love();
		love.byType = GetByte(splitTalk, 1);
		Managers.Packet.sendScheduleLove(love);
	}

	public void parserLove(revPck_Love pck)
	{
		Result(pck.byResult == 1 ? "Love_" + pck.byType : "Love_fail");
	}

	public void parserLoveResult(byte byResult)
	{
		// The raw result byte forms the dialog name, so each possible result needs its own dialog
		// entry.
		Result("Love_Result_" + byResult);
	}

	public void sendSalary(string[] splitTalk)
	{
		sendPck_ScheduleSalary salary = new sendPck_ScheduleSalary();
		salary.byType = GetByte(splitTalk, 1);
		Managers.Packet.sendScheduleSalary(salary);
	}

	// 해마다 10월 1일의 월급 (UIFestival.FestivalInit 의 "Salary"): 받은 돈을 더하고, 수확제에 나갈 수 있는 해면 참가를 묻는다
	public void parserSalary(revPck_Salary pck)
	{
		// Gold is added before the dialog is queued, and the festival question is set up only
		// after a successful payment.
		if (pck.byResult == 1)
			Managers.FamilyData.gold += pck.nMoney;
		Result(pck.byResult == 1 ? "Salary_success" : "Salary_fail");
		if (pck.byResult == 1)
			((GameRoom)Managers.Procedure.CurrentComponent).uiFestival.SetFestivalDialog();
	}
}
