/*
 * Fills the tooltip labels from the schedule table entry and shows the cost multiplied by ten. The
 * success rate comes from the required abilities for part-time work and from stress for everything
 * else. Rates above 50 are shown green, others red.
 */
using UnityEngine;

// 스케줄 툴팁: 이름, 비용, 일수, 성공률, 능력치 변화
public class NGScheduleTooltip : MonoBehaviour
{
	public const string FAIL_COLOR = "[FF0000]";

	public UILabel uiLabelName;
	public UILabel uiLabelCost;
	public UILabel uiLabelDays;
	public UILabel uiLabelSuccessRate;
	public UILabel uiLabelStat;

	// 요구 능력치 대비 현재 능력치 비율의 평균 (0~100)
	public static int GetAlbaSuccess(byte reqAbil_1, ushort reqValue_1, byte reqAbil_2, ushort reqValue_2)
	{
		int sum = 0, count = 0;
		if (reqAbil_1 != 0 && reqValue_1 > 0)
		{
			// Ability 30 against a required 60 gives 50, and anything above the requirement clamps
			// to 100.
			sum += Mathf.Clamp(GetAbility(reqAbil_1) * 100 / reqValue_1, 0, 100);
			count++;
		}
		if (reqAbil_2 != 0 && reqValue_2 > 0)
		{
			sum += Mathf.Clamp(GetAbility(reqAbil_2) * 100 / reqValue_2, 0, 100);
			count++;
		}
		// Requirements that are not set count for nothing, and with none at all the rate is 100.
		return count == 0 ? 100 : sum / count;
	}

	// 스트레스가 높을수록 교육 성공률이 떨어진다
	public static int GetEduSuccess()
	{
		int max, min;
		NGEstimate.AbilityMax(AbilityType.Stress, out max, out min);
		// Stress 40 out of a maximum of 100 gives 60.
		return Mathf.Clamp(100 - GetAbility(AbilityType.Stress) * 100 / max, 0, 100);
	}

	static int GetAbility(int type)
	{
		return System.Convert.ToInt32(Managers.FamilyData.child.ability.GetAbility(type));
	}

	public void SetScheduleData(int index, int days)
	{
		GameTableStruct.SCHEDULE_TABLE tbl;
		if (!Managers.table.m_tbl_Schedule.TryGetValue(index, out tbl))
			return;
		if (uiLabelName != null)
			uiLabelName.text = tbl.szName;
		if (uiLabelCost != null)
			uiLabelCost.text = (tbl.wcost * 10).ToString();
		if (uiLabelDays != null)
			uiLabelDays.text = days.ToString();
		if (uiLabelSuccessRate != null)
		{
			int rate = tbl.bytype == (byte)E_SCHEDULE_TYPE.ALBA ? GetAlbaSuccess(tbl.byreqability1, tbl.wreqvalue1, tbl.byreqability2, tbl.wreqvalue2) : GetEduSuccess();
			uiLabelSuccessRate.text = (rate > 50 ? "[00FF0E]" : FAIL_COLOR) + rate + "%";
		}
		if (uiLabelStat != null)
			uiLabelStat.text = TableHelper.GetScheduleNameEX(index).szStat;
	}
}
