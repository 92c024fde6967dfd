/*
 * Keeps the equipped pet's model beside the owner. EntityBuildPet reads the equipped pet slot and
 * looks up its item row; if either is missing, the pet disposes itself. Otherwise it registers
 * itself in EntityMgr.Mgr under PET_SID and asks the asset loader for the model.
 * funcPetLoadCompleted instantiates the model, places it and starts its idle loop. From then on,
 * Tick eases the pet toward the owner each frame, and Dispose unregisters it.
 */
using UnityEngine;

// 내 딸이 장착한 펫 (EntityMgr.Mgr[PET_SID]): 장착 슬롯의 펫 모델을 만들어 딸 옆을 따라다닌다
public class EntityPet : Entity
{
	public const int PET_SID = 0x7FFF0001;

	static readonly Vector3 vOffset = new Vector3(-0.8f, 0f, 0.3f);
	const float FOLLOW_SPEED = 3.0f;

	EntityPlayer owner;
	int dwPetItemID;
	ePetType petType = ePetType.LandPet;

	public EntityPet(EntityPlayer owner)
	{
		this.owner = owner;
		m_dwSocketID = PET_SID;
	}

	// 장착 슬롯(FamilyData.byEquipPetSlot) 의 펫으로 모델을 다시 만든다
	public void EntityBuildPet()
	{
		EquipItem item = null;
		EntityMgr.Instance.playerInventory.PetItemList.TryGetValue((short)Managers.FamilyData.byEquipPetSlot, out item);
		GameTableStruct.ITEM_TABLE table = null;
		if (item == null || !Managers.table.m_tbl_Item.TryGetValue(item.dwItemID, out table))
		{
			Dispose();
			return;
		}

		// If the same item's model is already built, nothing is rebuilt, so repeated calls with an
		// unchanged slot don't reload the model.
		if (entityGO != null && dwPetItemID == item.dwItemID)
			return;

		if (entityGO != null)
			GameObject.Destroy(entityGO);
		entityGO = null;
		dwPetItemID = item.dwItemID;
		m_strName = table.szName;
		m_strModelName = table.szItemModelName;
		foreach (GameTableStruct.PET_TABLE pet in Managers.table.m_tbl_Pet.Values)
		{
			if (pet.dwPetID == item.dwItemID)
			{
				// Move type 2 means a flying pet. If no pet row matches, petType keeps its
				// previous value, which starts as LandPet.
				petType = pet.dPetMoveType == 2 ? ePetType.FlyPet : ePetType.LandPet;
				break;
			}
		}

		EntityMgr.Instance.Mgr[PET_SID] = this;
		AssetBundleManager.ObjectLoader.LoadObject(m_strModelName, funcPetLoadCompleted, null);
	}

	void funcPetLoadCompleted(object res, object param)
	{
		Object asset = res as Object;
		if (asset == null)
			return;

		entityGO = GameObject.Instantiate(asset) as GameObject;
		entityGO.name = m_strName;
		entityGO.transform.position = GetFollowPos();
		entityGO.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		IsShapeLoad = true;

		// A model name ending in _00_00 loses that suffix before _IdleAll is added; ActionChange
		// does nothing if the model has no such clip.
		string szAni = m_strModelName.Replace("_00_00", string.Empty);
		ActionChange(szAni + "_IdleAll", WrapMode.Loop);
	}

	Vector3 GetFollowPos()
	{
		// Without the owner's model the target is the pet's last position m_vPos; flying pets sit
		// 0.8 higher.
		Vector3 v = (owner != null && owner.entityGO != null) ? owner.entityGO.transform.position + vOffset : m_vPos;
		if (petType == ePetType.FlyPet)
			v.y += 0.8f;
		return v;
	}

	public override void Tick()
	{
		if (entityGO == null)
			return;
		// At 60 fps the factor is about 0.0167 × 3 = 0.05, so the pet covers 5% of the remaining
		// gap each frame. The clamp caps the factor at 1 on frames longer than a third of a
		// second.
		m_vPos = Vector3.Lerp(entityGO.transform.position, GetFollowPos(), Mathf.Clamp01(Time.deltaTime * FOLLOW_SPEED));
		entityGO.transform.position = m_vPos;
	}

	public override void ActionChange(string szActionName, bool bBlend, float fFadeTime, WrapMode wrapmode)
	{
		if (entityGO == null || entityGO.animation == null || entityGO.animation.GetClip(szActionName) == null)
			return;
		entityGO.animation.wrapMode = wrapmode;
		entityGO.animation.CrossFade(szActionName, fFadeTime);
	}

	public void HideModel()
	{
		if (entityGO != null)
			entityGO.SetActive(false);
	}

	public void ReActiveModel()
	{
		if (entityGO != null)
			entityGO.SetActive(true);
	}

	public override void Dispose()
	{
		base.Dispose();
		dwPetItemID = 0;
		// The entry is removed only while it still points to this pet, so another instance
		// registered under PET_SID is left in place.
		if (EntityMgr.Instance.Mgr.ContainsKey(PET_SID) && EntityMgr.Instance.Mgr[PET_SID] == this)
			EntityMgr.Instance.Mgr.Remove(PET_SID);
	}
}
