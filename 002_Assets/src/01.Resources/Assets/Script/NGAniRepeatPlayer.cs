/*
 * Keeps a local copy of up to MAX_SLOT repeat-animation ids and lets each unlocked slot cycle
 * through the animation table's ids. The apply button sends the whole array. On success, Apply and
 * SlotExtend reload the slots from the family's child data. Refresh redraws the names and lock
 * overlays after every change.
 */
using UnityEngine;

// 반복 동작 슬롯 창: 슬롯마다 동작을 고르고(누를 때마다 다음 동작), 적용하면 서버에 보낸다. 슬롯 확장도 여기서.
public class NGAniRepeatPlayer : MonoBehaviour
{
	public const int MAX_SLOT = 5;

	public UILabel[] slotLabels = new UILabel[MAX_SLOT];
	public GameObject[] slotLocks = new GameObject[MAX_SLOT];
	public GameObject myUI;
	public GameObject btnApply;
	public GameObject btnExtend;
	public UILabel labelResult;

	byte[] slots = new byte[MAX_SLOT];
	int slotCount = 0;

	void Awake()
	{
		for (int i = 0; i < slotLabels.Length; i++)
		{
			if (slotLabels[i] == null)
				continue;
			// Copies the loop index so each click delegate keeps its own slot, not the final value
			// of i.
			int idx = i;
			UIEventListener.Get(slotLabels[i].gameObject).onClick = delegate (GameObject go) { OnSlotClick(idx); };
		}
		if (btnApply != null)
			UIEventListener.Get(btnApply).onClick = delegate (GameObject go) { Managers.Packet.SendAniRepeatSet(slots); };
		if (btnExtend != null)
			UIEventListener.Get(btnExtend).onClick = delegate (GameObject go) { Managers.Packet.SendAniRepeatSlot(); };
	}

	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
	}

	public void MyUIShow(bool bShow)
	{
		if (myUI != null)
			myUI.SetActive(bShow);
	}

	public void SetData(byte[] aniRepeat, int nSlotCount)
	{
		// Slots at or past slotCount, or past the received array, are zeroed; e.g. nSlotCount 3
		// with a 5-byte array keeps entries 0 to 2 and clears 3 and 4.
		slotCount = Mathf.Min(nSlotCount, MAX_SLOT);
		for (int i = 0; i < MAX_SLOT; i++)
			slots[i] = (i < aniRepeat.Length && i < slotCount) ? aniRepeat[i] : (byte)0;
		Refresh();
	}

	// 슬롯을 누르면 동작 표의 다음 동작으로 (마지막 다음은 비움)
	void OnSlotClick(int idx)
	{
		if (idx >= slotCount)
			return;

		// Picks the smallest table id above the current one that still fits a byte; with keys 1,
		// 3, 7 the slot goes 0, 1, 3, 7, then back to 0.
		int next = 0;
		foreach (int id in Managers.table.m_tbl_Animation.Keys)
		{
			if (id > slots[idx] && id <= byte.MaxValue && (next == 0 || id < next))
				next = id;
		}
		slots[idx] = (byte)next;
		Refresh();
	}

	public void Apply(bool bSuccess)
	{
		if (bSuccess)
			SetData(Managers.FamilyData.child.byAniRepeat, Managers.FamilyData.child.byAniRepeatSlotCount);
		if (labelResult != null)
			labelResult.text = bSuccess ? "OK" : "FAIL";
	}

	public void SlotExtend(bool bSuccess)
	{
		Apply(bSuccess);
	}

	void Refresh()
	{
		for (int i = 0; i < MAX_SLOT; i++)
		{
			GameTableStruct.ANIMATION_TABLE table;
			if (slotLabels[i] != null)
				slotLabels[i].text = Managers.table.m_tbl_Animation.TryGetValue(slots[i], out table) ? table.szName : string.Empty;
			if (slotLocks[i] != null)
				slotLocks[i].SetActive(i >= slotCount);
		}
	}
}
