/*
 * Part-time job schedule: sets the animation prefix and the sword minigame data before the base
 * init, and passes each success on to the minigame.
 */
using UnityEngine;

// 아르바이트 스케줄: 미니게임(검) 보상 집계 포함
public class ScheduleAlba : Schedule
{
	public override void InitSchedule(EntityNpc npc)
	{
		int index = Managers.scheduleDialog.nTableIdx;
		// The middle two digits of the index pick the sub type, so index 10203 gives 203 and then
		// 2.
		szAniPrefix = "Alba_" + (AlbaSubType)(index % 10000 / 100);

		GameTableStruct.SCHEDULE_TABLE tbl;
		if (Managers.table.m_tbl_Schedule.TryGetValue(index, out tbl))
			NGScheduleMiniGame.SetMiniGameData(tbl, (byte)E_MINIGAME.SWORD);

		base.InitSchedule(npc);
	}

	public override void ScheduleSuccess()
	{
		base.ScheduleSuccess();
		if (UIManager.Inst.ngScheduleMiniGame != null)
			UIManager.Inst.ngScheduleMiniGame.AddScheduleMiniGame();
	}
}
