/*
 * Drives the daughter's and the NPC's presentation in a schedule scene. Each step method plays an
 * animation named prefix_step, and success and failure also count the day and spawn an FX under a
 * per-schedule container object. InitSchedule must run first, since it resets the counters and
 * creates that container. Update then destroys FX children that have deactivated themselves.
 * Subclasses set their own prefix before calling the base init.
 */
using UnityEngine;

// 스케줄 씬에서 딸(과 NPC)의 연출: 애니메이션, 성공/실패 FX, 결과 집계
public class Schedule
{
	protected EntityNpc entityNpc;
	protected GameObject scheduleObj;
	/// <summary>
	/// Animation names are built as prefix + "_" + step, so with this default the Idle step plays
	/// "Schedule_Idle".
	/// </summary>
	protected string szAniPrefix = "Schedule";

	public int nSuccess;
	public int nFail;
	public bool bEventMode;

	protected EntityMyself MySelf
	{
		get { return EntityMgr.Instance.GetEntityMySelf(); }
	}

	public virtual void InitSchedule(EntityNpc npc)
	{
		entityNpc = npc;
		nSuccess = 0;
		nFail = 0;
		bEventMode = false;
		// Destroys any container left from a previous schedule so its leftover FX do not carry
		// over.
		DestroyScheduleObj();
		scheduleObj = new GameObject("ScheduleObj");
		PlayAni("Idle", true);
	}

	protected void PlayAni(string szAni, bool bLoop)
	{
		if (MySelf != null && MySelf.entityGO != null)
			MySelf.PlayAnimation(szAniPrefix + "_" + szAni, bLoop ? WrapMode.Loop : WrapMode.Once);
	}

	protected void ShowFX(string szFX)
	{
		GameObject prefab = Resources.Load("Data/FX/" + szFX, typeof(GameObject)) as GameObject;
		// An FX whose prefab fails to load, or one requested before InitSchedule has made the
		// container, is skipped without error.
		if (prefab == null || scheduleObj == null)
			return;
		GameObject fx = Object.Instantiate(prefab) as GameObject;
		fx.transform.parent = scheduleObj.transform;
		if (MySelf != null && MySelf.entityGO != null)
			fx.transform.position = MySelf.entityGO.transform.position;
	}

	// 상태창에 이 스케줄의 요구 능력치 표시
	public virtual void ScheduleStart()
	{
		bEventMode = false;
		PlayAni("Work", true);
		GameTableStruct.SCHEDULE_TABLE tbl;
		if (UIManager.Inst.ngStatus != null && Managers.table.m_tbl_Schedule.TryGetValue(Managers.scheduleDialog.nTableIdx, out tbl))
			UIManager.Inst.ngStatus.SetReqability(tbl.byreqability1, tbl.wreqvalue1, tbl.byreqability2, tbl.wreqvalue2);
	}

	public virtual void ScheduleNextDay()
	{
		PlayAni("Work", true);
	}

	public virtual void ScheduleSkipDay()
	{
		PlayAni("Work", true);
	}

	public virtual void ScheduleSuccess()
	{
		nSuccess++;
		PlayAni("Success", false);
		ShowFX("FX_Schedule_Success");
	}

	public virtual void ScheduleFail()
	{
		nFail++;
		PlayAni("Fail", false);
		ShowFX("FX_Schedule_Fail");
	}

	public virtual void ScheduleSunday()
	{
		PlayAni("Rest", true);
	}

	public virtual void ScheduleEnd()
	{
		PlayAni("Idle", true);
	}

	// 이벤트 대사 진행 중에는 작업 연출을 멈춘다
	public virtual void ScheduleEventMode()
	{
		bEventMode = true;
		PlayAni("Idle", true);
	}

	public void ActiveEntity(bool bActive)
	{
		if (MySelf != null && MySelf.entityGO != null)
			MySelf.entityGO.SetActive(bActive);
		if (entityNpc != null && entityNpc.entityGO != null)
			entityNpc.entityGO.SetActive(bActive);
	}

	public void DestroyScheduleObj()
	{
		if (scheduleObj != null)
			Object.Destroy(scheduleObj);
		scheduleObj = null;
	}

	// FX 정리 (재생이 끝난 FX 제거)
	public virtual void Update()
	{
		if (scheduleObj == null)
			return;
		// Relies on each FX deactivating itself when it finishes; children that are still active
		// are kept.
		for (int i = scheduleObj.transform.childCount - 1; i >= 0; i--)
		{
			GameObject child = scheduleObj.transform.GetChild(i).gameObject;
			if (!child.activeSelf)
				Object.Destroy(child);
		}
	}
}
