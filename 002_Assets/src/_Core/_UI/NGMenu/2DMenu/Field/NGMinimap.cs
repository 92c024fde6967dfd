/*
 * Builds clickable map icons for every NPC position row in the current zone, placing each one at
 * its X and Z scaled by fMapScale. Clicking an icon starts auto movement to that position. Icons
 * are rebuilt from scratch each time the map is shown. The two toggle groups report which kind of
 * answer auto play should pick in NPC and monster encounters.
 */
using UnityEngine;
using System.Collections.Generic;

// 필드/마을 지도: 현재 존의 NPC 와 몬스터 아이콘, 누르면 그 자리로 자동 이동. 자동 진행 때 대화 선택을 정하는 설정.
public class NGMinimap : MonoBehaviour
{
	public static bool isLoading = false;

	public GameObject iconTemplate;			// 아이콘 하나 (UISprite + UILabel)
	public Transform iconRoot;
	public UIToggle[] npcAutoToggles;		// 켜진 토글의 이름 = NPC 대화에서 고를 답의 종류
	public UIToggle[] monsterAutoToggles;	// 켜진 토글의 이름 = 몬스터를 만났을 때 고를 답의 종류
	public float fMapScale = 0.5f;

	List<GameObject> icons = new List<GameObject>();

	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		if (bShow)
			LoadComplete();
	}

	// 현재 존의 NPC_POS 표로 아이콘을 만든다.
	public void LoadComplete()
	{
		isLoading = false;
		foreach (GameObject icon in icons)
			Destroy(icon);
		icons.Clear();
		if (iconTemplate == null)
			return;

		foreach (GameTableStruct.NPC_POS_TABLE pos in Managers.table.m_tbl_NpcPos.Values)
		{
			if (pos.wZoneID != Managers.Procedure.sCurZoneID)
				continue;

			GameObject icon = NGUITools.AddChild(iconRoot != null ? iconRoot.gameObject : gameObject, iconTemplate);
			icon.name = pos.wID.ToString();
			// World X and Z become map X and Y: at scale 0.5, a row at (40, 120) sits at (20, 60).
			icon.transform.localPosition = new Vector3(pos.fX * fMapScale, pos.fZ * fMapScale, 0.0f);
			icon.SetActive(true);

			GameTableStruct.NPCMOB_TABLE mob;
			UILabel label = icon.GetComponentInChildren<UILabel>();
			if (label != null && Managers.table.m_tbl_NpcMob.TryGetValue(pos.wNPCID, out mob))
				label.text = mob.szName;

			// Copied to a local so that each click handler captures its own position ID.
			int nPosID = pos.wID;
			UIEventListener.Get(icon).onClick = delegate (GameObject go) { OnIconClick(go, nPosID); };
			icons.Add(icon);
		}
		// The template is hidden after cloning so it does not appear as an extra icon.
		iconTemplate.SetActive(false);
	}

	void OnIconClick(GameObject icon, int nPosID)
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself == null || Managers.eventMgr.IsEventMode())
			return;

		UnSelectAllIcon();
		UISprite sprite = icon.GetComponent<UISprite>();
		if (sprite != null)
			sprite.color = Color.yellow;

		EntityMyself.bAutoSchedule = true;
		EntityMyself.destIndex = nPosID;
		myself.AutoMove(nPosID);

		if (UIManager.Inst.ngFieldMenu != null)
		{
			UIManager.Inst.ngFieldMenu.goMenus[4].SetActive(false);
			UIManager.Inst.ngFieldMenu.goMenus[5].SetActive(true);
		}
		Show(false);
	}

	public void UnSelectAllIcon()
	{
		foreach (GameObject icon in icons)
		{
			UISprite sprite = icon.GetComponent<UISprite>();
			if (sprite != null)
				sprite.color = Color.white;
		}
	}

	public string GetNpcAutoSetting()
	{
		return GetSelected(npcAutoToggles);
	}

	public string GetMonsterAutoSetting()
	{
		return GetSelected(monsterAutoToggles);
	}

	static string GetSelected(UIToggle[] toggles)
	{
		if (toggles != null)
		{
			foreach (UIToggle toggle in toggles)
				if (toggle != null && toggle.value)
					return toggle.name;
		}
		// Returns the name of the first toggle that is on, or an empty string when none is on.
		return string.Empty;
	}
}
