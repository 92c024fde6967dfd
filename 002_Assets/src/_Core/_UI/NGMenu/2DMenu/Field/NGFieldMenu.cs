/*
 * Handles the field's menu buttons: pitching and striking a tent, returning home, storage, the
 * minimap and cancelling auto scheduling. Most handlers play the button sound and then do nothing
 * during event mode or the long-touch tutorial. goMenus indices 4 and 5 swap between the move
 * button and the auto-cancel button.
 */
using UnityEngine;

public class NGFieldMenu : MonoBehaviour
{
	public enum eHideMenus { MOVE = 4, AUTO_CANCEL = 5 }
	/// <summary>
	/// Indices 4 and 5 equal the eHideMenus values MOVE and AUTO_CANCEL; index 0 is hidden while a
	/// tent is up.
	/// </summary>
	public GameObject[] goMenus = new GameObject[6];

	void Start()
	{
		// Starting while auto scheduling shows the cancel button in place of the move button.
		if(EntityMyself.bAutoSchedule)
		{
			UIManager.Inst.ngFieldMenu.goMenus[4].SetActive(false);
			UIManager.Inst.ngFieldMenu.goMenus[5].SetActive(true);
		}
	}

	public void OnMenu1()
	{
		Managers.Audio.PushButtonSnd();

		if (EntityMyself.bAutoSchedule || Managers.eventMgr.IsEventMode())
			return;

		if(Managers.FamilyData.IsTutorial(TutorialStep.longtouch))
			return;
		
		if (!GameField.IsTentActive)
		{
			// A tent needs _curRemainTime above 24 and RemainDate above zero; confirming the box
			// calls GameField.funcMakeTent.
			if (Managers.evnMgr._curRemainTime > 24.0f && Managers.evnMgr.RemainDate > 0)
			{
				EventScript.DialogStart();
				GameField.EnableActionState(0);

				UIManager.Inst.ngMessageBox.Open(string.Empty, StringDefine.Get(3002), NGMessageBox.eMessageBoxType.okeycancel, GameField.funcMakeTent);
			}
			else
			{
				UIManager.Inst.ngMessageBox.Open(string.Empty, StringDefine.Get(3003), NGMessageBox.eMessageBoxType.okey, null);
				UIManager.Inst.ngMessageBox.Open(string.Empty, "오늘은 무사 수행 마지막 날이라\n 텐트를 칠 수 없습니다.", NGMessageBox.eMessageBoxType.okey, null);
			}
		}
	}

	public void OnMenu2()
	{
		Managers.Audio.PushButtonSnd();

		if (Managers.eventMgr.IsEventMode() || EntityMyself.bAutoSchedule)
			return;

		if(Managers.FamilyData.IsTutorial(TutorialStep.longtouch))
			return;
		
		GameField.ReturnHomeMessage();
	}

	public void OnMenu3()
	{
		Managers.Audio.PushButtonSnd();

		if (Managers.eventMgr.IsEventMode())
			return;
		
		if(Managers.FamilyData.IsTutorial(TutorialStep.longtouch))
			return;
		
		UIManager.Inst.ngStorage.Show(true);
	}
	
	public void OnMenu4()
	{
		Managers.Audio.PushButtonSnd();

		if (GameField.IsTentActive)
		{
			TentToggle(false);
			GameField.IsTentActive = false;
		}
	}
	
	public void OnMenu5()
	{
		Managers.Audio.PushButtonSnd();

		if(Managers.FamilyData.IsTutorial(TutorialStep.longtouch))
		{
			return;
		}

		if (Managers.eventMgr.IsEventMode())
			return;

		EntityMgr.Instance.ClearInput();

		if (UIManager.Inst.ngMinimap)
			UIManager.Inst.ngMinimap.Show(true);
		else
		{
			// 필드와 마을만 지도 화면을 호출시킴
			int nZoneGroupNumber = Managers.Procedure.sCurZoneID/1000;
			// Zone ids are grouped by thousands, so 10523 / 1000 gives 10; isLoading stops
			// repeated taps from loading the minimap twice.
			if(nZoneGroupNumber == 10 || nZoneGroupNumber == 11)
			{
				if(NGMinimap.isLoading == false)
				{
					NGMinimap.isLoading = true;
					UIManager.Inst.LoadFromPreLoad("Minimap");
				}
			}
		}
	}

	/// <summary>
	/// Reverses the swap made in Start, ends auto scheduling and clears the minimap icon selection.
	/// </summary>
	public void OnMenu6()
	{
		Managers.Audio.PushButtonSnd();
		
		UIManager.Inst.ngFieldMenu.goMenus[4].SetActive(true);
		UIManager.Inst.ngFieldMenu.goMenus[5].SetActive(false);
		
		EntityMyself  my = EntityMgr.Instance.GetEntityMySelf();
		my.AutoScheduleEnd();

		if (UIManager.Inst.ngMinimap != null)
			UIManager.Inst.ngMinimap.UnSelectAllIcon();
	 }
	
	public void TentToggle(bool bTent)
	{
		goMenus[0].SetActive(!bTent);
	}
}
