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
		if (UIManager.Inst.ngEndingCollider)
			UIManager.Inst.ngEndingCollider.SetEndingMode(true);	// 엔딩 동안 방 메뉴와 상태창을 가린다 (NGEndDirect.funcEnd 가 되돌린다)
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
