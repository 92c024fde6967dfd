/*
 * Lets the player pick one of four festival events. A pick dims and disables every subject button
 * for one second and records the chosen type. It then shows the rival dialog when a different
 * rival event is set, or otherwise hands control to the current GameRoom's festival UI.
 */
using UnityEngine;

public class NGFestivalSubject : MonoBehaviour
{
	public UISprite[] goSubjects = new UISprite[4];
	public static bool isLoading = false;

	public void Show(bool bShow)
	{
		if (gameObject.activeSelf == bShow)
			return;

		gameObject.SetActive(bShow);
		UIManager.Inst.ShowUI(UIManager.NGType.FestivalSubject, bShow);

		if (bShow == false)
			return;
	}

	void EnableCollider(bool enabled)
	{
		for (int i=0; i < goSubjects.Length; i++)
		{
			// Buttons without a BoxCollider still change color.
			BoxCollider bc = goSubjects[i].gameObject.GetComponent<BoxCollider>();
			if (bc)
				bc.enabled = enabled;

			if (enabled)
				goSubjects[i].color = Color.white;
			else
				goSubjects[i].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
	} 

	public void InvokeClick()
	{
		EnableCollider(true);
	}

	void SelectSubject(FestivalType selectType)
	{
		EnableCollider(false);
		Invoke("InvokeClick", 1);

		Managers.Audio.PushButtonSnd();
		FestivalData.festivalType = selectType;

		// For example, a rival set to DANCE with BATTLE chosen shows the dance subject and the
		// rival's name; choosing DANCE, or having no rival set, proceeds.
		if (FestivalData.RivalCheck())
		{
			string strSubjectName = FestivalData.GetSubjectString(FestivalData.festivalTypeRival);
			Managers.uiDialog.resultName = FestivalData.GetRivalName(FestivalData.festivalTypeRival);
			Managers.uiDialog.resultItem = strSubjectName;
			Managers.uiDialog.SetDialog("Festival_rival", new string[]{strSubjectName});
			return;	
		}

		((GameRoom)Managers.Procedure.CurrentComponent).uiFestival.funcFestival();
	}

	public void OnBattle()
	{
		SelectSubject(FestivalType.BATTLE);
	}

	public void OnPicture()
	{
		SelectSubject(FestivalType.PICTURE);
	}

	public void OnDance()
	{
		SelectSubject(FestivalType.DANCE);
	}

	public void OnCook()
	{
		SelectSubject(FestivalType.COOKING);
	}

	public void OnShop()
	{
		
	}

	public void OnStorage()
	{
		UIManager.Inst.ngStorage.Show(true);
	}


}
