/*
 * Builds the selectable schedule cards of the monthly schedule panel for one menu state at a time.
 * CreateScheduleList first destroys the cards tracked from the previous build, then calls the
 * builder for the state. Each builder looks for a child by its slot name (such as "Alba3") and
 * reuses it, or instantiates a new card, then renames it and passes it to a Set*Info method. That
 * method composes a schedule table key. Only if the table holds the key does it give the key to
 * the card's NGScheduleItem and add the card to listScheduleItem, which DeSelectAll and
 * BreakAgeLimit later walk. Field cards go to NGFieldPanel instead of that list.
 */
using UnityEngine;
using System.Collections.Generic;
using GameTableStruct;

public class NGScheduleCheck : MonoBehaviour
{
	/// <summary>
	/// These values also serve outside list sizing: MAX_ALBA_COUNT (15) is the y base in
	/// CreatePrefab. MAX_EDU_COUNT (10) is the IsTutorial argument, the Disease and Misdeed
	/// threshold, and the FamilyRank step in rest keys.
	/// </summary>
	private const int MAX_ALBA_COUNT = 15;
	private const int MAX_EDU_COUNT = 10;
	private const int MAX_REST_COUNT = 5;
	private const int MAX_FIELD_COUNT = 4;

	//alba, edu, etc
	[HideInInspector]
	public List<NGScheduleItem> listScheduleItem = new List<NGScheduleItem>();

	/// <summary>
	/// Destroys the tracked cards together with this component.
	/// </summary>
	void OnDestroy()
	{
		ClearAllScheduleItem();
	}

	/// <summary>
	/// Only cards added by a Set*Info method are removed. Children whose table key was missing, and
	/// field cards, stay in the panel and are reused by name on the next build.
	/// </summary>
	private void ClearAllScheduleItem()
	{
		if (listScheduleItem != null)
		{
			for (int i = 0; i < listScheduleItem.Count; i++)
			{
				if (listScheduleItem[i] != null)
				{
					if (listScheduleItem[i].gameObject)
					{
						// Destroy only takes effect at the end of the frame, so without detaching,
						// the rebuild that follows in the same call would still find the dying
						// card by name and reuse it.
						listScheduleItem[i].transform.parent = null;	// 지우는 카드는 이름으로 다시 찾지 않게
						GameObject.Destroy(listScheduleItem[i].gameObject);
					}
				}
			}
			listScheduleItem.Clear();
		}
	}

	/// <summary>
	/// Does nothing when panelGO is null; a state without a case only clears the old cards.
	/// </summary>
	public void CreateScheduleList(GameObject panelGO, NGMonthlySchedule.eMenuState state)
	{
		if (panelGO != null)
		{
			ClearAllScheduleItem();	// 열 때마다 새로 깐다: 표에 없는 스케줄 자리에 전에 깐 카드가 남지 않게
			switch (state)
			{
			case NGMonthlySchedule.eMenuState.Alba:
				CreateAlbaList(panelGO);
				break;
			case NGMonthlySchedule.eMenuState.Edu:
				CreateEduList(panelGO);
				break;
			case NGMonthlySchedule.eMenuState.Rest:
				CreateRestList(panelGO);
				break;
			case NGMonthlySchedule.eMenuState.Field:
				CreateFieldList(panelGO);
				break;
			}
		}
	}

