/*
 * Assembles the daughter model in stages driven by Update. Once the shared generator is ready, it
 * configures the indices once, waits for ConfigReady, generates the model under this root,
 * attaches the remembered parts, applies textures and tells the owner. The equips map holds the
 * wanted item per slot and survives rebuilds, while parts holds the spawned objects and is cleared
 * by Rebuild. Part loads run asynchronously, and a callback is dropped unless its slot still wants
 * that item. OnCharacterLoadComplete fires on the frame after the model appears, and after that
 * whenever a part finishes loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 딸 캐릭터 모델 조립: CharacterGenerator 로 몸/얼굴/머리를 묶고, 장비 파츠와 커스터마이징 텍스처를 입힌다.
// 엔터티의 루트(entityGO)에 붙고, 조립된 모델(character)은 그 자식이다.
public class PMO_CharacterGenerator : MonoBehaviour
{
	public GameObject character;
	public CharacterGenerator generator;
	public CharData chardata = new CharData();
	public System.Action OnCharacterLoadComplete;
	public int currentUnderIdx;
	public EntityPlayer owner;

	int nBodyIdx, nFaceIdx, nHairIdx;
	bool bConfigured, bLoadReported;
	Dictionary<short, int> equips = new Dictionary<short, int>();
	Dictionary<short, GameObject> parts = new Dictionary<short, GameObject>();

	/// <summary>
	/// Only these four clothing slots are stripped by the UnEquipItem coroutine; weapon and
	/// accessory slots stay on.
	/// </summary>
	static readonly short[] CLOTH_SLOTS = { (short)CHAR_EQUIP.HELMET, (short)CHAR_EQUIP.ARMOR, (short)CHAR_EQUIP.GLOVE, (short)CHAR_EQUIP.SHOES };

	public void Init(EntityPlayer owner, UserIn info)
	{
		this.owner = owner;
		chardata.szName = info.strDaughter;
		chardata.bySkinClr = info.bySkinColor;
		chardata.byEyeClr = info.byEyeColor;
		chardata.byHairClr = info.byHairColor;
		chardata.byTatoo = info.byTatooType;
		chardata.nCustomEyeShadow = info.nCustomEyeShadow;
		chardata.nCustomEyelashes = info.nCustomEyelashes;
		chardata.nCustomBrush = info.nCustomBrush;
		chardata.nCustomLib = info.nCustomLib;
		chardata.nCustomFace = info.nFaceType;
		chardata.szHair = AssetBundleHelper.GetHairBundleName(info.byHairType);
		nHairIdx = info.byHairType;
		generator = CharacterGenerator.CreatePMOGenerator();
		foreach (EquipItem item in info.EquipList)
			equips[item.sSlot] = item.dwItemID;
	}

	void Update()
	{
		if (character != null && !bLoadReported)
		{	// 모델이 다 읽혔다는 알림은 다음 프레임에: 모델을 기다리던 코루틴(옷 벗기기)이 그 사이에 먼저 돈다
			bLoadReported = true;
			if (OnCharacterLoadComplete != null)
				OnCharacterLoadComplete();
		}
		// Once the model exists there is nothing more to build; Rebuild sets character to null so
		// that later frames generate it again.
		if (character != null || generator == null || !CharacterGenerator.ReadyToUse)
			return;

		if (!bConfigured)
		{
			// Configured once only; later element changes go through generator.ChangeElement
			// instead.
			generator.PrepareConfigPMO("girl", nBodyIdx, nFaceIdx, nHairIdx);
			bConfigured = true;
		}
		if (!generator.ConfigReady)
			return;

		character = generator.GeneratePMO(transform.position, true, true);
		// A null result is retried on the next frame, since character stays null.
		if (character == null)
			return;

		character.transform.parent = transform;
		character.transform.localPosition = Vector3.zero;
		character.transform.localRotation = Quaternion.identity;
		Event_Script script = character.AddComponent<Event_Script>();
		script.OwnerEntity = owner;
		if (GetComponent<LoadMorphBundle>() == null)
			gameObject.AddComponent<LoadMorphBundle>();

		// Loops over a copy, because AttachPart removes and rewrites entries in equips, and
		// changing the dictionary during enumeration would throw.
		foreach (KeyValuePair<short, int> equip in new List<KeyValuePair<short, int>>(equips))
			AttachPart(equip.Key, equip.Value);
		ApplyTextures();

		if (owner != null)
			owner.OnShapeLoaded();
	}

	// 모델을 다시 조립한다 (머리 모양 등 요소가 바뀌었을 때)
	void Rebuild()
	{
		if (character != null)
		{
			Destroy(character);
			character = null;
		}
		parts.Clear();
		bLoadReported = false;
	}

	public void ChangeElement(string category, int nIdx)
	{
		if (category == "hair")
			nHairIdx = nIdx;
		// Before the first configuration only a hair index is kept, for the pending
		// PrepareConfigPMO call to use. After configuration the generator is told and the model is
		// rebuilt.
		if (bConfigured)
		{
			generator.ChangeElement(category, nIdx);
			Rebuild();
		}
	}

	public void UpdateChardata()
	{
		ChildData child = Managers.FamilyData.child;
		chardata.bySkinClr = (byte)child.skinColor;
		chardata.byEyeClr = (byte)child.eyeColor;
		chardata.byHairClr = (byte)child.hairColor;
		chardata.byTatoo = (byte)child.TatooType;
		chardata.nCustomEyeShadow = child.nCustomEyeShadow;
		chardata.nCustomEyelashes = child.nCustomEyelashes;
		chardata.nCustomBrush = child.nCustomBrush;
		chardata.nCustomLib = child.nCustomLib;
		chardata.nCustomFace = child.nCustomFace;
		// A new hair bundle needs a full rebuild, and Update reapplies the textures afterwards;
		// otherwise only the textures are refreshed.
		if (chardata.szHair != AssetBundleHelper.GetHairBundleName(child.hairType))
		{
			chardata.szHair = AssetBundleHelper.GetHairBundleName(child.hairType);
			ChangeElement("hair", child.hairType);
		}
		else
			ApplyTextures();
	}

	#region 장비
	public void EquipItem(short slot, int itemID)
	{
		equips[slot] = itemID;
		// Item type 7 is UIIconType.Underwear, remembered in currentUnderIdx.
		if (TableHelper.GetItemType(itemID) == 7)
			currentUnderIdx = itemID;
		// Without a model the item is only recorded, and Update attaches it after generation.
		if (character != null)
			AttachPart(slot, itemID);
	}

	public void UnEquipItem(short slot)
	{
		equips.Remove(slot);
		GameObject part;
		if (parts.TryGetValue(slot, out part))
		{
			Destroy(part);
			parts.Remove(slot);
		}
	}

	// 모델이 만들어질 때까지 기다렸다가 옷 장비를 벗긴다.
	public IEnumerator UnEquipItem()
	{
		while (character == null)
			yield return null;

		foreach (short slot in CLOTH_SLOTS)
			UnEquipItem(slot);
	}

	void AttachPart(short slot, int itemID)
	{
		// Any existing part is removed first; this also drops the slot from equips, so the slot is
		// written back next.
		UnEquipItem(slot);
		equips[slot] = itemID;

		string modelName = TableHelper.GetItemModelName(itemID);
		if (string.IsNullOrEmpty(modelName))
			return;

		AssetBundleManager.ObjectLoader.LoadObject(modelName, funcPartLoadCompleted, new KeyValuePair<short, int>(slot, itemID));
	}

	void funcPartLoadCompleted(System.Object res, System.Object param)
	{
		KeyValuePair<short, int> equip = (KeyValuePair<short, int>)param;
		UnityEngine.Object asset = res as UnityEngine.Object;
		int itemID;
		// Discards stale results. For example, if slot 2 asks for item 100 and then 200, and the
		// load for 100 returns last, it is thrown away. A slot emptied while loading is skipped
		// the same way.
		if (asset == null || character == null || !equips.TryGetValue(equip.Key, out itemID) || itemID != equip.Value)
			return;

		GameObject part = Instantiate(asset) as GameObject;
		part.name = TableHelper.GetItemModelName(itemID);
		Transform slot = character.FindTransform(GetSlotBone(TableHelper.GetItemType(itemID)));
		// Falls back to the model root when the bone is not found.
		part.transform.parent = slot != null ? slot : character.transform;
		part.transform.localPosition = Vector3.zero;
		part.transform.localRotation = Quaternion.identity;
		parts[equip.Key] = part;
		if (bLoadReported && OnCharacterLoadComplete != null)	// 입은 부위 하나가 다 읽혔다
			OnCharacterLoadComplete();
	}

	static string GetSlotBone(byte itemType)
	{
		switch (itemType)
		{
			case 1: return "W_R_Hand";		// 무기
			case 3: return "ACC_Slot_Hair";	// 모자
			case 4: return "ACC_Slot_Face";	// 안경
		}
		return "Bip01";
	}
	#endregion

	#region 커스터마이징 텍스처
	public void ChangeHair(byte byHair, byte byColor)
	{
		chardata.byHairClr = byColor;
		chardata.szHair = AssetBundleHelper.GetHairBundleName(byHair);
		ChangeElement("hair", byHair);
	}

	public void ChangeHairTexture(byte byHair, byte byColor)
	{
		chardata.byHairClr = byColor;
		// The style is padded to four digits and the colour to two: style 3 with colour 5 gives
		// Hair_0003_05.
		SetPartTexture("Hair", string.Format("Hair_{0:D4}_{1:D2}", byHair, byColor));
	}

	public void ChangeEyeTexture(int nIdx)
	{
		chardata.byEyeClr = (byte)nIdx;
		SetPartTexture("Face", string.Format("Eye_{0:D2}", nIdx));
	}

	public void ChangeSkinTexture(int nIdx)
	{
		chardata.bySkinClr = (byte)nIdx;
		SetPartTexture("Body", string.Format("Skin_{0:D2}", nIdx));
	}

	public void ChangeTatooTexture(int nIdx)
	{
		chardata.byTatoo = (byte)nIdx;
		SetPartTexture("Body", string.Format("Tatoo_{0:D2}", nIdx));
	}

	// 5 아이섀도우, 6 속눈썹, 7 볼터치, 8 입술
	public void ChangeMakeupTexture(int nType, int nIdx, Color color, bool bEye)
	{
		switch (nType)
		{
			case 5: chardata.nCustomEyeShadow = nIdx; break;
			case 6: chardata.nCustomEyelashes = nIdx; break;
			case 7: chardata.nCustomBrush = nIdx; break;
			case 8: chardata.nCustomLib = nIdx; break;
		}
		SetPartTexture("Face", string.Format("Makeup{0}_{1:D2}", nType, nIdx));
		SetMakeupColor(nType, color, null);
	}

	public void SetMakeupColor(int nType, Color color, Material mat)
	{
		string prop = "_MakeupColor" + nType;
		if (mat != null)
		{
			mat.SetColor(prop, color);
			return;
		}
		// With no material given, every Face material gets the colour.
		foreach (Material m in GetPartMaterials("Face"))
			m.SetColor(prop, color);
	}

	void ApplyTextures()
	{
		ChangeHairTexture((byte)nHairIdx, chardata.byHairClr);
		ChangeEyeTexture(chardata.byEyeClr);
		ChangeSkinTexture(chardata.bySkinClr);
	}

	void SetPartTexture(string part, string texName)
	{
		Texture tex = Resources.Load("Data/Character/Texture/" + texName, typeof(Texture)) as Texture;
		foreach (Material m in GetPartMaterials(part))
			m.mainTexture = tex;
	}

	List<Material> GetPartMaterials(string part)
	{
		List<Material> list = new List<Material>();
		if (character == null)
			return list;
		foreach (SkinnedMeshRenderer smr in character.GetComponentsInChildren<SkinnedMeshRenderer>())
			if (smr.name.Contains(part))
				list.AddRange(smr.materials);
		return list;
	}
	#endregion
}
