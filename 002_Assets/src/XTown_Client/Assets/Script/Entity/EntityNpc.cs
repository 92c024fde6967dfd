/*
 * Builds a field or object NPC from a model loaded by name. EntityNpcBuild only stores the
 * position, rotation and names and starts the load, so the GameObject exists only once
 * funcNpcLoadCompleted runs. For that reason SetNpcObjStatus, ActionChange, Tick and DrawName all
 * check entityGO before using it. An object state set before the model arrives is kept in
 * m_byObjState and applied at the end of the load callback.
 */
using UnityEngine;

// 필드/마을 NPC 와 상자 같은 오브젝트 NPC
public class EntityNpc : Entity
{
	public byte m_byObjState = 0;	// 오브젝트 상태: 0 이면 보인다, 그 외(열림/사용됨)는 감춘다.

	public EntityNpc(int sid, int tableid, int posid)
	{
		m_dwSocketID = sid;
		m_dwNpcTblID = tableid;
		m_dwPosTblID = posid;
	}

	public override bool EntityNpcBuild(string szName, string szFileName, Vector3 vPos, Vector3 vRot, float fScale)
	{
		m_vPos = vPos;
		m_vRot = vRot;
		m_strName = szName;
		m_strModelName = szFileName;
		// The target starts equal to the spawn position, so a new NPC has no pending destination.
		m_vTargetPos = vPos;

		AssetBundleManager.ObjectLoader.LoadObject(m_strModelName, funcNpcLoadCompleted, fScale);
		return true;
	}

	void funcNpcLoadCompleted(System.Object res, System.Object param)
	{
		UnityEngine.Object asset = res as UnityEngine.Object;
		if (asset == null)
			return;

		entityGO = GameObject.Instantiate(asset) as GameObject;
		Managers.ShaderSetting<SkinnedMeshRenderer>(entityGO);
		entityGO.name = m_strName;
		entityGO.transform.position = m_vPos;
		entityGO.transform.localEulerAngles = m_vRot;
		// A scale of zero or less keeps the prefab's own scale; 1.5 multiplies it by one and a
		// half.
		if ((float)param > 0.0f)
			entityGO.transform.localScale *= (float)param;

		Event_Script script = entityGO.AddComponent<Event_Script>();
		script.OwnerEntity = this;

		entityGO.layer = CharacterCommon.POCX;
		m_Collider = entityGO.AddComponent<CapsuleCollider>();
		m_Collider.height = m_fHeight;
		m_Collider.radius = m_fRadius;
		m_Collider.center = new Vector3(0, m_fHeight * 0.5f, 0);

		ShadowSetting();
		ActionChange("Nact_" + m_strModelName + "_Basic", WrapMode.Loop);
		// Applied last so that a state received before the model finished loading hides it at
		// once.
		SetNpcObjStatus(m_byObjState);
	}

	public void SetNpcObjStatus(byte byState)
	{
		m_byObjState = byState;
		if (entityGO != null)
			entityGO.SetActive(byState == 0);
	}

	public override void Tick()
	{
		if (entityGO)
			m_vPos = entityGO.transform.position;
	}

	public override void ActionChange(string szActionName, bool bBlend, float fFadeTime, WrapMode wrapmode)
	{
		if (entityGO == null || entityGO.animation == null || entityGO.animation[szActionName] == null)
			return;

		entityGO.animation[szActionName].wrapMode = wrapmode;
		if (bBlend)
			entityGO.animation.CrossFade(szActionName, fFadeTime);
		else
			entityGO.animation.Play(szActionName);
	}

	public override void DrawName(GUIStyle style1, GUIStyle style2)
	{
		if (entityGO == null || !entityGO.activeSelf)
			return;
		DrawChat(GetNamePos());
	}
}