	/// <summary>
	/// Each card sits 115 units below the previous one, and the offset is added to the clone's
	/// position after parenting. Example: index 2 gives x + 90 and y + 15 - 230 = -215.
	/// </summary>
	private GameObject CreatePrefab(GameObject prefab, GameObject rootObj, int index)
	{
		GameObject obj = GameObject.Instantiate(prefab) as GameObject;
		obj.transform.parent = rootObj.transform;
		obj.transform.position += new Vector3(90f, MAX_ALBA_COUNT + -115 * (index), 0f);
		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// The preferred sub-type's card goes first as "Alba1", and the remaining sub-types follow in
	/// ascending order, skipping the preferred one. The tutorial prefers 3; otherwise the saved
	/// "LastAlba" value decides, and an empty or non-integer value falls back to
	/// CreateNormalAlbaList. Nothing is built while ngMonthlySchedule or its scheduleRestPrefab is
	/// missing.
	/// </summary>
	private void CreateAlbaList(GameObject panelGO)
	{
		if (UIManager.Inst.ngMonthlySchedule != null)
		{
			if (UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab)
			{
				string alba = PlayerPrefs.GetString("LastAlba");
				if (Managers.FamilyData.IsTutorial(MAX_EDU_COUNT))
				{//Tutorial
					int nIndex = 0;
					byte bySubType = 3;
					GameObject GO;
					var goTr = panelGO.transform.FindChild("Alba1");
					if (goTr != null)
					{//prefab exist
						GO = goTr.gameObject;
					}
					else
					{
						GO = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, nIndex);
					}

					if (GO)
					{
						GO.name = "Alba1";
						SetAlbaInfo(GO, bySubType);
						nIndex++;
					}

					// nIndex advances only when a card object exists, so names and positions stay
					// contiguous across the skipped sub-type. Example: after "Alba1" (sub-type 3),
					// i=0 and i=1 become "Alba2" and "Alba3", i=2 is skipped, and i=3 becomes
					// "Alba4" with sub-type 4.
					for (int i = 0; i < MAX_ALBA_COUNT; i++)
					{
						if (i + 1 == bySubType)
							continue;

						string alba1 = "Alba" + (nIndex + 1);
						GameObject GO1;
						var goTr1 = panelGO.transform.FindChild(alba1);
						if (goTr1 != null)
						{//prefab exist
							GO1 = goTr1.gameObject;
						}
						else
						{
							GO1 = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, nIndex);
						}

						if (GO1)
						{
							GO1.name = alba1;
							SetAlbaInfo(GO1, (byte)(i + 1));
							nIndex++;
						}
					}
				}
				else if (alba != string.Empty)
				{
					int nLastAlba = 0;
					if (int.TryParse(alba, out nLastAlba) == true)
					{
						int nIndex = 0;
						// Example: a saved "10503" gives (10503 - 10000) / 100 = 5, so sub-type 5
						// leads. If the result is outside 1..15, nothing is skipped and all 15
						// sub-types follow the first card.
						int subType = (nLastAlba - 10000) / 100;
						GameObject GO;
						var goTr = panelGO.transform.FindChild("Alba1");
						if (goTr != null)
						{//prefab exist
							GO = goTr.gameObject;
						}
						else
						{
							GO = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, nIndex);
						}

						if (GO)
						{
							GO.name = "Alba1";
							SetAlbaInfo(GO, (byte)subType);
							nIndex++;
						}

						for (int i = 0; i < MAX_ALBA_COUNT; i++)
						{
							if (i + 1 == subType)
								continue;

							string alba1 = "Alba" + (nIndex + 1);
							GameObject GO1;
							var goTr1 = panelGO.transform.FindChild(alba1);
							if (goTr1 != null)
							{//prefab exist
								GO1 = goTr1.gameObject;
							}
							else
							{
								GO1 = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, nIndex);
							}

							if (GO1)
							{
								GO1.name = alba1;
								SetAlbaInfo(GO1, (byte)(i + 1));
								nIndex++;
							}
						}
					}
					else
					{
						CreateNormalAlbaList(panelGO);
					}
				}
				else
				{//normal State
					CreateNormalAlbaList(panelGO);
				}
			}
		}
	}

	/// <summary>
	/// Alba1..Alba15 hold sub-types 1..15 at positions 0..14.
	/// </summary>
	private void CreateNormalAlbaList(GameObject panelGO)
	{
		if (panelGO == null)
			return;

		for (int i = 0; i < MAX_ALBA_COUNT; i++)
		{
			string alba = "Alba" + (i + 1);
			GameObject GO;
			var goTr = panelGO.transform.FindChild(alba);
			if (goTr != null)
			{//prefab exist
				GO = goTr.gameObject;
			}
			else
			{
				GO = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, i);
			}

			if (GO)
			{
				GO.name = alba;
				SetAlbaInfo(GO, (byte)(i + 1));
			}
		}
	}

	/// <summary>
	/// The key is type*10000 + subType*100 + the state from ScheduleDialog.GetScheduleType; for
	/// example, sub-type 7 with state 2 gives type*10000 + 702. A card whose key is absent gets no
	/// SetData and is not tracked.
	/// </summary>
	private void SetAlbaInfo(GameObject prefab, byte bySubType)
	{
		if (prefab != null)
		{
			byte byType = (byte)ScheduleType.Arbeit;
			byte byState = ScheduleDialog.GetScheduleType(byType, bySubType);
			int nKey = (byType * 10000) + (bySubType * 100) + byState;
			SCHEDULE_TABLE v1;
			if (Managers.table.m_tbl_Schedule.TryGetValue(nKey, out v1))
			{
				NGScheduleItem itemCom = prefab.GetComponent<NGScheduleItem>();
				if (itemCom != null)
				{
					itemCom.SetData(nKey);
					listScheduleItem.Add(itemCom);
				}
			}
		}
	}

	/// <summary>
	/// The builder works in a display numbering that SetEduInfo rotates back into table sub-types:
	/// 1 becomes 6, 2..6 become 1..5, and 7 and up stay unchanged. The increment here is the
	/// inverse, so the leading card ends up with the preferred sub-type.
	/// </summary>
	private void CreateEduList(GameObject panelGO)
	{
		if (UIManager.Inst.ngMonthlySchedule != null)
		{
			if (UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab)
			{
				string edu = PlayerPrefs.GetString("LastEdu");
				if (Managers.FamilyData.IsTutorial(MAX_EDU_COUNT))
				{//Tutorial
					int nIndex = 0;
					// In the tutorial, 5 becomes 6 here, and SetEduInfo maps 6 back to sub-type 5,
					// so sub-type 5 leads. The loop then skips display 6 and yields sub-types 6,
					// 1, 2, 3, 4, 7, 8, 9, 10.
					byte bySubType = 5;
					if (bySubType == 6)
					{
						bySubType = 1;
					}
					else if (bySubType < 7)
					{
						bySubType++;
					}

					GameObject GO;
					var goTr = panelGO.transform.FindChild("Edu1");
					if (goTr != null)
					{//prefab exist
						GO = goTr.gameObject;
					}
					else
					{
						GO = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, nIndex);
					}
					if (GO)
					{
						GO.name = "Edu1";
						SetEduInfo(GO, bySubType);
						nIndex++;
					}

					for (int i = 0; i < MAX_EDU_COUNT; i++)
					{
						if (i + 1 == bySubType)
							continue;

						string edu1 = "Edu" + (nIndex + 1);
						GameObject GO1;
						var goTr1 = panelGO.transform.FindChild(edu1);
						if (goTr1 != null)
						{//prefab exist
							GO1 = goTr1.gameObject;
						}
						else
						{
							GO1 = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, nIndex);
						}

						if (GO1)
						{
							GO1.name = edu1;
							SetEduInfo(GO1, (byte)(i + 1));
							nIndex++;
						}
					}
				}
				else if (edu != string.Empty)
				{
					int nLastEdu = 0;
					if (int.TryParse(edu, out nLastEdu) == true)
					{
						int nIndex = 0;
						// Example: a saved "20301" gives sub-type 3, which is display 4. "Edu1"
						// gets SetEduInfo(4), which is sub-type 3, and display 4 is skipped in the
						// loop.
						int subType = (nLastEdu - 20000) / 100;
						if (subType == 6)
						{
							subType = 1;
						}
						else if (subType < 7)
						{
							subType++;
						}

						GameObject GO;
						var goTr = panelGO.transform.FindChild("Edu1");
						if (goTr != null)
						{//prefab exist
							GO = goTr.gameObject;
						}
						else
						{
							GO = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, nIndex);
						}
						if (GO)
						{
							GO.name = "Edu1";
							SetEduInfo(GO, (byte)subType);
							nIndex++;
						}

						for (int i = 0; i < MAX_EDU_COUNT; i++)
						{
							if (i + 1 == subType)
								continue;

							string edu1 = "Edu" + (nIndex + 1);
							GameObject GO1;
							var goTr1 = panelGO.transform.FindChild(edu1);
							if (goTr1 != null)
							{//prefab exist
								GO1 = goTr1.gameObject;
							}
							else
							{
								GO1 = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, nIndex);
							}

							if (GO1)
							{
								GO1.name = edu1;
								SetEduInfo(GO1, (byte)(i + 1));
								nIndex++;
							}
						}
					}
					else
					{
						CreateNormalEduList(panelGO);
					}
				}
				else
				{
					//normal State
					CreateNormalEduList(panelGO);
				}
			}
		}
	}

	/// <summary>
	/// Because of the rotation in SetEduInfo, Edu1..Edu10 hold sub-types 6, 1, 2, 3, 4, 5, 7, 8, 9,
	/// 10.
	/// </summary>
	private void CreateNormalEduList(GameObject panelGO)
	{
		if (panelGO == null)
			return;

		for (int i = 0; i < MAX_EDU_COUNT; i++)
		{
			string edu = "Edu" + (i + 1);
			GameObject GO;
			var goTr = panelGO.transform.FindChild(edu);
			if (goTr != null)
			{//prefab exist
				GO = goTr.gameObject;
			}
			else
			{
				GO = CreatePrefab(UIManager.Inst.ngMonthlySchedule.schedulePrefab, panelGO, i);
			}

			if (GO)
			{
				GO.name = edu;
				SetEduInfo(GO, (byte)(i + 1));
			}
		}
	}

	private void SetEduInfo(GameObject prefab, byte bySubType)
	{
		if (prefab != null)
		{
			byte byType = (byte)ScheduleType.Edu;

			// The shifted sub-type is also the value written into the key.
			if (bySubType == 1)
			{
				bySubType = 6;
			}
			else if (bySubType < 7)
			{
				bySubType--;
			}

			byte byState = ScheduleDialog.GetScheduleType(byType, bySubType);
			int nKey = (byType * 10000) + (bySubType * 100) + byState;
			SCHEDULE_TABLE v1;
			if (Managers.table.m_tbl_Schedule.TryGetValue(nKey, out v1))
			{
				NGScheduleItem itemCom = prefab.GetComponent<NGScheduleItem>();
				if (itemCom != null)
				{
					itemCom.SetData(nKey);
					listScheduleItem.Add(itemCom);
				}
			}
		}
	}

	/// <summary>
	/// Sickness wins over misdeeds when both reach 10.
	/// </summary>
	private void CreateRestList(GameObject panelGO)
	{
		if (panelGO == null)
			return;

		if ((int)Managers.FamilyData.child.Disease >= MAX_EDU_COUNT)
		{//Child is Sick
			CreateSickRestList(panelGO);
		}
		else if ((int)Managers.FamilyData.child.Misdeed >= MAX_EDU_COUNT)
		{//Bad record
			CreateBadRestList(panelGO);
		}
		else
		{//normal
			CreateNormalRestList(panelGO);
		}
	}

	/// <summary>
	/// Builds four cards, Rest1..Rest4, in state 0. Rest5 and Rest6 are destroyed if present, so
	/// cards from a longer earlier build do not linger.
	/// </summary>
	private void CreateNormalRestList(GameObject panelGO)
	{
		for (int i = 0; i < MAX_FIELD_COUNT; i++)
		{
			string rest = "Rest" + (i + 1);
			GameObject GO;
			var goTr = panelGO.transform.FindChild(rest);
			if (goTr != null)
			{//prefab exist
				GO = goTr.gameObject;
			}
			else
			{
				GO = CreatePrefab(UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab, panelGO, i);
			}

			if (GO)
			{
				GO.name = rest;
				SetRestInfo(GO, i, 0);
			}
		}

		//Destroy extra item
		for (int i = MAX_FIELD_COUNT; i < (MAX_REST_COUNT + 1); i++)
		{
			string rest = "Rest" + (i + 1);
			var goTr = panelGO.transform.FindChild(rest);
			if (goTr != null)
			{
				//prefab exist
				GameObject.Destroy(goTr.gameObject);
			}
		}
	}

	/// <summary>
	/// Builds three cards; Rest4..Rest6 are then destroyed if present.
	/// </summary>
	private void CreateSickRestList(GameObject panelGO)
	{
		for (int i = 0; i < (MAX_FIELD_COUNT - 1); i++)
		{
			string rest = "Rest" + (i + 1);
			GameObject GO;
			var goTr = panelGO.transform.FindChild(rest);
			if (goTr != null)
			{//prefab exist
				GO = goTr.gameObject;
			}
			else
			{
				GO = CreatePrefab(UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab, panelGO, i);
			}

			if (GO)
			{
				GO.name = rest;
				SetRestInfo(GO, i, 1);
			}
		}

		//Destroy extra item
		for (int i = (MAX_FIELD_COUNT - 1); i < (MAX_REST_COUNT + 1); i++)
		{
			string rest = "Rest" + (i + 1);
			var goTr = panelGO.transform.FindChild(rest);
			if (goTr != null)
			{
				//prefab exist
				GameObject.Destroy(goTr.gameObject);
			}
		}
	}

	/// <summary>
	/// Builds five cards, the longest rest list, so there is no removal step.
	/// </summary>
	private void CreateBadRestList(GameObject panelGO)
	{
		const int Counter = 5;

		for (int i = 0; i < (Counter); i++)
		{
			string rest = "Rest" + (i + 1);
			GameObject GO;
			var goTr = panelGO.transform.FindChild(rest);
			if (goTr != null)
			{//prefab exist
				GO = goTr.gameObject;
			}
			else
			{
				GO = CreatePrefab(UIManager.Inst.ngMonthlySchedule.scheduleRestPrefab, panelGO, i);
			}

			if (GO)
			{
				GO.name = rest;
				SetRestInfo(GO, i, 2);
			}
		}
	}

	/// <summary>
	/// Slots 0 and 1 map to sub-type 0 with state 1 and 2. Slots 2 and 3 map to sub-type 1 with the
	/// season (1..4) and the season + 4 (5..8). The bad list adds slot 4 as sub-type 2, state 1.
	/// The sick list uses sub-type 3 with states 1 and 2, and sub-type 4 with state 1. An unmatched
	/// slot keeps sub-type 0, state 0.
	/// </summary>
	private void SetRestInfo(GameObject prefab, int nSubType, int state)
	{
		if (prefab != null)
		{
			int nKey = 0;

			byte byType = (byte)ScheduleType.Rest;
			byte bySubType = 0;
			byte byStateType = 0;
			switch (state)
			{
			case 0://NormalState
				switch (nSubType)
				{
				case 0:
					bySubType = 0;
					byStateType = 1;
					break;

				case 1:
					bySubType = 0;
					byStateType = 2;
					break;

				case 2:
					bySubType = 1;
					// The season comes from the birthday month once dwEndingIndex is positive, and
					// otherwise from the current date's month.
					if (Managers.FamilyData.dwEndingIndex > 0)
					{//EndingDay
						byStateType = GetSeason(Managers.FamilyData.child.birthday.Month);
					}
					else
					{
						byStateType = GetSeason(Managers.FamilyData.child.curDate.Month);
					}
					break;

				case 3:
					bySubType = 1;
					if (Managers.FamilyData.dwEndingIndex > 0)
					{//EndingDay
						byStateType = (byte)(GetSeason(Managers.FamilyData.child.birthday.Month) + 4);
					}
					else
					{
						byStateType = (byte)(GetSeason(Managers.FamilyData.child.curDate.Month) + 4);
					}
					break;
				}
				break;

			case 1://SickState
				switch (nSubType)
				{
				case 0:
					bySubType = 3;
					byStateType = 1;
					break;

				case 1:
					bySubType = 3;
					byStateType = 2;
					break;

				case 2:
					bySubType = 4;
					byStateType = 1;
					break;
				}
				break;

			case 2://BadState
				switch (nSubType)
				{
				case 0:
					bySubType = 0;
					byStateType = 1;
					break;

				case 1:
					bySubType = 0;
					byStateType = 2;
					break;

				case 2:
					bySubType = 1;
					if (Managers.FamilyData.dwEndingIndex > 0)
					{//EndingDay
						byStateType = GetSeason(Managers.FamilyData.child.birthday.Month);
					}
					else
					{
						byStateType = GetSeason(Managers.FamilyData.child.curDate.Month);
					}
					break;

				case 3:
					bySubType = 1;
					if (Managers.FamilyData.dwEndingIndex > 0)
					{//EndingDay
						byStateType = (byte)(GetSeason(Managers.FamilyData.child.birthday.Month) + 4);
					}
					else
					{
						byStateType = (byte)(GetSeason(Managers.FamilyData.child.curDate.Month) + 4);
					}
					break;

				case 4:
					bySubType = 2;
					byStateType = 1;
					break;
				}
				break;
			}
			// Example: slot 3 in July at FamilyRank 2 gives sub-type 1 and state 2 + 4 = 6, so the
			// key is type*10000 + 100 + 10 + 6. The rank term stays in the tens digit only while
			// FamilyRank - 1 is between 0 and 9.
			nKey = (byType * 10000) + (bySubType * 100) + ((Managers.FamilyData.FamilyRank - 1) * MAX_EDU_COUNT) + byStateType;
			SCHEDULE_TABLE v1;
			if (Managers.table.m_tbl_Schedule.TryGetValue(nKey, out v1))
			{
				NGScheduleItem itemCom = prefab.GetComponent<NGScheduleItem>();
				if (itemCom != null)
				{
					itemCom.SetData(nKey);
					listScheduleItem.Add(itemCom);
				}
			}
		}
	}

	/// <summary>
	/// Months 3-5 give 1, 6-8 give 2 and 9-11 give 3; 12, 1, 2 and any value outside 1..12 give 4.
	/// </summary>
	private byte GetSeason(int month)
	{
		byte season = 0;

		if (month > 2 && month < 6)
		{
			season = 1;
		}
		else if (month > 5 && month < 9)
		{
			season = 2;
		}
		else if (month > 8 && month < 12)
		{
			season = 3;
		}
		else
		{
			season = 4;
		}
		return season;
	}

	/// <summary>
	/// Field cards get ids 50001..50004 and are stored in fieldPanel.fieldItems rather than
	/// listScheduleItem, so ClearAllScheduleItem, DeSelectAll and BreakAgeLimit never reach them.
	/// Without an NGFieldPanel, the cards are placed and named but get no data.
	/// </summary>
	private void CreateFieldList(GameObject panelGO)
	{
		if (panelGO == null)
			return;

		NGFieldPanel fieldPanel = null;
		if (UIManager.Inst.ngMonthlySchedule != null)
		{
			if (UIManager.Inst.ngMonthlySchedule.uiFieldPanel != null)
			{
				fieldPanel = UIManager.Inst.ngMonthlySchedule.uiFieldPanel.GetComponent<NGFieldPanel>();
			}
		}

		for (int i = 0; i < MAX_FIELD_COUNT; i++)
		{
			string field = "Field" + (i + 1);
			GameObject GO;
			var goTr = panelGO.transform.FindChild(field);
			if (goTr != null)
			{//prefab exist
				GO = goTr.gameObject;
			}
			else
			{
				GO = CreatePrefab(UIManager.Inst.ngMonthlySchedule.scheduleFieldPrefab, panelGO, i);
			}

			if (GO)
			{
				GO.name = field;
				if (fieldPanel)
				{
					NGFieldItem itemCom = GO.GetComponent<NGFieldItem>();
					if (itemCom != null)
					{
						itemCom.SetData(50000 + (i + 1));
						// fieldItems must already hold at least four slots for this indexing.
						fieldPanel.fieldItems[i] = itemCom;
					}
				}
			}
		}

		if (fieldPanel)
		{
			fieldPanel.SelectChanged(NGFieldPanel.BT.BT_EAST);
		}
	}

	/// <summary>
	/// Only tracked cards are deselected; field cards and cards without a table entry keep their
	/// selection.
	/// </summary>
	public void DeSelectAll()
	{
		if (listScheduleItem != null)
		{
			for (int i = 0; i < listScheduleItem.Count; i++)
			{
				if (listScheduleItem[i] != null)
				{
					listScheduleItem[i].SetSelect(false);
				}
			}
		}
	}

	/// <summary>
	/// Stops at the first tracked card whose byType matches, so at most one card changes per call.
	/// </summary>
	public void BreakAgeLimit(byte byType)
	{
		if (listScheduleItem == null)
			return;

		for (int i = 0; i < listScheduleItem.Count; i++)
		{
			if (listScheduleItem[i] != null)
			{
				if (listScheduleItem[i].byType == byType)
				{
					listScheduleItem[i].BreakAgeLimit();
					break;
				}
			}
		}
	}
}
