/*
 * Education schedule: takes its prefix from the index's sub type, and on each new day the NPC also
 * plays its prefix_Teach action.
 */
using UnityEngine;

// 교육 스케줄
public class ScheduleEdu : Schedule
{
	public override void InitSchedule(EntityNpc npc)
	{
		szAniPrefix = "Edu_" + (EduSubType)(Managers.scheduleDialog.nTableIdx % 10000 / 100);
		base.InitSchedule(npc);
	}

	public override void ScheduleNextDay()
	{
		base.ScheduleNextDay();
		if (entityNpc != null && entityNpc.entityGO != null)
			entityNpc.ActionChange(szAniPrefix + "_Teach");
	}
}
