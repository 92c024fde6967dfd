/*
 * Activates the UI panel for the child's current festival event. FestivalStart hides all four
 * subject panels, picks one by the child's festival type, marks whether it is the rival's event,
 * and runs its Load and then its Init. The event and battle-end calls forward to whichever panel
 * it picked.
 */
using UnityEngine;

public class NGFestival : MonoBehaviour
{
	[HideInInspector]
	public UIFestivalSubject uiFestivalSubject;
	public UIFestivalSubject[] uiFestivalSubjects = new UIFestivalSubject[4];

	public void Show(bool bShow)
	{
		if (gameObject.activeSelf == bShow)
			return;

		gameObject.SetActive(bShow);

		if (bShow == false)
			return;
	}

	public void FestivalStart(revPck_BattleNewState data)
	{
		for (int i=0; i < uiFestivalSubjects.Length; i++)
		{
			uiFestivalSubjects[i].gameObject.SetActive(false);
		}

		FestivalData.festivalType = (FestivalType)Managers.FamilyData.child.festivalType;
		// Types not listed here leave uiFestivalSubject as an earlier call set it, while
		// FESTIVAL_ALRIMI clears it so that no panel is shown.
		switch (FestivalData.festivalType)
		{
		case FestivalType.BATTLE:
			uiFestivalSubject = uiFestivalSubjects[0];
			// A null packet keeps the one saved at an earlier battle start.
			if (data != null)
				FestivalData.savedPck = data;
			UIManager.Inst.ngBuff.bIsArmor = true;
			UIManager.Inst.ngBuff.Refresh();
			break;
		case FestivalType.PICTURE:
			uiFestivalSubject = uiFestivalSubjects[1];
			break;
		case FestivalType.DANCE:
			uiFestivalSubject = uiFestivalSubjects[2];
			break;
		case FestivalType.COOKING:
			uiFestivalSubject = uiFestivalSubjects[3];
			break;
		case FestivalType.FESTIVAL_ALRIMI:
			uiFestivalSubject = null;
			break;
		}

		if (uiFestivalSubject != null)
		{
			//--RIVAL RIVAL CHECK!!--!!
			uiFestivalSubject.isRival = (Managers.FamilyData.child.festivalType == Managers.FamilyData.child.festivalTypeRival);

			uiFestivalSubject.gameObject.SetActive(true);
			uiFestivalSubject.Load();
			uiFestivalSubject.Init();
		}

		EntityMyself entityMyself = EntityMgr.Instance.GetEntityMySelf();
		if (entityMyself.entityGO)
			EntityMgr.Instance.SetEntityHeight(entityMyself.entityGO, CharacterScale.MaxHeight, entityMyself.eScaleState, entityMyself.nBreastType);

		Managers.uiDialog.SetDialog("Festival_start", new string[0]);
	}

	/// <summary>
	/// This requires FestivalStart to have chosen a panel, because the call goes straight to
	/// uiFestivalSubject.
	/// </summary>
	public bool funcFestivalEvent(string strid)
	{
		return uiFestivalSubject.FestivalEvent(strid);
	}

	public void ParserFestivalBattleEnd(byte result)
	{
		uiFestivalSubject.FestivalBattleEnd(result);
	}
}
