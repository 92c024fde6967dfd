/*
 * Fills the schedule result window. Init sets the schedule name from the table and the success and
 * fail day counts from the active GameSchedule, and zeroes the money and family point labels.
 * SetMiniGameSuccessCount later overwrites those two labels with the minigame reward.
 */
using UnityEngine;

// 스케줄 결과 창: 성공/실패 일수, 미니게임 보상
public class NGScheduleResult : MonoBehaviour
{
	public UILabel uiLabelName;
	public UILabel uiLabelSuccess;
	public UILabel uiLabelFail;
	public UILabel uiLabelMoney;
	public UILabel uiLabelFamilyPoint;

	public void Init()
	{
		GameTableStruct.SCHEDULE_TABLE tbl;
		if (uiLabelName != null && Managers.table.m_tbl_Schedule.TryGetValue(Managers.scheduleDialog.nTableIdx, out tbl))
			uiLabelName.text = tbl.szName;

		GameSchedule gs = Managers.Procedure.CurrentComponent as GameSchedule;
		if (gs != null && gs.activeSchedule != null)
		{
			if (uiLabelSuccess != null)
				uiLabelSuccess.text = gs.activeSchedule.nSuccess.ToString();
			if (uiLabelFail != null)
				uiLabelFail.text = gs.activeSchedule.nFail.ToString();
		}
		if (uiLabelMoney != null)
			uiLabelMoney.text = "0";
		if (uiLabelFamilyPoint != null)
			uiLabelFamilyPoint.text = "0";
	}

	public void SetMiniGameSuccessCount(revPck_ScheduleResultMiniGame data)
	{
		// The format groups thousands with commas, so 1234567 shows as 1,234,567, and the final 0
		// digit makes zero show as 0 rather than an empty string.
		if (uiLabelMoney != null)
			uiLabelMoney.text = string.Format("{0:###,###,##0}", data.wMoney);
		if (uiLabelFamilyPoint != null)
			uiLabelFamilyPoint.text = data.wFamilyPoint.ToString();
	}
}
