/*
 * Drives the close of an ending. StartEnding reports the ending to the server and sets
 * bIsEndDirect, and RewardWnd shows a stat reward window chosen by the ending's grade. funcEnd
 * clears bIsEndDirect, requests the ending scene and hides this object. funcEnd runs either from
 * the reward button or directly when the grade has no reward.
 */
using UnityEngine;

public class NGEndDirect : MonoBehaviour 
{
	public GameObject rewardWnd;
	public GameObject rewardBtn;
	public UISprite	 rank;
	public UILabel	 abilityLabel;
	void Awake()
	{
		UIEventListener.Get(rewardBtn).onClick = onClickRewardbtn;
	}

	public void StartEnding()
	{
		if( Managers.FamilyData.IsTutorial(10) == false)
		{
			Managers.uiDialog.active = false;
			Managers.uiDialog.EndDialog();
		}
		else
		{
			UIManager.Inst.ngDialog.SetTexBG(null);
		}

		Managers.Packet.sendEndingReadSingleEnding(Managers.FamilyData.Userid, Managers.FamilyData.child.name);
		Managers.FamilyData.bIsEndDirect = true;
	}

	public void RewardWnd()
	{
		Managers.uiDialog.active = false;
		Managers.uiDialog.EndDialog();
		// Grade 1 is used when the child's ending id has no row in the ending table.
		byte bEndingGrade = 1;
		GameTableStruct.PMO_ENDING_TABLE endingTable;
		if (Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.child.endingid, out endingTable))
		{
			bEndingGrade = endingTable.bEndingGradeType;
		}
		string iValue = string.Empty;
		switch (bEndingGrade)
		{
		case 1:
			iValue = "2";
			break;
		case 2:
		case 3:
			iValue = "1"; 
			break;
		// Grades other than 1, 2 or 3 skip the window and finish at once.
		default :
			funcEnd();
			return ;
		}
		abilityLabel.text = "모든 능력치 +" + iValue;
		rank.spriteName = "MUI_grademark0" + (int)bEndingGrade;
		gameObject.SetActive(true);
		rewardWnd.SetActive(true);
	}

	//능력치 상승 Btn
	void onClickRewardbtn(GameObject obj)
	{
		rewardWnd.SetActive(false);
		funcEnd();
	}	

	// 보상 완료 or 종료 공통 영역 분리
	public void funcEnd()
	{
		Managers.FamilyData.bIsEndDirect = false;
		Managers.Packet.sendEndingScene();		
		gameObject.SetActive(false);
		if (UIManager.Inst.ngEndingCollider)
		{
			UIManager.Inst.ngEndingCollider.SetEndingMode(false);
		}
	}

	private void func()
	{
		Managers.Packet.sendEndingScene();
	}
		
	public void Nurture ()
	{
		if (UIManager.Inst.ngPetPanel != null)
		{
			UIManager.Inst.ngPetPanel.ShowHatching();
		}
	}
}
