// 방에서 진행되는 엔딩 대사와 그 안의 Ending/.. 함수
public class EndingDialog
{
	public static string GetDialogName(int endingId)
	{
		return "Ending_" + endingId;
	}

	public void EndingStart()
	{
		string name = GetDialogName(Managers.FamilyData.child.endingid);
		if (DialogDefine.GetData(name).Count == 0)
			name = "Ending_Common";
		Managers.uiDialog.SetDialog(name, DialogExcuteType.AddExcute);
	}

	public void SetEndingDialog(string[] args)
	{
		switch (args.Length > 1 ? args[1] : string.Empty)
		{
		case "Direct":
			UIManager.Inst.ngEndDirect.StartEnding();
			return;
		case "Reward":
			UIManager.Inst.ngEndDirect.RewardWnd();
			return;
		case "Credit":
			UIManager.Inst.LoadCredit(true);
			break;
		}
		Managers.uiDialog.NextData();
	}
}
