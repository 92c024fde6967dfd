/*
 * Keeps one player model under a root object named "Myself". ChangeModel only records the body
 * name and clears bCompleted. The rebuild happens in Update, which waits for the generator,
 * configures it once, swaps in the new model and reapplies the stored under texture. Accessories
 * are loaded from Resources and parented to a named slot bone, or to the root if there is no body
 * or slot yet.
 */
using UnityEngine;

// CharacterManager 가 관리하는 내 캐릭터 모델 한 벌: 옷(몸) 모델은 조립을 다시 하고, 안경/모자/무기는 슬롯에 붙이고, 속옷은 텍스처만 바꾼다.
public class PlayerInstance
{
	public GameObject rootGO;
	public GameObject modelGO;
	public GameObject glassesGO;
	public GameObject capGO;
	public GameObject weaponGO;
	public bool bCompleted = false;

	CharacterGenerator generator = CharacterGenerator.CreatePMOGenerator();
	string bodyModel = "Body_0001_00_00";
	string underTexture = "Under_0001_00_00";
	bool bConfigured = false;

	public PlayerInstance()
	{
		rootGO = new GameObject("Myself");
	}

	public bool ChangeModel(string modelName)
	{
		// Returns false and changes nothing when the same body is already built, so callers can
		// skip a rebuild.
		if (modelName == bodyModel && modelGO != null)
			return false;

		bodyModel = modelName;
		bCompleted = false;
		return true;
	}

	// 번들이 준비되면 몸 모델을 조립해 rootGO 아래에 둔다.
	public void Update()
	{
		if (!CharacterGenerator.ReadyToUse)
			return;

		if (!bConfigured)
		{
			generator.PrepareConfigPMO("girl", 0, 0, 0);
			bConfigured = true;
		}
		generator.ChangeElement("body", bodyModel);
		if (!generator.ConfigReady)
			return;

		GameObject model = generator.GeneratePMO(rootGO.transform.position, true, true);
		if (model == null)
			return;

		if (modelGO != null)
			GameObject.Destroy(modelGO);
		modelGO = model;
		modelGO.name = bodyModel;
		modelGO.transform.parent = rootGO.transform;
		ChangeUnderTexture(underTexture);
		bCompleted = true;
	}

	public void ChangeGlasses(string modelName)
	{
		glassesGO = Attach(glassesGO, CharacterAcc.szAccFullPath + "/" + modelName, "ACC_Slot_Face");
	}

	public void ChangeCap(string modelName)
	{
		capGO = Attach(capGO, CharacterAcc.szAccFullPath + "/" + modelName, "ACC_Slot_Hair");
	}

	public void ChangeWeapon(string modelName)
	{
		weaponGO = Attach(weaponGO, "Data/Item/Weapon/" + modelName, "W_R_Hand");
	}

	public void ChangeUnderTexture(string textureName)
	{
		// The name is stored even without a model, so Update applies it once the body is built.
		underTexture = textureName;
		if (modelGO == null)
			return;

		Texture tex = Resources.Load("Data/Character/Texture/" + textureName, typeof(Texture)) as Texture;
		foreach (SkinnedMeshRenderer smr in modelGO.GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			if (smr.name.Contains("Body"))
				smr.material.mainTexture = tex;
		}
	}

	GameObject Attach(GameObject old, string path, string slotName)
	{
		if (old != null)
			GameObject.Destroy(old);

		Object res = Resources.Load(path, typeof(GameObject));
		if (res == null)
			return null;

		GameObject go = Object.Instantiate(res) as GameObject;
		go.name = path.Substring(path.LastIndexOf('/') + 1);
		// Accessories attached before the body exists go under rootGO, and nothing here moves them
		// when the body is built later.
		Transform slot = modelGO != null ? modelGO.FindTransform(slotName) : null;
		go.transform.parent = slot != null ? slot : rootGO.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}
}
